/*
 * Bridges the game to a Java payment plugin on Android. SDKInit creates the Java class handle and
 * registers this GameObject's name, so the plugin's results arrive as calls to the on-prefixed
 * methods here. Each result carries fields joined by "$|.", which SplitWithString separates. A
 * login success sends the returned user name and token to the game server for checking in
 * DologinAction, and only a reply holding a uid moves on to the game's login flow. Purchases build
 * an area id and a time-based order code and pass them with the price to the plugin, while the pay
 * callbacks only record a status message.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using PureMVC.Patterns;

public class HaiMaSDKControl : BaseSDK
{
    //定义java类对象  
    AndroidJavaClass jc;

    //Log  
    string message = "欢迎使用海马支付sdk";

    #region  海马支付SDK

    void Start(){
    }

    public override void SDKInit()
    {
        //初始化，横屏游戏设置为true，竖屏游戏设置为false
        if (Application.platform == RuntimePlatform.Android)
        {
            //测试接口  
            AndroidJNIHelper.debug = false;
            //实例化java类对象  
            jc = new AndroidJavaClass("com.haima.plugin.unity3d.HMPay");//支付SDK
            //setInitListener   
            jc.CallStatic("initUnity", new object[] { gameObject.name, true, 3 });
            //调用Java方法"haima_registerLoginCancelListener，告诉java层login结果回调方法名所属的GameObject
            jc.CallStatic("registerLoginCancelListener", new object[] { gameObject.name });
            //调用Java方法"haima_registerPayCancelListener，告诉java层login结果回调方法名所属的GameObject
            jc.CallStatic("registerPayCancelListener", new object[] { gameObject.name });
            //调用java方法registRegistCancelListener，告诉java层注册用户结果回调方法名所属的GameObject
            jc.CallStatic("registerRegistCancelListener", new object[] { gameObject.name });            
        }
    }

    public override void LogoutFromGame()
    {
        base.LogoutFromGame();
    }

    public override bool ShowKKKLogin()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            jc.CallStatic("login", new object[] { gameObject.name });
        }
        // Returns false even after starting the login. The result comes back later through
        // onLoginSuccess or onLoginFailed.
        return false;
    }

    //登录成功的回调方法，参数为成功登录返回的用户信息  
    void onLoginSuccess(string result)
    {
        //Protocol:=>userId(用户Id)$|.userName(用户账户)$|.token(登录token标识)
        List<string> loginInfo = SplitWithString(result, "$|.");
        // The result needs at least three fields, since fewer throws an out-of-range error here.
        string user = loginInfo[0];
        string userName = loginInfo[1];
        string token = loginInfo[2];
        message = "登录成功，用户名：" + userName + ",用户id" + user + ",token" + token;

        string uid = "sfdsfsdf";
        // Plat_Id 1 is the platform id that DologinAction later passes to UserLogin.
        StatisticsManager.Instance.Plat_Id = 1;
            Debug.Log("获取ID成功:" + uid);
            LitJson.JsonData postdata = new LitJson.JsonData();
            // The user name, not the user id, is sent under "uid".
            postdata["uid"] = userName;
            postdata["token"] = token;
            StartCoroutine(DologinAction(postdata));
    }

    IEnumerator DologinAction(LitJson.JsonData data)
    {
        // The JSON is URL-encoded into the query string.
        string url = string.Format("{0}/api/sdk/HandleHaimaLoginCheckSid?json={1}", LoginMediator.Instance.currServer.IP, Uri.EscapeDataString(data.ToJson()));
        // The coroutine yields once per frame until the request is done.
        WWW getData = new WWW(url);
        while (!getData.isDone)
        {
            yield return false;
        }
        LitJson.JsonData json = getData.error == null ? LitJson.JsonMapper.ToObject(getData.text) : null;
        // A failed request or a reply without "uid" is a failed login: logged, and the login can start again.
        if (json == null || !json.ContainsKey("uid"))
        {
            message = "登录失败，error：" + getData.error + ",errorMsg：" + getData.text;
            Debug.LogError(message);
            yield break;
        }
        // From here the steps match AnyLogin: mark the SDK login as returned, record the uid,
        // initialise the server list, and log in only if a server is already selected.
        string uid = (string)json["uid"];
        DataSource.hasKKKLoginBack = true;
        StatisticsManager.Instance.UserId = uid;
        Log.Garnevik("userid:" + uid);
        StatisticsManager.Instance.AccountLogin();
        Facade.Instance.SendNotification("INITSEVERLIST");
        if (DataSource.hasSelectServer)
        {
            LoginMediator.Instance.UserLogin(uid, StatisticsManager.Instance.Plat_Id, string.Empty);
        }
    }

    //登录失败的回调方法，参数为失败信息  
    void onLoginFailed(string result)
    {
        List<string> loginInfo = SplitWithString(result, "$|.");
        string error = loginInfo[0];
        string errorMsg = loginInfo[1];
        message = "登录失败，error：" + error + ",errorMsg：" + errorMsg;
        Debug.LogError(message);
    }

    //购买成功的回调方法，参数为购买成功的用户信息和商品订购信息  
    void onPaySuccess(string result)
    {
        // Fields come in order as user, product name, role name, price and order code, so fewer
        // than five throws.
        List<string> payInfo = SplitWithString(result, "$|.");
        string user = payInfo[0];
        string productName = payInfo[1];
        string rolename = payInfo[2];
        // The price is read with a dot as the decimal separator, whatever the locale.
        float productPrice = float.Parse(payInfo[3], System.Globalization.CultureInfo.InvariantCulture);
        string orderCode = payInfo[4];
        message = "购买 " + productName + " 成功";
    }

    //购买失败的回调方法，参数为购买失败的用户信息和商品订购信息  
    void onPayFailed(string result)
    {
        // Same layout as a success plus an error code and message, seven fields in all.
        List<string> payInfo = SplitWithString(result, "$|.");
        string user = payInfo[0];
        string productName = payInfo[1];
        string rolename = payInfo[2];
        float productPrice = float.Parse(payInfo[3], System.Globalization.CultureInfo.InvariantCulture);
        string orderCode = payInfo[4];
        string errorCode = payInfo[5];
        string errorMsg = payInfo[6];
        message = "购买 " + productName + " 失败！errorCode：" + errorCode + ",errorMsg：" + errorMsg;
    }

    //注销成功的回调方法，参数为注销状态码  
    void onLogOut(string errMsg)
    {
        //Log:注销成功  
        message = "注销成功";
    }

    //自定义字符串分割方法 
    public List<string> SplitWithString(string sourceString, string splitString)
    {
        // Cuts at each separator from left to right, so "a$|.b$|.c" gives a, b and c. A trailing
        // separator adds an empty last item, and a string with no separator comes back as one
        // item.
        List<string> resultStrings = new List<string>();
        string temp = string.Empty;
        while (sourceString.IndexOf(splitString) > -1)
        {
            temp = sourceString.Substring(0, sourceString.IndexOf(splitString));
            sourceString = sourceString.Substring(sourceString.IndexOf(splitString) + splitString.Length);
            resultStrings.Add(temp);
        }
        resultStrings.Add(sourceString);
        return resultStrings;
    }

    public override void KKKSendMsg(string severName, string roleId, string nike, int level, string severid)
    {
        
    }

    public override void KkkBuyItem(int money, string id = "", string productDes = "", string productName = "", string levonId = "")
    {
        string user = UIDataManager.Instance.role._id;
        string username = UIDataManager.Instance.role.Nick;
        int path = UIDataManager.Instance.role.RoleInfo.Level;
        string lv = path.ToString();//角色等级
        // For server 7 and role r1, this gives "haimaAndroid:7:r1".
        string areaid = string.Format("{0}:{1}:{2}", "haimaAndroid", LoginMediator.Instance.currServer.id, user);//区表id和角色id拼接
        // Date and time parts are zero-padded, so each moment gives its own digits; the role id
        // is appended after the time.
        string orderCode = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00")
            + DateTime.Now.Day.ToString("00") + DateTime.Now.Hour.ToString("00")
            + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + user;

        // The money is converted to float for the plugin call, so 30 becomes 30.0.
        jc.CallStatic("pay", new object[] { gameObject.name, orderCode, productName, "萌萌战姬", (float)money, areaid });
    }
    #endregion
}
