/*
 * Trains an SVM Categoriser, saves it to a file and to a stream, and checks that both loaded
 * copies choose the same category ID for each new text. A loaded model can also be trained again,
 * and the Index alone survives a BinaryFormatter round trip. LoadState must refuse a missing file,
 * bytes that are not a model, and a model that holds a category type defined outside the library.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using iText.Classifier;
using iText.Knowledge;
using Xunit;

namespace iText.Tests
{
    /// <summary>
    /// A saved model, loaded from a file or a stream, classifies as the saved one did; what
    /// is no model of this library is refused.
    /// </summary>
    public class StateTests
    {
        /// <summary>
        /// A category type declared in the test assembly. It trains and saves like any
        /// DirectoryCategory, but the test expects loading to refuse it.
        /// </summary>
        [Serializable]
        private class ForeignCategory : DirectoryCategory
        {
            public ForeignCategory( string name, string directory ) : base( name, directory ) { }
        }

        [Fact]
        public void SavedModelClassifiesAsTheTrainedOne()
        {
            using ( Corpus corpus = new Corpus() )
            {
                CategoriserArgs args = new CategoriserArgs();
                args.ClassifierType = ClassifierFactory.ClassifierType.SupportVectorMachine;
                Categoriser trained = new Categoriser( args );
                trained.train( corpus.Categories() );
                string file = Path.Combine( corpus.Root, "model.bin" );
                trained.SaveState( file );
                MemoryStream stream = new MemoryStream();
                trained.SaveState( stream );
                // The stream must be rewound after writing or LoadState would start reading at its
                // end.
                stream.Position = 0;

                Categoriser fromFile = Categoriser.LoadState( file );
                Categoriser fromStream = Categoriser.LoadState( stream );
                foreach ( FileDocument doc in corpus.NewDocuments() )
                {
                    // The loaded models get new FileDocument objects with the same path, so each
                    // classifies its own instance rather than the one the trained model used.
                    string expected = trained.classify( doc ).ID;
                    Assert.Equal( expected, fromFile.classify( new FileDocument( doc.ID ) ).ID );
                    Assert.Equal( expected, fromStream.classify( new FileDocument( doc.ID ) ).ID );
                }

                // A loaded model can be trained again, and its index read on its own reads back.
                fromFile.train( corpus.Categories() );
                Assert.Equal( "sport", fromFile.classify( corpus.NewDocuments()[ 0 ] ).Name );
                stream = new MemoryStream();
                new BinaryFormatter().Serialize( stream, trained.Index );
                stream.Position = 0;
                Knowledge.Index index = (Knowledge.Index)new BinaryFormatter().Deserialize( stream );
                // The index maps a word to its position and a position back to its word, so the
                // round trip must return "goal".
                Assert.Equal( "goal", index[ index[ "goal" ] ] );
            }
        }

        [Fact]
        public void WhatIsNoModelIsRefused()
        {
            using ( Corpus corpus = new Corpus() )
            {
                // Both a missing file and ASCII text that is not a model are reported as
                // ITextException.
                Assert.Throws<ITextException>( () => Categoriser.LoadState( Path.Combine( corpus.Root, "missing.bin" ) ) );
                Assert.Throws<ITextException>( () => Categoriser.LoadState( new MemoryStream( Encoding.ASCII.GetBytes( "no model here" ) ) ) );

                Categories categories = corpus.Categories();
                // The foreign folder holds a single copy of the first sport text, so it has one
                // document to train on.
                corpus.Write( "foreign/doc1.txt", Corpus.Texts[ 0 ][ 1 ] );
                categories.Add( new ForeignCategory( "foreign", corpus.Root + "/foreign" ) );
                Categoriser foreign = new Categoriser( new CategoriserArgs() );
                foreign.train( categories );
                MemoryStream stream = new MemoryStream();
                foreign.SaveState( stream );
                stream.Position = 0;
                // Saving a model with a foreign category works; loading it is refused.
                Assert.Throws<ITextException>( () => Categoriser.LoadState( stream ) );
            }
        }
    }
}
