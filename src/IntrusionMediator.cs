using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// Mediator of the invasion event (OPEN_INTRUSION). zhengconfigs holds the invaders' formations,
/// from which the event view draws the foe it reveals. Opening asks the server for the formations
/// (once) and the event, then shows the countdown, the march tokens (the XingJunLing record of the
/// role's buy records: left/most) and the total power of the role's team. A section's click spends a
/// token at the server and reveals the foe it answers, after which the view opens the line-up.
/// </summary>
public class IntrusionMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "IntrusionMediator";
    public static IntrusionMediator Instance;
    /// <summary>The invaders' formations.</summary>
    public List<ZhenConfig> zhengconfigs;
    public IntrusionView view;

    public IntrusionMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_INTRUSION);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_INTRUSION:
                UITool.ShowLoading(true, true, string.Empty);
                if (zhengconfigs == null)
                {
                    Cmds1.GetNanManZhenList(list =>
                    {
                        zhengconfigs = list;
                        GetInfo();
                    }, null);
                    break;
                }
                GetInfo();
                break;
        }
    }

    private void GetInfo()
    {
        Cmds1.GetNanManInfo(data =>
        {
            UITool.ShowLoading(false, true, string.Empty);
            OpenView();
            view.SetItemsData(data);
            view.SetTime(data.NanManEndTick);
            SetJunling();
            double fight = 0;
            foreach (HeroConfig hero in UIDataManager.Instance.GetArenaZhen())
            {
                fight += hero.HeroFightNum();
            }
            view.SetFightvalue(fight);
        }, null);
    }

    private void SetJunling()
    {
        BuyTimesRecord record = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.XingJunLing];
        view.SetJunlingNum(record.MaxTime - record.CurrentTime, record.MaxTime);
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("Intrusion", UITool.PanelType.Center);
        baseView = view = new IntrusionView(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
        view.onIntClickBtn = OnSectionClicked;
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
            case "Btn_Add":
                BuyJunling();
                break;
            case "RuleBtn_Close":
                view.OpenRule(false);
                break;
        }
    }

    private void OnSectionClicked(int section)
    {
        BuyTimesRecord record = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.XingJunLing];
        if (UITool.CheckFrequencyLack(record.CurrentTime, record.MaxTime, Localization.Get("行军令不足")))
        {
            return;
        }
        UITool.ShowLoading(true, true, string.Empty);
        Cmds1.NanManAttack(section, data =>
        {
            UITool.ShowLoading(false, true, string.Empty);
            UIDataManager.Instance.AddRewardData(data.Reward);
            view.SetItemsData(data);
            SetJunling();
            view.SetEnemyData();
        }, null);
    }

    /// <summary>
    /// Buys march tokens as the arena buys attempts: the shop entry's price and amount in a confirm
    /// box, then the buy count and the gold are checked.
    /// </summary>
    private void BuyJunling()
    {
        ShopConfig shop = DataReader.GetShopConfig(BuyShopItemType.BuyXingJunLing.ToString());
        UIDataManager.Instance.BuyShopItem(BuyShopItemType.BuyXingJunLing);
        MsgBox.Instance.Show(isClick =>
        {
            if (!isClick)
            {
                return;
            }
            BuyTimesRecord record = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.BuyXingJunLing];
            if (UITool.CheckFrequencyLack(record.CurrentTime, record.MaxTime, Localization.Get("亲，购买次数不足，提高VIP等级，可获得更多购买次数！")))
            {
                return;
            }
            if (UITool.CheckGoldLack(shop.currPrice, Localization.Get("元宝不足")))
            {
                return;
            }
            Cmds1.BuyShopItem(new BuyData { BuyShopItemType = shop._id }, reward =>
            {
                UIDataManager.Instance.AddRewardData(reward);
                SetJunling();
                UITool.ShowFloatMsg(Localization.Get("购买成功"));
            }, null);
        }, string.Empty, string.Format(Localization.Get("确定花费 [ff0000]{0} [-]元宝购买 [00ff00]{1}[-]个 {2}?"),
            shop.currPrice, shop.effectValue, Localization.Get(shop.effect)), Localization.Get("确定"), Localization.Get("取消"), true);
    }
}
