using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 敌方的一波: the enemy cards of one wave of a ZhenConfig, by position.
/// </summary>
[ProtoContract]
public class HeroWaveConfig
{
    /// <summary>
    /// 位置 → 卡牌
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<int, HeroSimpleConfig> Heros = new Dictionary<int, HeroSimpleConfig>();
}
