using ProtoBuf;

/// <summary>
/// 敌人表 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class EnemyConfig : ConfigBaseItem
{
}
