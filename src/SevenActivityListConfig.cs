using System.Collections.Generic;
using GameCmd;
using ProtoBuf;

/// <summary>
/// 七日活动的一天 (Cmds1.GetSevenActiveList): the day's tasks and how long the role has played.
/// </summary>
[ProtoContract]
public class SevenActivityListConfig : ConfigBaseItem
{
    /// <summary>
    /// 名称
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 描述
    /// </summary>
    [ProtoMember(3)]
    public string Desc;

    /// <summary>
    /// 角色创建后的第几天 (past 7 the activity is over)
    /// </summary>
    [ProtoMember(4)]
    public int CreateDay;

    /// <summary>
    /// 当天的任务
    /// </summary>
    [ProtoMember(5)]
    public List<SevenActivity> ActivityList;
}
