/// <summary>
/// 商店类型, by the currency it sells for: the key of ShopItemListConfig.ShopItemList.
/// </summary>
public enum ShopItemType
{
    /// <summary>
    /// 元宝商店
    /// </summary>
    DiamondNum = 1,
    /// <summary>
    /// 友情点商店
    /// </summary>
    PointNum = 2,
    /// <summary>
    /// 历练商店
    /// </summary>
    LilianNum = 3,
    /// <summary>
    /// 竞技场商店
    /// </summary>
    WinNum = 4,
}
