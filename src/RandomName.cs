using System.Collections.Generic;

namespace Zaldara.Model
{
    /// <summary>
    /// Random role names for the naming screen: a family name and a given name that suits the role's
    /// sex. Each GetName takes the next name of a shuffled batch, so names do not repeat until the
    /// batch is used up; ClearNames drops the batch, as when the sex changes.
    /// </summary>
    public static class RandomName
    {
        private static readonly string[] familyNames =
        {
            "赵", "钱", "孙", "李", "周", "吴", "郑", "王", "冯", "陈", "蒋", "沈", "韩", "杨", "朱", "秦",
            "许", "何", "吕", "张", "孔", "曹", "严", "华", "金", "魏", "陶", "姜", "谢", "邹", "司马", "诸葛",
        };
        private static readonly string[] maleNames =
        {
            "子龙", "云长", "翼德", "孟起", "汉升", "文远", "仲谋", "伯符", "公瑾", "子敬", "元直", "士元",
            "奉孝", "文和", "伯约", "德祖", "子义", "公明", "文长", "承宗",
        };
        private static readonly string[] femaleNames =
        {
            "婉儿", "若兰", "月英", "文姬", "小乔", "玉环", "红昌", "灵雎", "采薇", "如烟", "梦瑶", "紫嫣",
            "清音", "静姝", "雨桐", "语嫣", "晓月", "芷若", "凝霜", "书瑶",
        };

        private static readonly List<string> names = new List<string>();

        /// <summary>Puts the next name into the input.</summary>
        public static void GetName(UIInput input)
        {
            if (names.Count == 0)
            {
                FillNames();
            }
            input.value = names[names.Count - 1];
            names.RemoveAt(names.Count - 1);
        }

        public static void ClearNames()
        {
            names.Clear();
        }

        /// <summary>Every family name with every given name of the role's sex, shuffled.</summary>
        private static void FillNames()
        {
            bool male = UIDataManager.Instance.role.Sex;
            string[] givenNames = male ? maleNames : femaleNames;
            foreach (string family in familyNames)
            {
                foreach (string given in givenNames)
                {
                    names.Add(family + given);
                }
            }
            for (int i = names.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                string name = names[i];
                names[i] = names[j];
                names[j] = name;
            }
        }
    }
}
