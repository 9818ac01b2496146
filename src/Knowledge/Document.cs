using System;
using System.Reflection;
using log4net;
using iText.Knowledge;


namespace iText.Knowledge
{
    /// <summary>
    /// Document is the format for all possible knowledge. (All derived classes must contain text somehow).
    /// </summary>
    [Serializable]
	public abstract class Document
	{
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private string identifier = null;
        private FeatureVector vector = null;
        /// <summary>
        /// The DocumentBase Object.
        /// </summary>
        /// <param name="filename">A unique String to identify this document.</param>
        public Document( string ID )
        {
            this.identifier = ID;
            logger.Debug( "Document: " + ID + " created...." );

        }
        /// <summary>
        /// the original text (extracted) of this knowledge
        /// Must be overriden!
        /// </summary>
        /// <returns></returns> 
        public abstract string getContent();  

        /// <summary>
        /// Unique Identifier of this knowledge (e.g. path name).
        /// </summary>
        public string ID
        {
            get
            {
                return identifier;
            }
        }

        /// <summary>
        /// the knowledges feature vector
        /// is needed for classification
        /// </summary>
        public FeatureVector Vector
        {
            get
            {
                // Throws until a builder has set the vector.
                if ( vector == null )
                    throw new ITextException( "FeatureVectors must be created first.\n" + getContent() );
                return vector;
            }
            set
            {
                vector = value;
            }
        }

    }
}
