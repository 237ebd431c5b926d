/*
 * Drives the login screen: it loads the server list, picks and remembers a server per account, and
 * walks the player through account login, activation, role lookup, naming and entry into the game.
 * PureMVC notifications open or close the view and choose its first tab. Button callbacks wired in
 * AddEvent feed UserLogin, which leads on to LoginSuccess, CheckRoleInfo, GetRoleInfoSuccess and
 * GameEnter. The isLogining flag, whose setter also toggles the loading overlay, makes most button
 * handlers ignore input while a request is pending. GetServerList must have run before a role is
 * saved or the game is entered, because those steps read currServer and cacheServerKey.
 */
using PureMVC.Interfaces;
using System;
using System.Linq;
using LitJson;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 登入界面Mediator
/// </summary>
public class LoginMediator : BaseMediator
{
    /// <summary>
    /// Hides the base constant with 'new'; this value is the name passed to the base constructor
    /// for registration.
    /// </summary>
    public new const string MEDIATOR_NAME = "LoginMediator";
    /// <summary>
    /// Assigned in the constructor, so it points at the most recently constructed instance.
    /// </summary>
    public static LoginMediator Instance;
    private LoginView view;
    /// <summary>
    /// Set in GetServerList: true when PlayerPrefs holds no saved server under cacheServerKey for
    /// the current userName.
    /// </summary>
    public bool firstLogin;//玩家第一次登入该服务器
    private LoginView.Tab currTab;

    private Dictionary<string, ServerVO> serverConfig = null;
    private List<ServerVO> serverList = null;
    private string userName;
    private string passWord;
    /// <summary>
    /// Built in GetServerList as "Server_" + userName; if userName is still null at that point,
    /// concatenation yields just "Server_". GetRoleInfoSuccess saves the chosen server id under
    /// this key.
    /// </summary>
    private string cacheServerKey;
    public bool sex = true;
    /// <summary>
    /// Last recorded role level; 0 means no level has been captured yet (see UPDATE_ROLE_INFO).
    /// </summary>
    private int Lv;
    public bool logout;
    public LoginMediator()
        : base(LoginMediator.MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Fourth;
    }
    /// <summary>
    /// 当前选中的服务器
    /// </summary>
    private ServerVO _currServer;
    /// <summary>
    /// A null value is stored but skips every side effect below; a non-null server updates the
    /// global server address, statistics id, chat id, resource URL and, if the view exists, the
    /// displayed name.
    /// </summary>
    public ServerVO currServer
    {
        set
        {
            _currServer = value;
            if (_currServer != null)
            {
                if (view != null)
                    this.view.loginStartView.currServerName = _currServer.name;
                Global.ServerSource = _currServer.IP;
				StatisticsManager.Instance.serverId=_currServer.id;
				//设置聊天Id值
				Global.ChatId = _currServer.ChatId;
                ResManager.Instance.netDataPath = value.ResURL;
            }
        }
        get
        {
            return _currServer;
        }
    }

    private bool _isLogining = false;
    /// <summary>
    /// Setting this always calls UITool.ShowLoading, even when the value does not change, so the
    /// flag and the overlay stay in step.
    /// </summary>
    public bool isLogining
    {
        set
        {
            _isLogining = value;
            UITool.ShowLoading(_isLogining, true, String.Empty);
        }
        get
        {
            return _isLogining;
        }
    }

    /// <summary>
    /// Each name here must match a case label in HandleNotification, or that notification is never
    /// delivered.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add("OPEN_LOGIN");
        list.Add("SHOWSELECT");
        list.Add("CLOSE_LOGIN");
        list.Add("UPDATE_ROLE_INFO");
        list.Add("INITSEVERLIST");
        return list;
    }    
	
	/// <summary>
	/// Registers a parser keyed on "Server_id" and requests the data, with GetServerList as the
	/// callback. A coroutine then waits and calls this method again if HasGetServeList is still
	/// false, so it retries until a list arrives. serverList is recreated first so the callback's
	/// Clear has a list to work on.
	/// </summary>
	public void LoadSeverListXml()
	{
		XmlManager.Instance.Regsiter<ServerVO>(Config.ServerListXml, "Server_id", AnalysisXmlNode);
        serverList = new List<ServerVO>();
        XmlManager.Instance.GetXmlData<ServerVO>(Config.ServerListXml, GetServerList);

        GameStart.Instance.StartCoroutine(
            GameStart.Instance.WaitForLoadAgain(()=> 
            { 
                if(!HasGetServeList)
                    LoadSeverListXml(); 
            }));
	}

    /// <summary>
    /// Becomes true only on the last line of GetServerList, after the current server has been
    /// chosen.
    /// </summary>
    private bool HasGetServeList = false;

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            // A null body opens the LoginStart tab; any other body must be a boxed LoginView.Tab,
            // or the cast throws. Opening LoginStart also unregisters the other mediators and
            // loads the start level before the view opens.
            case "OPEN_LOGIN":                
                if (view != null)
                    this.view.xuanzheBG.alpha = 0;
                AudioTool.MainScene = true;
                currTab = notification.Body == null ? LoginView.Tab.LoginStart : (LoginView.Tab)notification.Body;                
                if (view != null)
                    this.view.currTab = currTab;
                if (currTab == LoginView.Tab.LoginStart)
				{
					StartupCommand.Instance.UnRegisterAllOtherMediators();
					SceneControl.Instance.LoadStartLevel();
				}
                OpenView();
                break;
            // Has no null check, so it expects the view to exist already. The body must be the
            // List<FirstGetNewCardConfig> that GameEnter sends.
            case "SHOWSELECT":
                currTab = LoginView.Tab.Select;
                this.view.currTab = currTab;
                view.xuanzheBG.alpha = 1;
                view.textBG.alpha = 0;
                OpenView();
                this.view.loginselectView.showByIndex((List<FirstGetNewCardConfig>)notification.Body);
                break;
            case "CLOSE_LOGIN":
                CloseView();
                break;
            // The first call only records the level. Later calls report a level-up to statistics
            // only when the level has changed, then store the new level.
            case "UPDATE_ROLE_INFO":
                if (Lv == 0)
                {
                    Lv = UIDataManager.Instance.role.RoleInfo.Level;
                }
                else
                {
                    if (UIDataManager.Instance.role == null)
                        return;
                    if (Lv != UIDataManager.Instance.role.RoleInfo.Level)
                    {
                        StatisticsManager.Instance.LevelUpdate();
                        Lv = UIDataManager.Instance.role.RoleInfo.Level;
                    }
                }
                break;
            // While the server list has not loaded yet, this only logs the platform id.
            case "INITSEVERLIST":
                {
                    if (!HasGetServeList)
                    {
                        Log.Print("Plat_Id:" + StatisticsManager.Instance.Plat_Id);
                    }
                }
                break;
        }
    }    

    /// <summary>
    /// Instantiates the login prefab under the centre panel and wraps it in a LoginView that also
    /// becomes baseView. The tab and animation flags are set before base.Init runs.
    /// </summary>
    override protected void Init()
    {
        go = GameObject.Instantiate(GameStart.Instance.LoginPrefabNormal) as GameObject;
        UITool.AddChild(go, UITool.PanelType.Center);
		
        baseView = view = new LoginView(go);
        view.currTab = currTab;
        recordLast = false;
        playUIAnimation = false;

        // For English and Vietnam builds, the prefab's texts are swapped by ChangeWords.
        if (Localization.language == "English" || Localization.language == "Vietnam")
        {
            if (go != null)
            {
                LandeliaBuildSetting.ChangeWords(go);
            }
        }
        base.Init();
        // Fills the server label here because the currServer setter skips the view while it is
        // still null.
        this.view.loginStartView.currServerName = _currServer == null ? String.Empty : _currServer.name;        
    }

    private ServerVO AnalysisXmlNode(Dictionary<string, string> dicBody)
    {
        return new ServerVO(dicBody);
    }
		
    /// <summary>
    /// Copies the config values into serverList and sorts them with ServerVO.Sort. The fallback
    /// server is the first one with Recommend == 1, or else the first after sorting. On a first
    /// login the fallback becomes current. Otherwise the saved id is used if it is still in the
    /// config, else the fallback. For example, a saved "s3" that has been removed from the config
    /// falls back to the recommended server.
    /// </summary>
    private void GetServerList(Dictionary<string, ServerVO> data)
    {
        this.serverConfig = data;
        this.serverList.Clear();
        foreach (ServerVO vo in serverConfig.Values)
        {
            serverList.Add(vo);
        }
        this.serverList.Sort(ServerVO.Sort);
        cacheServerKey = "Server_" +userName;
        firstLogin = !PlayerPrefs.HasKey(cacheServerKey);
		ServerVO result = serverList.Find(delegate (ServerVO vo) { return vo.Recommend == 1; });
		// With an empty config, serverList[0] throws before HasGetServeList is set, so the retry
		// loop in LoadSeverListXml keeps requesting.
		result = result == null?serverList[0]:result;
        if (firstLogin)
        {
            this.currServer = result; 
            if (view != null)
                view.serverListView.SetData(null, this.currServer, serverList);
        }
        else
        {
            string serverId = PlayerPrefs.GetString(cacheServerKey);
            this.currServer = serverConfig.ContainsKey(serverId) ? serverConfig[serverId] : result;
            if (view != null)
                view.serverListView.SetData(this.currServer, result, serverList);
        }
        HasGetServeList = true;
    }

    protected override void AddEvent()
    {                
        view.accountLoginView.onClickBtn = OnAccountLoginBtnClicked;
        view.loginStartView.onClickBtn = OnLoginStartBtnClicked;
        view.serverListView.SetOnClickBtn(OnServerListBtnClicked);
        view.registerNameView.onClickBtn = OnRegisterNameBtnClicked;        
        view.activationCodeView.onClickBtn = OnActiveiCodeBtnClicked;
        view.registerVietnamView.onClickBtn = OnRegisterBtnClicked;      
    }

	/// <summary>
	/// Ignored while a login is pending. "Btnclose" returns to the account tab. "BtnRegister" needs
	/// all four fields non-empty and an email that passes IsEmail, then sends the registration
	/// request.
	/// </summary>
	private void OnRegisterBtnClicked(string btnName)         
	{            
        if (isLogining)
            return;
		switch (btnName)
		{            
            case "Btnclose":
               
                view.ShowTab(LoginView.Tab.AccountLogin);                
                break;
            case "BtnRegister":
				// 判断用户信息是否完整
				string account = view.registerVietnamView.account.value;
				string password = view.registerVietnamView.password.value;
				string email  = view.registerVietnamView.email.value;
				string fullName = view.registerVietnamView.fullName.value;
				bool acountIsEmpty = string.IsNullOrEmpty(account);
				bool passwordIsEmpty = string.IsNullOrEmpty(password);
				bool emailIsEmpty = string.IsNullOrEmpty(email);
				bool fullIsEmpty = string.IsNullOrEmpty(fullName);
				if( acountIsEmpty || passwordIsEmpty || emailIsEmpty || fullIsEmpty )                          
				{   
					UITool.ShowFloatMsg(Localization.Get("用户信息不完整"));
					return;
				}
				// 判断邮箱格式是否正确

				bool isEmail = view.registerVietnamView.IsEmail(email);
				if( ! isEmail )
				{
					UITool.ShowFloatMsg(Localization.Get("邮箱格式错误"));
					return;
				}
				// 注册到越南服务器
				string md5pwd = view.registerVietnamView.UserMd5(password).ToLower();
				// The api_key is the lowercase MD5 of account, hashed password, email, full name
				// and a fixed suffix, in that order. Changing any field or the order changes the
				// key.
				string all    = account + md5pwd + email + fullName + "<REGISTER_API_SALT>";
				string allmd5 = view.registerVietnamView.UserMd5(all).ToLower();

				string url = string.Format("http://api.register.example/create.json?username={0}&password={1}&api_key={2}&email={3}&fullname={4}",
					Uri.EscapeDataString(account),
					Uri.EscapeDataString(md5pwd),
					Uri.EscapeDataString(allmd5),
					Uri.EscapeDataString(email),
					Uri.EscapeDataString(fullName));
				// Sent asynchronously; onRegisterFinished runs when it completes and hides the
				// loading overlay shown just below.
				var request = new BestHTTP.HTTPRequest(new Uri(url), onRegisterFinished);
				request.Send();
				UITool.ShowLoading(true,true,string.Empty);
                break;
        }
    }
	/// <summary>
	/// Hides the loading overlay, then treats a null response as a failed request. Otherwise it
	/// reads the integer "code" from the JSON; the cast throws if "code" is missing or not an
	/// integer. 201 switches to the account tab and prefills the entered credentials; 200 reports
	/// that the name is taken; any other code shows nothing.
	/// </summary>
	private void onRegisterFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
	{
		UITool.ShowLoading(false,true,string.Empty);
		if (response == null)
		{
			UITool.ShowFloatMsg(Localization.Get("请求失败"));
			return;
		}
		Debug.Log("Request Finished! Text received: " + response.DataAsText);
		JsonData json = JsonMapper.ToObject(response.DataAsText);
		int code =  (int)json["code"];
		// 注册成功
		if(code == 201)
		{                      
            UITool.ShowFloatMsg(Localization.Get("注册成功"));

            string account = view.registerVietnamView.account.value;
            string password = view.registerVietnamView.password.value;
            // 跳转登陆界面
            view.ShowTab(LoginView.Tab.AccountLogin);

            // 填充登陆账号
            view.accountLoginView.account.value = account;
            view.accountLoginView.password.value = password;
        }
		// 注册失败
		if(code == 200)
		{
            UITool.ShowFloatMsg(Localization.Get("注册失败!用户名已存在"));
            
		}

	}
	// 越南服登陆回调
	private void onLoginFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
	{
		UITool.ShowLoading(false,true,string.Empty);
		Debug.Log("登陆回调! Text received: " + response.DataAsText);
		JsonData json = JsonMapper.ToObject(response.DataAsText);
		var keys =  json.Keys.ToList();
		if(keys.Contains("data"))
		{
			// 请求国内服务器登陆成功
            Debug.Log("登陆成功!");
            UserLogin(view.accountLoginView.account.value, StatisticsManager.Instance.Plat_Id, view.accountLoginView.password.value);

		} 

		if(keys.Contains("error"))
		{
            UITool.ShowFloatMsg(Localization.Get("注册失败!用户名已存在"));
            
		}
		
	}

    /// <summary>
    /// "Server" opens the list when it is loaded; otherwise it requests it again. "GameEnter"
    /// requires a loaded list. With an SDK control present, it opens the SDK login until that login
    /// has called back, then logs in with the stored UserId. Without one, it shows the account
    /// login tab.
    /// </summary>
    private void OnLoginStartBtnClicked(string btnName)
    {
        if (isLogining)
            return;
        switch (btnName)
        {
            case "Server":
                if (HasGetServeList)
                    view.ShowTab(LoginView.Tab.ServerList);
                else
                {
                    UITool.ShowFloatMsg(Localization.Get("加载服务器配置中..."));
                    XmlManager.Instance.GetXmlData<ServerVO>(Config.ServerListXml, GetServerList);
                }
                break;
            case "GameEnter":
                if (!HasGetServeList)
                {
                    UITool.ShowFloatMsg(Localization.Get("加载服务器配置中..."));
                    return;
                }
                DataSource.hasSelectServer = true;
                if (GameStart.Instance.sdkControl != null)
                {
                    if (!DataSource.hasKKKLoginBack)
                    {                  
                        GameStart.Instance.sdkControl.ShowKKKLogin();
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(StatisticsManager.Instance.UserId))
                        {
                            UITool.ShowFloatMsg(Localization.Get("登陆异常，请重登游戏"));
                            return;
                        }
                        UserLogin(StatisticsManager.Instance.UserId, StatisticsManager.Instance.Plat_Id);
                    }
                }
                else
                {
                    // 账号登陆
                    view.ShowTab(LoginView.Tab.AccountLogin);
                }
                break;
        }
    }

    // 选择服务器
    private void OnServerListBtnClicked(object info)
    {
        // A value that is not a ServerVO becomes null, which the setter stores without any side
        // effects.
        ServerVO server = info as ServerVO;
        currServer = server;
        view.ShowTab(LoginView.Tab.LoginStart);
    }

    /// <summary>
    /// "Login" requires an account, but the password may be empty. "Register" checks both fields,
    /// shows a success message and then reuses the "Login" path; this branch sends no separate
    /// registration request. "SABBtn" shows the comeCopy object and "BGSprite" hides it.
    /// </summary>
    private void OnAccountLoginBtnClicked(string btnName)
    {
        if (isLogining)
            return;
        switch (btnName)
        {
            case "Login":
                if (string.IsNullOrEmpty(view.accountLoginView.account.value))
                {
                    UITool.ShowFloatMsg("请输入账号");
                    return;
                }

                UserLogin(view.accountLoginView.account.value, StatisticsManager.Instance.Plat_Id, view.accountLoginView.password.value);
                break;                          
            case "Register":
                if (string.IsNullOrEmpty(view.accountLoginView.account.value) || string.IsNullOrEmpty(view.accountLoginView.password.value))
                {
                    UITool.ShowFloatMsg("请输入账号和密码!");
                    return;
                }

                UITool.ShowFloatMsg("注册成功");	
				this.OnAccountLoginBtnClicked("Login");
                return;
            case "SABBtn":
                view.accountLoginView.comeCopy.SetActive(true);
                break;
            case "BGSprite":
                view.accountLoginView.comeCopy.SetActive(false);
                break;
        }

    }

    /// <summary>
    /// Answer handler for the version message box: true opens the update package through the SDK
    /// control, false quits the application.
    /// </summary>
    private void UpdateChoiceHander(bool parame)
    {
        if (parame)
        {
            GameStart.Instance.sdkControl.ShowUpdatePackage();
        }
        else
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// For "Login", the name must be non-empty and pass the filter. Its weighted length then counts
    /// 1 for each Latin letter or digit and 2 for any other character. For example, "Ab中" gives 1 +
    /// 1 + 2 = 4. The limit is 20 for English and Vietnam builds and 8 otherwise.
    /// </summary>
    private void OnRegisterNameBtnClicked(string btnName)
    {
        if (isLogining)
            return;
        switch (btnName)
        {
            case "Login":
                if (string.IsNullOrEmpty(view.registerNameView.name.value))
                {
                    UITool.ShowFloatMsg("请输入名称");
                    return;
                }
                // 名字包含非法字
                if(Filter.Instacen().filter(view.registerNameView.name.value))
                {
                    UITool.ShowFloatMsg(Localization.Get("包含非法字，请重新输入"));
                    return;
                }
                char[] value = view.registerNameView.name.value.ToCharArray();
                // Each pattern is tested against a one-character string, so rg checks for a letter
                // and rgNum for a single digit.
                Regex rg = new Regex("^[a-zA-Z]");
                Regex rgNum = new Regex("^[0-9]*$");
                int nameIndex = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    if (rg.IsMatch(value[i].ToString()))
                    {
                        nameIndex += 1;
                    }
                    else if (rgNum.IsMatch(value[i].ToString()))
                    {
                        nameIndex += 1;
                    }
                    else
                    {
                        nameIndex += 2;
                    }
                }
				if(Localization.language == "English" || Localization.language == "Vietnam"){
					if (nameIndex > 20)
                    {
                        UITool.ShowFloatMsg(String.Format(Localization.Get("名字长度不能超过"),"20"));
                        return;
                    }
				}else
				{
					if (nameIndex > 8)
					{
						UITool.ShowFloatMsg("名字长度过长！");
						return;
					}
				}                
                // Set before the request so repeated clicks are ignored. Both callbacks clear it;
                // the success callback also stores the nick and sex, records the new user and
                // enters the game.
                isLogining = true;
                Cmds1.MakeNick(   view.registerNameView.name.value
                                ,sex ? "1" : "0"
                                , 
                                (nick) =>
                                {
                                    UIDataManager.Instance.role.Nick = nick;
                                    UIDataManager.Instance.role.Sex = sex;
                                    isLogining = false;
                                    UIDataManager.Instance.role.Nick = nick;                                    
                                    StatisticsManager.Instance.AddUser();                       
                                    GameEnter();
                                },
                                (error) =>
                                {
                                    isLogining = false;
                                }
                               );
                break;
            // Has no behaviour; the click is accepted and nothing changes.
            case "RandomName":
                break;
            //男
            case "Man":            
                // sex stays in effect until the other button is clicked and is sent as "1" for
                // true, "0" for false.
                sex = true;
                break;
            //女
            case "Female":
                sex = false;
                break;
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one does not check isLogining first. It needs
    /// UIDataManager.Instance.user to be set, because the user id goes into the request.
    /// </summary>
    private void OnActiveiCodeBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "ActivationCodBtn":
                if (view.activationCodeView.inputLab.text == string.Empty)
                {
                    UITool.ShowFloatMsg(Localization.Get("请输入激活码"));
                    return;
                }
                UserCode _userCode = new UserCode();
                _userCode.UserId = UIDataManager.Instance.user._id;
                _userCode.Code = this.view.activationCodeView.inputLab.text;
                isLogining = true;
                Cmds1.UseLoginActivationCode(_userCode,
                    (callback) =>
                    {
                        // isLogining stays true on success; it is cleared later along the
                        // CheckRoleInfo path.
                        CheckRoleInfo();
                        StatisticsManager.Instance.LogActive();
                    },
                    (error) =>
                    {
                        isLogining = false;
                    }); 
                break;
        }
    }

    /// <summary>
    /// Asks the current server whether the game is open. Quotes are stripped and the text is split
    /// on commas; the first part must parse as a bool. For example, the body "\"false,closed\""
    /// becomes ["false","closed"], and "closed" is shown. A false with no comma part, or a first
    /// part that is not a bool, throws.
    /// </summary>
    System.Collections.IEnumerator CheckServer()
    {
        Log.Wsy("serverlist:" + Global.ServerSource);
        WWW www = new WWW(Global.ServerSource + "/api/user/IsGameStart");
        yield return www;
        isLogining = false;
        if (www.error != null)
        {
            UITool.ShowFloatMsg(Localization.Get("请求失败"));
        }
        else
        {
            string str = www.text.Replace("\"", string.Empty);
            Log.Wsy("CheckServer:" + str);
            string[] result = str.Split(',');
            bool state = bool.Parse(result[0]);
            if (state)
            {
                if (GameStart.Instance.sdkControl != null)
                {
                    GameStart.Instance.sdkControl.ShowKKKLogin();                               
                }
                else
                {
                    view.ShowTab(LoginView.Tab.AccountLogin);
                }
            }
            else
            {
                UITool.ShowFloatMsg(result[1]);
            }
        }
    }

    /// <summary>
    /// 设备账号登陆
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="num"></param>
    /// <param name="password"></param>
    public void UserLogin(string userName, int num, string password = "")
    {
        //在安卓上提示客户端更新
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, an SDK that reports a version check stops the login and shows the update
            // prompt handled by UpdateChoiceHander.
            if (GameStart.Instance.sdkControl != null)
            {
                if (GameStart.Instance.sdkControl.NeedCheckVersion)                                    
                {
                   MsgBox.Instance.Show(UpdateChoiceHander,"提 示", "你的游戏版本过低，请下载最新的客户端！", "开始更新");
                   return;
                }
            }
        }

        
        // The credentials are stored before the busy check, so a call made while busy still
        // overwrites userName and passWord.
        DataSource.LoginOut = false;
        this.userName = userName;
        passWord = password;
        if (_isLogining)
        {
            return;
        }
        // With no cached user, any stale role is cleared and a device login request is sent. A
        // cached user skips the network login and goes straight to activation handling.
        if (UIDataManager.Instance.user == null)
        {
            Log.Cly("UIDataManager.Instance.user == null", "");
            Global.CurrentRole = null;
            UIDataManager.Instance.role = null;
            isLogining = true;
            Log.Cly(userName, string.Empty);
            Cmds1.LoginByDevice(userName, password, num,            
            (user) =>
            {
                LoginSuccess(user);
            },
            (error) =>
            {
                UITool.ShowFloatMsg(error);
                isLogining = false;
                // Clearing the user makes the next UserLogin call send a fresh login request.
                UIDataManager.Instance.user = null;
            });
        }
        else
        {
            // Activation is only required when GameStart.needActive is true and the user is not
            // yet activated; otherwise the flow moves on to the role check.
            if (UIDataManager.Instance.user.IsActivation || !GameStart.Instance.needActive)
            {
                CheckRoleInfo();
            }
            else
            {
                isLogining = false;
                view.ShowTab(LoginView.Tab.ActiveCode);
            }
        }              
    }

    /// <summary>
    /// Caches the returned user and then applies the same activation rule as UserLogin.
    /// </summary>
    private void LoginSuccess(User user)
    {
        Log.Cly("返回登陆成功:" + user._id);
        Log.Cly(string.Format("返回登陆成功: user._id:{0}  user.deviceID:{1}", user._id, user.deviceID), "");
        UIDataManager.Instance.user = user;
        if (user.IsActivation || !GameStart.Instance.needActive)
        {
            isLogining = false;
            CheckRoleInfo();
        }
        else
        {
            isLogining = false;
            view.ShowTab(LoginView.Tab.ActiveCode);
        }
    }

    /// <summary>
    /// Stops if a logout has been flagged. A cached role is reused; otherwise it is fetched, and a
    /// failed fetch clears the user so the next login starts over.
    /// </summary>
    private void CheckRoleInfo()
    {
        if (DataSource.LoginOut)
            return;
        if (UIDataManager.Instance.role == null)
        {
            isLogining = true;
            Cmds1.GetRoleInfo(UIDataManager.Instance.user._id,
                (role) =>
                {
                    GetRoleInfoSuccess(role);
                },
               (error) =>
               {
                   isLogining = false;
                   UIDataManager.Instance.user = null;
               });
        }
        else
        {
            GetRoleInfoSuccess(UIDataManager.Instance.role);
        }
    }

    /// <summary>
    /// Needs currServer to be non-null, because its id is saved under cacheServerKey. The account
    /// name is saved and the stored password is blanked. A local guide step above 6 turns off the
    /// new-player guide.
    /// </summary>
    private void GetRoleInfoSuccess(Role role)
    {
        if (DataSource.LoginOut)
            return;
        //根据role.nick判断是否有名字，无加载名字创建界面    
        PlayerPrefs.SetString(cacheServerKey, currServer.id);
        PlayerPrefs.SetString("Account", userName);
        PlayerPrefs.SetString("Password", string.Empty);
        UIDataManager.Instance.role = role;
        Debug.Log("tester:参数RoleId:" + UIDataManager.Instance.role._id);
        StatisticsManager.Instance.PlayerLogin();
        Log.Wsy(string.Format("GetRoleInfo: Role id= {0}, Name={1} TutorialStep={2}", role._id, role.Nick, role.RoleInfo.TutorialStep));
        if (UIDataManager.Instance.localGuideStep > 6)
        {
            DataSource.newguide = false;
        }
        // A role still carrying the default nick goes to the naming tab and is marked as a new
        // user; every other role enters the game.
        if (role.Nick == "未命名")
        {
            isLogining = false;
            view.ShowTab(LoginView.Tab.RegisterName);
            UIDataManager.Instance.newUser = true;         
        }
        else
        {   
            GameEnter();
        }
    }

    /// <summary>
    /// Reports the account to analytics and, if present, the SDK, then starts the data read once if
    /// it has not happened yet. Routing depends on TutorialStep: 0 or less loads the showcase
    /// fight, 1 or 2 fetches the card list and sends SHOWSELECT back to this mediator, and 3 or
    /// more enters the normal start.
    /// </summary>
    private void GameEnter()
    {
        var role = UIDataManager.Instance.role;
        // Reads currServer.name without a null check, unlike the guarded reads a few lines below.
        TalkingDataFunc.InitAccount(role._id, role.RoleInfo.Level, currServer.name);
        if (GameStart.Instance.sdkControl != null)
        {
            string _severName = currServer == null ? String.Empty : currServer.name;
            string _severId = currServer == null ? String.Empty : currServer.id;
            GameStart.Instance.sdkControl.KKKSendMsg(_severName, role._id, role.Nick, role.RoleInfo.Level, _severId);
        }   
        if (!DataReader.hasRead)
            SceneControl.Instance.StartCoroutine(DataReader.ReadDataByVersion());
        isLogining = false;
        int step = UIDataManager.Instance.role.RoleInfo.TutorialStep;        
        if (step <= 0)
        {
            GameManager.GAMEMODE = GameManager.GameMODE.SHOWGAME;            
            SceneControl.Instance.LoadFightLevel(SetShowGame.Chapter, SetShowGame.Stage);
            TalkingDataFunc.RecordLoss(TalkingDataFunc.LossType.FirstFight);
        }        
        else if (step < 3)
        {                                   
            Cmds1.GetFirstGetNewCardList((list) =>
            {
                this.SendNotification("SHOWSELECT", list);
            });
        }
        else
        {
            SceneControl.Instance.GameStartEnter();
        }
    }
}
