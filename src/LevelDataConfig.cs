using System.Collections.Generic;

namespace SampleClassLibrary
{
    /// <summary>
    /// 卡牌等级经验表: the experience a card needs to go from Level to the next, by quality.
    /// </summary>
    public class LevelDataConfig
    {
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;

        /// <summary>
        /// 升级经验: entry q - 1 for quality q
        /// </summary>
        public List<int> Exp;
    }
}
