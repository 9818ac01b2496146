namespace iText.Text
{
    /// <summary>
    /// English stemmer for the DefaultAnalyzer: hands each word to the Porter stemmer of
    /// Lucene.Net.Analysis.Common.
    /// </summary>
    public sealed class PorterStemmer : IStemmer
    {
        private Lucene.Net.Tartarus.Snowball.Ext.PorterStemmer stemmer = new Lucene.Net.Tartarus.Snowball.Ext.PorterStemmer();

        public string Stem( string word )
        {
            stemmer.SetCurrent( word );
            stemmer.Stem();
            return stemmer.Current;
        }
    }
}
