/*
 * Trains each classifier type through a Categoriser on the three-category Corpus and checks both
 * results and state. The shared helper expects each new text to be named after its own category.
 * The SVM test also opens the trained multi-class machine through its serialisation data to check
 * the C value each binary machine got. The theory checks that State changes only once train has
 * run.
 */
using System.Collections;
using System.Runtime.Serialization;
using iText.Classifier;
using iText.Classifier.SVM;
using iText.Knowledge;
using Xunit;

namespace iText.Tests
{
    /// <summary>
    /// Each classifier, trained through Categoriser, names the right category for new text.
    /// </summary>
    public class ClassifierTests
    {
        /// <summary>
        /// This relies on NewDocuments returning texts in the order of Corpus.Texts, so document i
        /// must be classified as Texts[i][0].
        /// </summary>
        private static void AssertClassifiesNewText( CategoriserArgs args )
        {
            using ( Corpus corpus = new Corpus() )
            {
                Categoriser categoriser = new Categoriser( args );
                categoriser.train( corpus.Categories() );
                FileDocument[] docs = corpus.NewDocuments();
                for ( int i = 0; i < docs.Length; i++ )
                    Assert.Equal( Corpus.Texts[ i ][ 0 ], categoriser.classify( docs[ i ] ).Name );
            }
        }

        [Fact]
        public void ComplementNaiveBayesByDefault()
        {
            // No classifier type is set here, so the Categoriser uses whatever its default is.
            AssertClassifiesNewText( new CategoriserArgs() );
        }

        [Fact]
        public void NaiveBayes()
        {
            CategoriserArgs args = new CategoriserArgs();
            args.ClassifierType = ClassifierFactory.ClassifierType.NaiveBayes;
            AssertClassifiesNewText( args );
        }

        [Fact]
        public void MultiClassSupportVectorMachine()
        {
            CategoriserArgs args = new CategoriserArgs();
            args.ClassifierType = ClassifierFactory.ClassifierType.SupportVectorMachine;
            AssertClassifiesNewText( args );

            // The C set on the machine reaches each binary machine it builds.
            using ( Corpus corpus = new Corpus() )
            {
                Categories categories = corpus.Categories();
                new KnowledgeManager( categories, new CategoriserArgs() );
                MultiClassSVM svm = new MultiClassSVM();
                svm.C = 1;
                svm.train( categories );
                // GetObjectData is called directly to reach the list stored under "binarysets".
                // Three categories make three pairs, so three machines are expected, and each must
                // carry C = 1.
                SerializationInfo info = new SerializationInfo( typeof( MultiClassSVM ), new FormatterConverter() );
                svm.GetObjectData( info, new StreamingContext() );
                IList machines = (IList)info.GetValue( "binarysets", typeof( IList ) );
                Assert.Equal( 3, machines.Count );
                foreach ( BinarySVM machine in machines )
                    Assert.Equal( 1, machine.C );
            }
        }

        [Theory]
        [InlineData( ClassifierFactory.ClassifierType.ComplementNaiveBayes )]
        [InlineData( ClassifierFactory.ClassifierType.NaiveBayes )]
        [InlineData( ClassifierFactory.ClassifierType.SupportVectorMachine )]
        public void StateReadsTrainedOnlyAfterTraining( ClassifierFactory.ClassifierType type )
        {
            // The classifier comes from ClassifierFactory.Create rather than from a Categoriser.
            // The test expects UnTrained before train is called and Trained after it.
            using ( Corpus corpus = new Corpus() )
            {
                Categories categories = corpus.Categories();
                IMultiClassClassifier classifier = ClassifierFactory.Create( type, new KnowledgeManager( categories, new CategoriserArgs() ) );
                Assert.Equal( ClassifierState.UnTrained, classifier.State );
                classifier.train( categories );
                Assert.Equal( ClassifierState.Trained, classifier.State );
            }
        }
    }
}
