using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Text;
using System.Reflection;
using iText.Text;
using log4net;

namespace iText.Knowledge
{
    /// <summary>
    /// The Index is resopnsible for keeping track of 
    /// all occurring words, term frequencies of each class
    /// and document frequencies of all classes.
    /// The Index may be cleaned up by GC since this is an implementation
    /// detail and shall not be exposed to the API.
    /// </summary>
    [Serializable]
    public class Index : ISerializable, IDeserializationCallback
    {
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

        private Hashtable indexToWord = null;
        internal Hashtable word2Index = null;

        public Index()
        {
            indexToWord = new Hashtable();
            word2Index = new Hashtable();
            logger.Debug( "New Index created...." );
        }

        #region serialization

        /// <summary>
        /// Only word2Index is restored here; indexToWord stays null until the formatter calls
        /// OnDeserialization, which rebuilds it.
        /// </summary>
        protected Index( SerializationInfo info, StreamingContext context )
        {
            logger.Info( "Deserialization of Index..." );
            word2Index = (Hashtable)info.GetValue( "word2Index", typeof( Hashtable ) );

        }

        #endregion

        #region add

        /// <summary>
        /// Add a new word to the index
        /// </summary>
        /// <param name="newWord"></param>
        /// <param name="tf">current tf</param>
        /// <param name="df">current df</param>
        /// <returns>actual index of the word</returns>
        public int Add( string newWord, int tf, int df )
        {
            
            // A known word has its TF and DF added to; a new word gets the next free position, so
            // positions stay 0..Count-1 with no gaps.
            IndexEntry entry = (IndexEntry)word2Index[ newWord ];
            int ret = -1;
            if ( entry == null )
            {
                // The next position equals the current count, e.g. the fourth distinct word gets
                // 3.
                int index = word2Index.Count;
                word2Index.Add( newWord, new IndexEntry( index, tf, df ) );
                indexToWord.Add( index, newWord );
                ret = index;
            }
            else
            {
                entry.TF += tf;
                entry.DF += df;
                ret = entry.Index;
            }
            if ( logger.IsDebugEnabled )
                logger.Debug( "Word : " + newWord + " added at index " + ret);
            return ret;
        }

        #endregion

        #region contains

        /// <summary>
        /// tells wether the word is known or not
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public bool Contains( string word )
        {
            return word2Index.Contains( word );
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets a string from its index,
        /// throws exception if index doesn't exist
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string this[ int index ]
        {
            get
            {
                if ( index >= 0 && indexToWord.Count - index > 0 )
                    return (string)indexToWord[ index ];
                else
                    throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets an index from a string from this list, returns
        /// -1 if this word is unknown
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>        
        public int this[ string word ]
        {
            get
            {
                int ret = -1;
                if ( Contains( word ) )
                    ret = ( (IndexEntry)word2Index[ word ] ).Index;
                return ret;
            }
        }

        /// <summary>
        /// clean up function. clears this index
        /// </summary>
        public void Clear()
        {
            indexToWord.Clear();
            word2Index.Clear();
            logger.Debug( "Index cleared up..." );
            
        }

        /// <summary>
        /// the number of distinct words
        /// </summary>
        public int Count
        {
            get
            {
                return word2Index.Count;
            }
        }

        /// <summary>
        /// Returns a new index from the selector; this one is left as it is.
        /// </summary>
        public Index Filter( IFeatureSelector selector )
        {
            return selector.Filter( this );
        }

        #endregion

        #region helpers

        /// <summary>
        /// the string to print out
        /// the index for debug output
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            IndexEntry e;
            foreach ( DictionaryEntry en in word2Index )
            {
                e = (IndexEntry)en.Value;
                sb.Append( en.Key + ": tf " + e.TF + " df " + e.DF + "\n" );
            }
            return sb.ToString();
        }
        /// <summary>
        /// inner type to represent an entry in
        /// the index
        /// </summary>
        [Serializable]
        internal class IndexEntry
        {
            private int index = 0;
            private int tf = 0;
            private int df = 0;

            public IndexEntry( int index, int tf, int df )
            {
                this.index = index;
                this.tf = tf;
                this.df = df;
            }

            public int Index
            {
                get
                {
                    return index;
                }
                set
                {
                    index = value;
                }
            }

            public int TF
            {
                get
                {
                    return tf;
                }
                set
                {
                    tf = value;
                }
            }

            public int DF
            {
                get
                {
                    return df;
                }
                set
                {
                    df = value;
                }
            }

        }

        #endregion

        #region serialization

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "word2Index", word2Index );
        }

        /// <summary>
        /// builds the original hash table
        /// </summary>
        /// <param name="sender"></param>
        public void OnDeserialization( object sender )
        {
            // Rebuilds the reverse map from each entry's stored position.
            indexToWord = new Hashtable();

            if ( word2Index != null )
            {
                // The formatter may call this before the table's own callback has refilled it.
                word2Index.OnDeserialization( sender );
                IndexEntry entry;
                foreach ( DictionaryEntry en in word2Index )
                {
                    entry = (IndexEntry)en.Value;
                    indexToWord.Add( entry.Index, en.Key );
                }
            }
            logger.Info( "Deserialization of Index finished" );
        }

        #endregion
    }
}
