using System;
using System.Collections;
using System.Reflection;
using log4net;

namespace iText.Knowledge
{
    /// <summary>
    /// This interface shows the common way to provide 
    /// several techniques to select the relevant features.
    /// </summary>
    public interface IFeatureSelector
    {
        /// <summary>
        /// returns a new index which contains 
        /// the attributes of the old index which
        /// survived the feature selection progress
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Index Filter( Index input );
    }

    /// <summary>
    /// Document frequency feature selection
    /// If a particular term (word) occurs less than
    /// the specified threshold this term will be dropped
    /// from the Index
    /// </summary>
    
    public class DFFeatureSelector : IFeatureSelector
    {
        #region instance vars
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private int minDocFreq = 1;

        #endregion

        #region implementation

        /// <summary>
        /// default constructor. takes the 
        /// minimm frequency which needs to occur to stay
        /// for classification.
        /// </summary>
        /// <param name="minDocFreq"></param>
        public DFFeatureSelector(int minDocFreq)
        {
            this.minDocFreq = minDocFreq;
        }
               
        /// <summary>
        /// The result is a fresh Index, so positions in input do not carry over.
        /// </summary>
        public Index Filter( Index input )
        {
            Index newIndex = new Index();
            Index.IndexEntry e;
            foreach ( DictionaryEntry en in input.word2Index )
            {
                e = (Index.IndexEntry)en.Value;
                // Words whose DF is below minDocFreq are dropped; surviving words get new
                // positions in the new index, numbered in hashtable order.
                if ( e.DF >= minDocFreq )
                {
                    newIndex.Add( (string)en.Key, e.TF, e.DF );
                }else
                    if ( logger.IsDebugEnabled )
                        logger.Debug( "Removing from Index: " + en.Key + ": tf " + e.TF + " df " + e.DF + "\n" );
            }
            return newIndex;
        }

       
        #endregion

    }
}
