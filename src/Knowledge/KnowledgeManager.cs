using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Reflection;
using iText.Knowledge;
using iText.Text;
using log4net;

namespace iText.Knowledge
{
	/// <summary>
	/// This class is responsible for building the initial index
    /// of the knowledgebase.
	/// It also takes care of feature-selecting and
    /// constructing the feature vectors
	/// </summary>
    [Serializable]
    public class KnowledgeManager : ISerializable
    {
        #region instance vars
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private CategoriserArgs args;
        private Categories categories = null;
        private Index index = null;
        private IAnalyzer analyzer = null;
        private IFeatureVectorBuilder fvBuilder = null;
        #endregion
        #region events
        #endregion
        /// <summary>
        /// Constructor. Creates a whole set of Feature Vectors.
        ///  For each added Category a new set must be created.
        /// </summary>
        /// <param name="cat"></param>
        public KnowledgeManager( Categories cat, CategoriserArgs args )
        {
            this.args = args;
            this.categories = cat;
            this.index = new Index();
            this.analyzer = args.Analyzer;
            // Order matters: the index must be full before selection, and selection must run
            // before vectors are built.
            buildIndex();
            doFeatureSelection();
            buildFeatureVectors();
        }


        #region serialization
        /// <summary>
        /// args is not serialised, so it is null after deserialisation.
        /// </summary>
        protected KnowledgeManager( SerializationInfo info, StreamingContext context )
        {
            logger.Debug( "Deserialising KnowledgeManager" );
            index = (Index)info.GetValue( "index", typeof( Index ) );
            categories = (Categories)info.GetValue( "categories", typeof( Categories ) );
            fvBuilder = (IFeatureVectorBuilder)info.GetValue( "builder", typeof( IFeatureVectorBuilder ) );
            analyzer = (IAnalyzer)info.GetValue( "analyzer", typeof( IAnalyzer ) );


        }

        #endregion
        #region Properties

		/// <summary>
		/// the internal Index for access to all words etc.
		/// </summary>
		public Index Index{
			get
			{
				return index;
			}
		}

        /// <summary>
        /// the Categories this KnowledgeManager belongs to
        /// </summary>
        public Categories Categories
        {
            get
            {
                return categories;
            }
        }


        internal IAnalyzer Analyzer
        {
            get
            {
                return analyzer;
            }
        }

        #endregion

		
		#region Init / Builds 

		/// <summary>
		/// Creates the initial basic Index.
		/// Takes all Categories and 
		/// inserts all words to the Index
		/// </summary>
		private void buildIndex()
		{
			logger.Info( "Building initial index...." );
            // Clearing first keeps TF and DF from counting the same documents twice on a rebuild.
            index.Clear();
            categories.LoadAll();
			foreach( Category cat in categories )
			{
				foreach( Document doc in cat.Documents )
				{
					indexText( doc.getContent() );
				}
			}
		}
		
		/// <summary>
		/// Tokenizes the text by the given 
		/// analyzer and inserts TF and DF
		/// into the Index
		/// </summary>
		/// <param name="text"></param>
		private void indexText( string text )
		{
            IList indices = new ArrayList( );
			StringTokenizer tokenInput = analyzer.getTokenizer( text );
			Token token  = tokenInput.Next();
			while ( token != null )
			{
                // Counts each distinct token once per document, so the Add below raises DF by
                // exactly 1 per document and TF by its count there.
                int indexOfW = indices.IndexOf( new TermRef( token.Text ) );
                if ( indexOfW == -1 )
                {
                    indices.Add( new TermRef( token.Text ) );
                }
                else
                {
                    ( (TermRef)indices[ indexOfW ] ).count++;
                }
				token = tokenInput.Next();
			}
            foreach ( TermRef term in indices )
            {
                Index.Add( term.term, term.count, 1 );
            }
       
		}

        /// <summary>
        /// Throws some terms away who are not useftul for classification
        /// depends on the chosen method.
        /// </summary>
        private void doFeatureSelection()
        {
            logger.Info( "Feature Selection...." );
            // Feature selection renumbers the words, so vectors must be built only after this
            // step.
            Index newIndex = index.Filter( args.FeatureSelector );
            logger.Info( "Old Index WordCount: " + index.Count + ", New Index WordCount: " + newIndex.Count );
            // The old index is cleared before being replaced; anything still holding it sees it
            // empty.
            index.Clear();
            index = newIndex;            

        }
		
        /// <summary>
        /// For all categories, its documents and the documents knowledge will be
        /// transformed to vectors of feature occurances. The actual method depends on
        /// the chosen user options.
        /// </summary>
		private void buildFeatureVectors()
		{
            logger.Info( "Building FeatureVectors...." );
            // The builder gets this manager after the filtered index is in place.
            fvBuilder = FVBuilderFactory.Create( args.FeatureVectorBuilderType, this );
            IList docList;

			foreach( Category cat in categories )
			{
                docList = new ArrayList();
				foreach( Document doc in cat.Documents )
				{
					fvBuilder.buildFeatureVector( doc );
                    // Documents whose vector has zero length, meaning no indexed words, are
                    // removed from their category.
                    if ( doc.Vector != null && doc.Vector.EuklNorm > 0 )
                        docList.Add( doc );
                    else
                    {
                        logger.Debug( "Dropping document with no useful information" );
                    }
				}
                // Replaces each category's document list with only the kept documents.
                cat.Documents = docList;
			}
		}
         
		#endregion

        #region helpers

        /// <summary>
        /// convenient method for builders
        /// </summary>
        /// <param name="doc"></param>
        public void createFeatureVector( Document doc )
        {

            if ( fvBuilder != null )
                fvBuilder.buildFeatureVector( doc );
            else
                logger.Error( "Knowledge hasn't been initialised..." );
        }

      
        #endregion 

        #region serialisation

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "index", index );
            info.AddValue( "categories", categories );
            info.AddValue( "builder", fvBuilder );
            info.AddValue( "analyzer", analyzer );
        }

        /// <summary>
        /// assigns the loaded index to the 
        /// DF hashtable
        /// </summary>
        /// <param name="sender"></param>
        public void OnDeserialization( object sender )
        {
            this.index.OnDeserialization( this );
            logger.Debug( "Deserialization finished." );
        }

        #endregion 

        #region inner types

        /// <summary>
        /// inner structure binding the frequency of a term
        /// in a document and the term itself. helper structure
        /// </summary>
        private class TermRef
        {
            #region instance vars
            public string term;
            public int count = 1;
            #endregion 

            public TermRef( string term )
            {
                this.term = term;
            }

            #region overrides

            public override bool Equals( object obj )
            {
                return term.Equals( ( (TermRef)obj ).term );
            }

            public override int GetHashCode()
            {
                return term.GetHashCode();
            }

            public override string ToString()
            {
                return "Term: " + term + " , Count: " + count;
            }
            #endregion 


        }
        #endregion
    }
}
