/*
 * Read-only pair of a match position and the matched keyword; Empty holds index -1 with an empty
 * keyword.
 */
namespace DordeFen
{
    public struct KeywordSearchResult
    {
        private int index;
        private string keyword;

        public KeywordSearchResult(int index, string keyword)
        {
            this.index = index;
            this.keyword = keyword;
        }

        public static readonly KeywordSearchResult Empty = new KeywordSearchResult(-1, string.Empty);

        public int Index
        {
            get { return index; }
        }

        public string Keyword
        {
            get { return keyword; }
        }
    }
}
