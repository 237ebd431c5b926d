using ProtoBuf;

/// <summary>
/// 公会捐献 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class SociatyDonationConfig : ConfigBaseItem
{
}
