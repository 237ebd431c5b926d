using ProtoBuf;

/// <summary>
/// 邮件/通知 (Cmds1.GetNoticeList).
/// </summary>
[ProtoContract]
public class NoticeConfig : ConfigBaseItem
{
    /// <summary>
    /// 类型 (0 邮件)
    /// </summary>
    [ProtoMember(2)]
    public int Type;

    /// <summary>
    /// 是否已读
    /// </summary>
    [ProtoMember(3)]
    public bool IsRead;
}
