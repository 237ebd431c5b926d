/// <summary>
/// 可购买次数的物品类型: the key of RoleInfo.BuyTimesRecordsDic; its name is also the id of the
/// ShopConfig that sells it (e.g. "BuyJJCNum").
/// </summary>
public enum BuyShopItemType
{
    /// <summary>
    /// 购买金币
    /// </summary>
    BuyCoin = 1,
    /// <summary>
    /// 购买体力
    /// </summary>
    BuyFatigue = 2,
    /// <summary>
    /// 竞技场挑战次数
    /// </summary>
    JJCNum = 3,
    /// <summary>
    /// 购买竞技场挑战次数
    /// </summary>
    BuyJJCNum = 4,
    /// <summary>
    /// 刷新历练点数
    /// </summary>
    ShaoDanNum = 5,
    /// <summary>
    /// 南蛮入侵行军令
    /// </summary>
    XingJunLing = 6,
    /// <summary>
    /// 购买行军令
    /// </summary>
    BuyXingJunLing = 7,
}
