/*
 * Checks how the chosen weighting shapes a classified document's vector, how feature selection
 * prunes the index and documents, and how Categories keeps, finds, loads, changes and removes
 * categories. VectorOf trains a Categoriser on a fresh Corpus, classifies one text and reads back
 * two components and the vector's norm. The last test records the Added, Removed and Changed
 * events to check their order.
 */
using System;
using System.Collections;
using iText.Knowledge;
using Xunit;

namespace iText.Tests
{
    /// <summary>
    /// Document weighting, feature selection and keeping categories.
    /// </summary>
    public class KnowledgeTests
    {
        // The goal and "and" components of the vector that classify puts on a new text, then its norm.
        private static double[] VectorOf( FVBuilderFactory.BuilderType type, string text )
        {
            // Each call makes and disposes its own Corpus, so the three weightings below each
            // train from scratch.
            using ( Corpus corpus = new Corpus() )
            {
                CategoriserArgs args = new CategoriserArgs();
                args.FeatureVectorBuilderType = type;
                Categoriser categoriser = new Categoriser( args );
                categoriser.train( corpus.Categories() );
                FileDocument doc = corpus.Write( "new.txt", text );
                categoriser.classify( doc );
                // The vector is read only after classify has run, and each component is looked up
                // by its position in the trained index.
                return new[] { doc.Vector[ categoriser.Index[ "goal" ] ], doc.Vector[ categoriser.Index[ "and" ] ], doc.Vector.EuklNorm };
            }
        }

        [Fact]
        public void WeightingDecidesTheVector()
        {
            const string text = "goal goal goal and";
            // Binary weighting only records that a word is present, so "goal" gets 1 even though
            // it appears three times.
            double[] binary = VectorOf( FVBuilderFactory.BuilderType.Binary, text );
            Assert.Equal( 1, binary[ 0 ] );
            Assert.Equal( 1, binary[ 1 ] );

            // Term frequency uses raw counts: 3 for "goal" and 1 for "and".
            double[] tf = VectorOf( FVBuilderFactory.BuilderType.TermFrequency, text );
            Assert.Equal( 3, tf[ 0 ] );
            Assert.Equal( 1, tf[ 1 ] );

            // goal is in 3 of 12 documents, "and" in 7: idf = log(1 + 12 / df), then normalised.
            double[] tfidf = VectorOf( FVBuilderFactory.BuilderType.TFIDF, text );
            // goalWeight = 3 × ln(5) ≈ 4.828 and andWeight = ln(1 + 12/7) ≈ 0.999. Normalising
            // scales both by the same factor, so only their ratio, about 4.835, can be compared.
            double goalWeight = 3 * Math.Log( 1 + 12.0 / 3 ), andWeight = Math.Log( 1 + 12.0 / 7 );
            Assert.Equal( goalWeight / andWeight, tfidf[ 0 ] / tfidf[ 1 ], 9 );
            // After normalisation the Euclidean norm is 1 to nine decimal places.
            Assert.Equal( 1, tfidf[ 2 ], 9 );
        }

        [Fact]
        public void FeatureSelectionDropsRareWordsAndEmptyDocuments()
        {
            using ( Corpus corpus = new Corpus() )
            {
                // A fifth sport document made only of words found nowhere else in the corpus.
                corpus.Write( "sport/doc5.txt", "Zebras xylophone." );
                Categories categories = corpus.Categories();
                Categoriser categoriser = new Categoriser( new CategoriserArgs() );
                categoriser.train( categories );
                Assert.True( categoriser.Index.Contains( "goal" ) );
                // "scored" appears in one document only, so its stem "score" does not reach the
                // index.
                Assert.False( categoriser.Index.Contains( "score" ) );
                Assert.False( categoriser.Index.Contains( "zebra" ) );
                // The added document has no word left after selection and is dropped, which leaves
                // sport with its original four documents.
                Assert.Equal( 4, categories[ 0 ].Documents.Count );
            }
        }

        [Fact]
        public void CategoriesKeepsItsCategories()
        {
            using ( Corpus corpus = new Corpus() )
            {
                Categories categories = corpus.Categories();
                ArrayList events = new ArrayList();
                categories.Added += delegate ( Category c ) { events.Add( "added " + c.Name ); };
                categories.Removed += delegate ( Category c ) { events.Add( "removed " + c.Name ); };
                categories.Changed += delegate ( Category c ) { events.Add( "changed " + c.Name ); };

                // Add refuses null, a category whose folder does not exist, and a second category
                // with an existing folder as its ID. None of these refusals raises an event.
                Assert.Throws<ITextException>( () => categories.Add( null ) );
                Assert.Throws<ITextException>( () => categories.Add( new DirectoryCategory( "none", corpus.Root + "/none" ) ) );
                Assert.Throws<ITextException>( () => categories.Add( new DirectoryCategory( "again", corpus.Root + "/sport" ) ) );

                Category cooking = categories[ 1 ];
                Assert.Equal( "cooking", cooking.Name );
                // A string index looks a category up by its ID, the folder path, and gives null
                // for an unknown ID. An integer past the last position throws.
                Assert.Same( cooking, categories[ corpus.Root + "/cooking" ] );
                Assert.Null( categories[ "unknown" ] );
                Assert.Throws<ArgumentOutOfRangeException>( () => categories[ 3 ] );

                categories.LoadAll();
                // LoadAll loads all three folders: 3 × 4 = 12 documents.
                Assert.Equal( 12, categories.DocumentCount );
                Assert.True( categories.Contains( (Document)cooking.Documents[ 0 ] ) );
                Assert.False( categories.Contains( new FileDocument( corpus.Root + "/elsewhere.txt" ) ) );

                // Removing a category that is not there changes nothing, so enumerators live on.
                IEnumerator e = categories.GetEnumerator();
                categories.Remove( new DirectoryCategory( "other", corpus.Root ) );
                Assert.True( e.MoveNext() );

                categories.Change( cooking );
                Assert.True( cooking.NeedsLoad );
                Assert.Throws<InvalidOperationException>( () => e.MoveNext() );

                // After the removal there are 2 categories and 8 documents, and computing moves
                // from index 1 to index 2 and back down to index 1.
                categories.Remove( cooking );
                Assert.Equal( 2, categories.Count );
                Assert.Equal( 8, categories.DocumentCount );
                Assert.Equal( "computing", categories[ 1 ].Name );
                // A category added again goes to the end, and indexing by the category returns
                // that position, 2.
                categories.Add( cooking );
                Assert.Equal( 2, categories[ cooking ] );
                // Each successful call fires exactly one event, in call order.
                Assert.Equal( new[] { "changed cooking", "removed cooking", "added cooking" }, events.ToArray() );
            }
        }
    }
}
