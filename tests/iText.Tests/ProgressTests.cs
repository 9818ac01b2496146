/*
 * Records every value that the Progress events report while Categories loads and while a
 * Categoriser trains, and compares the list with the expected percentages. The first test uses
 * three categories, so the steps are thirds.
 */
using System.Collections.Generic;
using iText.Classifier;
using iText.Knowledge;
using Xunit;

namespace iText.Tests
{
    /// <summary>
    /// Training and loading report their progress, ending at 100.
    /// </summary>
    public class ProgressTests
    {
        /// <summary>
        /// Thirds cannot be represented exactly, so values are compared to nine decimal places; the
        /// counts must match exactly.
        /// </summary>
        private static void AssertReported( double[] expected, List<double> reported )
        {
            Assert.Equal( expected.Length, reported.Count );
            for ( int i = 0; i < expected.Length; i++ )
                Assert.Equal( expected[ i ], reported[ i ], 9 );
        }

        [Fact]
        public void LoadAllRisesByEachCategorysShareTo100()
        {
            using ( Corpus corpus = new Corpus() )
            {
                Categories categories = corpus.Categories();
                List<double> reported = new List<double>();
                categories.Progress += delegate ( double percent ) { reported.Add( percent ); };
                categories.LoadAll();
                // There are five reports: 0 at the start, one after each of the three categories
                // (33.33, 66.67, 100), then a final 100.
                AssertReported( new[] { 0, 100.0 / 3, 200.0 / 3, 100, 100 }, reported );
            }
        }

        /// <summary>
        /// The Bayes classifiers report after each category, the SVM after each pair of categories
        /// between a first 0 and a last 100.
        /// </summary>
        [Theory]
        [InlineData( ClassifierFactory.ClassifierType.ComplementNaiveBayes )]
        [InlineData( ClassifierFactory.ClassifierType.NaiveBayes )]
        [InlineData( ClassifierFactory.ClassifierType.SupportVectorMachine )]
        public void TrainingReportsProgressEndingAt100( ClassifierFactory.ClassifierType type )
        {
            using ( Corpus corpus = new Corpus() )
            {
                CategoriserArgs args = new CategoriserArgs();
                args.ClassifierType = type;
                Categoriser categoriser = new Categoriser( args );
                List<double> reported = new List<double>();
                categoriser.Progress += delegate ( double percent ) { reported.Add( percent ); };
                categoriser.train( corpus.Categories() );
                // The Bayes classifiers send three reports, one per category. For SVM, the three
                // categories form three pairs between the starting 0 and the closing 100, so the
                // middle steps are also thirds.
                double[] steps = { 100.0 / 3, 200.0 / 3, 100 };
                if ( type == ClassifierFactory.ClassifierType.SupportVectorMachine )
                    steps = new[] { 0, 100.0 / 3, 200.0 / 3, 100, 100 };
                AssertReported( steps, reported );
            }
        }
    }
}
