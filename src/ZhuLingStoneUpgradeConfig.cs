using ProtoBuf;

/// <summary>
/// 注灵石升级 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class ZhuLingStoneUpgradeConfig : ConfigBaseItem
{
}
