namespace GameCmd
{
    /// <summary>
    /// 元宝流水类型, as StatisticsManager.GoldType takes it.
    /// </summary>
    public enum DRAWBACKTYPE
    {
        /// <summary>
        /// 活动奖励 (the value LevelActivityMediator writes as 6 for the same kind of reward)
        /// </summary>
        Event_pay = 6,
    }
}
