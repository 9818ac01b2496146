/*
 * Covers text analysis: the default analyzer with a stop-word list read from a file, an analyzer
 * built by chaining filters around a WordTokenizer, and the LogFilter that echoes tokens to the
 * console. Tokens drains any tokenizer into a list. LongWordsAnalyzer is passed through
 * CategoriserArgs to check that it decides which words reach the index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iText.Knowledge;
using iText.Text;
using Xunit;

namespace iText.Tests
{
    /// <summary>
    /// The default analyzer, stop-word lists, and an analyzer of one's own built from the
    /// filters.
    /// </summary>
    public class TextTests
    {
        /// <summary>
        /// Next returns null once the input is used up, which ends the loop.
        /// </summary>
        private static List<string> Tokens( StringTokenizer tokenizer )
        {
            List<string> tokens = new List<string>();
            for ( Token t = tokenizer.Next(); t != null; t = tokenizer.Next() )
                tokens.Add( t.Text );
            return tokens;
        }

        private class LongWordsAnalyzer : IAnalyzer
        {
            public StringTokenizer getTokenizer( string text )
            {
                // The filters run in order: split into words, lower-case, stem, then limit by
                // length with 5. The index test below shows the effect: "flour" (five letters) is
                // kept and "goal" (four) is dropped.
                return new LengthLimitFilter( new StemmingFilter( new LowerCaseFilter( new WordTokenizer( text ) ), new PorterStemmer() ), 5 );
            }
        }

        [Fact]
        public void DefaultAnalyzerSplitsLowersDropsStopWordsAndStems()
        {
            using ( Corpus corpus = new Corpus() )
            {
                string list = Path.Combine( corpus.Root, "stopwords.txt" );
                // The entries are written as "The" and "AND", yet the expected tokens below
                // contain neither "the" nor "and".
                File.WriteAllText( list, "The\nAND\n" );
                DefaultAnalyzer analyzer = new DefaultAnalyzer();
                analyzer.StopWords = WordListLoader.GetWordList( list );
                // "42" is dropped, "quickly" stems to "quickli", "RUNNING" to "run" and "times" to
                // "time".
                Assert.Equal( new[] { "runner", "run", "quickli", "time" },
                    Tokens( analyzer.getTokenizer( "The Runners and RUNNING quickly, 42 times!" ) ) );
                // A missing list file gives an empty list rather than an exception.
                Assert.Empty( WordListLoader.GetWordList( Path.Combine( corpus.Root, "missing.txt" ) ) );
            }
        }

        [Fact]
        public void AnAnalyzerOfOnesOwnBuildsTheIndex()
        {
            using ( Corpus corpus = new Corpus() )
            {
                CategoriserArgs args = new CategoriserArgs();
                args.Analyzer = new LongWordsAnalyzer();
                Categoriser categoriser = new Categoriser( args );
                categoriser.train( corpus.Categories() );
                Assert.True( categoriser.Index.Contains( "flour" ) );
                Assert.False( categoriser.Index.Contains( "goal" ) );
                Assert.False( categoriser.Index.Contains( "the" ) );
                Assert.Equal( "cooking", categoriser.classify( corpus.NewDocuments()[ 1 ] ).Name );
            }
        }

        [Fact]
        public void LogFilterEchoesTheTokensItPassesOn()
        {
            // Console.Out is redirected to capture the echo and restored in finally, so a failed
            // assertion does not leave later tests writing into the StringWriter.
            TextWriter console = Console.Out;
            StringWriter echo = new StringWriter();
            Console.SetOut( echo );
            try
            {
                Assert.Equal( new[] { "Two", "words" }, Tokens( new LogFilter( new WordTokenizer( "Two words" ) ) ) );
            }
            finally
            {
                Console.SetOut( console );
            }
            // The expected echo is each token followed by a space, then one newline.
            Assert.Equal( "Two words " + Environment.NewLine, echo.ToString() );
        }
    }
}
