using ProtoBuf;

/// <summary>
/// 用户兑换码
/// </summary>
[ProtoContract]
public class UserCode
{
    /// <summary>
    /// 用户Id
    /// </summary>
    [ProtoMember(1)]
    public string UserId;

    /// <summary>
    /// 兑换码
    /// </summary>
    [ProtoMember(2)]
    public string Code;
}
