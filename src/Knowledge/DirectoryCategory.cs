using System;
using System.Collections;
using System.IO;

namespace iText.Knowledge
{
    /// <summary>
    /// A category kept as a folder of text files; its ID is the folder.
    /// </summary>
    [Serializable]
    public class DirectoryCategory : Category
    {
        public DirectoryCategory( string name, string directory )
            : base( name, directory )
        {
        }

        /// <summary>
        /// valid while the folder exists
        /// </summary>
        public override bool Valid
        {
            get
            {
                return Directory.Exists( ID );
            }
        }

        /// <summary>
        /// One FileDocument per file in the folder, sorted by name.
        /// </summary>
        public override void Load()
        {
            string[] files = Directory.GetFiles( ID );
            Array.Sort( files, StringComparer.Ordinal );
            IList docs = new ArrayList();
            foreach ( string file in files )
            {
                docs.Add( new FileDocument( file ) );
            }
            Documents = docs;
            NeedsLoad = false;
        }
    }
}
