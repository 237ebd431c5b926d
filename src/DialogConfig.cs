using ProtoBuf;

/// <summary>
/// 剧情对话的一句: who says it and what (NpcDialogConfig.DialogList).
/// </summary>
[ProtoContract]
public class DialogConfig
{
    /// <summary>
    /// 说话人的名字
    /// </summary>
    [ProtoMember(1)]
    public string Name;

    /// <summary>
    /// 说话人的卡牌编号 (for the portrait)
    /// </summary>
    [ProtoMember(2)]
    public string Cardid;

    /// <summary>
    /// 对话内容
    /// </summary>
    [ProtoMember(3)]
    public string Message;
}
