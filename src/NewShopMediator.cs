/*
 * Holds the shop list in UIDataManager and reuses it: the server is asked for it only while
 * NewShopItemConfigDictionary is null, and the view is opened only once the list is there. Init
 * draws the goods from that same dictionary, so OpenView must not run before it is set. A restock
 * notice redraws an existing view from whatever the dictionary then holds, and a purchase goes
 * through the confirm box callback, the gold check and then the server before the item is marked.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the shop screen (OPEN_NEWSHOP; the main menu's shop button sends it): the goods of
/// the 元宝 shop (NewShopItemConfigDictionary), asked of the server on the first opening and again
/// at each restock (UPDATE_NEWSHOP, from HeartChek). Each good is a ShopConfig entry, bought as the
/// arena buys attempts: a confirm box, the gold check, then Cmds1.BuyShopItem; a bought item shows
/// as sold.
/// </summary>
public class NewShopMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NewShopMediator";
    public NewShopView view;

    public NewShopMediator() : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_NEWSHOP);
        list.Add(PureMVCConst.UPDATE_NEWSHOP);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_NEWSHOP:
                // A null dictionary is the only sign that the list was never loaded; once set,
                // later openings skip the server.
                if (UIDataManager.Instance.NewShopItemConfigDictionary == null)
                {
                    UITool.ShowLoading(true, true, string.Empty);
                    Cmds1.UpdateShopItemListByTime(data =>
                    {
                        UITool.ShowLoading(false, true, string.Empty);
                        UIDataManager.Instance.ShopItemListConfig = data;
                        // Only the DiamondNum group of the fetched lists becomes the shown goods;
                        // the whole reply is kept in ShopItemListConfig.
                        UIDataManager.Instance.NewShopItemConfigDictionary = data.ShopItemList[ShopItemType.DiamondNum];
                        OpenView();
                    }, null);
                    // The callback opens the view once the data arrives, so opening here as well
                    // would build the view before the dictionary exists.
                    break;
                }
                OpenView();
                break;
            case PureMVCConst.UPDATE_NEWSHOP:
                // Before the first Init there is no view; the next Init draws the current
                // dictionary anyway.
                if (view != null)
                {
                    view.ShowItems(UIDataManager.Instance.NewShopItemConfigDictionary);
                }
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("Shop", UITool.PanelType.Center);
        baseView = view = new NewShopView(go);
        view.ShowItems(UIDataManager.Instance.NewShopItemConfigDictionary);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
        view.onBuy = OnBuy;
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
        }
    }

    private void OnBuy(ShopConfig good, Shop_Item item)
    {
        MsgBox.Instance.Show(isClick =>
        {
            // False isClick is the closed box; a true result from CheckGoldLack also stops the
            // purchase before any request.
            if (!isClick || UITool.CheckGoldLack(good.currPrice, Localization.Get("元宝不足")))
            {
                return;
            }
            UITool.ShowLoading(true, true, string.Empty);
            Cmds1.BuyShopItem(new BuyData { BuyShopItemType = good._id }, reward =>
            {
                UITool.ShowLoading(false, true, string.Empty);
                // The reward is booked before the item is switched to sold.
                UIDataManager.Instance.AddRewardData(reward);
                item.SendMessage("BuyItemOK");
                UITool.ShowFloatMsg(Localization.Get("购买成功"));
            }, null);
        }, Localization.Get("购买道具"), string.Format(Localization.Get("确定花费 [ff0000]{0} [-]元宝购买 [00ff00]{1}[-]个 {2}?"),
            good.currPrice, good.effectValue, Localization.Get(good.effect)), Localization.Get("购买"), Localization.Get("关闭"), true);
    }
}
