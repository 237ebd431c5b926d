/*
 * Builds the login panel's sub-views from named child transforms and shows one of them at a time,
 * chosen by a Tab value. The mediator sets currTab before the panel is shown and calls ShowTab to
 * switch tabs. ShowTab hides every sub-view, shows the one matching the tab and hides the logo on
 * the server list and select tabs.
 */
using UnityEngine;
using Logic;


/// <summary>
/// 登入界面View
/// </summary>
public class LoginView : BasePanel
{
    public AccountLoginView accountLoginView;//账号登入
    public LoginStartView loginStartView;//预加载界面
    public ServerListView serverListView;//服务器列表界面

    public RegisterNameView registerNameView;//角色命名界面
    public LoginSelectView loginselectView;
    public ActivationCodeView activationCodeView;//激活码
	public RegisterVietnamView registerVietnamView;
    private GameObject logo;//游戏logo
    public UITexture xuanzheBG;
    public UITexture textBG;
    public LoginView(GameObject go) : base(go) { }

    
   	/// <summary>
   	/// Written by ShowTab and by the mediator; Show(true) replays this value so a reopened panel
   	/// returns to its last tab.
   	/// </summary>
   	public LoginView.Tab currTab
    {
        set;
        get;
    }

    /// <summary>
    /// 初始化界面控件
    /// </summary>
    override protected void InitStatic()
    {
        // Each path must exist in the prefab; a missing child makes Find return null, and
        // .gameObject then throws.
        loginselectView = new LoginSelectView(mTrans.Find("Tab/Select").gameObject);
        accountLoginView = new AccountLoginView(mTrans.Find("Tab/AccountLogin").gameObject);
        loginStartView = new LoginStartView(mTrans.Find("Tab/LoginStart").gameObject);
        serverListView = new ServerListView(mTrans.Find("Tab/ServerList").gameObject);
        registerNameView = new RegisterNameView(mTrans.Find("Tab/RegisterName").gameObject);
        activationCodeView = new ActivationCodeView(mTrans.Find("Tab/ActivationCode").gameObject);
        registerVietnamView = new RegisterVietnamView(mTrans.Find("Tab/RegisterVietnam").gameObject);
        Transform logoTrans = mTrans.Find("Logo");
        xuanzheBG = mTrans.Find("Sprite_bg").GetComponent<UITexture>();
        textBG = mTrans.Find("Texture").GetComponent<UITexture>();
        if (logoTrans != null)
        {
            logo = logoTrans.gameObject;
        }
		// Only the English build re-anchors the GameEnter button, using fixed pixel offsets
		// relative to the sibling Sprite.
		if (Localization.language == "English")
        {
			UIWidget widget = mTrans.Find("Tab/LoginStart/Btn/GameEnter").GetComponent<UIWidget>();
			widget.SetAnchor(mTrans.Find("Tab/LoginStart/Btn/Sprite").gameObject,-64,-27,57,25);
        }
    }

    /// <summary>
    /// 响应事件
    /// </summary>
    override protected void AddEvent()
    { 
    }

    /// <summary>
    /// 界面显示
    /// </summary>
    /// <param name="isShow"></param>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            this.ShowTab(currTab);
        }
    }

    /// <summary>
    /// 界面显示某个子界面panel,设置logo显示
    /// </summary>
    /// <param name="tab"></param>
    public void ShowTab(Tab tab)
    {       
        // Hiding all seven sub-views first means a switch never leaves two visible. None and
        // RegisterAccount match no case, so they leave everything hidden.
        currTab = tab;
        accountLoginView.Show(false);
        registerNameView.Show(false);
        loginStartView.Show(false);
        serverListView.Show(false);
        loginselectView.Show(false);
        activationCodeView.Show(false);
		registerVietnamView.Show(false);
        switch (tab)
        {            
            case Tab.AccountLogin:
                accountLoginView.Show(true);                
                break;           
            case Tab.LoginStart:
                loginStartView.Show(true);
                break;
            case Tab.ServerList:
                serverListView.Show(true);
                break;
            case Tab.RegisterName:
                registerNameView.Show(true);
                break;
            case Tab.Select:
                loginselectView.Show(true);
                break;          
            case Tab.ActiveCode:
                activationCodeView.Show(true);
                break;   
			case Tab.RegisterVietnam:
				registerVietnamView.Show(true);
            	break; 							     
        }
        //判断logo隐藏与显示
        if (logo != null)
        {            
            // The logo stays visible on every tab except ServerList and Select.
            NGUITools.SetActiveSelf(logo, tab != Tab.ServerList && tab != Tab.Select);
        }
    }

    /// <summary>
    /// 界面显示状态
    /// </summary>   
    public enum Tab
    {
        /// <summary>
        /// These numeric values matter because OPEN_LOGIN casts its notification body straight to
        /// this enum.
        /// </summary>
        None = 0,
        AccountLogin = 1,
        RegisterAccount = 2,
        LoginStart = 3,
        ServerList = 4,
        RegisterName = 5,
        Select = 6,
        ActiveCode = 7,
		RegisterVietnam = 8,
    }
}
