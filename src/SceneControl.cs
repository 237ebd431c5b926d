/*
 * Runs every scene change as one persistent singleton, always passing through an intermediate
 * "Load" scene. LoadUILevel and LoadFightLevel store the target in loadingLevel and switch to
 * "Load". OnLevelWasLoaded then fetches that target's resources with ResTool.GetGroupRes, and
 * RealLoadLevel switches to the target once they are ready. Reaching "Fight" instantiates the
 * stage prefab, and SceneFightReady later releases the fetched resources. Reaching "MainScene"
 * either finishes the first entry after login, through the two-call gate in Enter, or reopens the
 * view that matches battleType. The shared fields must be set before "Load" is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Patterns;
using Sollavio.Util;
using UnityEngine;

public class SceneControl : MonoBehaviour
{
	public const string SCENE_LOAD = "Load";

	public const string SCENE_FIGHT = "Fight";

	public const string SCENE_MAIN = "MainScene";

	public const string SCENE_GAME_START = "GameStart";

	/// <summary>
	/// Cleared each time "Load" arrives and set by RealLoadLevel. The fallback coroutine started
	/// for fight loading switches scenes itself only while this is still false.
	/// </summary>
	public bool RealLoadScence;

	/// <summary>
	/// Assigned only by the Instance getter.
	/// </summary>
	private static SceneControl instance = null;

	public List<string> heroList;

	/// <summary>
	/// Chooses which progress bar is shown and closed (Boss uses BigBossBar). It also decides
	/// whether caches are purged on reaching "Load" and which view ProgressCloseToMain reopens.
	/// </summary>
	public SceneControl.BattleType battleType = SceneControl.BattleType.Start;

	/// <summary>
	/// Set true by LoadFightLevel. While true, and when the guide allows, returning to the main
	/// scene reopens the view for battleType instead of the main menu.
	/// </summary>
	private bool _openLastView = false;

	/// <summary>
	/// Bundle path for the fight chapter. It is computed while in "Load" and read again when
	/// "Fight" arrives, to find the stage prefab.
	/// </summary>
	private string sceneRes;

	private int chapter;

	private int stage;

	/// <summary>
	/// Invoked when the target is ready: by OnLevelWasLoaded on the first main-scene entry, and by
	/// SceneFightReady for fights. Each load request overwrites it.
	/// </summary>
	private SceneControl.LoadLevelCallBack loadLevelCallBack;

	/// <summary>
	/// True from GameStartEnter until Enter runs its body. While true, reaching "MainScene" calls
	/// loadLevelCallBack instead of SceneMainReady.
	/// </summary>
	private bool firstEnterMain;

	public bool hasSendGetLoginNum;

	/// <summary>
	/// Number of calls to Enter since GameStartEnter reset it; Enter only does its work from the
	/// second call.
	/// </summary>
	private int EnterCount;

	/// <summary>
	/// Name of the scene last reported to OnLevelWasLoaded.
	/// </summary>
	public string currLevel = string.Empty;

	/// <summary>
	/// Scene to switch to once "Load" has fetched its resources. When empty, RealLoadLevel does
	/// nothing.
	/// </summary>
	public string loadingLevel = string.Empty;

	/// <summary>
	/// Paths fetched for the pending target. UnloadAssetBundle releases whatever the list holds
	/// when it runs.
	/// </summary>
	private List<string> resList = new List<string>();

	/// <summary>
	/// Music volume saved before a fight or the main entry. The fight plays at 80% of it, and the
	/// return to the main scene restores it.
	/// </summary>
	private float musicVolume = 1f;


	public static SceneControl Instance
	{
		get
		{
			// Created on first use on a new GameObject that survives scene loads, so
			// OnLevelWasLoaded on this one component sees every scene change.
			if(SceneControl.instance == null)
			{
				GameObject controller = new GameObject("SceneController");
				DontDestroyOnLoad(controller);
				SceneControl.instance = controller.AddComponent<SceneControl>();
			}
			return SceneControl.instance;
		}
	}

	public bool openLastView
	{
		get
		{
			return this._openLastView;
		}
		set
		{
			this._openLastView = value;
		}
	}

	public void SceneFightReady()
	{
		// Fight music is skipped in SHOWGAME mode; otherwise it plays at 0.8 of the saved volume,
		// so a saved 1.0 gives 0.8.
		if(GameManager.GAMEMODE != GameManager.GameMODE.SHOWGAME)
		{
			AudioTool.PlayMusic("Fight.mp3", true, false, 1f);
			AudioTool.musicVolume = this.musicVolume * 0.8f;
		}
		if(this.loadLevelCallBack != null)
		{
			this.loadLevelCallBack();
		}
		// Closes the same bar that LoadFightLevel showed for this battleType.
		if(this.battleType == SceneControl.BattleType.Boss)
		{
			BigBossBar.Instance.Close(null);
		}
		else
		{
			ProgressBar.Instance.Close(null);
		}
		// After 0.5 seconds, releases the fight music and the scene bundle listed in resList. The
		// stage was already instantiated when "Fight" arrived.
		base.StartCoroutine(this.UnloadAssetBundle());
	}

	public void Init()
	{
	}

	public void CreatRole()
	{
		TalkingDataFunc.SetAccountLevel(1);
		// The server answers with the created Role, which SelectHero receives in order to continue
		// into the game.
		Cmds1.SelectInitCard(0, new Action<Role>(this.SelectHero), null);
		StatisticsManager.Instance.FinishCreate();
		StatisticsManager.Instance.FinishCreateRoleType();
	}

	private void SelectHero(Role role)
	{
		// Records tutorial step 3 on the server and locally, so the maximum taken in
		// GameStartEnter starts at 3 or more.
		Cmds1.SetTutorialStep(3, delegate(int step)
		{
			UIDataManager.Instance.role.RoleInfo.TutorialStep = step;
		}, null);
		UIDataManager.Instance.localGuideStep = 3;
		UIDataManager.Instance.role = role;
		UITool.ShowLoading(false, true, string.Empty);
		StatisticsManager.Instance.PlayerLogin();
		StatisticsManager.Instance.create_time = UIDataManager.Instance.localTicks.ToString();
		NewGuildManager.Instance.firstAfterWar = true;
		this.GameStartEnter();
	}

	public void GameStartEnter()
	{
		// Abandons the entry if the player has logged out in the meantime.
		if(DataSource.LoginOut)
		{
			return;
		}
		StartupCommand.Instance.RegisterOtherMediators();
		this.firstEnterMain = true;
		this.EnterCount = 0;
		HeartChek.Instance.Init();
		this.musicVolume = AudioTool.musicVolume;
		ProgressBar.Instance.Show(true);
		// Takes the further of the local and server guide steps. Any value from 8 to 19 jumps to
		// 20, locally and on the server. For example, local 3 and server 9 give 9 and then 20,
		// while local 3 and server 3 stay at 3.
		int guideStep = Mathf.Max(UIDataManager.Instance.localGuideStep, UIDataManager.Instance.role.RoleInfo.TutorialStep);
		UIDataManager.Instance.localGuideStep = guideStep;
		if(guideStep >= 8 && guideStep < 20)
		{
			UIDataManager.Instance.localGuideStep = 20;
			Cmds1.SetTutorialStep(20, delegate(int step)
			{
				UIDataManager.Instance.localGuideStep = step;
			}, null);
			DataSource.newguide = false;
		}
		// Enter is reached twice: once when the data tables are ready (at once, or after
		// ReadDataByVersion finishes) and once as the callback when "MainScene" arrives. Whichever
		// comes first, only the second call does the work.
		if(!DataReader.hasRead)
		{
            base.StartCoroutine(DataReader.ReadDataByVersion(delegate
            {
                this.Enter();
            }));
		}
		else
		{
            this.Enter();
		}
		this.LoadUILevel(new SceneControl.LoadLevelCallBack(this.Enter));
    }

	private void Enter()
	{
		this.EnterCount++;
		// The first call after GameStartEnter makes the count 1 and returns; the second makes it 2
		// and proceeds.
		if(this.EnterCount < 2)
		{
			return;
		}
		this.firstEnterMain = false;
		// A logout during loading hands control to the SDK logout callback instead of showing the
		// main UI.
		if(DataSource.LoginOut && GameStart.Instance.sdkControl != null)
		{
			GameStart.Instance.sdkControl.kkkLogoutCallback(null);
			return;
		}
		ProgressBar.Instance.Update(0.91f);
		ProgressBar.Instance.Close(null);
		if(MainSceneManager.Instance != null)
		{
			MainSceneManager.Instance.InitStart();
		}
		// The login-number request is sent once per SceneControl lifetime. Its random argument
		// lies in 0..999998, because the int form of Range excludes its maximum.
		if(!this.hasSendGetLoginNum)
		{
			this.hasSendGetLoginNum = true;
			int num = UnityEngine.Random.Range(0, 999999);
			Debug.Log("Cmds1.HandleGetLoginNum 发送");
			Cmds1.HandleGetLoginNum(num, delegate(int data)
			{
				UIDataManager.Instance.LoginNum = data;
			}, null);
		}
		Cmds1.HandleGetRoleHolidayTask(delegate(List<RoleHolidayTask> data)
		{
			// The tasks are stored sorted ascending by HolidayId.
			data.Sort(new Comparison<RoleHolidayTask>(SceneControl.SortByHolidayId));
			UIDataManager.Instance.role.HolidayTask = data;
		}, null);
		PreLoadData.Instance.Init();
		UIDataManager.Instance.InitBag();
		NewGuildManager.Instance.InitData();
		Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
		AudioTool.PlayMusic("MainScene.mp3", true, false, 1f);
		UIManager.Instance.ShowMainUI(true);
		NewGuildManager.Instance.Init();
		Facade.Instance.SendNotification("CLOSE_LOGIN");
		AnnouncementMediator.Instance.FirstShow();
	}

	private static int SortByHolidayId(RoleHolidayTask a, RoleHolidayTask b)
	{
		// Returns 0 when either side is null or the ids are equal.
		if(a != null && b != null)
		{
			if(a.HolidayId < b.HolidayId)
			{
				return -1;
			}
			if(a.HolidayId > b.HolidayId)
			{
				return 1;
			}
		}
		return 0;
	}

	public void LoadUILevel(SceneControl.LoadLevelCallBack callBack = null)
	{
		if(DataSource.LoginOut)
		{
			return;
		}
		// Restores normal time speed before switching, whatever the previous scene set.
		Time.timeScale = 1f;
		AudioTool.MainScene = true;
		this.loadLevelCallBack = callBack;
		this.loadingLevel = "MainScene";
		ProgressBar.Instance.Show(true);
		GameStart.Instance.StartCoroutine(GameStart.Instance.WaitForLoadAgain(delegate
		{
		}));
		// Only "Load" is requested here. OnLevelWasLoaded moves on to MainScene once its music is
		// fetched.
		Application.LoadLevel("Load");
	}

	public void LoadStartLevel()
	{
		// With loadingLevel cleared, RealLoadLevel returns without switching further when "Load"
		// arrives. If "Load" is already the current scene, nothing is reloaded.
		this.loadLevelCallBack = null;
		this.loadingLevel = string.Empty;
		UIManager.Instance.UnRegisterAllDisplay(true);
		SceneControl.Instance.battleType = SceneControl.BattleType.Start;
		if(this.loadingLevel == "Fight")
		{
			AudioTool.musicVolume = this.musicVolume;
			AudioTool.PlayMusic("MainScene.mp3", true, false, 1f);
		}
		if(Application.loadedLevelName != "Load")
		{
			Application.LoadLevel("Load");
		}
		// Replaces UIDataManager with a fresh instance, dropping the player data held by the old
		// one.
		UIDataManager.Instance = new UIDataManager();
	}

	public void LoadFightLevel(int chapter, int stage, SceneControl.LoadLevelCallBack callBack = null)
	{
		AudioTool.MainScene = false;
		// Saves the volume before the fight music lowers it, and marks that returning should
		// reopen the previous view.
		this.musicVolume = AudioTool.musicVolume;
		this.openLastView = true;
		this.loadLevelCallBack = callBack;
		this.chapter = chapter;
		this.stage = stage;
		FrontScenceCr.Chapter = chapter;
		this.loadingLevel = "Fight";
		if(this.battleType == SceneControl.BattleType.Boss)
		{
			BigBossBar.Instance.Show(true);
		}
		else
		{
			ProgressBar.Instance.Show(true);
		}
		Application.LoadLevel("Load");
	}

	/// <summary>
	/// Unity calls this after each scene load; the method dispatches on the loaded scene's name.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		this.currLevel = Application.loadedLevelName;
        if (currLevel != null)
        {
            if (currLevel == "MainScene")
            {
                Facade.Instance.SendNotification("OPEN_ANOTICE_VIEW");
                // On the first entry after GameStartEnter, the callback (Enter) finishes setup. On
                // later returns from fights, SceneMainReady does.
                if (!this.firstEnterMain)
                {
                    this.SceneMainReady();
                }
                else
                {
                    if (this.loadLevelCallBack != null)
                    {
                        this.loadLevelCallBack();
                    }
                }

                // When newBattleWinLab is 1, the callback runs again and the flag is reset to 0.
                if (newBattleWin.newBattleWinLab == 1)
                {
                    if (this.loadLevelCallBack != null)
                    {
                        this.loadLevelCallBack();
                    }
                    newBattleWin.newBattleWinLab = 0;
                }
                // If the main menu's storage panel is hidden, it is slid to local x -160 over 0.5
                // seconds and marked as shown.
                if (MainMenuMediator.Instance.view != null && !MainMenuMediator.Instance.view.showStorage)
                {
                    MainMenuMediator.Instance.view.SetLayer(1);
                    LeanTween.moveLocalX(MainMenuMediator.Instance.view.tweenPosGameObj, -160, 0.5f);
                    MainMenuMediator.Instance.view.btnStorageSprite.spriteName = "-";
                    MainMenuMediator.Instance.view.btnStorageSprite.width = 31;
                    MainMenuMediator.Instance.view.btnStorageSprite.height = 11;
                    MainMenuMediator.Instance.view.showStorage = true;
                }
                StatisticsManager.Instance.IntoGame();
            }
            else
            {
                if (currLevel != "Load")
                {
                    if (currLevel != "Fight")
                    {
                        if (currLevel == "GameStart")
                        {
                            GameStart.Instance.Init();
                        }
                    }
                    else
                    {
                        StatisticsManager.Instance.IntoFight();
                        Facade.Instance.SendNotification("CLOSE_ANOTICE_VIEW");
                        Log.Cly("进入Fight场景", string.Empty);
                        // The stage prefab is looked up in the chapter bundle by the name Config
                        // gives for stage. If the bundle is loaded but lacks that prefab, nothing
                        // is instantiated. Without the bundle, DefaultScene/Stage from Resources
                        // is used. Either result is scaled 1.1 in x and y.
                        if (ResManager.Instance.ContainsRes(this.sceneRes))
                        {
                            AssetBundle assetBundle = ResManager.Instance.GetRes(this.sceneRes).assetBundle;
                            if (assetBundle.Contains(Config.GetScenePrefab(this.stage)))
                            {
                                GameObject stageObject = UnityEngine.Object.Instantiate(assetBundle.Load(Config.GetScenePrefab(this.stage))) as GameObject;
                                if (stageObject != null)
                                {
                                    stageObject.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                                }
                            }
                        }
                        else
                        {
                            GameObject stageObject = UnityEngine.Object.Instantiate(Resources.Load("DefaultScene/Stage")) as GameObject;
                            if (stageObject != null)
                            {
                                stageObject.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                            }
                        }
                    }
                }
                else
                {
                    // Reset so the fallback below can tell whether RealLoadLevel has already
                    // switched.
                    this.RealLoadScence = false;
                    // Leaving any battle type other than Start purges the texture cache and unused
                    // assets before the next fetch.
                    if (this.battleType != SceneControl.BattleType.Start)
                    {
                        TextureManager.Instance.ClearCache();
                        Resources.UnloadUnusedAssets();
                    }
                    ProgressBar.Instance.Update(0.2f);
                    if (this.loadingLevel == "Fight")
                    {
                        Log.Cly("loading 进入", string.Empty);
                        StatisticsManager.Instance.IntoFightLoading();
                        UIManager.Instance.UnRegisterAllDisplay(true);
                        // A fight needs its music and the bundle for this chapter. The bundle path
                        // is kept in sceneRes for when "Fight" arrives.
                        this.resList.Clear();
                        this.resList.Add(Config.GetMusicPath("Fight.mp3"));
                        this.sceneRes = Config.GetScenePath(this.chapter);
                        this.resList.Add(this.sceneRes);
                        // Progress is reported to whichever bar LoadFightLevel showed.
                        ResTool.GetGroupRes(this.resList.ToArray(), "正在努力加载场景文件...", new ResTool.OnGroupResLoaded(this.RealLoadLevel),
                            (battleType != BattleType.Boss) ? (Progress)ProgressBar.Instance : BigBossBar.Instance);
                        using (List<string>.Enumerator enumerator = this.resList.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                string current = enumerator.Current;
                                Log.Cly("loading 下载资源列表:" + current, string.Empty);
                            }
                        }
                        // When WaitForLoadAgain calls back, the fight scene is loaded directly
                        // unless RealLoadLevel has already switched.
                        GameStart.Instance.StartCoroutine(GameStart.Instance.WaitForLoadAgain(delegate
                        {
                            if (!this.RealLoadScence)
                            {
                                Application.LoadLevel(this.loadingLevel);
                            }
                        }));
                    }
                    else
                    {
                        // Any other target (the main scene, or none after LoadStartLevel) only
                        // needs the main-scene music before RealLoadLevel runs.
                        this.resList.Clear();
                        this.resList.Add(Config.GetMusicPath("MainScene.mp3"));
                        ResTool.GetGroupRes(this.resList.ToArray(), 
                            "正在努力加载场景文件...", new ResTool.OnGroupResLoaded(this.RealLoadLevel), ProgressBar.Instance);
                        StatisticsManager.Instance.IntoGameLoading();
                    }
                }
            }
        }
    }

	private void SceneMainReady()
	{
		if(DataSource.LoginOut && GameStart.Instance.sdkControl != null)
		{
			GameStart.Instance.sdkControl.kkkLogoutCallback(null);
			return;
		}
		// Role info is fetched again from the server only when DataSource.RefreshRoleInfo is set.
		if(DataSource.RefreshRoleInfo)
		{
			Cmds1.GetNewRoleInfo(delegate(RoleInfo data)
			{
				UIDataManager.Instance.role.RoleInfo = data;
				Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
			}, null);
		}
		// The rest of the return to the main scene runs in ProgressCloseToMain once the bar has
		// closed.
		ProgressBar.Instance.Close(new VoidDelegate(this.ProgressCloseToMain));
		// A return from a fight with a guide step below 20 ends the guide at 20.
		if(UIDataManager.Instance.localGuideStep < 20)
		{
			UIDataManager.Instance.localGuideStep = 20;
			Cmds1.SetTutorialStep(20, delegate(int step)
			{
				UIDataManager.Instance.role.RoleInfo.TutorialStep = step;
			}, null);
			DataSource.newguide = false;
		}
	}

	private void ProgressCloseToMain()
	{
		// Restores the volume that LoadFightLevel saved.
		AudioTool.musicVolume = this.musicVolume;
		AudioTool.PlayMusic("MainScene.mp3", true, false, 1f);
		UIManager.Instance.ShowMainUI(true);
		NewGuildManager.Instance.Init();
		if(MainSceneManager.Instance != null)
		{
			MainSceneManager.Instance.InitStart();
		}
		// Reopens the view the fight was started from. Start, WeekDup and Boss have no case, so
		// for them neither a view nor the main menu is opened.
		if(this.openLastView && NewGuildManager.Instance.needShowDup())
		{
			switch(this.battleType)
			{
			case SceneControl.BattleType.Level:
				if(MapMessageMediator.Instance.lastMediator != null)
				{
					MapMessageMediator.Instance.lastMediator.isOpen = true;
					BattleMediator.Instance.lastMediator = null;
				}
				break;
			case SceneControl.BattleType.Challenge:
				Facade.Instance.SendNotification("OPEN_CHALLENGE");
				break;
			case SceneControl.BattleType.TimeLimitDup:
				Facade.Instance.SendNotification("OPEN_DUP", DupView.Tab.TimeLimitDup);
				break;
			case SceneControl.BattleType.Experience:
				Facade.Instance.SendNotification("OPEN_EXPERICENCE_VIEW");
				break;
			case SceneControl.BattleType.FIELD:
				Facade.Instance.SendNotification("OPEN_NATIONAL_VIEW");
				break;
			case SceneControl.BattleType.PaTaDup:
				Facade.Instance.SendNotification("OPEN_DUP", DupView.Tab.PataDup);
				Facade.Instance.SendNotification("OPEN_DUP", DupView.Tab.DupPrize);
				break;
			case SceneControl.BattleType.INTRUSION:
				// The intrusion view opens only while its notice flag is present and true.
				// Otherwise a message floats for 2 seconds.
				if(MainSceneManager.HasNews.ContainsKey((int)NoticeTypeEnum.NanManIcon) && MainSceneManager.HasNews[(int)NoticeTypeEnum.NanManIcon])
				{
					Facade.Instance.SendNotification("OPEN_INTRUSION");
				}
				else
				{
					UITool.ShowFloatMsg(Localization.Get("本轮活动已结束，请2分钟后前往邮箱领取奖励！"), 2f);
				}
				break;
			}
		}
		else
		{
			Facade.Instance.SendNotification("OPEN_MAIN_MENU");
		}
	}

	private IEnumerator UnloadAssetBundle()
	{
		yield return new WaitForSeconds(0.5f);
		ResManager.Instance.RemoveRes(this.resList.ToArray());
		yield break;
	}

	private void RealLoadLevel(bool loadAll)
	{
		Log.Cly("场景资源准备完毕后，真正切场景:" + loadAll, string.Empty);
		// There is nothing to switch to after LoadStartLevel cleared the target.
		if(string.IsNullOrEmpty(this.loadingLevel))
		{
			return;
		}
		// Marks the switch as done for the fallback in the "Load" handler.
		this.RealLoadScence = true;
		Application.LoadLevel(this.loadingLevel);
		Log.Cly("LoadLevel: 成功切场景: " + this.loadingLevel, string.Empty);
	}

	private void BoxCallback(bool result)
	{
		// A true result returns to the main scene with no callback.
		if(result)
		{
			this.LoadUILevel(null);
		}
	}

	public delegate void LoadLevelCallBack();

	public enum BattleType
	{
		Start,
		Level,
		Challenge,
		PaTaDup,
		TimeLimitDup,
		WeekDup,
		Boss,
		Experience,
		FIELD,
		INTRUSION
	}
}
