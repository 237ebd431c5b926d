using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the arena (OPEN_CHALLENGE): the player's rank and remaining attempts, the five
/// opponents (loaded again on REFRESH_CHALLENGE), and ChallengeBtn, which starts a fight against the
/// opponent of an arena slot; the record list writes the player's rank through view.
/// </summary>
public class ChallengeMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "ChallengeMediator";
    public static ChallengeMediator Instance;
    public ChallengeView view;

    public ChallengeMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_CHALLENGE);
        list.Add(PureMVCConst.REFRESH_CHALLENGE);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_CHALLENGE:
                OpenView();
                break;
            case PureMVCConst.REFRESH_CHALLENGE:
                LoadRoles();
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("Challenge", UITool.PanelType.Center);
        baseView = view = new ChallengeView(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    protected override void Open()
    {
        base.Open();
        LoadRoles();
    }

    /// <summary>Shows the rank and remaining attempts, and loads the five opponents.</summary>
    private void LoadRoles()
    {
        Role role = UIDataManager.Instance.role;
        view.SetMainViewInfo(role.jjcRank.ToString(), role.RoleInfo.LeftJJCNum.ToString());
        UITool.ShowLoading(true, true, string.Empty);
        Cmds1.GetJjcRoles(list =>
        {
            UITool.ShowLoading(false, true, string.Empty);
            view.SetChallengeRoles(list);
        });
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

    /// <summary>
    /// Opens the line-up screen for an arena fight against the role, as a revenge from the record
    /// does; an empty slot (null) does nothing, and neither does a challenge with no attempts left
    /// or while the cooldown runs.
    /// </summary>
    public void ChallengeBtn(JjcRole role)
    {
        if (role == null)
        {
            return;
        }
        if (UIDataManager.Instance.role.RoleInfo.LeftJJCNum <= 0)
        {
            UITool.ShowFloatMsg(Localization.Get("挑战次数不足"));
            return;
        }
        if (!view.changeFree)
        {
            UITool.ShowFloatMsg(Localization.Get("挑战冷却中"));
            return;
        }
        Global.ChallengeRole = role;
        GameManager.GAMEMODE = GameManager.GameMODE.EXPERIENCE;
        SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;
        SendNotification(PureMVCConst.OPEN_EMBATTLE);
    }
}
