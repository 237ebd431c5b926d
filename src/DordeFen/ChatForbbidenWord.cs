/*
 * Blocked-word filter for chat text. KeywordsFilterClass.Init loads the word list asynchronously,
 * splits it on CRLF, drops empty lines and orders the words longest first. TextFilter builds its
 * KeywordSearch from that list only once, when the class is first used, so Init's load must have
 * finished by then.
 */
using System;
using System.Linq;

namespace DordeFen
{
    /// <summary>
    /// 过滤关键字实现类
    /// </summary>
    public class TextFilter
    {
        private static readonly KeywordSearch Ks = new KeywordSearch(KeywordsFilterClass.WordArray);

        /// <summary>
        /// 搜索聊天字符串屏蔽字符
        /// </summary>
        /// <param name="word"></param>
        public static bool FilterForBool(string word)
        {
            var result = Ks.FindAllKeywords(word);
            // True means the text is clear: no keyword was found.
            return result.Count <= 0;
        }

        /// <summary>
        /// 搜索聊天字符串屏蔽屏蔽单词
        /// </summary>
        /// <param name="word"></param>
        public static string FilterForStr(string word)
        {
            return Ks.FilterKeywords(word);
        }
    }

    public class KeywordsFilterClass
    {
        static IOrderedEnumerable<string> _wordArray;

        public static IOrderedEnumerable<string> WordArray
        {
            get { return _wordArray; }
        }

        /// <summary>
        /// 将屏蔽词放入List中给调用接口使用
        /// </summary>
        public static void Init()
        {

            string path = "Res/Xml/filter.txt";
            ResManager.Instance.GetRes(path, (data) =>
            {
                if (data.loadError)
                {
                    return;
                }
                // A failed or empty load leaves the previous list as it was.
                if (string.Empty == data.www.text)
                {
                    return;
                }
                _wordArray = data.www.text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).OrderByDescending(p => p.Length);
            }, false)
            ;
        }
    }
}
