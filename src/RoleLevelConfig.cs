using ProtoBuf;

/// <summary>
/// 角色等级表 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class RoleLevelConfig : ConfigBaseItem
{
}
