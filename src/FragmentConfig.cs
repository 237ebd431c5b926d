using ProtoBuf;

/// <summary>
/// 碎片表: the fragments of a card, by the card's name.
/// </summary>
[ProtoContract]
public class FragmentConfig : ConfigBaseItem
{
    /// <summary>
    /// 卡牌名
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 合成卡牌需要的碎片数
    /// </summary>
    [ProtoMember(3)]
    public int CombineCount;
}
