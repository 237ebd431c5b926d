using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 防守阵: the role's own defending team (Role.DefaultZhen), the hero id on each position.
/// </summary>
[ProtoContract]
public class FiefWaveConfig
{
    /// <summary>
    /// 位置 → 卡牌id (HeroSimpleConfig._id)
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<int, string> Heros = new Dictionary<int, string>();
}
