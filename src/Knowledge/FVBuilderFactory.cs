using log4net;
using iText.Knowledge;

namespace iText.Knowledge
{
    public class FVBuilderFactory
    {
        #region inner types

        /// <summary>
        /// The numbers are fixed values and may be relied on when stored.
        /// </summary>
        public enum BuilderType{
            Binary = 0,
            TermFrequency = 1,
            TFIDF = 2
        };

        #endregion
    }
}
