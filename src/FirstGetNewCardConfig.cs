using ProtoBuf;

/// <summary>
/// 新手选择的第一张卡牌 (Cmds1.GetFirstGetNewCardList): the card and the qualities it can reach.
/// </summary>
[ProtoContract]
public class FirstGetNewCardConfig
{
    /// <summary>
    /// 卡牌编号 (its art is "C" + CardId + stars)
    /// </summary>
    [ProtoMember(1)]
    public string CardId;

    /// <summary>
    /// 卡牌名
    /// </summary>
    [ProtoMember(2)]
    public string HeroName;

    /// <summary>
    /// 介绍
    /// </summary>
    [ProtoMember(3)]
    public string Des;

    /// <summary>
    /// 初始品阶
    /// </summary>
    [ProtoMember(4)]
    public int MinQuality;

    /// <summary>
    /// 最高品阶
    /// </summary>
    [ProtoMember(5)]
    public int MaxQuality;
}
