using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 商店列表 (Cmds1.UpdateShopItemListByTime): the goods of each shop, by id.
/// </summary>
[ProtoContract]
public class ShopItemListConfig : ConfigBaseItem
{
    /// <summary>
    /// 各商店的商品
    /// </summary>
    [ProtoMember(2)]
    public Dictionary<ShopItemType, Dictionary<string, ShopItemConfig>> ShopItemList;
}
