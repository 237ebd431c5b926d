/*
 * Connects the game's login, logout, exit, payment and device-info flows to the UC game SDK and to
 * AnySDK result codes. Setup runs through SDKInit into UcInit. A successful login, whether
 * reported by an AnySDK code, a session check or a UC sid check, ends in the same sequence: set
 * DataSource.hasKKKLoginBack, record the account login in StatisticsManager, send INITSEVERLIST,
 * and call LoginMediator.UserLogin only if a server is already selected. Failed checks open the
 * SDK login again. Logout clears those flags and returns to the login view, and a payment success
 * sends REFRESH_CHARGE.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using anysdk;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using LitJson;

public class SDKControl : MonoBehaviour {
    void Start()
    {
    }

    /// <summary>
    /// Runs only the UC setup. AnySDKInit is not called from here.
    /// </summary>
    public void SDKInit()
    {

        UcInit();
    }

    public void AnySDKInit()
    {
    }

    /**初始化UC-SDK*/
    public void UcInit()
    {
        // Log level, orientation and login UI switch are set before initSDK, and all values come
        // from UCConfig.
        UCGameSdk.setLogLevel(UCConfig.logLevel);
        UCGameSdk.setOrientation(UCConfig.orientation);
        UCGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);
        UCGameSdk.initSDK(UCConfig.debugMode,
            UCConfig.logLevel,
            UCConfig.cpid,
            UCConfig.gameid,
            UCConfig.serverid,
            UCConfig.servername,
            UCConfig.enablePayHistory,
            UCConfig.enableLogout);
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public  void LogoutFromGame()
    {
        // Hands exit handling to the UC SDK instead of quitting the application directly.
        UCGameSdk.exitSDK();
    }

    public void SetNoticeTip(bool isAble, bool IsUpdate)
    {
        // The using block disposes the Java class handle once the static call returns. The class
        // name is built from Global.PackageForAndroid plus ".GameSdk".
        using (AndroidJavaClass gameSdk = new AndroidJavaClass(Global.PackageForAndroid + ".GameSdk"))
        {
            gameSdk.CallStatic("SetNoticeTip", isAble, IsUpdate);
        }
    }

    /**显示UC-SDK登录界面*/
    public bool ShowKKKLogin()
    {
        // Opens the UC login UI and returns true without waiting for the login result.
        UCGameSdk.login(false, "");
        return true;

    }

    /**点击“创建角色”、“选择角色进入游戏”、“退出角色”时，会请求角色通知接口，帮助SDK进行统计*/
    public void KKKSendMsg(string severName, string roleId,string nike,int level,string severid)
    {
        // Builds the role payload that is sent as "loginGameRole" extend data. The zone fields
        // take the server id and server name.
        JsonData data = new JsonData();
        data["roleId"] = roleId;
        data["roleName"] = nike;
        data["roleLevel"] = level;
        data["zoneId"] = severid;
        data["zoneName"] = severName;
        UCGameSdk.submitExtendData("loginGameRole", data.ToJson());
        UCGameSdk.notifyZone(severName, roleId,nike);

    }
    void UserExternalCall(string msg)
    {
        UnityEngine.Debug.Log("UserExternalCall(" + msg + ")");
        // Expects both "code" and "msg" keys. A missing key or a non-numeric code throws before
        // the switch runs.
        Dictionary<string, string> msgDic = AnySDKUtil.stringToDictionary(msg);
        int resCode = System.Convert.ToInt32(msgDic["code"]);
        string resultStr = msgDic["msg"];
        Log.Print("UserExternalCall  收到回调:" + resCode);
        switch (resCode)
        {
            case (int)UserActionResultCode.kInitSuccess:
                Log.Print("初始化SDK成功回调");
                break;
            case (int)UserActionResultCode.kInitFail:
                Log.Print("初始化SDK失败回调");
                break;
            // A login success is handled by AnyLogin, which reads the user ID from AnySDKUser.
            case (int)UserActionResultCode.kLoginSuccess:
                Log.Print("登陆成功回调");
                AnyLogin();
                break;
            case (int)UserActionResultCode.kLoginNetworkError:
            case (int)UserActionResultCode.kLoginFail:
            case (int)UserActionResultCode.kLoginCancel:
                Log.Print("登陆失败回调------------code:" + resCode + "----result:" + resultStr);
                break;
            case (int)UserActionResultCode.kLogoutSuccess:
            case (int)UserActionResultCode.kLogoutFail:
            case (int)UserActionResultCode.kPlatformEnter:
            case (int)UserActionResultCode.kPlatformBack:
            case (int)UserActionResultCode.kPausePage:
                break;
            case (int)UserActionResultCode.kExitPage:
                Log.Print("退出游戏回调------------code:" + resCode + "----result:" + resultStr);
               
                // Each of "exit" and "destroy" is called only if the SDK reports that it supports
                // it. Application.Quit runs afterwards in every case.
                if (AnySDKUser.getInstance().isFunctionSupported("exit"))
                {

                    AnySDKUser.getInstance().callFuncWithParam("exit");
                }
                if (AnySDKUser.getInstance().isFunctionSupported("destroy"))
                {
                    AnySDKUser.getInstance().callFuncWithParam("destroy");
                }
                Application.Quit();
                Log.Print("收到退出游戏回调------------");
                break;
            case (int)UserActionResultCode.kAntiAddictionQuery:
            case (int)UserActionResultCode.kRealNameRegister:
            case (int)UserActionResultCode.kAccountSwitchSuccess:
            case (int)UserActionResultCode.kAccountSwitchFail:
            case 17:

                break;
        }
    }

    void IAPExternalCall(string msg)
    {
        UnityEngine.Debug.Log("IAPExternalCall(" + msg + ")");
        Dictionary<string, string> msgDic = AnySDKUtil.stringToDictionary(msg);
        int resCode = System.Convert.ToInt32(msgDic["code"]);
        string resultStr = msgDic["msg"];
        Log.Print("收到支付回调:" + resCode +"msg:"+resultStr);
        switch (resCode)
        {
            // Only code 0 counts as a successful payment and triggers a refresh. The other listed
            // codes fall through without any action.
            case 0:

                Log.Print("成功接收到支付回调");
                KKKPayCallBack();
                break;
            case 1:

                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 7:
                break;
        }
    }
    public void KkkBuyItem(int money, string id)
    {
    }



    void KKKCheckSession(string data)
    {
        // The query string in data is appended unchanged to the current server's CheckSession
        // endpoint.
        string url = LoginMediator.Instance.currServer.IP + "/api/user2/CheckSession?"+data;
        Log.Garnevik(url);
        this.StartCoroutine(CheckLogin(url,data));
    }

    public IEnumerator CheckLogin(string url, string data)//发送验证
    {
        WWW getData = new WWW(url);
        // Yields once per frame until the request completes.
        while (!getData.isDone)
        {
            yield return false;
        }

        // Both a transport error and an errcode other than 200 lead back to the SDK login.
        if (getData.error != null)
        {
            Log.Garnevik("-------------------------erroe" + getData.error + "--------------------------------");
            ShowKKKLogin();
        }
        else
        {
            Log.Garnevik("-------------------------text:"+getData.text+"--------------------------------");
            var json = LitJson.JsonMapper.ToObject(getData.text);
            int ErrorCode = (int)json["errcode"];
            if (ErrorCode != 200)//重新登录
            {
                Log.Garnevik("-------------------------relogin--------------------------------");

                ShowKKKLogin();                     

            }
            else
            {
                Log.Garnevik("-------------------------登陆成功--------------------------------");
                // Splits on "=" and "&" and drops empty pieces, so index 1 is the value of the
                // first pair. For example, "uid=123&token=abc" becomes [uid, 123, token, abc], and
                // the user id is "123".
                string[] parts=data.Split(new string[] { "=", "&" }, System.StringSplitOptions.RemoveEmptyEntries);
                DataSource.hasKKKLoginBack = true;
                string userid = parts[1];
                Log.Fenritia("userid:"+userid);
                StatisticsManager.Instance.AccountLogin();
                Facade.Instance.SendNotification("INITSEVERLIST");
                // Without a selected server, only the server list is prepared, and UserLogin is
                // not called here.
                if (DataSource.hasSelectServer)
                {
                    LoginMediator.Instance.UserLogin(userid, StatisticsManager.Instance.Plat_Id);
                }

            }
        }
    }


    public void AnyLogin()
    {
        DataSource.hasKKKLoginBack = true;
        string userid = AnySDKUser.getInstance().getUserID();
        Log.Garnevik("userid:" + userid);
        StatisticsManager.Instance.AccountLogin();
        Facade.Instance.SendNotification("INITSEVERLIST");
        if (DataSource.hasSelectServer)
        {
            LoginMediator.Instance.UserLogin(userid, StatisticsManager.Instance.Plat_Id);
        }
        Log.Print("LoginMediator.Instance.UserLogin");
    }
    public IEnumerator LoginCallBack2(string sid) {

        //重新读取token值,判断是否与服务器上的token一致
        Log.Print("开协程UcLogin  sid:"+sid);
        var url = string.Format("{0}/api/Sdk/UcLoginCheckSid?sid={1}", Global.ServerSource, sid);
        var getData = new WWW(url);
        while (!getData.isDone)
        {
            yield return false;
        }
        // When the request fails, json stays null and code becomes 0, so the request error is
        // handled the same way as a rejected sid.
        JsonData json = getData.error == null ? LitJson.JsonMapper.ToObject(getData.text) : null;
        int code = json == null ? 0 : (int)json["state"]["code"];
        if (code == 1)
        {
            Log.Print("code == 1");
            string accountId = (string)json["data"]["accountId"];
            // Plat_Id is stored before AccountLogin and UserLogin, because UserLogin is passed
            // Plat_Id.
            StatisticsManager.Instance.Plat_Id = (int)json["data"]["PlatId"];
            Log.Print("获取ID成功:" + accountId);
            DataSource.hasKKKLoginBack = true;
            Log.Garnevik("userid:" + accountId);
            StatisticsManager.Instance.AccountLogin();
            Facade.Instance.SendNotification("INITSEVERLIST");
            if (DataSource.hasSelectServer)
            {
                LoginMediator.Instance.UserLogin(accountId, StatisticsManager.Instance.Plat_Id);
            }
        }
        else
        {
            // When the check fails, the UC login is shown again so the player can retry.
            UCGameSdk.login(false, "");
            Log.Print("获取Id失败:"+getData.text);
        }
    }
    void KKKShowExitGameWindow(string data)
    {
        MsgBox.Instance.Show((exit) =>
        {
            if (exit)
            {
                Application.Quit();
            }
        }, "提 示", "确定退出游戏？", "确 定", "取 消", true);
    }
    void MobileMsgHandler(string data)
    {
        Log.Fenritia("返回的安卓信息:" + data);
        var json = JsonMapper.ToObject(data);
        StatisticsManager.Instance.model = json["Mtype"].ToString();
        StatisticsManager.Instance.IMEI = json["IMEi"].ToString();
        StatisticsManager.Instance.net = json["NetType"].ToString();
        StatisticsManager.Instance.operators = json["operators"].ToString();
        // The utma value is the MD5 of the IMEi, Mtype and Mac strings joined in that order.
        StatisticsManager.Instance.utma = VersionControl.MD5Bulider.MDString(json["IMEi"].ToString() + json["Mtype"].ToString() + json["Mac"].ToString());

    }

    public void kkkLogoutCallback(string data=null)
    {
        UITool.ShowLoading(false);
        DataSource.LoginOut = true;
        // The login view opens on its LoginStart tab before the selection and login flags are
        // cleared below.
        Facade.Instance.SendNotification("OPEN_LOGIN", LoginView.Tab.LoginStart);
        DataSource.hasSelectServer = DataSource.hasKKKLoginBack = false;
        LoginMediator.Instance.isLogining = false;
        ProgressBar.Instance.Close();
    }
    public void KKKPayCallBack(string data="")
    {
        Log.Fenritia("KKKPayCallBack........");
        // Only sends the refresh notification. The data argument is not read.
        Facade.Instance.SendNotification("REFRESH_CHARGE");
    }
  

}
