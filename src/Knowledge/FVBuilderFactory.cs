/*
 * Creates the feature-vector builder for a BuilderType, wired to the given KnowledgeManager's
 * current Index and Analyzer; unknown values throw ITextException.
 */
using log4net;
using iText.Knowledge;

namespace iText.Knowledge
{
    public class FVBuilderFactory
    {
        #region inner types

        public enum BuilderType{
            Binary = 0,
            TermFrequency = 1,
            TFIDF = 2
        };

        #endregion
        public static IFeatureVectorBuilder Create( BuilderType type, KnowledgeManager km )
        {
            switch ( type )
            {
                case BuilderType.Binary:
                    return new BinFeatureVectorBuilder( km.Index, km.Analyzer );
                case BuilderType.TermFrequency:
                    return new TFFeatureVectorBuilder( km.Index, km.Analyzer );
                case BuilderType.TFIDF:
                    // TFIDF also gets the total document count across all categories, fixed at
                    // creation, as N in log(1 + N/df); with N=10 and df=2, tf is weighted by log
                    // 6.
                    return new TFIDFFeatureVectorBuilder( km.Index, km.Analyzer, km.Categories.DocumentCount );
                default:
                    throw new ITextException( "Wrong FeatureVectorBuilderType chosen" );
            }
        }
    }
}
