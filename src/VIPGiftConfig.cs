using ProtoBuf;

/// <summary>
/// VIP特权礼包: one gift of the VIP gift mall; its id is the VIP level that may buy it ("1", "2",
/// ...), and RoleInfo.VipGitList at that level says whether it is bought.
/// </summary>
[ProtoContract]
public class VIPGiftConfig : ConfigBaseItem
{
    /// <summary>
    /// 礼包名称
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 这一级VIP的特权说明
    /// </summary>
    [ProtoMember(3)]
    public string Content;

    /// <summary>
    /// 原价 (元宝)
    /// </summary>
    [ProtoMember(4)]
    public int ListPrice;

    /// <summary>
    /// 特价 (元宝), what buying it costs
    /// </summary>
    [ProtoMember(5)]
    public int Price;

    /// <summary>
    /// 礼包内容 "name,count;name,count" (UIDataManager.GetRewardFromString)
    /// </summary>
    [ProtoMember(6)]
    public string Rewards;
}
