/*
 * Runs the startup sequence. Execute registers the login mediator and removes itself from the
 * facade, then optionally checks for resource updates. OnFinishUpdate then opens the login view
 * and preloads a few common resources. Separately, the shared Instance owns the game's other
 * mediators. SceneControl.GameStartEnter calls RegisterOtherMediators after login, and
 * UnRegisterAllOtherMediators removes and destroys every mediator in registerMediatorList.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using VersionControl;

public class StartupCommand : SimpleCommand
{
	public const string CMD_NAME = "StartupCommand";

	/// <summary>
	/// Shared instance that SceneControl uses to register the game mediators.
	/// </summary>
	public static StartupCommand Instance = new StartupCommand();

	/// <summary>
	/// Mediators added through RegisterMediator, kept so they can later be removed together.
	/// </summary>
	private List<BaseMediator> registerMediatorList;

	private List<string> preResList;

	public StartupCommand()
	{
		this.registerMediatorList = new List<BaseMediator>();
	}

	public override void Execute(INotification notification)
	{
		Facade.RegisterMediator(new LoginMediator());
		// Removing the command registration keeps the startup notification from running this
		// again.
		Facade.RemoveCommand("StartupCommand");

		// With the Preload update type, the server list XML is not loaded here.
		if(GameStart.Instance.updateType != UpdateType.Preload)
		{
			LoginMediator.Instance.LoadSeverListXml();
		}
		// The notification body must be a bool. An update check runs only if it is true and the
		// device is on a local-area network; otherwise the flow goes straight to
		// OnFinishUpdate(false).
		bool updateResult = (bool)notification.Body;
		if(Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			updateResult = false;
		}
		if(updateResult)
		{
			// Clears Unity's cache of downloaded asset bundles before the check.
			Caching.CleanCache();
			VersionManager.Instance.CheckUpdate(new VersionManager.OnUpdateFinish(this.OnFinishUpdate), GameStart.Instance.updateType, ResLoadingProgress.Instance, Localization.Get("正在检测资源更新..."));
		}
		else
		{
			this.OnFinishUpdate(false);
		}
	}

	private void OnFinishUpdate(bool result)
	{
		Log.Wsy("FinishUpdate:" + result);
		Facade.Instance.SendNotification("OPEN_LOGIN");
		Log.Cly("打开登陆2222222222222222", string.Empty);
		this.InitPreResList();
		// InitPreResList always supplies four paths. They are fetched as a group with no progress
		// display before PreResLoaded runs.
		if(this.preResList.Count > 0)
		{
			ResTool.GetGroupRes(this.preResList.ToArray(), string.Empty, new ResTool.OnGroupResLoaded(this.PreResLoaded), null);
		}
		else
		{
			this.PreResLoaded(true);
		}
	}

	private void InitPreResList()
	{
		// Rebuilt on each call from four paths: main-scene music, the button sound, the server
		// list XML and the text filter file.
		this.preResList = new List<string>();
		this.preResList.Add(Config.GetMusicPath("MainScene.mp3"));
		this.preResList.Add(Config.GetSoundPath("Ui_button.mp3"));
		this.preResList.Add(Config.ServerListXml);
        this.preResList.Add("Res/Xml/filter.txt");//过滤文本
    }

	private void PreResLoaded(bool laodAll)
	{
		DordeFen.KeywordsFilterClass.Init();
		// Main-scene music starts only when the current scene is not the fight.
		if(SceneControl.Instance.currLevel != "Fight")
		{
			AudioTool.PlayMusic("MainScene.mp3", true, false, 1f);
		}
	}

	/// <summary>
	/// Called from SceneControl.GameStartEnter; each call constructs new mediator objects.
	/// </summary>
	public void RegisterOtherMediators()
	{
		this.RegisterMediator(new MainUIMediator());
		this.RegisterMediator(new MainMenuMediator());
		this.RegisterMediator(new SystemMediator());
		this.RegisterMediator(new StoreMediator());
		this.RegisterMediator(new BattleMediator());
		this.RegisterMediator(new BagSelectMediator());
		this.RegisterMediator(new PopBoxMediator());
		this.RegisterMediator(new CardDetailMediator());
		this.RegisterMediator(new CharactarMediator());
		this.RegisterMediator(new CompoundMediator());
		this.RegisterMediator(new EmbattleMediator());
		this.RegisterMediator(new ForgeMediator());
		this.RegisterMediator(new BossMediator());
		this.RegisterMediator(new NewShopMediator());
		this.RegisterMediator(new GuildMediator());
		this.RegisterMediator(new GuildDetailMediator());
		this.RegisterMediator(new GuildIconSettingMediator());
		this.RegisterMediator(new LoginAwardMediator());
		this.RegisterMediator(new DupMediator());
		this.RegisterMediator(new MapMessageMediator());
		this.RegisterMediator(new AidSelectMediator());
		this.RegisterMediator(new TaskMediator());
		this.RegisterMediator(new ChallengeMediator());
		this.RegisterMediator(new FriendMediator());
		this.RegisterMediator(new MailMediator());
		this.RegisterMediator(new AtlasMediator());
		this.RegisterMediator(new VipMediator());
		this.RegisterMediator(new NationalWarMediator());
		this.RegisterMediator(new ChatMediator());
		this.RegisterMediator(new NoteLingMediator());
		this.RegisterMediator(new GodAnimalMediator());
		this.RegisterMediator(new BuyGoldMediator());
		this.RegisterMediator(new NewActivityMediator());
		this.RegisterMediator(new PlayerInfoMediator());
		this.RegisterMediator(new NewValentMediator());
		this.RegisterMediator(new CardAttributeMediator());
		this.RegisterMediator(new EquipBagMediator());
		this.RegisterMediator(new EquipMediator());
		this.RegisterMediator(new BuyTiliMediator());
		this.RegisterMediator(new RankMediator());
		this.RegisterMediator(new NoticeMediator());
		this.RegisterMediator(new BigWheelMediator());
		this.RegisterMediator(new SingleMediator());
		this.RegisterMediator(new FlashSaleMediator());
		this.RegisterMediator(new ActivityNoticeMediator());
		this.RegisterMediator(new IntrusionMediator());
		this.RegisterMediator(new AnnouncementMediator());
		this.RegisterMediator(new LevelActivityMediator());
		this.RegisterMediator(new NewExperienceMediator());
		this.RegisterMediator(new NewEquipRefineMediator());
		this.RegisterMediator(new EquipRefineMediator());
		this.RegisterMediator(new FundActivitiesMediator());
        this.RegisterMediator(new DJActivityMediator());
        this.RegisterMediator(new NewGeneralsMediator());
    }

	private void RegisterMediator(BaseMediator mediator)
	{
		// Skips a mediator already in the list; otherwise tracks it and registers it with the
		// facade.
		if(!this.registerMediatorList.Contains(mediator))
		{
			this.registerMediatorList.Add(mediator);
			Facade.RegisterMediator(mediator);
		}
	}

	public void UnRegisterAllOtherMediators()
	{
		int i = 0;
		int count = this.registerMediatorList.Count;
		// Each tracked mediator is removed from the facade by its name and then destroyed. The
		// list is cleared afterwards, so RegisterOtherMediators can run again.
		while(i < count)
		{
			BaseMediator baseMediator = this.registerMediatorList[i];
			Facade.RemoveMediator(baseMediator.MediatorName);
			baseMediator.Destory();
			i++;
		}
		this.registerMediatorList.Clear();
	}

	private void RegisterCommand()
	{
	}
}
