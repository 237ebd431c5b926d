using ProtoBuf;

namespace GameCmd
{
    /// <summary>
    /// 七日活动的一个任务: one entry of SevenActivityListConfig.ActivityList. Index is its position in
    /// the role's RoleSevenTask, which holds its progress.
    /// </summary>
    [ProtoContract]
    public class SevenActivity
    {
        /// <summary>
        /// 第几个任务
        /// </summary>
        [ProtoMember(1)]
        public int Index;

        /// <summary>
        /// 任务标题
        /// </summary>
        [ProtoMember(2)]
        public string Title;

        /// <summary>
        /// 任务奖励, in the form UIDataManager.GetRewardFromString reads
        /// </summary>
        [ProtoMember(3)]
        public string rewardStr;
    }
}
