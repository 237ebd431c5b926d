using System.Collections.Generic;
using ProtoBuf;
using Data.Scripts.Net;

// Requests and answers that only the Cmds1 calls use. A call that sends one value sends it alone.

/// <summary>
/// 设备账号登陆 (LoginByDevice)
/// </summary>
[ProtoContract]
public class LoginData
{
    [ProtoMember(1)]
    public string UserName;

    [ProtoMember(2)]
    public string Password;

    /// <summary>
    /// 平台id
    /// </summary>
    [ProtoMember(3)]
    public int PlatId;
}

/// <summary>
/// 创建角色名字 (MakeNick)
/// </summary>
[ProtoContract]
public class NickData
{
    [ProtoMember(1)]
    public string Nick;

    /// <summary>
    /// "1" 男, "0" 女
    /// </summary>
    [ProtoMember(2)]
    public string Sex;
}

/// <summary>
/// 领取七日活动奖励 (GetSevenAcitivtyReward)
/// </summary>
[ProtoContract]
public class SevenRewardData
{
    [ProtoMember(1)]
    public int Day;

    [ProtoMember(2)]
    public int Index;
}

/// <summary>
/// 购买商品 (BuyShopItem)
/// </summary>
[ProtoContract]
public class BuyData
{
    /// <summary>
    /// ShopConfig id
    /// </summary>
    [ProtoMember(1)]
    public string BuyShopItemType;
}

/// <summary>
/// 卡牌升级 (UpgradeCard)
/// </summary>
[ProtoContract]
public class UseCards1
{
    /// <summary>
    /// 升级方式
    /// </summary>
    [ProtoMember(1)]
    public int Type;

    /// <summary>
    /// 主卡id
    /// </summary>
    [ProtoMember(2)]
    public string MajorCard;

    /// <summary>
    /// 材料卡id
    /// </summary>
    [ProtoMember(3)]
    public List<string> MaterialCards;
}

/// <summary>
/// 一键穿戴装备 (EquipmentChangeS)
/// </summary>
[ProtoContract]
public class EquipmentChangeS
{
    [ProtoMember(1)]
    public string HeroId;

    [ProtoMember(2)]
    public List<string> EquipmentIds;
}

/// <summary>
/// 一键穿戴的结果
/// </summary>
[ProtoContract]
public class EquipmentChangeSBack
{
    /// <summary>
    /// 换下的装备
    /// </summary>
    [ProtoMember(1)]
    public List<EquipmentBag> OldEquipment;

    /// <summary>
    /// 穿上的装备
    /// </summary>
    [ProtoMember(2)]
    public List<EquipmentBag> NewEquipment;

    /// <summary>
    /// 卡牌现在穿的装备
    /// </summary>
    [ProtoMember(3)]
    public Dictionary<EquipmentType, EquipmentBag> UseEquipment;
}

/// <summary>
/// 竞技场战报 (Revenge)
/// </summary>
[ProtoContract]
public class RevengeBack
{
    [ProtoMember(1)]
    public List<JjcLogConfig> JjcLogLists;

    /// <summary>
    /// 当前排名
    /// </summary>
    [ProtoMember(2)]
    public int rank;
}
