using ProtoBuf;

/// <summary>
/// 公会科技 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class SociatyScienceConfig : ConfigBaseItem
{
}
