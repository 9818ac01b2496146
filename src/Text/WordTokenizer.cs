using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Reflection;
using iText.Text;
using log4net;
namespace iText.Text
{
    /// <summary>
    /// implements a tokenizer that is able to 
    /// tokenize text based on words.
    /// uses regular expression to sepearte input text 
    /// in words
    /// </summary>
    public sealed class WordTokenizer : StringTokenizer
    {
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        /// <summary>
        /// Matches runs of letters: digits, non-word characters, hyphens and underscores all
        /// separate tokens.
        /// </summary>
        private Regex re = new Regex( @"[^\d\W\-_]+" );
        private MatchCollection m = null;
        private int i = 0;

        /// <summary>
        /// constructor with string
        /// </summary>
        /// <param name="input"></param>
        public WordTokenizer( string input )
        {
            // A null input yields a tokenizer that returns null at once.
            if ( input != null )
            {
                m = re.Matches( input );
            }
            else
            {
                logger.Info( "Cannot tokenize empty text" );
            }
        }

        /// <summary>
        /// returns next token
        /// </summary>
        /// <returns></returns>
        public override Token Next()
        {
            Token t = null;
            if ( m != null && i < m.Count )
            {
                string s = m[ i ].Value;
                if ( s != "" )
                {
                    t = new Token( s, m[ i ].Index );
                }
                i++;
            }
            return t;
        }
    }
    /// <summary>
    /// simple stop word filtering
    /// should be put in between of 
    /// the chain
    /// </summary>
    public sealed class StopWordFilter : StringTokenizer
    {
        private StringTokenizer stk = null;
        private Hashtable stopWords = null;
        public StopWordFilter( StringTokenizer stk, Hashtable stopWords )
        {
            this.stk = stk;
            this.stopWords = stopWords;
        }
        public override Token Next()
        {
            Token t = stk.Next();
            while ( t != null )
            {
                // A null table disables filtering; the check is case sensitive.
                if ( stopWords == null || !stopWords.Contains( t.Text ) )
                {
                    return t;
                }
                t = stk.Next();
            }
            return null;
        }
    }
}
