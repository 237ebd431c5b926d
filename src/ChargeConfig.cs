using ProtoBuf;

/// <summary>
/// 充值表: one pack of the recharge screen.
/// </summary>
[ProtoContract]
public class ChargeConfig : ConfigBaseItem
{
    /// <summary>
    /// 名称 (月卡 packs have "月卡" in it)
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 价格 (元)
    /// </summary>
    [ProtoMember(3)]
    public int money;

    /// <summary>
    /// 得到的元宝
    /// </summary>
    [ProtoMember(4)]
    public int diamond;

    /// <summary>
    /// 赠送次数 (RoleChargeRecordConfig.AddChargeRec: ChargeRecordConfig.RewardCounts)
    /// </summary>
    [ProtoMember(5)]
    public int GiftCount;

    /// <summary>
    /// 第几次购买起有赠送; -1 每次都有
    /// </summary>
    [ProtoMember(6)]
    public int IsFirstGift;

    /// <summary>
    /// 首次购买的描述
    /// </summary>
    [ProtoMember(7)]
    public string FirstDes;

    /// <summary>
    /// 描述
    /// </summary>
    [ProtoMember(8)]
    public string ItemInfo;

    /// <summary>
    /// 图标 (the icon is "C" + ItemIco)
    /// </summary>
    [ProtoMember(9)]
    public string ItemIco;

    /// <summary>
    /// 支付平台的商品编号
    /// </summary>
    [ProtoMember(10)]
    public int LianXiangId;

    /// <summary>
    /// 显示方式 (0, 1)
    /// </summary>
    [ProtoMember(11)]
    public int ShowType;
}
