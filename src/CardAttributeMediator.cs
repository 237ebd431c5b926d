using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the card screen (OPEN_CARD_ATTRIBUTE): its body is one of the role's cards
/// (HeroConfig), shown with its equipment, stats and upgrade, or a card's fragments
/// (FragmentSimpleConfig), shown with the card they compound into and compounded here.
/// </summary>
public class CardAttributeMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "CardAttributeMediator";
    private CardAttributelView view;

    public CardAttributeMediator() : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_CARD_ATTRIBUTE);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_CARD_ATTRIBUTE:
                OpenView();
                FragmentSimpleConfig fragment = notification.Body as FragmentSimpleConfig;
                if (fragment != null)
                {
                    view.SetFragment(fragment, FragmentCard(fragment));
                }
                else
                {
                    view.SetVo(notification.Body as HeroConfig);
                }
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("CardAttribute", UITool.PanelType.Center);
        baseView = view = new CardAttributelView(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
        view.onVoChange = OnVoChange;
    }

    /// <summary>The card that the fragments make, as a new card of its kind.</summary>
    private HeroConfig FragmentCard(FragmentSimpleConfig fragment)
    {
        return UIDataManager.Instance.GetHeroBaseConfigByName(fragment.Name).CardsToSimple().GetHeroConfigFromSimple();
    }

    /// <summary>
    /// An upgraded card comes back into the bag anew: the screen takes the bag's card, and the
    /// upgrade shows it while its effects play on.
    /// </summary>
    private void OnVoChange()
    {
        view.vo = UIDataManager.Instance.Bag.Find(a => a._id == view.vo._id);
        view.upgradeView.mainCard.ResetItemVO(view.vo);
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
            case "Btn_Compound":
                Compound();
                break;
        }
    }

    /// <summary>
    /// Compounds the card of the fragments: it takes the number the fragment table says, the card's
    /// own fragments first and all-purpose ones for the rest.
    /// </summary>
    private void Compound()
    {
        DebrisCardDetailView debris = view.debrisView;
        int need = DebrisCardDetailView.Compound_Num;
        if (debris.debrisCount + debris.wannengSuipanCount < need)
        {
            UITool.ShowFloatMsg(Localization.Get("碎片不足"));
            return;
        }
        FragmentSimpleConfig fragment = view.fragment;
        UITool.ShowLoading(true, true);
        Cmds1.CompoundCard(fragment.Name, data =>
        {
            UITool.ShowLoading(false, true);
            int own = System.Math.Min(fragment.Count, need);
            fragment.Count -= own;
            if (own < need)
            {
                debris.wannengConig.Count -= need - own;
            }
            UIDataManager.Instance.AddRewardData(data);
            debris.debrisCount = fragment.Count;
            debris.SetWannengCount();
            UITool.ShowFloatMsg(Localization.Get("合成成功"));
        });
    }
}
