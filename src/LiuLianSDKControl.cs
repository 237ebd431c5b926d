/*
 * Drives an Android login and payment flow through methods on the current Unity activity, taken
 * from UnityPlayer.currentActivity. ShowKKKLogin calls doLogin, and the result comes back as a
 * string to LiuLianLoginSuccess or LiuLianLoginError. On success, SendToSever checks the sid with
 * a request to the current server's IP. Only that reply sets the user id, a fixed platform id and
 * the login flag before UserLogin runs. Purchases call pay on the activity, and PaySuccess hands
 * control to the shared sdkControl after a short wait.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using LitJson;
using Debug = UnityEngine.Debug;

public class LiuLianSDKControl : BaseSDK
{

    // Use this for initialization
    void Start()
    {
    }

    public override void SDKInit()
    {

    }


    public override void LogoutFromGame()
    {
        base.LogoutFromGame();

    }

    public void LiuLianLoginError(string msg )
    {
        Debug.LogError("LiuLianLoginError" + msg);
    }
    /// <summary>
    /// Starts the sid check, then calls LoginFinish on the activity right away without waiting for
    /// SendToSever to finish.
    /// </summary>
    public void LiuLianLoginSuccess(string msg)
    {
      
        Log.Cly("榴莲sdk登陆成功:"+msg);
        JsonData jd = JsonMapper.ToObject(msg);
        // LitJson throws here if the message has no sid key.
        JsonData token = jd["sid"];
        StartCoroutine(SendToSever(token));
        using (AndroidJavaClass curActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject currentActivity = curActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("LoginFinish");
            }
        }
    }
    IEnumerator SendToSever(JsonData sid)
    {
        // ToString on a JSON string value gives the raw text, which goes into the query unescaped.
        string strData = sid.ToString();
        string url = string.Format("{0}/api/sdk/HandleLiulianLoginCheckSid?sid={1}",LoginMediator.Instance.currServer.IP,strData);
        WWW getData = new WWW(url);
        while (getData.isDone == false)
        {
            yield return false;
        }
        // A network error goes to LiuLianLoginError and ends the check. A reply without an error
        // is parsed for userid.
        if (getData.error != null)
        {
            LiuLianLoginError(getData.error);
            yield break;
        }
        // The platform id is a fixed value here, while the UC and VIVO controls read it from the
        // server reply.
        StatisticsManager.Instance.Plat_Id = 1202;
        DataSource.hasKKKLoginBack = true;
        JsonData json = JsonMapper.ToObject(getData.text);
        string userid = (string)json["userid"];
        StatisticsManager.Instance.UserId = userid;
        Log.Garnevik("userid:" + userid);
        StatisticsManager.Instance.AccountLogin();
        Facade.Instance.SendNotification("INITSEVERLIST");
        
        LoginMediator.Instance.UserLogin(userid, StatisticsManager.Instance.Plat_Id);


    }

    public override bool ShowKKKLogin()
    {
        using (AndroidJavaClass curActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = curActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("doLogin");
            }
        }
       
        // Returns true, while the KaiYou, Overseas and VIVO controls return false.
        return true;
    }

    public override void KKKSendMsg(string severName, string roleId, string nike, int level,string severid)
    {

        JsonData json = new JsonData();
        json["userid"] = StatisticsManager.Instance.UserId;
        json["roleId"] = roleId;
        json["serverId"] = severid;
        json["serverName"] = severName;
        json["roleName"] = nike;
        // roleLevel is sent as a string. The whole JSON is escaped into a single query parameter.
        json["roleLevel"] = level.ToString();

        string url = string.Format("{0}/api/sdk/HandleLiulianGetRoleInfo?json={1}", LoginMediator.Instance.currServer.IP, System.Uri.EscapeDataString(json.ToJson()));
        // Constructing WWW starts the request. Its reply is not read.
        WWW getData = new WWW(url);

    }

    public override void KkkBuyItem(int money, string id = "", string productDes = "", string productName = "", string levonId = "")
    {
        float price = (float)money;
        string roleId = UIDataManager.Instance.role._id;
        string nike = UIDataManager.Instance.role.Nick;
        string level = UIDataManager.Instance.role.RoleInfo.Level.ToString();
        // Fixed tag, passed as the last pay argument.
        string bakStr = "LiuLianChongZhi";
        string severId = LoginMediator.Instance.currServer.id;
        
        using (AndroidJavaClass curActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = curActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Arguments go in the order amount, product name, server id, role id, nickname,
                // tag. The activity's pay method has to match this order and these types for the
                // JNI call to resolve.
                currentActivity.Call("pay",(float)money,productName,severId,roleId,nike,bakStr);
            }
        }

    }

    /// <summary>
    /// The message text is ignored. After two seconds the pay callback runs on
    /// GameStart.Instance.sdkControl, not on this instance.
    /// </summary>
    public void PaySuccess(string msg )
    {
        StartCoroutine(Wait());

    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        GameStart.Instance.sdkControl.KKKPayCallBack(string.Empty);
    }
    public void PayError(string msg)
    {
        Debug.LogError("PayError:"+msg);
    }
}
