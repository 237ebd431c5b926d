using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the main menu: the bar of screen buttons that a full-screen view like the battle
/// map pushes aside (through view) while it is open. It opens with the main UI (OPEN_MAIN_UI) and
/// on OPEN_MAIN_MENU, on the main UI's layer, so the screens opened over it do not hide it.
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
}
