using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the VIP screen (OPEN_VIP_VIEW, whose body, a VipView.VipType, names the tab; with
/// none it opens on the recharge list). A payment's answer refreshes the recharge list through
/// view. The privileges mall pages through the VIP gifts, one VIP level a page.
/// </summary>
public class VipMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "VipMediator";
    public static VipMediator Instance;
    public VipView view;
    /// <summary>The place in DataReader.vipGiftConfig of the gift the mall shows.</summary>
    private int giftIndex;

    public VipMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_VIP_VIEW);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_VIP_VIEW:
                VipView.VipType type = notification.Body == null ? VipView.VipType.ONE : (VipView.VipType)notification.Body;
                // The recharge items read the purchase records, which the main screen loads once.
                if (DataReader.RoleChargeRecConfig == null)
                {
                    UITool.ShowLoading(true, true, string.Empty);
                    Cmds1.GetRoleChargeRec(data =>
                    {
                        UITool.ShowLoading(false, true, string.Empty);
                        DataReader.RoleChargeRecConfig = data;
                        OpenView();
                        ShowTab(type);
                    });
                    break;
                }
                OpenView();
                ShowTab(type);
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("VipView", UITool.PanelType.Center);
        baseView = view = new VipView(go);
        NGUITools.SetActive(view.privilegesMallView.spriteTip, false);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
        view.privilegesMallView.onClickBtn = OnMallClicked;
        view.privilegesMallView.upClickBtn = OnMallReleased;
    }

    protected override void Open()
    {
        base.Open();
        view.rechargeView.dataSource = DataReader.chargeConfig;
    }

    /// <summary>Shows the tab; the mall opens on the highest gift the role's VIP level reaches, or the first.</summary>
    private void ShowTab(VipView.VipType type)
    {
        view.ShowTab(type);
        if (type == VipView.VipType.TWO)
        {
            int vip = UIDataManager.Instance.role.RoleInfo.VIP;
            ShowGift(System.Math.Max(0, DataReader.vipGiftConfig.FindLastIndex(g => int.Parse(g._id) <= vip)));
        }
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
            case "Btn_Recharge":
                ShowTab(VipView.VipType.ONE);
                break;
            case "Btn_Privileges":
                ShowTab(VipView.VipType.TWO);
                break;
        }
    }

    private void OnMallClicked(string btnName)
    {
        switch (btnName)
        {
            case "Button_left":
                ShowGift(giftIndex - 1);
                break;
            case "Button_right":
                ShowGift(giftIndex + 1);
                break;
            case "Button_buy":
                BuyGift();
                break;
            case "Sprite_Box":
                // The tip shows while the box is held.
                NGUITools.SetActive(view.privilegesMallView.spriteTip, true);
                break;
        }
    }

    private void OnMallReleased(string btnName)
    {
        NGUITools.SetActive(view.privilegesMallView.spriteTip, false);
    }

    /// <summary>
    /// Shows the gift at this place: the VIP level it needs and what reaches it, the privileges,
    /// both prices, whether it is bought, its rewards; the arrows show while there is a page that way.
    /// </summary>
    private void ShowGift(int index)
    {
        List<VIPGiftConfig> gifts = DataReader.vipGiftConfig;
        VipPrivilegesMallView mall = view.privilegesMallView;
        giftIndex = index;
        VIPGiftConfig gift = gifts[index];
        string level = gift._id;
        NGUITools.SetActive(mall.leftBtn, index > 0);
        NGUITools.SetActive(mall.rightBtn, index < gifts.Count - 1);
        // The level is drawn as digit sprites: one digit in the first, a second one in the second.
        mall.spriteVIP1.spriteName = level.Substring(0, 1);
        mall.spriteVIP2.spriteName = level.Length > 1 ? level.Substring(1, 1) : string.Empty;
        mall.spriteVIP2.alpha = level.Length > 1 ? 1 : 0;
        mall.vipContentLabel.text = string.Format(Localization.Get("累计充值{0}元即可成为VIP{1}"), DataReader.GetVipConfig(int.Parse(level)).NeedExp, level);
        mall.promptLabel.text = gift.Content;
        mall.listPriceLabel.text = gift.ListPrice.ToString();
        mall.specialOfferLabel.text = gift.Price.ToString();
        mall.buyLab.text = IsBought(int.Parse(level)) ? Localization.Get("已购买") : Localization.Get("购买");
        mall.SetRewardVO(UIDataManager.Instance.GetRewardFromString(gift.Rewards), gift.Name);
    }

    /// <summary>Whether the gift of this VIP level is bought (RoleInfo.VipGitList, by level).</summary>
    private static bool IsBought(int level)
    {
        List<bool> bought = UIDataManager.Instance.role.RoleInfo.VipGitList;
        return bought != null && level < bought.Count && bought[level];
    }

    /// <summary>The server takes the price and grants the gift, or refuses (its message shows).</summary>
    private void BuyGift()
    {
        VIPGiftConfig gift = DataReader.vipGiftConfig[giftIndex];
        UITool.ShowLoading(true, true, string.Empty);
        Cmds1.BuyVipGift(gift._id, reward =>
        {
            UITool.ShowLoading(false, true, string.Empty);
            UIDataManager.Instance.AddRewardData(reward, false, true);
            UITool.ShowFloatMsg(Localization.Get("购买成功"), 2);
            ShowGift(giftIndex);
        });
    }
}
