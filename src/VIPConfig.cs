using ProtoBuf;

/// <summary>
/// VIP表: what one VIP level adds; its id is the level ("0", "1", ...) (DataReader.GetVipConfig).
/// </summary>
[ProtoContract]
public class VIPConfig : ConfigBaseItem
{
    /// <summary>
    /// 增加的体力上限
    /// </summary>
    [ProtoMember(2)]
    public int InproveMaxFatigue;

    /// <summary>
    /// 增加的统率
    /// </summary>
    [ProtoMember(3)]
    public int AddLeadership;

    /// <summary>
    /// 增加的好友上限
    /// </summary>
    [ProtoMember(4)]
    public int MaxFriends;

    /// <summary>
    /// 达到这一级需要的VIP经验 (RoleInfo.TotalVIPExp, the money topped up)
    /// </summary>
    [ProtoMember(5)]
    public int NeedExp;
}
