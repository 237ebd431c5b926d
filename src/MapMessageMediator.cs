using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the stage information shown before a stage battle (OPEN_MAP_MESSAGE, with the stage's
/// key: chapter id times 100 plus stage, hard chapter ids from 51). It opens over the chapter map,
/// which it records as the screen it covered; its fight button starts the stage's battle.
/// </summary>
public class MapMessageMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "MapMessageMediator";
    public static MapMessageMediator Instance;
    public MapMessageView view;
    private int chapter;
    private int stage;

    public MapMessageMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { PureMVCConst.OPEN_MAP_MESSAGE };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_MAP_MESSAGE:
                int key = (int)notification.Body;
                chapter = key / 100;
                stage = key % 100;
                OpenView();
                view.SetStage(chapter, stage);
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("MapMessage", UITool.PanelType.Center);
        baseView = view = new MapMessageView(go);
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
            case "Btn_Close":
                Close();
                break;
            case "Btn_Fight":
                GameManager.GAMEMODE = GameManager.GameMODE.NORMAL;
                SceneControl.Instance.battleType = SceneControl.BattleType.Level;
                SceneControl.Instance.LoadFightLevel(chapter, stage);
                break;
        }
    }
}
