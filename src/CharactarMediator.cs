using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the character screen (OPEN_CHARACTAR, its body the CharactarView.Tab to show): the
/// role's cards and the fragments of cards it holds, filled again each time the screen shows, so
/// that coming back from a card shows what changed. A card or a fragment picked opens the card
/// screen (OPEN_CARD_ATTRIBUTE).
/// </summary>
public class CharactarMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "CharactarMediator";
    private CharactarView view;

    public CharactarMediator() : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_CHARACTAR);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_CHARACTAR:
                OpenView();
                view.ShowTab(notification.Body == null ? CharactarView.Tab.Bag : (CharactarView.Tab)notification.Body);
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("Charactar", UITool.PanelType.Center);
        baseView = view = new CharactarView(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
        view.onClickItem = OnClickItem;
    }

    protected override void Open()
    {
        base.Open();
        view.SetBag(UIDataManager.Instance.Bag);
        // The fragments of cards: those the fragment table knows (not the all-purpose ones).
        List<FragmentSimpleConfig> fragments = new List<FragmentSimpleConfig>();
        if (UIDataManager.Instance.role.Fragments != null)
        {
            fragments = UIDataManager.Instance.role.Fragments.FindAll(a => UIDataManager.Instance.GetFragmentConfigByName(a.Name) != null);
        }
        view.SetDebris(fragments);
    }

    private void OnClickItem(BaseItem item)
    {
        if (item.itemVO != null)
        {
            SendNotification(PureMVCConst.OPEN_CARD_ATTRIBUTE, item.itemVO);
        }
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
}
