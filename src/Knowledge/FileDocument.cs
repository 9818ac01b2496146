using System;
using System.IO;

namespace iText.Knowledge
{
    /// <summary>
    /// A document kept as a text file; its ID is the file's path.
    /// </summary>
    [Serializable]
    public class FileDocument : Document
    {
        public FileDocument( string fileName )
            : base( fileName )
        {
        }

        /// <summary>
        /// the text of the file
        /// </summary>
        public override string getContent()
        {
            return File.ReadAllText( ID );
        }
    }
}
