using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DordeFen
{
    /// <summary>
    /// Finds the keywords in a text, the longest first where two start at the same place, and masks them.
    /// </summary>
    public class KeywordSearch
    {
        private readonly List<string> keywords;

        public KeywordSearch(IEnumerable<string> keywords)
        {
            this.keywords = keywords == null
                ? new List<string>()
                : keywords.Where(k => !string.IsNullOrEmpty(k)).OrderByDescending(k => k.Length).ToList();
        }

        /// <summary>Every keyword found, left to right; a found keyword is passed over whole.</summary>
        public List<KeywordSearchResult> FindAllKeywords(string text)
        {
            List<KeywordSearchResult> results = new List<KeywordSearchResult>();
            int i = 0;
            while (i < text.Length)
            {
                string found = keywords.FirstOrDefault(k => string.CompareOrdinal(text, i, k, 0, k.Length) == 0);
                if (found == null)
                {
                    i++;
                    continue;
                }
                results.Add(new KeywordSearchResult(i, found));
                i += found.Length;
            }
            return results;
        }

        /// <summary>The text with every keyword found replaced by as many '*'.</summary>
        public string FilterKeywords(string text)
        {
            StringBuilder masked = new StringBuilder(text);
            foreach (KeywordSearchResult result in FindAllKeywords(text))
            {
                for (int i = 0; i < result.Keyword.Length; i++)
                {
                    masked[result.Index + i] = '*';
                }
            }
            return masked.ToString();
        }
    }
}
