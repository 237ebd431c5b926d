using ProtoBuf;

/// <summary>
/// 活动表: one reward of the activity screens (Cmds1.GetActivityList), with the role's state of it.
/// Type picks the screen: 2 等级奖励 (-1 too), 3 体力, 7 首充; the others read their own types.
/// </summary>
[ProtoContract]
public class ActivityConfig : ConfigBaseItem
{
    /// <summary>
    /// 标题
    /// </summary>
    [ProtoMember(2)]
    public string Title;

    /// <summary>
    /// 活动类型
    /// </summary>
    [ProtoMember(3)]
    public int Type;

    /// <summary>
    /// 领取条件, e.g. "等级(50)", "累计充值数(100)", "单笔充值(60)"
    /// </summary>
    [ProtoMember(4)]
    public string GetForStr;

    /// <summary>
    /// 领取时段, e.g. "11:00-13:00" for the 体力 rewards
    /// </summary>
    [ProtoMember(5)]
    public string GetTime;

    /// <summary>
    /// 开始时间 (a date text Convert.ToDateTime reads)
    /// </summary>
    [ProtoMember(6)]
    public string OpenTime;

    /// <summary>
    /// 有效天数, from OpenTime
    /// </summary>
    [ProtoMember(7)]
    public int EffectiveDay;

    /// <summary>
    /// 奖励, in the form UIDataManager.GetRewardFromString reads
    /// </summary>
    [ProtoMember(8)]
    public string Rewards;

    /// <summary>
    /// 领取状态: 0 不可领, 1 已领取, 2 可领取
    /// </summary>
    [ProtoMember(9)]
    public int IsRewardCanGet;

    /// <summary>
    /// 上次领取的时间 (server ticks)
    /// </summary>
    [ProtoMember(10)]
    public long LastGainRewardTime;
}
