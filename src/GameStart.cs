using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;
using System;
using System.Collections.Generic;
using LitJson;
using gotye;
using Markwardt;

public class GameStart : MonoBehaviour {
    
    public static GameStart Instance;
    // 本地的Gameobject.
    public static GameObject container;
    // 游戏开始到现在经过的时间（单位：秒）
    public static float curTime;
    
    // 定义一个委托，用以Update方法的调用序列中来调用每个需要Update的Object的Update方法.
    public delegate void DelegateUpdate(float time, float deltaTime);
    // 把需要Update的对象方法登记到列表中，以便被主控制循环调用.
    protected static List<DelegateUpdate> updateList = new List<DelegateUpdate>();
	
    public bool debug=true;
	public GameObject UiRoot;
	[Header("请从菜单栏'VesionsSwitchEditor/版本切换'进入切换")]
    [Header("此处改SDK已失效")]
    public LandeliaBuildSetting.SDKTab SdkTab;
    public bool needActive = true; //是否需要激活
    private bool autoUpdate = true;

    public bool isSaveRes = true;

    [HideInInspector]
	public VersionControl.UpdateType updateType;

    public GameObject LoginPrefabNormal;
    public bool LoadWebServerList=false;
    public bool isSendError = false;

    private int h;
	void Awake()
	{
		Instance = this;
        autoUpdate = true; 
		Application.targetFrameRate = 60;
		Screen.sleepTimeout =-1;
        container = this.gameObject;
		DontDestroyOnLoad(container);
        Localization.language = "Simple";
        Init();
	}

    public void Init()
    {
        DontDestroyOnLoad(UiRoot);

        UITool.Init(UiRoot);
        AudioTool.Init(container.GetComponent<AudioSource>(), UiRoot.GetComponent<AudioSource>());
        InitResManager();

        if(debug)
        {
            UITool.panel = GUIDebug.Get(container);
            Application.RegisterLogCallback(ProcessExceptionReport);
        }

        MyFacade.Init();
        bool isTest = true;
        updateType = VersionControl.UpdateType.OnlyByNeed;
        Facade.Instance.SendNotification("StartupCommand", autoUpdate);

        ExchangeBase.errorCallBack = ErrorCallBack;
        ExchangeBase.carrier = this;
        StatisticsManager.carrier = this;
        h = GetUIRootHeight();

        if (UITool.uiRoot.manualHeight != h)
        {
            UITool.uiRoot.manualHeight = h;
            UITool.uiRoot.maximumHeight = h;
            UITool.uiRoot.minimumHeight = h;
        }
        UICamera.onScreenResize += ScreenResize;
        if (isSendError)
        {
            StartCoroutine(WaitRun(1f, ()=> { Application.RegisterLogCallbackThreaded(LogCallback); }));
        }
        CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(() =>
        {
            Debug.Log("有人作弊！");
        });
        Log.Fenritia("当前的sdktab是：" + SdkTab);
        TalkingDataFunc.StartRun();
        Log.Fenritia("当前的sdktab是：" + SdkTab);

        sdkControl = this.gameObject.AddComponent<YiJie3899SDKControl>();
        Log.Fenritia("初始化YiJie3899SDKControl");
        if (sdkControl != null)
        {
            sdkControl.SDKInit();
        }
        if (isTest)
        {
            Log.Fenritia("打开登陆11111111111");
            Facade.Instance.SendNotification("OPEN_LOGIN");
        }
    }

    void fileCopyComplete(bool result)
    {
        LoginMediator.Instance.LoadSeverListXml(); 
    }

    /// <summary>  
    /// 异常报告  
    /// </summary>  
    /// <param name="condition">错误信息</param>  
    /// <param name="stackTrace">抛出异常的函数的堆栈</param>  
    /// <param name="type">日志类型：错误，异常，警告，日志</param>  
    public void LogCallback(string condition, string stackTrace, LogType type)
    {
        switch (type)
        {
            case LogType.Exception:
            case LogType.Error:
                string Error = condition + "\n" + stackTrace;
                Cmds1.HandleErrorLog(Error, (bool result) =>
                {
                }, null);
                Log.Fenritia("====================================打印错误");
                break;
        }
    }
    void OnGUI()
    {
        GUI.Label(new Rect(-20, -20, 50, 50),".");
    }
    
    void Update(){
        for(int i = 0; i < updateList.Count; i++)
        {
            DelegateUpdate handler = updateList[i];
            try{
                handler(Time.time, Time.deltaTime);
            }
            catch(Exception e)
            {
                Debug.LogException(e);
            }
        }
        curTime = Time.time;
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (MsgBox.Instance.show)
            {
                MsgBox.Instance.Show(false);
                return;
            }
            MsgBox.Instance.Show((exit) =>
            {
                if (exit)
                {
                    if (sdkControl != null)
                    {
                        sdkControl.LogoutFromGame();
                        Debug.Log("sdkControl.LogoutFromGame()");
                    }
                    else
                    {
                        Debug.Log("退出游戏===>  Application.Quit()");
                        Application.Quit();
                    }
                }
            }, "提 示", "确定退出游戏？", "确 定", "取 消", true);
        }
    }

    void OnApplicationQuit() {
        TalkingDataFunc.EndRun();
        AudioTool.SaveVolumeSetting();
        GotyeAPI.GetInstance().Logout();

    }

    void OnDestory(){
        TalkingDataFunc.EndRun();
    }

    public IEnumerator WaitForLoadAgain(System.Action go)
    {
        yield return new WaitForSeconds(5);
        if (go != null)
        {
            go();
        }
    }

    public IEnumerator WaitRun(float time, System.Action go)
    {
        yield return new WaitForSeconds(time);
        if (go != null)
        {
            go();
        }
    }

    void ProcessExceptionReport(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error)
        {
            Log.Print("ExceptionReport:" + condition);
            Log.Print("Exception stackTrace:" + stackTrace);
        }
        else
        {
            Log.Print(condition);
        }
    }

    // 服务器访问出错的回调处理
    void ErrorCallBack(string error, ExchangeResult result, ExchangeMethod method)
    {
        UITool.ShowLoading(false);
        if (!string.IsNullOrEmpty(error))
        {
#if !UNITY_EDITOR
            if (result == ExchangeResult.ConnectError)
            {
                Log.Fenmetro("ConnectError:"+method.ToString());
                UITool.ShowFloatMsg(Localization.Get(error), 2);
                return;
            }
#endif
            if (SceneControl.Instance.currLevel != "Fight")
            {
                if (error.Contains("repeatedLogin"))
                {

                    UITool.ShowMsgBox(Localization.Get(error), LogingOut);
                }
                else
                {
                    UITool.ShowMsgBox(Localization.Get(error));
                }
            }
        }
    }

    void LogingOut(bool value)
    {
        if (value) {
            SceneControl.Instance.hasSendGetLoginNum = false;
            if (sdkControl != null)
            {
                sdkControl.kkkLogoutCallback();
               
            }
        }
    }

    void ScreenResize()
    {
        h = GetUIRootHeight();
        UITool.uiRoot.manualHeight = h;
        UITool.uiRoot.maximumHeight = h;
        UITool.uiRoot.minimumHeight = h;
    }

    int GetUIRootHeight()
    {
        return (int)( 1280f * Screen.height / Screen.width );
    }

    private void InitResManager()
    {
        // 读取资源目标路径
        string savePath = string.Empty;
        string updatePath = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                savePath = Application.dataPath + "/../ResControl/";
                updatePath = "http://resource.gamehost.example:8080/ResControl/";
                break;
            case RuntimePlatform.IPhonePlayer:
                savePath = Application.persistentDataPath + "/";
                updatePath = "http://resource.gamehost.example:8080/ResControl/";
                break;
            case RuntimePlatform.Android: 
                savePath = Application.persistentDataPath;

                if (string.IsNullOrEmpty(savePath))
                {
                    savePath = "/mnt/sdcard/commhyjlianxu/Android";
                }
                savePath += "/";
                updatePath = "http://resource.gamehost.example:8080/ResControl/";
                break;
        }
        ResManager.Instance.InitPath(savePath, updatePath);
        VersionControl.VersionManager.Instance.InitPath(savePath, updatePath);
    }
    string errorMsg = null;
    

    /// <summary>
    /// 注册Update回调函数，方便统一由主循环调用.
    /// </summary>
    /// <param name="callback">委托的回调函数</param>
    public static void RegisterUpdateCallback(DelegateUpdate callback)
    {
        if(updateList.Contains(callback))
        {
            Debug.LogWarning("Main.cs, RegisterUpdateCallback: Sorry, Main's updatelist has contains this item:" + callback);
            return;
        }
        updateList.Add(callback);
    }

    /// <summary>
    /// 反注册Update回调函数，方便Main统一的Update来调用.
    /// </summary>
    /// <param name="callback">委托的回调函数</param>
    public static void UnRegisterUpdateCallback(DelegateUpdate callback)
    {
        if (!updateList.Contains(callback))
        {
            Debug.LogWarning("Main.cs, UnRegisterUpdateCallback: Sorry, Main's updatelist has not contains this item:" + callback);
            return;
        }
        updateList.Remove(callback);
    }

    public BaseSDK sdkControl;
}

public class MyFacade : Facade
{
    public MyFacade()
    {

    }
    public static void Init()
    {
        Facade.m_instance = new MyFacade();
    }

    protected override void InitializeController()
    {
        base.InitializeController();
        RegisterCommand("StartupCommand", typeof(StartupCommand));
    }
}
