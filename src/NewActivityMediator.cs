using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the activity panel (OPEN_NEWACTIVITY): first top-up, stamina, level packs, seven
/// days, activation, total and single top-up, wish tree. The body of OPEN_NEWACTIVITY, a
/// NewActivityPanel.NewActivityType, picks the tab it opens on; with none it opens on the first.
/// </summary>
public class NewActivityMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NewActivityMediator";
    public static NewActivityMediator Instance;
    public NewActivityPanel view;
    /// <summary>The tab the panel shows, a NewActivityPanel.NewActivityType value; 3 is seven days.</summary>
    public int num;
    /// <summary>Whether the seven-day list has been handed to the panel.</summary>
    public bool renderQiriList;
    /// <summary>The seven-day tasks, loaded by the first view that needs them.</summary>
    public List<SevenActivityListConfig> sevenActivityList;

    public NewActivityMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_NEWACTIVITY);
        list.Add(PureMVCConst.UPDATA_NEWACTIVITY);
        list.Add(PureMVCConst.UPDATA_ACTIVITY);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_NEWACTIVITY:
                num = notification.Body == null ? (int)NewActivityPanel.NewActivityType.ONE : (int)(NewActivityPanel.NewActivityType)notification.Body;
                OpenView();
                break;
            case PureMVCConst.UPDATA_NEWACTIVITY:
            case PureMVCConst.UPDATA_ACTIVITY:
                // A top-up changed what the activities grant: the list is loaded again when it is
                // next shown, at once if the panel is open.
                UIDataManager.Instance.activtyConfigList = null;
                if (isOpen)
                {
                    LoadActivities();
                }
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("NewActivity", UITool.PanelType.Center);
        baseView = view = new NewActivityPanel(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    protected override void Open()
    {
        base.Open();
        LoadActivities();
    }

    /// <summary>The activity list is fetched each time the panel opens (a reward claimed elsewhere, as in
    /// the level panel, changes it) and kept in UIDataManager for the level panel.</summary>
    private void LoadActivities()
    {
        UITool.ShowLoading(true, true, string.Empty);
        Cmds1.GetActivityList(list =>
        {
            UITool.ShowLoading(false, true, string.Empty);
            UIDataManager.Instance.activtyConfigList = list;
            ShowActivities(list);
        });
    }

    /// <summary>
    /// Hands each tab its activities. The list tabs take the rows whose condition their items parse:
    /// "等级(n)", "累计充值数(n)" and "单笔充值(n)".
    /// </summary>
    private void ShowActivities(List<ActivityConfig> list)
    {
        if (view == null)
        {
            return;
        }
        // creatActivity fills the first top-up and stamina tabs and, when num is the seven-day
        // tab, shows it itself.
        view.creatActivity(list);
        view.newLevelbg.SetVOList(FindByCondition(list, "等级"));
        view.newLeiJi.SetVOList(FindByCondition(list, "累计充值数"));
        List<ActivityConfig> single = FindByCondition(list, "单笔充值");
        // The single top-up tab reads its date range from the first row.
        if (single.Count > 0)
        {
            view.newSingView.SetVOList(single);
        }
        if (num != (int)NewActivityPanel.NewActivityType.FOUR)
        {
            ShowTab(num);
        }
    }

    private static List<ActivityConfig> FindByCondition(List<ActivityConfig> list, string condition)
    {
        return list.FindAll(a => a.GetForStr != null && a.GetForStr.StartsWith(condition));
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
            case "Btn_firstPunch":
                ShowTab((int)NewActivityPanel.NewActivityType.ONE);
                break;
            case "Btn_tili":
                ShowTab((int)NewActivityPanel.NewActivityType.TWO);
                break;
            case "Btn_level":
                ShowTab((int)NewActivityPanel.NewActivityType.THREE);
                break;
            case "Btn_qiri":
                ShowTab((int)NewActivityPanel.NewActivityType.FOUR);
                break;
            case "Btn_jihuoma":
                ShowTab((int)NewActivityPanel.NewActivityType.FIVE);
                break;
            case "Btn_leiji":
                ShowTab((int)NewActivityPanel.NewActivityType.SXS);
                break;
            case "Btn_single":
                ShowTab((int)NewActivityPanel.NewActivityType.SEVEN);
                break;
            case "Btn_wishTree":
                ShowTab((int)NewActivityPanel.NewActivityType.WISH_TREE);
                break;
            case "Button_Left":
                if (num > (int)NewActivityPanel.NewActivityType.ONE)
                {
                    ShowTab(num - 1);
                }
                break;
            case "Button_Right":
                if (num < (int)NewActivityPanel.NewActivityType.WISH_TREE)
                {
                    ShowTab(num + 1);
                }
                break;
        }
    }

    /// <summary>
    /// Shows one tab. The stamina tab checks the role's stamina again; the seven-day tab gets the
    /// list (loading it if none is kept) and shows day 1.
    /// </summary>
    private void ShowTab(int tab)
    {
        num = tab;
        view.showVipTapy(tab);
        if (tab == (int)NewActivityPanel.NewActivityType.TWO)
        {
            view.InitTiliView();
        }
        else if (tab == (int)NewActivityPanel.NewActivityType.FOUR)
        {
            view.creatSeven(sevenActivityList);
            view.newQiRi.setinfo(1);
        }
    }
}
