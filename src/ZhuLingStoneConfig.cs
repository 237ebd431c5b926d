using ProtoBuf;

/// <summary>
/// 注灵石 (Role.ZhuLingStone; its rows carry only the id here)
/// </summary>
[ProtoContract]
public class ZhuLingStoneConfig : ConfigBaseItem
{
}
