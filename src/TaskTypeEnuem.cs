namespace GameCmd
{
    /// <summary>
    /// 任务状态: TaskSimpleConfig.IsFinish.
    /// </summary>
    public enum TaskTypeEnuem
    {
        /// <summary>
        /// 未完成
        /// </summary>
        NoFinish = 0,
        /// <summary>
        /// 已完成, 奖励未领
        /// </summary>
        Finish = 1,
        /// <summary>
        /// 新完成 (not yet seen)
        /// </summary>
        NewFinish = 2,
        /// <summary>
        /// 奖励已领取
        /// </summary>
        Rewarded = 3,
    }
}
