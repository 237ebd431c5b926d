using ProtoBuf;

/// <summary>
/// 系统商店表: one thing the role buys with 元宝, e.g. more arena attempts. Its id is the name of the
/// BuyShopItemType it sells ("BuyJJCNum"), or the id of a good of the shop list (ShopItemConfig).
/// </summary>
[ProtoContract]
public class ShopConfig : ConfigBaseItem
{
    /// <summary>
    /// 当前价格 (元宝)
    /// </summary>
    [ProtoMember(2)]
    public int currPrice;

    /// <summary>
    /// 购买得到的东西, a localization key (e.g. "挑战次数")
    /// </summary>
    [ProtoMember(3)]
    public string effect;

    /// <summary>
    /// 购买得到的数量
    /// </summary>
    [ProtoMember(4)]
    public int effectValue;
}
