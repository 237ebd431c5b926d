using ProtoBuf;

/// <summary>
/// 角色拥有的碎片 (Role.Fragments): how many fragments of the card with this name.
/// </summary>
[ProtoContract]
public class FragmentSimpleConfig
{
    /// <summary>
    /// 卡牌名
    /// </summary>
    [ProtoMember(1)]
    public string Name;

    /// <summary>
    /// 数量
    /// </summary>
    [ProtoMember(2)]
    public int Count;
}
