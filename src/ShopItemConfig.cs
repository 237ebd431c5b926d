using ProtoBuf;

/// <summary>
/// 商店里的一个商品 (an entry of ShopItemListConfig.ShopItemList; it carries only the id, that of the
/// ShopConfig entry that prices it)
/// </summary>
[ProtoContract]
public class ShopItemConfig : ConfigBaseItem
{
}
