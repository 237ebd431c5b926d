using ProtoBuf;

/// <summary>
/// 公会成员 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class SociatyMemberConfig : ConfigBaseItem
{
}
