/*
 * A command-line front end that either trains a model from a folder whose subfolders are the
 * categories, or loads a saved model and prints a category name for each given file. Main checks
 * the arguments and sends them to Train or Classify; anything it does not accept goes to
 * PrintUsage. Train builds one DirectoryCategory per subfolder, trains a Categoriser and saves it.
 * Classify loads that file and classifies each remaining argument in turn. An ITextException
 * becomes a message on standard error and exit code 1.
 */
using System;
using System.IO;
using iText.Classifier;
using iText.Knowledge;

namespace iText.Examples
{
    /// <summary>
    /// The library's start: trains a model on a folder of category folders and classifies files
    /// with a saved model.
    /// </summary>
    public static class Program
    {
        private const string Usage =
            "usage: Categorise train <folder> <model-file> [ComplementNaiveBayes|NaiveBayes|SupportVectorMachine]\n" +
            "       Categorise classify <model-file> <file>...";

        public static int Main( string[] args )
        {
            try
            {
                // Train needs three or four arguments and a folder that exists. If either check
                // fails, control falls through to the classify test below, and because args[0] is
                // "train" that ends in the usage text.
                if ( args.Length >= 3 && args.Length <= 4 && args[ 0 ] == "train" && Directory.Exists( args[ 1 ] ) )
                {
                    CategoriserArgs categoriserArgs = new CategoriserArgs();
                    if ( args.Length == 4 )
                    {
                        ClassifierFactory.ClassifierType type;
                        // Enum.TryParse also accepts a numeric string such as "7" and yields a
                        // value that no member has, so IsDefined must reject that case as well.
                        // Names are matched case-sensitively.
                        if ( !Enum.TryParse( args[ 3 ], out type ) || !Enum.IsDefined( typeof( ClassifierFactory.ClassifierType ), type ) )
                            return PrintUsage();
                        categoriserArgs.ClassifierType = type;
                    }
                    return Train( args[ 1 ], args[ 2 ], categoriserArgs );
                }
                if ( args.Length >= 3 && args[ 0 ] == "classify" )
                {
                    // Every file from index 2 on is checked before any work starts, so one missing
                    // file prints the usage text and nothing is classified.
                    for ( int i = 2; i < args.Length; i++ )
                    {
                        if ( !File.Exists( args[ i ] ) )
                            return PrintUsage();
                    }
                    return Classify( args );
                }
                return PrintUsage();
            }
            catch ( ITextException e )
            {
                // Only ITextException is caught here; any other exception leaves Main unhandled.
                Console.Error.WriteLine( e.Message );
                return 1;
            }
        }

        private static int Train( string folder, string modelFile, CategoriserArgs categoriserArgs )
        {
            Categories categories = new Categories();
            string[] subfolders = Directory.GetDirectories( folder );
            // Directory.GetDirectories returns folders in no guaranteed order. The ordinal sort
            // fixes the order in which categories are added, and uppercase sorts first, so "Sport"
            // comes before "cooking".
            Array.Sort( subfolders, StringComparer.Ordinal );
            foreach ( string subfolder in subfolders )
                categories.Add( new DirectoryCategory( Path.GetFileName( subfolder ), subfolder ) );

            Categoriser categoriser = new Categoriser( categoriserArgs );
            // The format "{0:0}" rounds to a whole number, so 33.333 prints as "training: 33%".
            categoriser.Progress += delegate( double percent ) { Console.WriteLine( "training: {0:0}%", percent ); };
            categoriser.train( categories );
            categoriser.SaveState( modelFile );
            Console.WriteLine( "saved {0} ({1} categories)", modelFile, categories.Count );
            return 0;
        }

        private static int Classify( string[] args )
        {
            Categoriser categoriser = Categoriser.LoadState( args[ 1 ] );
            // The model file is args[1], so results start at index 2. Each line is the path
            // followed by the Name of the category that classify returns.
            for ( int i = 2; i < args.Length; i++ )
                Console.WriteLine( "{0}: {1}", args[ i ], categoriser.classify( new FileDocument( args[ i ] ) ).Name );
            return 0;
        }

        private static int PrintUsage()
        {
            Console.Error.WriteLine( Usage );
            return 1;
        }
    }
}
