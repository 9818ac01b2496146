/*
 * Creates a multi-class classifier for the chosen ClassifierType. Both naive Bayes variants are
 * built over the given KnowledgeManager's Index, while the SVM variant takes no knowledge at
 * creation. Any other enum value throws ClassifierException.
 */
using System;
using iText.Knowledge;

namespace iText.Classifier
{
    public class ClassifierFactory
    {
        #region inner types

        public enum ClassifierType
        {
            // ordering is important. don't change!
            ComplementNaiveBayes = 0,
            NaiveBayes = 1,
            SupportVectorMachine = 2
        };

        #endregion
        public static IMultiClassClassifier Create
            ( ClassifierType type,
              KnowledgeManager knowledge )
        {           

            switch( type )
            {
                case ClassifierType.ComplementNaiveBayes:
                    return new NaiveBayes.ComplementNaiveBayesClassifier( knowledge.Index );
                case ClassifierType.NaiveBayes:
                    return new NaiveBayes.NaiveBayesClassifier( knowledge.Index );
                case ClassifierType.SupportVectorMachine:
                    return new SVM.MultiClassSVM( );
                default:
                    // Reached only for values outside the three declared members, such as
                    // (ClassifierType)3.
                    throw new ClassifierException( "Wrong ClassificationMethod chosen" );
            }
           
        }
    }
}
