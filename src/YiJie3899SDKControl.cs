/*
 * Connects the game to a native Android SDK helper loaded through P/Invoke. Each native call
 * fetches the current activity from UnityPlayer and passes its raw pointer, usually with the
 * object name "Main" and a callback method name, so results return as JSON strings to LoginResult,
 * ExitResult or PayResult. LoginResult tells logout, first login, account switch and failure
 * apart, builds the SFOnlineUser and starts the game's own login. KkkBuyItem starts a payment, and
 * a reported success triggers a coroutine that polls the diamond balance. KKKSendMsg pushes role
 * and zone data to the SDK after the game has been entered.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using PureMVC.Patterns;


public class YiJie3899SDKControl : BaseSDK
{
    public static string CP_LOGIN_CHECK_URL = "http://sync.1sdk.cn/login/check.html"; //登陆验证
    public static string CP_PAY_CHECK_URL = "http://paycheck.example:5555/cp/user/paylog/get?orderId="; //支付验证
    /// <summary>
    /// Passed to the native pay call as the callback URL argument.
    /// </summary>
    public static string CP_PAY_SYNC_URL = " http://ws.game-server.example:10000/api/sdk/HandleAllYiJiePayBack"; //支付同步

    /// <summary>
    /// Asks the SDK to exit; the answer is delivered to the named method on the named object.
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void exit(System.IntPtr context, string gameObject, string listener);

    /// <summary>
    /// 应用初始化接口，在Start中调用。
    /// gameObject 回调方法所在的对象，listener 回调方法
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void onCreate_listener(System.IntPtr context, string gameObject, string listener);


    /// <summary>
    /// 联网登陆接口
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void login(System.IntPtr context, string customParams);

    /// <summary>
    /// 退出登陆接口
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void logout(System.IntPtr context, string customParams);

    /// <summary>
    /// 商铺扣费接口
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void charge(System.IntPtr context, string gameObject, string itemName, int unitPrice, int count, string callBackInfo, string callBackUrl, string payResultListener);

    /// <summary>
    /// 统一支付接口
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void pay(System.IntPtr context, string gameObject, int unitPrice, string unitName, int count, string callBackInfo, string callBackUrl, string payResultListener);

    /// <summary>
    /// 统一支付扩展接口
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void payExtend(System.IntPtr context, string gameObject, int unitPrice, string unitName, string itemCode, string remain, int count, string callBackInfo, string callBackUrl, string payResultListener);

    /// <summary>
    /// 设置角色信息，在进入游戏及角色信息发生改变的时候调用
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setRoleData(System.IntPtr context, string roleId, string roleName, string roleLevel, string zoneId, string zoneName);

    /// <summary>
    /// 设置数据
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setData(System.IntPtr context, string key, string value);

    /// <summary>
    /// 设置登录监听器 gameObject表示登录结果回调的物体， listener 回调函数名
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setLoginListener(System.IntPtr context, string gameObject, string listener);


    [DllImport("gangaOnlineUnityHelper")]
    private static extern void extend(System.IntPtr context, string data, string gameObject, string listener);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern bool isMusicEnabled(System.IntPtr context);

    /// <summary>
    /// Last status text: LoginResult and PayResult overwrite it and then log it, while the
    /// successful-login path leaves it unchanged, so the earlier value is logged.
    /// </summary>
    private string str = "show result";

    private void Awake()
    {
        // The native helpers take the Android activity pointer; it is fetched from UnityPlayer,
        // and the using blocks release both Java references as soon as the call returns.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Registered in Awake, so login results are routed to LoginResult on the object
                // named "Main" before any login request is made.
                setLoginListener(jo.GetRawObject(), "Main", "LoginResult");
            }
        }

        // Both flags are set only here and start as false.
        isPause = false;
        isFocus = false;
    }

    void Start()
    {
    }

    public override void SDKInit()
    {
    }

    public override void LogoutFromGame()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The exit reply goes to ExitResult; the base logout runs right after this call
                // without waiting for that reply.
                exit(jo.GetRawObject(), "Main", "ExitResult");
            }
        }
        Debug.Log("-易接 退出 调用");
        base.LogoutFromGame();
    }

    /// <summary>
    /// 退出回调
    /// </summary>
    /// <param name="result"></param>
    private void ExitResult(string result)
    {
        Debug.Log("-收到易介 退出回调-----------ExitResult=" + result);
        SFJSONObject ls_json = new SFJSONObject(result);
        string code = (string)ls_json.get("result");
        string data = (string)ls_json.get("data");
        // A result of "0" with data "true" quits and one with "false" keeps the game running; "1"
        // quits, and any other code is ignored.
        if ("0" == code)
        {
            if (data.Equals("true"))
            {
                Application.Quit();
            }
            else if (data.Equals("false"))
            {
            }
        }
        else if ("1" == code)
        {
            Application.Quit();
        }
    }

    //只有登录才会执行这个回调。
    private void LoginResult(string result)
    {
        Debug.Log("易接------------loginResult=" + result);
        SFJSONObject ls_json = new SFJSONObject(result);
        string code = (string)ls_json.get("result");
        string customParams = (string)ls_json.get("customParams");


        // A result of "0" is a logout on the SDK side: the cached user is dropped and the game's
        // logout handling runs.
        if ("0" == code)
        {
            Debug.Log("易接登出游戏收到回调");
            str = "login result = logout" + customParams;
            user = null;
            kkkLogoutCallback();
        }
        else if ("1" == code)
        {
            Debug.Log("易接登录成功到回调");
            // HasLoging marks that an SDK login was already handled. A second "1" while it is set
            // counts as an account switch: the flag is cleared, the login screen reopens and the
            // logout flow runs, so the next "1" logs in afresh.
            if (DataSource.HasLoging)
            {
                DataSource.HasLoging = false;
                Debug.Log("易接是切换账号");
                Facade.Instance.SendNotification("OPEN_LOGIN", LoginView.Tab.LoginStart);
                kkkLogoutCallback();
                // The early return skips the log of str at the end.
                return;
            }
            else
            {
                Debug.Log("易接是旧号账号");
                DataSource.HasLoging = true;
                // Stays empty when the callback has no userinfo, and the empty id is then given to
                // the statistics manager and to UserLogin.
                string channelUserId = "";

                SFJSONObject ls_userinfo = (SFJSONObject)ls_json.get("userinfo");
                if (ls_userinfo != null)
                {
                    channelUserId = (string)ls_userinfo.get("channeluserid");

                    // long.Parse throws when id is missing or not numeric; that ends the callback
                    // after HasLoging has already been set.
                    long userId = long.Parse((string)ls_userinfo.get("id"));
                    string channelId = (string)ls_userinfo.get("channelid");
                    string channelUserId1 = (string)ls_userinfo.get("channeluserid");
                    string userName = (string)ls_userinfo.get("username");
                    string token = (string)ls_userinfo.get("token");
                    string productCode = (string)ls_userinfo.get("productcode");

                    user = new SFOnlineUser(userId, channelId, channelUserId1, userName, token, productCode);
                    Debug.Log("## id:" + userId + " channelId:" + channelId + " ChannelUserId:" + channelUserId1 +
                              " UserName:" + userName + " ProductCode:" + productCode);
                }

                StatisticsManager.Instance.Plat_Id = Int32.Parse("203899");
                DataSource.hasKKKLoginBack = true;
                StatisticsManager.Instance.UserId = channelUserId;
                StatisticsManager.Instance.AccountLogin();
                // The server list is requested before the game login is started with the channel
                // user id.
                Facade.Instance.SendNotification("INITSEVERLIST");
                LoginMediator.Instance.UserLogin(channelUserId, StatisticsManager.Instance.Plat_Id, "");
            }
        }
        else if ("2" == code)
        {
            Debug.Log("易接登录失败到回调");
            str = "login result = login failed" + customParams;
            //发送登录失败的消息
            LoginMediator.Instance.isLogining = false;
        }

        Log.Cly(str);
    }

    /// <summary>
    /// Of the parameters, only roleId is used; name, level and zone come from UIDataManager and
    /// LoginMediator. The same values go to the SDK twice, through setRoleData and as a JSON object
    /// under the key "gameinfo".
    /// </summary>
    public override void KKKSendMsg(string severName, string roleId, string nike, int level, string severid)
    {
        Debug.Log("QUASALIASendMsg : 登陆结束数据回调");
        string roleName = UIDataManager.Instance.role.Nick;
        string roleLevel = UIDataManager.Instance.role.RoleInfo.Level.ToString();
        string zoneID = LoginMediator.Instance.currServer.id;
        string zoneName = LoginMediator.Instance.currServer.name;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                setRoleData(jo.GetRawObject(), roleId, roleName, roleLevel, zoneID, zoneName);

                SFJSONObject gameInfo = new SFJSONObject();
                gameInfo.put("roleId", roleId);
                gameInfo.put("roleName", roleName);
                gameInfo.put("roleLevel", roleLevel);
                gameInfo.put("zoneId", zoneID);
                gameInfo.put("zoneName", zoneName);
                setData(jo.GetRawObject(), "gameinfo", gameInfo.ToString());

                Debug.Log("有执行易接的SetData接口");
            }
        }
    }

    /// <summary>
    /// 登陆验证
    /// </summary>
    /// <param name="userId"></param>
    private void LoginCheck(long userId)
    {
    }

    /// <summary>
    /// Returns null when no user has logged in; otherwise it appends the app, sdk, uin and sess
    /// parameters, URL-encoding only the user id and the token.
    /// </summary>
    private string createLoginURL()
    {
        if (user == null)
        {
            return null;
        }

        StringBuilder buffer = new StringBuilder();
        buffer.Append(CP_LOGIN_CHECK_URL);
        buffer.Append("?app=");
        buffer.Append(user.getProductCode());
        buffer.Append("&sdk=");
        buffer.Append(user.getChannelId());
        buffer.Append("&uin=");
        buffer.Append(ToUrlEncode(user.getChannelUserId()));
        buffer.Append("&sess=");
        buffer.Append(ToUrlEncode(user.getToken()));

        return buffer.ToString();
    }

    /// <summary>
    /// Encodes the UTF-8 bytes one by one: ASCII letters and digits stay as they are, and every
    /// other byte becomes '%' plus its lowercase hex value, e.g. "a b" gives "a%20b" and "é" (bytes
    /// C3 A9) gives "%c3%a9".
    /// </summary>
    public static string ToUrlEncode(string strCode)
    {
        StringBuilder sb = new StringBuilder(255);
        byte[] byStr = System.Text.Encoding.UTF8.GetBytes(strCode); //codeType传入的编码方式

        Regex regKey = new Regex("^[A-Za-z0-9]+$");
        for (int i = 0; i < byStr.Length; i++)
        {
            // Convert.ToChar maps each byte to the char with the same code, so bytes above 0x7F
            // never match the pattern and are always escaped.
            string strBuild = System.Convert.ToChar(byStr[i]).ToString();
            if (regKey.IsMatch(strBuild))
            {
                sb.Append(strBuild);
            }
            else
            {
                sb.Append("%" + System.Convert.ToString(byStr[i], 16));
            }
        }
        return (sb.ToString());
    }

    /// <summary>
    /// Blocking GET: WebClient.DownloadData holds the calling thread until the whole response has
    /// arrived and throws on network or HTTP errors; the body is decoded as UTF-8.
    /// </summary>
    public static string executeHttpGet(string str)
    {
        WebClient wc = new WebClient();
        Log.Cly("executeHttpGet0");
        byte[] resultBytes = wc.DownloadData(str);
        Log.Cly("executeHttpGet1");
        return Encoding.UTF8.GetString(resultBytes);
    }


    /// <summary>
    /// 显示登录界面
    /// </summary>
    /// <returns></returns>
    /// 
    public override bool ShowKKKLogin()
    {


        Debug.Log("login 0");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            Debug.Log("login 1");
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.Log("login 2");


                // While a login is in progress the SDK is not asked again; the method returns true
                // either way, and the using blocks still release the Java objects on this early
                // return.
                if (LoginMediator.Instance.isLogining) return true;


                // The second argument is the customParams string; the result arrives through the
                // login listener set in Awake.
                login(jo.GetRawObject(), "Login");
                Debug.Log("login Go");
            }
        }


        return true;
    }

    public override void kkkLogoutCallback(string data = null)
    {
        base.kkkLogoutCallback(data);
    }

    /// <summary>
    /// 支付接口
    /// </summary>
    public override void KkkBuyItem(int money, string id = "", string productDes = "", string productName = "", string levonId = "")
    {
        float amount = money; //购买金额
        string commonCallbackInfo = UIDataManager.Instance.role._id; //cp用于辨别商品的自定义信息
        string roleName = UIDataManager.Instance.role.Nick; //iap传入的roleName,标识哪个角色，方便cp追查问题
        string roleLevel = UIDataManager.Instance.role.RoleInfo.Level.ToString(); //iap传入的roleLevel,标识哪个角色，方便cp追查问题
        string zoneID = LoginMediator.Instance.currServer.id;
        // The callback info has the form "roleId,serverId", for example "r1,3".
        string callbackData = string.Format("{0},{1}", UIDataManager.Instance.role._id,
            LoginMediator.Instance.currServer.id);
        Debug.Log("pay0");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
            Debug.Log("pay2");
        // The unit price is money * 100, so 6 becomes 600; the count is one, and the result goes
        // to PayResult on "Main".
        pay(jo.GetRawObject(), "Main", money * 100, productName, 1, callbackData, CP_PAY_SYNC_URL, "PayResult"); //cp 支付回调参数
        }
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="result"></param>
    private void PayResult(string result)
    {
        Debug.Log("------------PayResult=" + result);
        SFJSONObject ls_json = new SFJSONObject(result);
        string code = (string)ls_json.get("result");
        string data = (string)ls_json.get("data");
        // "0" starts the success flow, "1" hides the overlay and logs an error, "2" only hides the
        // overlay, and any other code is only logged.
        if ("0" == code)
        {
            str = "pay result = pay success " + data;
            PaySuccess(data);
        }
        else if ("1" == code)
        {
            str = "pay result = pay failure" + data;
            PayError(str);
        }
        else if ("2" == code)
        {
            str = "pay result = pay order No" + data;
            UITool.ShowLoading(false, fogAdd: true);
        }

        Log.Cly("支付回调消息:" + str);
    }

    public void PaySuccess(string msg)
    {
        KKKPayCallBack();
        // Stops every coroutine on this component, so polling and the overlay timer of an earlier
        // payment cannot overlap with the new ones.
        StopAllCoroutines();
        StartCoroutine(CheckRecharge(1.2f));
        // Fallback that hides the overlay after 10 seconds even if polling has not seen a rise;
        // the poll itself can run about 12 seconds at 1.2 s per round.
        StartCoroutine(Wait());
    }

    public IEnumerator CheckRecharge(float time)
    {
        var curDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
        int count = 0;
        // Ten rounds; a rise shows a message, refreshes the recharge view if it is open, hides the
        // overlay and ends the loop.
        while (count++ < 10)
        {
            yield return new WaitForSeconds(time);
            var newDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
            if (newDiamond > curDiamond)
            {
                Debug.Log("充值数据更新成功,停止心跳检测");
                UITool.ShowFloatMsg("已获得充值的元宝");
                if (VipMediator.Instance != null && VipMediator.Instance.view != null &&
                    VipMediator.Instance.view.rechargeView != null)
                    VipMediator.Instance.view.rechargeView.ChagerHander();
                UITool.ShowLoading(false, fogAdd: true);
                break;
            }
            Debug.Log("充值数据没有及时到达,重复检测");
            // A round without a rise requests fresh role data, and the callback merges it so the
            // next round can see the credited diamonds.
            Cmds1.GetNewRole(param =>
            {
                Log.Cly("成功拿到角色信息 元宝数为:" + param.roleInfo.Diamond);
                UIDataManager.Instance.AddRewardData(param, false, true);
            }, null);
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(10f);
        UITool.ShowLoading(false, fogAdd: true);
    }

    public void PayError(string msg)
    {
        UITool.ShowLoading(false, fogAdd: true);
        Debug.LogError("PayError:" + msg);
    }

    public bool isPause;
    public bool isFocus;
    /// <summary>
    /// Set by LoginResult on a first login, cleared on an SDK logout and read by createLoginURL.
    /// </summary>
    public SFOnlineUser user;
}
