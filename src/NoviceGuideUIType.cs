namespace GameCmd
{
    /// <summary>
    /// 红点提示的界面: each value is the MainSceneManager.HasNews key of that screen's red dot, the
    /// same key as its NoticeTypeEnum entry.
    /// </summary>
    public enum NoviceGuideUIType
    {
        /// <summary>
        /// 累计充值 (NoticeTypeEnum.TotalChargeTask)
        /// </summary>
        LiJi = 32,
        /// <summary>
        /// 七日活动 (NoticeTypeEnum.SevenTask)
        /// </summary>
        NEW_DAY = 35,
    }
}
