/*
 * Mediates the battle screen through PureMVC notifications: opening waits until the star-reward
 * record and the stage clear record are both loaded, and then shows the view. Closing hides it and
 * slides the main menu back. Progress and role updates only flag the level view to rebuild on its
 * next show. Guide notifications set NeedGuild, and addNewGuild places the guide overlay for the
 * current guide step, either immediately when the view exists or during Init.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class BattleMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "BattleMediator";
    public static BattleMediator Instance;

    public BattleView view;
    public bool hasRespvpList;
	/// <summary>
	/// Set for the SamsungReward1 guide step and consumed by BattleLevelView.UpdateProgress to
	/// re-centre the map.
	/// </summary>
	public bool needBackTofirst;
    /// <summary>
    /// Remembers a guide request that arrived before the view existed, so Init can apply it.
    /// </summary>
    private bool NeedGuild;
    /// <summary>
    /// True while a guide overlay placed by this mediator is active; cleared on close.
    /// </summary>
    public bool hasGuild;

    private int curTime;
    private int TotalTime = 5;
    /// <summary>
    /// Load flags for the two datasets GetData fetches; the view opens once both are true.
    /// </summary>
    private bool LoadRewardChapterList;
    private bool LoadStageClearRecord;

    public BattleMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        // The seven guide notifications at the end share one handler branch in HandleNotification.
        return new List<string>
            {
                ApplicationFacade.OPEN_BATTLE,
                ApplicationFacade.CLOSE_BATTLE,
                ApplicationFacade.UPDATE_BATTLE_LEVEL_STAR,
                ApplicationFacade.UPDATE_ROLE_INFO,
                ApplicationFacade.ADD_STRENGTH_GUILD,
                ApplicationFacade.ADD_BATTILE_GUILD,
                ApplicationFacade.ADD_EVOlE_GUILD,
                ApplicationFacade.ADD_FIGHT_GUILD,
                ApplicationFacade.ADD_START_GUILD,
                ApplicationFacade.ADD_HARDDUP_GUILD,
                ApplicationFacade.ADD_EQUIMENT_GUILD,
            };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case ApplicationFacade.OPEN_BATTLE:
                // Either dataset being null forces a fetch; otherwise the view opens at once from
                // cached data.
                if (UIDataManager.Instance.RewardChapterList == null || UIDataManager.Instance.stageClearRecord == null)
                {
                    GetData();
                }
                else
                {
                    StartOpen();
                }
                break;
            case ApplicationFacade.CLOSE_BATTLE:
                CloseView();
                break;
            case ApplicationFacade.UPDATE_BATTLE_LEVEL_STAR:
                if (view != null)
                {
                    // The body is unboxed to int but the receiving method ignores it.
                    view.levelView.RecordUpdateProgress((int) notification.Body);
                }
                break;
            case ApplicationFacade.UPDATE_ROLE_INFO:
                UpdateData();
                break;
            case ApplicationFacade.ADD_STRENGTH_GUILD:
            case ApplicationFacade.ADD_BATTILE_GUILD:
            case ApplicationFacade.ADD_EVOlE_GUILD:
            case ApplicationFacade.ADD_FIGHT_GUILD:
            case ApplicationFacade.ADD_START_GUILD:
            case ApplicationFacade.ADD_HARDDUP_GUILD:
            case ApplicationFacade.ADD_EQUIMENT_GUILD:
                NeedGuild = true;
                if (view != null)
                {
                    // Without a view the request is only remembered in NeedGuild and applied in
                    // Init.
                    addNewGuild();
                }
                break;
        }
    }
    /// <summary>
    /// Flags a progress rebuild that takes effect the next time the level view is shown.
    /// </summary>
    private void UpdateData()
    {
        if (view != null)
        {
            view.levelView.RecordUpdateProgress(0);
        }
    }

    private void StartOpen()
    {
        UITool.ShowLoading(false, true);
        OpenView();
    }

    /// <summary>
    /// The view and its level view are created here, before base.Init, and a pending guide is
    /// placed afterwards.
    /// </summary>
    protected override void Init()
    {
        go = UITool.FindUIGameObject("Battle", UITool.PanelType.Center);
        baseView = view = new BattleView(go);
        UpdateData();
        base.Init();
        if (NeedGuild)
        {
            addNewGuild();
        }
    }
    /// <summary>
    /// Besides showing the panel, it pushes the main menu to layer 12 and slides it to x 900; the
    /// close branch of OnBtnClicked reverses each of these values.
    /// </summary>
    protected override void Open()
    {
        base.Open();
        // The guide is made visible only for the three steps that NeedCloseGuild excludes.
        if (hasGuild && !NeedCloseGuild())
        {
             NewGuildManager.Instance.SetGuldVisibed = true;
        }
        MainMenuMediator.Instance.isOpen = true;
        MainMenuMediator.Instance.view.SetLayer(12);
        LeanTween.moveLocalX(MainMenuMediator.Instance.view.tweenPosGameObj, 900f, 0.5f);
        MainMenuMediator.Instance.view.btnStorageSprite.spriteName = "+";
        MainMenuMediator.Instance.view.btnStorageSprite.width = 37;
        MainMenuMediator.Instance.view.btnStorageSprite.height = 37;
        MainMenuMediator.Instance.view.showStorage = false;
    }
	
    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    /// <summary>
    /// Only the close button is handled; other names are ignored.
    /// </summary>
    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
				hasRespvpList = false;
                Close();
                NewGuildManager.Instance.removeGuild(view.cachedGO,true);
                hasGuild = false;
                MainMenuMediator.Instance.view.SetLayer(1);
                LeanTween.moveLocalX(MainMenuMediator.Instance.view.tweenPosGameObj, -160f, 0.5f);
                MainMenuMediator.Instance.view.btnStorageSprite.spriteName = "-";
                MainMenuMediator.Instance.view.btnStorageSprite.width = 31;
                MainMenuMediator.Instance.view.btnStorageSprite.height = 11;
                MainMenuMediator.Instance.view.showStorage = true;
                break;
        }
    }
    /// <summary>
    /// Chooses the guide target object, position and parameters from the current guide step; steps
    /// not listed add nothing and leave hasGuild unchanged.
    /// </summary>
    private void addNewGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step1)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(360.5889f, 124.2f, 0), 4, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step2)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(-178f, -249, 0), 1, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step1)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(360.5889f, 124.2f, 0), 4, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.MAIN_Awards1)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(360.5889f, 124.2f, 0), 4, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Fighting2)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(-180, -388, 0), 1, 1.5f);
        }
		else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.SamsungReward1)
		{
			// This step also makes the next progress rebuild re-centre on the last reached
			// chapter.
			needBackTofirst = true;
			hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(196f, -75, 0), 1, 1.5f);
		}
		else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.SamsungReward2)
		{
			hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(184f, -135, 0), 2, 1.5f);
		}
		else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.HARDDUP_STEP1)
		{
			hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(441f, -87, 0), 1, 1.5f);
		}
		else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP7)
		{
			hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(142f, -321f, 0), 1, 1.5f);
		}
    }
    /// <summary>
    /// Returns false for Strength_Step1, EVOlE_Step1 and MAIN_Awards1, the steps whose guide
    /// targets the whole panel, and true for every other step.
    /// </summary>
    private bool NeedCloseGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step1 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step1 ||NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.MAIN_Awards1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Starts a request only for the datasets still missing; each callback checks both flags, so
    /// whichever response arrives last opens the view.
    /// </summary>
    private void GetData()
    {
        // Initialising the flags from the cached data lets a single missing dataset complete the
        // wait on its own.
        LoadRewardChapterList = UIDataManager.Instance.RewardChapterList != null;
        LoadStageClearRecord = UIDataManager.Instance.stageClearRecord != null;

        if (!LoadRewardChapterList)
        {
            UITool.ShowLoading(true, true);
            Cmds1.GetRoleStarRewRec((data) =>
                {
                    if (data == null)
                        data = new List<int>();
                    UIDataManager.Instance.RewardChapterList = data;
                    LoadRewardChapterList = true;
                    if (LoadStageClearRecord && LoadRewardChapterList)
                    {
                        StartOpen();
                        UITool.ShowLoading(false, true);
                    }
                }, (error) =>
                    {
                        // The error callback only logs; nothing else is triggered.
                        Log.Cly("数据加载错误");
                    });
        }
        if (!LoadStageClearRecord)
        {
            UITool.ShowLoading(true, true);
            Cmds1.GetMapStarList((param) =>
                {
                    UIDataManager.Instance.stageClearRecord = param;
                    LoadStageClearRecord = true;
                    if (LoadStageClearRecord && LoadRewardChapterList)
                    {
                        StartOpen();
                        UITool.ShowLoading(false, true);
                    }
                });
        }
    }

}
