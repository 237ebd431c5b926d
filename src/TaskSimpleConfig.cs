using GameCmd;
using ProtoBuf;

/// <summary>
/// 角色的一个任务的进度 (RoleSevenTask, RoleHolidayTask).
/// </summary>
[ProtoContract]
public class TaskSimpleConfig : ConfigBaseItem
{
    /// <summary>
    /// 完成状态
    /// </summary>
    [ProtoMember(2)]
    public TaskTypeEnuem IsFinish;
}
