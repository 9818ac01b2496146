using System;
using System.Collections; 
using System.Reflection;
using System.Runtime.Serialization;
using log4net;

namespace iText.Knowledge
{
	[ Serializable ]
	public class Categories : IEnumerable, ISerializable
	{


        /// <summary>
        /// Subscribable Event occurs when a category is added
        /// </summary>
        public event CategoryEventHandler Added;

        /// <summary>
        /// Subscribable Event occurs when a category is removed
        /// </summary>
        public event CategoryEventHandler Removed;

        /// <summary>
        /// Subscribable Event occurs when a  category is changed
        /// </summary>
        public event CategoryEventHandler Changed;


        /// <summary>
        /// Subscribable Event occurs when a category is loaded / documents loaded
        /// </summary>
        public event ProgressHandler Progress;


        private IList list = null;
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private int version = 0;
		public Categories()
		{
			logger.Debug( "Creating Categories Object" );
			list = new ArrayList();
		}


        #region serialization
        protected Categories( SerializationInfo info, StreamingContext context )
        {
            // version is not serialised and restarts at 0 after deserialisation.
            list = (ArrayList)info.GetValue( "categories", typeof( ArrayList ) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "categories", list );
        }

        #endregion
        #region fireEvents

        /// <summary>
        /// fires a new Event if a category is added
        /// </summary>
        /// <param name="newCategory">the new category</param>
        protected void OnAdded( Category cat )
        {
            logger.Debug( "Event: Category " + cat.ID + " added" );
            if ( Added != null )
                Added( cat );
        }

        /// <summary>
        /// fires a new Event if a category is removed
        /// </summary>
        /// <param name="newCategory">the new category</param>
        protected void OnRemoved( Category cat )
        {
            logger.Debug( "Event: Category " + cat.ID + " removed" );
            if ( Removed != null )
                Removed( cat );
        }

        /// <summary>
        /// fires a new Event if a category is changed
        /// </summary>
        /// <param name="newCategory">the new category</param>
        protected void OnChanged( Category cat )
        {
            logger.Debug( "Event: Category " + cat.ID + " changed" );
            if ( Changed != null )
                Changed( cat );
        }


        /// <summary>
        /// fires new Event to inform listeners of
        /// the current loading progress
        /// </summary>
        /// <param name="percent"></param>
        private void fireProgress( double percent )
        {
            if ( Progress != null )
            {
                // Handlers are called one by one; an exception in one stops the rest.
                foreach ( ProgressHandler e in Progress.GetInvocationList() )
                {
                    e( percent );
                }
            }
        }

        #endregion

        #region IEnumerable Member
       

		#endregion        
 
        #region add / remove

        /// <summary>
        /// Adds a new category to the list
        /// </summary>
        /// <param name="newCategory">New Category</param>
        public void Add( Category newCategory )
        {

            // Both a null and an invalid category are rejected with the same "null" message.
            if ( newCategory != null && newCategory.Valid )
            {
                foreach ( Category c in list )
                {
                    // check for unique name and id?
                    // or just combination
                    if ( newCategory.Equals( c ) )
                    {
                        throw new ITextException( "Cannot add two Categories with the same Identifier!" );

                    }
                }
                logger.Debug( "New Category " + newCategory.Name + " added to Categories" );
                list.Add( newCategory );
                // Every change bumps version, so any enumerator created before it throws on its
                // next use.
                version++;
                // A new category always loads on the next LoadAll.
                newCategory.NeedsLoad = true;
                OnAdded( newCategory );
            }
            else
                throw new ITextException( "New category is null!" );
        }

        /// <summary>
        /// Remove a category to the list
        /// </summary>
        /// <param name="newCategory">Category</param>
        public void Remove( Category category )
        {
            if ( category != null )
            {
                // Resolves the category through an indexer with a Category argument.
                int index = this[category];

                if ( index > -1 )
                {
                    list.RemoveAt( index );
                    version++;
                    OnRemoved( category );
                }
            }
        }

        /// <summary>
        /// Changes a category 
        /// Use if category name or contained documents
        /// where changed. Calls onChanged Event
        /// </summary>
        /// <param name="category"></param>
        public void Change( Category category )
        {
            if ( category != null )
            {
                int index = this[category];
                if ( index > -1 )
                {
                    category.NeedsLoad = true;
                    version++;
                    OnChanged( category );
                }
            }
        }

        #endregion 
        
        #region Properties

        

        /// <summary>
        /// The number of categories in this Categories object
        /// </summary>
        public int Count
        {
            get
            {
                return list.Count;
            }
        }

        /// <summary>
        /// the Number of Documents in all categories
        /// </summary>
        public int DocumentCount
        {
            get
            {

                int num = 0;
                foreach ( Category cat in list )
                    num += cat.Documents.Count;
                return num;
            }
        }


        #endregion

        #region load / iteration

        /// <summary>
        /// Loads all knowledge for all categories
        /// depends on the hard disc implementation behind the categories
        /// </summary>
        public void LoadAll()
        {
            fireProgress( 0 );
            if ( Count > 0 )
            {
                // Each category adds its share of 100 percent.
                double percentPerCategory = 100.0 / Count;
                double n = 0;

                foreach ( Category category in list )
                {
                    if ( category.NeedsLoad )
                        category.Load();
                    n = n + percentPerCategory;
                    fireProgress( n );
                }
            }
            // The final report is always 100, after the intermediate values from the loop above.
            fireProgress( 100 );
        }

        #endregion 

        #region ToArray
        /// <summary>
        /// getting a category by its ID
        /// </summary>
        public Category this[ string ID ]
        {
            get
            {

                Category cat = null;
                foreach ( Category c in list )
                {
                    // Returns the first match, or null if no ID matches.
                    if ( c.ID == ID )
                    {
                        cat = c;
                        break;
                    }

                }
                return cat;
            }
        }

        /// <summary>
        /// the position of a category (matched by ID), -1 if it is not in this collection
        /// </summary>
        public int this[ Category category ]
        {
            get
            {
                return list.IndexOf( category );
            }
        }

        /// <summary>
        /// getting a category by Indexer
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public Category this[ int index ]
        {
            get
            {
                if ( index >= 0 && index < list.Count )
                    return (Category)list[ index ];
                else
                {
                    throw new ArgumentOutOfRangeException( "Category with index " + index + " doesn't exist" );
                }
            }
        }
        #endregion

        #region contains

        /// <summary>
        /// Tells wether a category contains the given document
        /// used for testing set
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool Contains( Document searchDoc )
        {
            foreach ( Category category in list )
            {
                foreach ( Document doc in category.Documents )
                {
                    // Matches by Document.Equals.
                    if ( searchDoc.Equals( doc ) )
                        return true;

                }

            }
            return false;
        }
        #endregion

        #region Enumerators

        public CategoriesEnumerator GetEnumerator()
        {
            return new CategoriesEnumerator( this );
        }

        // Explicit interface implementation for IEnumerable
        // requires that public GetEnumerator be defined.
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }


        #endregion

        #region inner types 

        public class CategoriesEnumerator : IEnumerator
        {
            private Categories parent;
            private int index;
            private int version;

            // Enumerators are usually constructed by a parent enumerable.
            internal CategoriesEnumerator( Categories c )
            {
                parent = c;
                version = c.version;
                Reset();
            }
            #region IEnumerator Member

            // Advance the enumerator to the next index.
            public bool MoveNext()
            {
                CheckChanges();
                // index starts at -1, so the first MoveNext moves to 0 and an empty list returns
                // false at once.
                if ( index >= ( parent.Count - 1 ) )
                {
                    return false;
                }
                else
                    index++;
                return true;
            }

            // The current property is the value at the current index.
            public Category Current
            {
                get
                {
                    CheckChanges();
                    return parent[ index ];
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            // Reset the index to its initial value.
            public void Reset()
            {
                CheckChanges();
                index = -1;
            }

            #endregion
            #region helpers


            /// <summary>
            /// checks for changed list
            /// </summary>
            private void CheckChanges()
            {
                // Compares against the version taken at creation; Reset also checks, so a stale
                // enumerator cannot be reset.
                if ( version != parent.version )
                {
                    throw new System.InvalidOperationException( "Enumerable Object has been modified..." );
                }
            }


            #endregion 

        }


        #endregion

	}
	
}
