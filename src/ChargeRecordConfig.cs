using ProtoBuf;

/// <summary>
/// 一个充值包的购买记录 (RoleChargeRecordConfig.ChargeRecordDic).
/// </summary>
[ProtoContract]
public class ChargeRecordConfig
{
    /// <summary>
    /// 购买次数
    /// </summary>
    [ProtoMember(1)]
    public int BuyCounts;

    /// <summary>
    /// 剩余赠送次数 (a 月卡 is active while it is above 0)
    /// </summary>
    [ProtoMember(2)]
    public int RewardCounts;
}
