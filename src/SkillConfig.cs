using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 技能表: a skill of a card (CardsQualityDataConfig.SkillKill, SkillCaptain, SkillVice).
/// </summary>
[ProtoContract]
public class SkillConfig : ConfigBaseItem
{
    /// <summary>
    /// 技能名
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 技能描述, a format text whose {0} to {2} take the skill's Data
    /// </summary>
    [ProtoMember(3)]
    public string Desc;

    /// <summary>
    /// 技能数值, the format arguments of Desc (may be null)
    /// </summary>
    [ProtoMember(4)]
    public List<int> Data;
}
