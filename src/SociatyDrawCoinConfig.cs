using ProtoBuf;

/// <summary>
/// 公会抽金币 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class SociatyDrawCoinConfig : ConfigBaseItem
{
}
