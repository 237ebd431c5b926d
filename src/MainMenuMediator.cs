using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the main menu: the bar of screen buttons that a full-screen view like the battle
/// map pushes aside (through view) while it is open. It opens with the main UI (OPEN_MAIN_UI) and
/// on OPEN_MAIN_MENU, on the main UI's layer, so the screens opened over it do not hide it. Each
/// screen button sends the notification that its screen's mediator opens on; the storage button
/// folds the bar and unfolds it again as the battle map's opening and closing do.
/// </summary>
public class MainMenuMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "MainMenuMediator";
    public static MainMenuMediator Instance;
    public MainMenuView view;

    public MainMenuMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.MainUI;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { PureMVCConst.OPEN_MAIN_UI, PureMVCConst.OPEN_MAIN_MENU };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_MAIN_UI:
            case PureMVCConst.OPEN_MAIN_MENU:
                OpenView();
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("MainMenu", UITool.PanelType.Center);
        baseView = view = new MainMenuView(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Storage":
                if (view.showStorage)
                {
                    view.SetLayer(12);
                    LeanTween.moveLocalX(view.tweenPosGameObj, 900f, 0.5f);
                    view.btnStorageSprite.spriteName = "+";
                    view.btnStorageSprite.width = 37;
                    view.btnStorageSprite.height = 37;
                    view.showStorage = false;
                }
                else
                {
                    view.SetLayer(1);
                    LeanTween.moveLocalX(view.tweenPosGameObj, -160f, 0.5f);
                    view.btnStorageSprite.spriteName = "-";
                    view.btnStorageSprite.width = 31;
                    view.btnStorageSprite.height = 11;
                    view.showStorage = true;
                }
                break;
            case "Btn_Battle":
                SendNotification(PureMVCConst.OPEN_BATTLE);
                break;
            case "Btn_Arena":
                SendNotification(PureMVCConst.OPEN_CHALLENGE);
                break;
            case "Btn_Card":
                SendNotification(PureMVCConst.OPEN_CHARACTAR, CharactarView.Tab.Bag);
                break;
            case "Btn_EquipBag":
                SendNotification(PureMVCConst.OPEN_EquipBag);
                break;
            case "Btn_EquipRefine":
                SendNotification(PureMVCConst.OPEN_EquipRefine);
                break;
            case "Btn_EquipRefineMain":
                SendNotification(PureMVCConst.OPEN_EquipRefineMain);
                break;
            case "Btn_Shop":
                SendNotification(PureMVCConst.OPEN_NEWSHOP);
                break;
            case "Btn_Store":
                SendNotification(PureMVCConst.OPEN_STORE);
                break;
            case "Btn_Chat":
                SendNotification(PureMVCConst.OPEN_CHAT);
                break;
        }
    }
}
