/*
 * Checks that Categoriser, the two Bayes classifiers and ClassifierFactory refuse bad input or
 * wrong order of calls with an exception instead of a result.
 */
using System;
using iText.Classifier;
using iText.Classifier.NaiveBayes;
using iText.Knowledge;
using Xunit;

namespace iText.Tests
{
    /// <summary>
    /// Misuse is refused.
    /// </summary>
    public class MisuseTests
    {
        [Fact]
        public void MisuseIsRefused()
        {
            using ( Corpus corpus = new Corpus() )
            {
                Categoriser categoriser = new Categoriser( new CategoriserArgs() );
                // Training needs a non-empty category list, and classify throws if train has not
                // run. A null document instead fails with ArgumentNullException.
                Assert.Throws<ITextException>( () => categoriser.train( new Categories() ) );
                Assert.Throws<ITextException>( () => categoriser.train( null ) );
                Assert.Throws<ITextException>( () => categoriser.classify( corpus.NewDocuments()[ 0 ] ) );
                Assert.Throws<ArgumentNullException>( () => categoriser.classify( null ) );

                Document doc = corpus.NewDocuments()[ 0 ];
                // Classifiers built directly on an empty Index, without training, refuse to
                // classify.
                Assert.Throws<ClassifierException>( () => new NaiveBayesClassifier( new iText.Knowledge.Index() ).classify( doc ) );
                Assert.Throws<ClassifierException>( () => new ComplementNaiveBayesClassifier( new iText.Knowledge.Index() ).classify( doc ) );
                // The factory refuses type value 3, before the null knowledge manager is used.
                Assert.Throws<ClassifierException>( () => ClassifierFactory.Create( (ClassifierFactory.ClassifierType)3, null ) );
            }
        }
    }
}
