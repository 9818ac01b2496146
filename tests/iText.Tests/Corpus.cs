/*
 * Writes a small labelled corpus under a fresh temp folder when it is constructed and deletes that
 * folder on Dispose, so each test that uses it in a using block starts from the same files. Texts
 * drives both the files written and the category list. Write puts any extra text under Root, and
 * NewDocuments adds unseen test texts.
 */
using System;
using System.IO;
using iText.Knowledge;

namespace iText.Tests
{
    /// <summary>
    /// Writes a small corpus to a temp folder: one sub-folder of text files per category.
    /// </summary>
    public sealed class Corpus : IDisposable
    {
        /// <summary>
        /// In each row the first entry is the category name and the rest are its documents. Three
        /// categories of four texts give the 12 documents that the weighting and count tests rely
        /// on.
        /// </summary>
        public static readonly string[][] Texts =
        {
            new[] { "sport", "The team played a football match and the player scored a goal.",
                "Our football team won the match with a late goal from the young player.",
                "The player trained with the team before the football match.",
                "A goal in the last minute of the match made the team champions." },
            new[] { "cooking", "Bake the bread in a hot oven with flour, butter and sugar.",
                "Mix the flour and the sugar, add butter and bake the cake in the oven.",
                "This recipe needs flour, butter and a slow oven to bake.",
                "The cake recipe asks for sugar and butter before you bake it." },
            new[] { "computing", "The computer runs the program from memory and the software crashed.",
                "Write the program code and load the software into computer memory.",
                "The software engineer wrote code that uses too much memory.",
                "Compile the code of the program on a fast computer." },
        };

        /// <summary>
        /// The GUID in "N" form is 32 hex digits without dashes. Each Corpus therefore gets its own
        /// folder, and tests running side by side do not share files.
        /// </summary>
        public readonly string Root = Path.Combine( Path.GetTempPath(), "itext-" + Guid.NewGuid().ToString( "N" ) );

        public Corpus()
        {
            foreach ( string[] category in Texts )
            {
                // The loop starts at 1 to skip the category name, so each category folder gets
                // doc1.txt to doc4.txt.
                for ( int i = 1; i < category.Length; i++ )
                    Write( Path.Combine( category[ 0 ], "doc" + i + ".txt" ), category[ i ] );
            }
        }

        public Categories Categories()
        {
            Categories categories = new Categories();
            foreach ( string[] category in Texts )
                categories.Add( new DirectoryCategory( category[ 0 ], Path.Combine( Root, category[ 0 ] ) ) );
            return categories;
        }

        public FileDocument Write( string relativePath, string text )
        {
            string path = Path.Combine( Root, relativePath );
            // CreateDirectory also creates missing parents and does nothing if the folder exists,
            // so Write can place a file in a new subfolder.
            Directory.CreateDirectory( Path.GetDirectoryName( path ) );
            File.WriteAllText( path, text );
            return new FileDocument( path );
        }

        /// <summary>
        /// New texts, one per category in the order of Texts, written outside the category folders.
        /// </summary>
        public FileDocument[] NewDocuments()
        {
            // Calling this twice writes the same three files again and returns new FileDocument
            // objects for them.
            return new[] {
                Write( "new/sport.txt", "The player kicked the football and the team cheered the goal." ),
                Write( "new/cooking.txt", "Put butter and sugar in the flour and bake it in the oven." ),
                Write( "new/computing.txt", "The program ran out of memory on the old computer." ) };
        }

        public void Dispose()
        {
            // The recursive delete also removes anything tests wrote under Root, such as models
            // and stop-word lists.
            Directory.Delete( Root, true );
        }
    }
}
