using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop screen: the restock countdown (Shop_main, on the Lefttime label), the next restock
/// hours (Shopmanager), the tooltip over a tapped item (Showtips) and one Shop_Item per good of the
/// shop list, made from the Grid/Item template. An item is tagged Shop_Item and tells the tooltip
/// its amount, name and price through ItemInfo; its buy button reports the good to onBuy.
/// </summary>
public class NewShopView : BasePanel
{
    public delegate void BuyDelegate(ShopConfig good, Shop_Item item);

    public StringDelegate onClickBtn;
    public BuyDelegate onBuy;
    public Shop_main shopMain;
    public Shopmanager shopmanager;
    public Showtips showtips;
    private GameObject closeBtn;
    private UIGrid grid;
    private GameObject template;
    private readonly List<GameObject> items = new List<GameObject>();

    public NewShopView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        // Shop_main finds its label by name as it wakes.
        mTrans.Find("Lefttime");
        shopMain = cachedGO.GetComponent<Shop_main>();
        shopmanager = cachedGO.GetComponent<Shopmanager>();
        showtips = cachedGO.GetComponent<Showtips>();
        showtips.ShowtipsObj.gameObject.SetActive(false);
        grid = mTrans.Find("Grid").GetComponent<UIGrid>();
        template = mTrans.Find("Grid/Item").gameObject;
        // Shop_Item looks its parts up among the children that are there when it starts.
        foreach (string part in new[] { "Cost_num", "Cost", "Item_buy_btn", "Item_selloff_btn" })
        {
            template.transform.Find(part);
        }
        template.SetActive(false);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    /// <summary>Shows the goods of the shop list, in its order, priced in 元宝.</summary>
    public void ShowItems(Dictionary<string, ShopItemConfig> goods)
    {
        foreach (GameObject old in items)
        {
            Object.Destroy(old);
        }
        items.Clear();
        foreach (ShopItemConfig config in goods.Values)
        {
            ShopConfig good = DataReader.GetShopConfig(config._id);
            GameObject go = Object.Instantiate(template);
            UITool.AddChild(go, grid.gameObject);
            go.name = "Item" + items.Count;
            go.tag = "Shop_Item";
            go.SetActive(true);
            Shop_Item item = go.GetComponent<Shop_Item>();
            item.ItemID(items.Count);
            item.ItemCost(0, good.currPrice, 0, 0);
            ItemInfo info = go.GetComponent<ItemInfo>();
            info.itemNum = good.effectValue;
            info.itemName = Localization.Get(good.effect);
            info.itemCost = good.currPrice;
            info.tips = showtips;
            MouseClickEvent.Get(go.transform.Find("Item_buy_btn").gameObject).onClick = source =>
            {
                if (onBuy != null)
                {
                    onBuy(good, item);
                }
            };
            items.Add(go);
        }
        grid.Reposition();
    }
}
