namespace SampleClassLibrary
{
    /// <summary>
    /// 卡牌品阶数据: what a card is at one quality (HeroConfig.LvData), by CardId and Quality.
    /// </summary>
    public class CardsQualityDataConfig
    {
        /// <summary>
        /// 卡牌编号
        /// </summary>
        public string CardId;

        /// <summary>
        /// 品阶
        /// </summary>
        public int Quality;

        /// <summary>
        /// 等级上限
        /// </summary>
        public int MaxLv;

        /// <summary>
        /// 统率 (999 and 998 mark cards that are only upgrade material)
        /// </summary>
        public int Leadership;

        /// <summary>
        /// 攻击间隔 (秒)
        /// </summary>
        public double AttackInit;

        /// <summary>
        /// 每级增加的生命
        /// </summary>
        public double LifeInit;

        /// <summary>
        /// 作为升级材料时提供的经验
        /// </summary>
        public int MaterialExp;

        /// <summary>
        /// 开放的装备栏数
        /// </summary>
        public int EquipmentCount;

        /// <summary>
        /// 显示的装备栏数
        /// </summary>
        public int MaxEquipmentCount;

        /// <summary>
        /// 主动技能 (may be null)
        /// </summary>
        public SkillConfig SkillKill;

        /// <summary>
        /// 队长技能 (may be null)
        /// </summary>
        public SkillConfig SkillCaptain;

        /// <summary>
        /// 副将技能 (may be null)
        /// </summary>
        public SkillConfig SkillVice;

        /// <summary>
        /// A copy of this row (the skills are shared).
        /// </summary>
        public CardsQualityDataConfig Clone()
        {
            return (CardsQualityDataConfig)this.MemberwiseClone();
        }
    }
}
