/*
 * Routes login, role reporting, payment and logout to the UCGameSdk wrapper, with settings read
 * from UCConfig. SDKInit applies the log level, orientation and login UI switch before initSDK.
 * LoginCallBack2 checks login results; it is a coroutine the caller must start. It sends the sid
 * to Global.ServerSource and then either records the account and platform id or reopens the login.
 * KkkBuyItem packs the server, role and item ids into one comma-joined string for the payment.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LitJson;
using Debug = UnityEngine.Debug;
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class UCSDKControl : BaseSDK
{

    // Use this for initialization
    void Start()
    {

    }
    public override void SDKInit()
    {
        Log.Cly("初始uc的sdk");
        //设置调用SDK的log等级
        UCGameSdk.setLogLevel(UCConfig.logLevel);
        //调用SDK的方向设置
        UCGameSdk.setOrientation(UCConfig.orientation);
        //调用SDK的登录界面开关
        UCGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);
        int gameId = 0;
        int cpId = 0;
        //调用SDK的初始化环境
        UCGameSdk.initSDK(UCConfig.debugMode, UCConfig.logLevel, gameId, cpId, UCConfig.serverid, UCConfig.servername, UCConfig.enablePayHistory, UCConfig.enableLogout);
    }

    /// <summary>
    /// Exits the SDK without calling base.LogoutFromGame.
    /// </summary>
    public override void LogoutFromGame()
    {
        UCGameSdk.exitSDK();
    }



    public override bool ShowKKKLogin()
    {
        UCGameSdk.login(false,string.Empty);
        // Returns true, while the controls that open a Java login view return false.
        return true;
    }

    public override void KKKSendMsg(string severName, string roleId, string nike, int level,string severid)
    { 
        JsonData json = new JsonData();
        json["roleId"] = roleId;
        json["roleName"] = nike;
        // roleLevel stays a number here. The zone fields carry the server id and name.
        json["roleLevel"] = level;
        json["zoneId"] = severid;
        json["zoneName"] = severName;

        // Reports the role with the loginGameRole event, then tells the SDK the zone, role id and
        // nickname.
        UCGameSdk.submitExtendData("loginGameRole", json.ToJson());
        UCGameSdk.notifyZone(severName, roleId, nike);

    }

    public override void KkkBuyItem(int money, string id = "", string productDes = "", string productName = "", string levonId = "")
    {
        bool isCustomMoney = false;
        // The int money becomes a float amount, e.g. 6 becomes 6.0.
        float amount = (float)money;
        int payDescription = 0;
        string roleId = UIDataManager.Instance.role._id;
        string nike = UIDataManager.Instance.role.Nick;
        string level = UIDataManager.Instance.role.RoleInfo.Level.ToString();
        // Joined with commas, e.g. server s1, role r9 and item p3 give "s1,r9,p3". An id that
        // contains a comma would make the split ambiguous.
        string serverId = LoginMediator.Instance.currServer.id + "," + UIDataManager.Instance.role._id + "," + id;// 服务器ID  用户ID 物品ID
        // Server address that receives the payment notice.
        string callbackInfo = "http://ws.sdk-gateway.example:10000/api/sdk/HandleAllUcPayBack";
        UCGameSdk.pay(isCustomMoney, amount, payDescription, roleId, nike, level, serverId, callbackInfo);
       
    }




    /// <summary>
    /// Reads state.code from the reply and treats anything but 1, including a network error, as
    /// failure.
    /// </summary>
    public override IEnumerator LoginCallBack2(string sid)
    {
        Debug.Log("开协程UcLogin  sid:"+sid);
        string url = string.Format("{0}/api/Sdk/UcLoginCheckSid?sid={1}", Global.ServerSource, sid);
        Debug.Log("Uc  登陆成功===========================");
        WWW getData = new WWW(url);
     
            while (getData.isDone == false)
            {
                yield return false;
            }
            // A network error leaves json null, which maps to code 0.
            JsonData json = getData.error == null ? JsonMapper.ToObject(getData.text) : null;
            int code = json == null ? 0 : (int)json["state"]["code"];
            if (code == 1)
            {
                Debug.Log(" Uc code == 1");
                string accountId = (string)json["data"]["accountId"];
                // The platform id comes from the reply and is cast to int.
                StatisticsManager.Instance.Plat_Id = (int)json["data"]["PlatId"];
                Debug.Log("获取ID成功:" + accountId);
                DataSource.hasKKKLoginBack = true;          
                StatisticsManager.Instance.UserId = accountId;
                Debug.Log("userid:" + accountId);
                StatisticsManager.Instance.AccountLogin();
                Facade.Instance.SendNotification("INITSEVERLIST");
                // UserLogin runs only once a server has been chosen. Otherwise only the account is
                // recorded.
                if (DataSource.hasSelectServer == true)
                {
                    LoginMediator.Instance.UserLogin(accountId, StatisticsManager.Instance.Plat_Id);
                }

            }
            else
            {
                // Failure reopens the SDK login view.
                UCGameSdk.login(false,string.Empty);
                Debug.Log("获取Id失败:" + getData.text);
            }
    
        




    }








}
