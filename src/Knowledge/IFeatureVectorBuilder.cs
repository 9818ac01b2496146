using System;
using System.Runtime.Serialization;
using log4net;
using System.Reflection;
using iText.Text;

namespace iText.Knowledge
{
    public interface IFeatureVectorBuilder
    {
        
        /// <summary>
        /// takes one document and convnerts it to a 
        /// feature vector. this method will be called by all 
        /// document which shall be added to the index. 
        /// </summary>
        /// <param name="doc"></param>
        void buildFeatureVector( Document doc );
    
    }

      
    /// <summary>
    /// Binary feature vector builder
    /// each dimension gets 1 if the feature (word)
    /// occured at least one time in the document
    /// </summary>
    [Serializable]
    public class BinFeatureVectorBuilder : IFeatureVectorBuilder, ISerializable
    {
        #region instance vars
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private Index index = null;
        private IAnalyzer analyzer = null;


        #endregion 
        public BinFeatureVectorBuilder( Index index, IAnalyzer analyzer )
        {
            this.index = index;
            this.analyzer = analyzer;
        }
        #region serialization

        protected BinFeatureVectorBuilder( SerializationInfo info, StreamingContext context )
        {
            index = (Index)info.GetValue( "index", typeof( Index ) );
            analyzer = (IAnalyzer)info.GetValue( "analyzer", typeof( IAnalyzer ) );
        }

        #endregion 
        #region IFeatureVectorBuilder Member

        /// <summary>
        /// takes the document text and tokenizes it. if a word
        /// is a valid word (belongs to the index) the 
        /// corresponding dimension of the 
        /// array is set to 1, other wise it
        /// keeps its initial value (0) 
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public void buildFeatureVector( Document doc )
        {
 
            FeatureVector vector = new FeatureVector();
            StringTokenizer tok = analyzer.getTokenizer( doc.getContent() );
            Token t = tok.Next();
            while ( t != null )
            {                
                Index.IndexEntry entry = (Index.IndexEntry)index.word2Index[ t.Text ];
                if ( entry != null )
                {
                    vector[ entry.Index ] = 1;
                }
                t = tok.Next();
            }
            if ( logger.IsDebugEnabled )
                logger.Debug( "Created Featurevector for " + doc.ID + "\n"
                   + vector.ToString() );
            doc.Vector = vector;
        }

        #endregion

        #region serialisation

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "index", index );
            info.AddValue( "analyzer", analyzer );
        }

        #endregion
    }
    /// <summary>
    /// Builds feature vector keeping the term frequency 
    /// of each word as its component.
    /// </summary>
    [Serializable]
    public class TFFeatureVectorBuilder : IFeatureVectorBuilder, ISerializable
    {
       
        #region instance vars
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private Index index = null;
        private IAnalyzer analyzer = null;
        #endregion

        public TFFeatureVectorBuilder( Index index, IAnalyzer analyzer )
        {
            this.index = index;
            this.analyzer = analyzer;
        }
        #region serialization
        protected TFFeatureVectorBuilder( SerializationInfo info, StreamingContext context )
        {
            index = (Index)info.GetValue( "index", typeof( Index ) );
            analyzer = (IAnalyzer)info.GetValue( "analyzer", typeof( IAnalyzer ) );
        }

        #endregion 

        #region IFeatureVectorBuilder Member

        public void buildFeatureVector( Document doc )
        {

            FeatureVector vector = new FeatureVector( );
            StringTokenizer tok = analyzer.getTokenizer( doc.getContent() );
            Token t = tok.Next();
            while ( t != null )
            {
                Index.IndexEntry entry = (Index.IndexEntry)index.word2Index[ t.Text ];
                if ( entry != null )
                {
                    // Counts every occurrence, so a word seen three times gives 3.
                    vector[ entry.Index ] += 1;                    
                }
                t = tok.Next();
            }
            if ( logger.IsDebugEnabled )
                logger.Debug( "Created Featurevector for " + doc.ID + "\n"
                   + vector.ToString() );
            doc.Vector = vector;
        }

        #endregion
        #region serialization

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "index", index );
            info.AddValue( "analyzer", analyzer );
        }
        #endregion

    }
    /// <summary>
    /// Builds a feature vector where each dimension is created
    /// by multiplying tf with the log of the number of documents
    /// in relation to the documents the word occured in. 
    /// </summary>
    [Serializable]
    public class TFIDFFeatureVectorBuilder : IFeatureVectorBuilder
    {
        #region instance vars
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private Index index = null;
        private IAnalyzer analyzer = null;
        private int numAllDocs = 1;
        #endregion 

        /// <summary>
        /// numAllDocs is the document count used as the IDF numerator for every vector this builder
        /// makes.
        /// </summary>
        public TFIDFFeatureVectorBuilder( Index index, IAnalyzer analyzer, int numAllDocs )
        {
            this.index = index;
            this.analyzer = analyzer;
            this.numAllDocs = numAllDocs;
        }
        #region IFeatureVectorBuilder Member

        /// <summary>
        /// the actul method which creates the feature vector
        /// </summary>
        /// <param name="doc"></param>
        public void buildFeatureVector( Document doc )
        {
 
            FeatureVector vector = new FeatureVector();
            // Sized by the index word count, so every entry.Index from this index fits.
            int[] TermsDFs = new int[ index.Count ];

            StringTokenizer tok = analyzer.getTokenizer( doc.getContent() );
            Token t = tok.Next();
            while ( t != null )
            {                
                Index.IndexEntry entry = (Index.IndexEntry)index.word2Index[ t.Text ];
                if ( entry != null )
                {
                    vector[ entry.Index ] += 1;
                    // Records DF only for words seen in this document; the IDF loop below reads it
                    // only where the count is non-zero.
                    TermsDFs[ entry.Index ] = entry.DF;
                }
                t = tok.Next();
            }
            //apply IDF
            for ( int i = 0; i < vector.Dimension; i++ )
            {
                if ( vector[ i ] != 0 )
                    vector[ i ] = vector[ i ] * Math.Log( 1 + ( (double)numAllDocs / TermsDFs[ i ] ) );
                
            }
            // Normalize works in place and returns the same instance.
            vector = vector.Normalize();
            if ( logger.IsDebugEnabled )
                logger.Debug( "Created Featurevector for " + doc.ID + "\n"
                   + vector.ToString() );
            doc.Vector = vector;
        }
        #endregion


    }

    
}
