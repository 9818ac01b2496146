using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using log4net;


namespace iText.Knowledge
{
	/// <summary>
	/// Summary description for Category.
	/// </summary>
	[Serializable]
	public abstract class Category
	{
	
        #region instance vars
        [NonSerialized]
        private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private string name = null;   
        private string  identifier = null;
		/// <summary>
		/// Replaced with the filtered list once feature vectors are built.
		/// </summary>
		private IList documents = new ArrayList();
        /// <summary>
        /// True when created and set again by Categories.Add and Change; LoadAll only loads
        /// categories where it is true.
        /// </summary>
        private bool needsLoad = true;
        #endregion  
        /// <summary>
        /// New Category. Name and identifier needed.
        /// </summary>
        /// <param name="name">Category name</param>
        /// <param name="identifier">existing unique identifier</param>
		public Category( string name, string ID)
		{
            this.name = name;
            this.identifier = ID;
            logger.Debug( "Created Category : " + name + " with ID : " + ID );
		}


        #region Properties

        /// <summary>
        /// the category's ID. Must be unique (System wide)
        /// </summary>
        public string ID
        {
            get
            {
                return identifier;
            }
        }
        /// <summary>
        /// the category's name 
        /// category names do not need to be unique
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }


        /// <summary>
        /// the document representations for the subclasses
        /// </summary>
		public IList Documents
		{
			get
			{
				return documents;
			}
			set
			{
				// Setter replaces the whole list reference.
				documents = value;
                               
            }
		}
        public bool NeedsLoad
        {
            get
            {
                return needsLoad;
            }
            set
            {
                needsLoad = value;
            }

        }
        #endregion 

        /// <summary>
        /// valid if all necessary information is given
        /// </summary>
        public  abstract bool Valid
        {
            get;
        }
        /// <summary>
        /// Loads all the knowledge to make this category
        /// useful
        /// </summary>
        public abstract void Load( );

        #region overriden member functions

        /// <summary>
        /// compares Categories. ID-Inequality causes return of false 
        /// </summary>
        /// <param name="obj">another Category</param>
        /// <returns>true if another guy with same ID</returns>
        public override bool Equals( object obj )
        {
            // Equal only when IDs match; a null ID equals another null ID.
            return obj is Category && ( (Category)obj ).ID == ID;
        }

        /// <summary>
        /// Gets the Hash Code as the hash code of ID
        /// </summary>
        /// <returns>Hashcode of ID</returns>
        public override int GetHashCode()
        {
            // Throws when ID is null.
            return ID.GetHashCode();
        }

        /// <summary>
        /// the Category's representing string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder categoryString =
                new StringBuilder( "Category " + Name + " with id " + ID );

            foreach ( Document doc in documents )
            {
                categoryString.Append( "\n" + doc.ToString() );
            }
            return categoryString.ToString();

        }

        #endregion  
  
	}
}
