using ProtoBuf;

/// <summary>
/// 援助技能表 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class AssistSkillConfig : ConfigBaseItem
{
}
