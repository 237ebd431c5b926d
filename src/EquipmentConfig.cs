using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 装备表: one kind of equipment, by name (DataReader.GetEquipByName). The role's items of it are
/// EquipmentBag; bagList and count are filled by the screens that list them.
/// </summary>
[ProtoContract]
public class EquipmentConfig : ConfigBaseItem
{
    /// <summary>
    /// 名字 (a "+N" ending shows its refine step)
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 外文名
    /// </summary>
    [ProtoMember(3)]
    public string ForeignName;

    /// <summary>
    /// 部位
    /// </summary>
    [ProtoMember(4)]
    public EquipmentType Type;

    /// <summary>
    /// 品质 (0 to 4)
    /// </summary>
    [ProtoMember(5)]
    public int EquipmentQuality;

    /// <summary>
    /// 战斗力
    /// </summary>
    [ProtoMember(6)]
    public int Force;

    /// <summary>
    /// 描述: its bonuses as "label+number" parts joined by ';', in the order attack, life, crit,
    /// defense, dodge, hit, method, antiknock
    /// </summary>
    [ProtoMember(7)]
    public string Desc;

    /// <summary>
    /// 属性加成 (what Desc describes)
    /// </summary>
    [ProtoMember(8)]
    public List<EffectAdd> EffectAddList = new List<EffectAdd>();

    /// <summary>
    /// 最高进化星级
    /// </summary>
    [ProtoMember(9)]
    public int EvolutionLimit;

    /// <summary>
    /// 作为进化材料提供的进化值
    /// </summary>
    [ProtoMember(10)]
    public int EvolutionValue;

    /// <summary>
    /// 每一星级: the cumulative value it needs and what it adds
    /// </summary>
    [ProtoMember(11)]
    public List<EvolutionStar> EvolutionStars = new List<EvolutionStar>();

    /// <summary>
    /// 拥有的这种装备 (set by the screens)
    /// </summary>
    public List<EquipmentBag> bagList;

    /// <summary>
    /// 拥有的数量 (set by the screens)
    /// </summary>
    public int count;

    /// <summary>
    /// The bonuses of EffectAddList.
    /// </summary>
    public AddEffectConfig GetAddEffect()
    {
        return AddEffectConfig.FromList(EffectAddList);
    }
}
