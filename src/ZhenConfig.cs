using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 阵法表: an enemy team, wave after wave (DataSource.CurrentEnemyZhen).
/// </summary>
[ProtoContract]
public class ZhenConfig : ConfigBaseItem
{
    /// <summary>
    /// 名称
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 每一波的敌人
    /// </summary>
    [ProtoMember(3)]
    public List<HeroWaveConfig> Waves = new List<HeroWaveConfig>();

    /// <summary>
    /// The cards of every wave, in wave and position order, as full cards.
    /// </summary>
    public List<HeroConfig> GetListHero()
    {
        List<HeroConfig> list = new List<HeroConfig>();
        foreach (HeroWaveConfig wave in Waves)
        {
            foreach (HeroSimpleConfig hero in wave.Heros.Values)
            {
                list.Add(hero.GetHeroConfigFromSimple());
            }
        }
        return list;
    }
}
