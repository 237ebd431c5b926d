using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the famous generals activity screen (OPEN_NGACTIVITY; the main screen's generals
/// button sends it while the activity runs): the role's activity (DataReader.RoleDurationActivity)
/// is asked of the server at each opening, then the day's top-up targets show, one NGItem a row.
/// </summary>
public class NewGeneralsMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NewGeneralsMediator";
    public NewGeneralsView view;

    public NewGeneralsMediator() : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { PureMVCConst.OPEN_NGACTIVITY };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_NGACTIVITY:
                UITool.ShowLoading(true, true, string.Empty);
                Cmds1.GetRoleDurationActivity(data =>
                {
                    UITool.ShowLoading(false, true, string.Empty);
                    DataReader.RoleDurationActivity = data;
                    OpenView();
                    // The activity's row holds the targets of each of its days.
                    view.SetVOList(data.DurationActivityList[0].TargetReward);
                });
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("NewGenerals", UITool.PanelType.Center);
        baseView = view = new NewGeneralsView(go);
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
        }
    }
}
