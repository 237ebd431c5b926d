/*
 * Connects the main HUD panel to the PureMVC notification system. The constructor stores the
 * instance and registers it with UIManager. Init builds a MainUIView on the "MainUI" object and
 * fills it from the role data. AddEvent routes each wired button click of the view back here as
 * the clicked object's name. Incoming notifications refresh the currency and stamina labels or the
 * holiday button, and each click becomes an outgoing notification that opens another panel, with
 * feature-limit and news checks for the Intrusion and Boss buttons.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using Sollavio.Util;
using PureMVC.Patterns;
using UnityEngine;

public class MainUIMediator : BaseMediator
{
	public const string MEDIATOR_NAME = "MainUIMediator";

	/// <summary>
	/// Overwritten by each constructor call, so it refers to the most recently built mediator.
	/// </summary>
	public static MainUIMediator Instance = null;

	public bool isloading;

	public MainUIView view;

	private RoleInfo roleInfo;

	private int limitConfig;

	public bool B_Qiangdi;

	public MainUIMediator() : base(MEDIATOR_NAME)
	{
		Instance = this;

		// Set before RegisterMainUI, which receives this mediator with its layer already chosen.
		_uiLayer = UIManager.Layer.MainUI;

		UIManager.Instance.RegisterMainUI(this);
	}

	#region Public Function

	/// <summary>
	/// 显示新手引导
	/// </summary>
	public void ShowNewGuide(LimitIdEum type, int isOpen)
	{
		// Only the third tip sprite, which InitStatic takes from the Boss button, is touched; any
		// isOpen other than 1 hides it.
		if (this.view != null)
		{
			if (isOpen == 1)
			{
				this.view.tipsSprite[2].alpha = 1;
			}
			else
			{
				this.view.tipsSprite[2].alpha = 0;
			}
		}
	}

    /// <summary>
    /// Shows or hides a red-dot tip. Indices 1 to Count-1 address tipsSprite directly (Count is 4
    /// after InitStatic: Recharge, SignIn, Boss, Level). Any other value, including 0, is compared
    /// with GradeTask and, if equal, drives tip 3 on the Level button. The direct range is checked
    /// first, so the GradeTask comparison only matters when its value lies outside that range.
    /// </summary>
    public void ShowNewsTips(int index, bool isShow)
    {
        if (view != null)
        {
            if(index>0&&index<view.tipsSprite.Count)
                view.tipsSprite[index].alpha = isShow ? 1 : 0;
            else if (index == (int)NoticeTypeEnum.GradeTask)
            {
                view.tipsSprite[3].alpha = isShow ? 1 : 0;
            }
        }
    }
	#endregion

	#region 重写父类
	/// <summary>
	/// Each name here needs a matching case in HandleNotification; names left out are never
	/// delivered to this mediator.
	/// </summary>
	public override IList<string> ListNotificationInterests()
	{
		IList<string> notificationList = new List<string>();
	    notificationList.Add("OPEN_MAIN_UI");
        notificationList.Add("UPDATE_ROLE_INFO");
        notificationList.Add("UPDATE_ROLE_ICON");
		notificationList.Add("SHOW_SINGLE");
		return notificationList;
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
            case "OPEN_MAIN_UI":
                OpenView();
                break;
		    // Refreshes the labels first, then asks PreLoadData to rerun its system-open check.
		    case "UPDATE_ROLE_INFO":
			    UpdateData();
			    PreLoadData.Instance.CheckSystemOpen();
			    break;
            // Both the icon and SINGLE updates are skipped while the view is not built; the icon
            // update also hides the first-recharge button before rechecking the holiday button.
            case "UPDATE_ROLE_ICON":
                if (view != null)
                {
                    NGUITools.SetActive(view.firstRecharge, false);
                    view.updatySingle();
                    
                }
                break;
            case "SHOW_SINGLE":
                if (view != null)
                {
                    view.updatySingle();
                   
                }
                break;
           
		}
	}

	#endregion

	#region 重写父类

	/// <summary>
	/// UpdateData runs only after the view is created, because it returns early while view is null;
	/// playUIAnimation is cleared before base.Init runs.
	/// </summary>
	protected override void Init()
	{
		go = UITool.FindUIGameObject("MainUI", UITool.PanelType.Center);
		view = new MainUIView(go);
		baseView = view;
		playUIAnimation = false;
		UpdateData();
		base.Init();
		// The notice panel opens automatically only once the local guide step has reached 7.
		if (UIDataManager.Instance.localGuideStep >= 7)
		{
			SendNotification("OPEN_NOTICE");
		}
	}
    /// <summary>
    /// Copies coin, diamond and fatigue from the current role into the view and caches the RoleInfo
    /// in roleInfo. It returns without changes when the view or the role is missing.
    /// </summary>
    private void UpdateData()
    {
        Log.Garnevik("UPDATE_ROLE_INFO   UpdateData");
        if (view != null)
        {
            if (UIDataManager.Instance.role == null)
            {
                return;
            }
            roleInfo = UIDataManager.Instance.role.RoleInfo;
            // Diamond is passed as SetData's gold parameter, so it ends up on the Gold label.
            view.SetData(roleInfo.Coin, roleInfo.Diamond, roleInfo.Fatigue, roleInfo.MaxFatigue);
            Log.Garnevik(String.Format("体力：{0}/{1}", roleInfo.Fatigue, roleInfo.MaxFatigue));
        }
    }

    protected override void AddEvent()
	{
		// The view reports clicks by GameObject name, so each case label in OnBtnClicked must
		// match a name in the panel hierarchy.
		view.onClickBtn = OnBtnClicked;
	}

	#endregion	
	
	#region private Function    
	/// <summary>
	/// Turns a clicked button name into a notification that opens the matching panel, often closing
	/// the main scene tips as well. Names with no case are ignored.
	/// </summary>
	private void OnBtnClicked(string btnName)
	{
		// These reads happen before the guide check, so UIDataManager's role must be set whenever
		// a button can be clicked.
		int maxFatigue = UIDataManager.Instance.role.RoleInfo.MaxBuyFatigueNum;
		int fatigueLeft = UIDataManager.Instance.role.RoleInfo.LeftBuyFatigueNum;
		int vipNum = UIDataManager.Instance.role.RoleInfo.VIP;

		int maxMoney = UIDataManager.Instance.role.RoleInfo.MaxBuyMoneyNum;
		int moneyLeft = UIDataManager.Instance.role.RoleInfo.LeftBuyMoneyNum;

		Log.Fenmetro("Click Btn:" + btnName);
		//引导不能点击
		if(DataSource.newguide)
		{
		    return;
		}
		switch (btnName)
		{
		    case "ActivityNotice":
                    SendNotification("OPEN_ACTIVITYNOTICE");
                    MainSceneManager.Instance.CloseAllTips();
                    break;
            case "Intrusion":
                    // Three gates apply. The NanMan feature must be unlocked, otherwise its limit
                    // description is shown. The NanManIcon news key must exist, otherwise the
                    // click does nothing. Its flag then decides between opening at once and asking
                    // the server again.
                    if (!UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.NanMan))
                    {
                        UITool.ShowFloatMsg(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.NanMan).Discribe);
                        return;
                    }

                    if (MainSceneManager.HasNews.ContainsKey((int)NoticeTypeEnum.NanManIcon))
                    {
				
                        if (MainSceneManager.HasNews[(int)NoticeTypeEnum.NanManIcon])
                        {
                            SendNotification("OPEN_INTRUSION");
                            MainSceneManager.Instance.CloseAllTips();
                        }
                        else
                        {
                            // With the flag false, a loading indicator covers the GetLimitDic
                            // request. The callback hides it and reads the same flag again,
                            // opening the panel only if it is now true and otherwise showing the
                            // schedule message.
                            UITool.ShowLoading(true, true, String.Empty);
                            Cmds1.GetLimitDic(delegate(Dictionary<LimitIdEum, int> data)
                            {
                                UITool.ShowLoading(false, true, String.Empty);
                                if (MainSceneManager.HasNews[(int)NoticeTypeEnum.NanManIcon])
                                {
                                    SendNotification("OPEN_INTRUSION");
                                    MainSceneManager.Instance.CloseAllTips();
                                }
                                else
                                {
                                    UITool.ShowFloatMsg(Localization.Get("活动将在每周二、四、六晚20点开启"));
                                }
                            });
                        }
                    }
                    break;
		    case "SignIn":
			    SendNotification("OPEN_LOGINAWARD");
			    MainSceneManager.Instance.CloseAllTips();
			    break;
		    case "Coin":
			    SendNotification("OPEN_BUYGOLD_VIEW");
			    MainSceneManager.Instance.CloseAllTips();
			    break; 
		    case "Gold":
                    Facade.Instance.SendNotification("OPEN_VIP_VIEW");
			    MainSceneManager.Instance.CloseAllTips();
			    break;
		    case "Strength":
                Facade.Instance.SendNotification("OPEN_BUYTILI_VIEW");
			    break;
		    case "Recharge":
			    SendNotification("OPEN_VIP_VIEW");
			    MainSceneManager.Instance.CloseAllTips();
			    break;
		    case "Boss":
			    // Any entry for StrongeEnemy opens the boss panel whatever its value; only a
			    // missing entry shows the limit description.
			    if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.StrongeEnemy))
			    {
                    if (UIDataManager.Instance.role.LimitDic[LimitIdEum.StrongeEnemy] == 1)
                    {
                        MainSceneManager.Instance.CloseAllTips();
                        SendNotification("Open_Boss");
                    }
                    else
                    {
                        SendNotification("Open_Boss");
                        MainSceneManager.Instance.CloseAllTips();
                    }
				
			    }else
			    {
                    UITool.ShowFloatMsg(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.StrongeEnemy).Discribe);
				
			    }
				
			    break;
		    case "FirstRecharge":
				
                SendNotification("OPEN_NEWACTIVITY");
				
			    break;
		    case "Rank":
				
			    SendNotification("OPEN_Rank");
				
			    break;

		    case "Notice":
                SendNotification("OPEN_NOTICE_VIEW");
                break;
            case "BigWheel":
                SendNotification("OPEN_BIGWHEEL_VIEW");
                break;
            case "single":
                SendNotification("OPEN_SINGLE");
                break;
            case "Qiri":
                // Same notification as FirstRecharge, but with a body naming the FOUR activity
                // type.
                SendNotification("OPEN_NEWACTIVITY", NewActivityPanel.NewActivityType.FOUR);
                break;
            case "Level":
                SendNotification("OPEN_LEVELACTIVITY");
                break;
            case "flashSale": SendNotification("OPEN_FLASHSALE"); break;
            case "fund": 
				
			    SendNotification("OPEN_FUND_VIEW");
			    break;
            case "doubleJoe": 
				SendNotification("OPEN_DJACTIVITY");
			    break;
            case "generals":
                SendNotification("OPEN_NGACTIVITY");
		        break;
		}
	}

	/// <summary>
	/// Sends OPEN_VIP_VIEW with VipType.TWO as body only when is_Click is true; false does nothing.
	/// </summary>
	private void GoToVip(bool is_Click)
	{
		if (is_Click)
		{
			Facade.Instance.SendNotification("OPEN_VIP_VIEW", VipView.VipType.TWO);
		}
	}

	/// <summary>
	/// Builds a float message from the VIP level and the daily purchase limit; level 3 and limit 5
	/// give "VIP3一天只能购买5次".
	/// </summary>
	private void VipShowTips(int Vip_Level, int MaxTime)
	{
		UITool.ShowFloatMsg("VIP" + Vip_Level.ToString() + "一天只能购买" + MaxTime.ToString() + "次");
	}
	#endregion
}
