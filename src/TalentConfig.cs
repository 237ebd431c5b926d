using ProtoBuf;

/// <summary>
/// 天赋表 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class TalentConfig : ConfigBaseItem
{
}
