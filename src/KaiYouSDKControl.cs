/*
 * Bridges the game to an Android SDK reached through the static Java class PackageForAndroid +
 * ".GameSdk". The login view, account switching and purchases are static calls on that class, and
 * they do nothing outside Android. For a purchase, KkkBuyItem copies the price, name and
 * description into fields, and AskBuyItem then packs them into one JSON string together with role,
 * guild, server and balance data from UIDataManager and LoginMediator. LoginCallBack receives the
 * login result, marks the login and asks for the server list. It then starts CheckLogin, which
 * confirms uid, timestamp and sign with a server before UserLogin runs.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LitJson;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Debug = UnityEngine.Debug;

public class KaiYouSDKControl : BaseSDK
{

    /// <summary>
    /// Java package prefix. ".GameSdk" is appended to it to form the class name that ShowKKKLogin,
    /// SwithCounter and AskBuyItem call.
    /// </summary>
    public static string PackageForAndroid = "com.garnevik.GameSdk";
    void Start()
    {
        
    }

    /// <summary>
    /// money, productName and productDes hold the purchase from KkkBuyItem until AskBuyItem reads
    /// them.
    /// </summary>
    int money;
    string productName;
    string productDes;
    string orderNumber;
    string accessKey;

    public override void SDKInit()
    {
        base.SDKInit();

    }
    public override bool ShowKKKLogin()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                jc.CallStatic("kkkShowLoginView");
            }
        }
        // Returns false even after the login view was asked for.
        return false;
    }
    public override void SwithCounter()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                jc.CallStatic("SwithCounter");
            }
        }
    }
    /// <summary>
    /// Stores the purchase in fields and sends it at once through AskBuyItem.
    /// </summary>
    public override void KkkBuyItem(int _money,string id="",string _productDes="",string _productName="",string levonId = "")
    {
        productDes = _productDes;
        productName = _productName;
        money = _money;
        AskBuyItem();
    }



    void AskBuyItem()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                Debug.Log("开始购买");
                JsonData buyInfo = new JsonData();
                buyInfo["productName"] = productName;
                buyInfo["productDes"] = productDes;
                buyInfo["roleId"] = UIDataManager.Instance.role._id;
                buyInfo["price"] = money;
                buyInfo["vip"] = UIDataManager.Instance.role.RoleInfo.VIP;
                // An empty or null guild name is replaced by a fixed text, so the "party" key
                // always holds a non-empty string.
                if (string.IsNullOrEmpty(UIDataManager.Instance.role.RoleInfo.SociatyName) == true)
                {
                    buyInfo["party"] = "没有公会";
                }
                else
                {
                    buyInfo["party"] = UIDataManager.Instance.role.RoleInfo.SociatyName;
                }
                
                buyInfo["roleName"] = UIDataManager.Instance.role.Nick;
                buyInfo["level"] = UIDataManager.Instance.role.RoleInfo.Level;
                buyInfo["ServceName"] = LoginMediator.Instance.currServer.name;
                buyInfo["ServceId"] = LoginMediator.Instance.currServer.id;
                buyInfo["blance"] = UIDataManager.Instance.role.RoleInfo.Diamond;
                // price is the raw money argument, e.g. 6 stays 6. The VIVO control multiplies it
                // by 100 instead.
                jc.CallStatic("kkkBuyItem", buyInfo.ToJson());
            }
        }
    }

    string logincallbackData;
    string uid;
    string timestamp;
    string sign;
    public override void LoginCallBack(string data)
    {
        // The login flag and the server list request happen before the session is checked, so they
        // happen even if CheckLogin later fails. A failure only resets hasKKKLoginBack.
        logincallbackData = data;
        StatisticsManager.Instance.AccountLogin();
        DataSource.hasKKKLoginBack = true;
        Facade.Instance.SendNotification("INITSEVERLIST");
        JsonData jd = JsonMapper.ToObject(data);
        // Each value is cast to string, so LitJson throws if uid, timestamp or sign is missing or
        // is not a string.
        uid = (string)jd["uid"];
        timestamp = (string)jd["timestamp"];
        sign = (string)jd["sign"];

        string ip = "http://ws.sdk-gateway.example:10001";
        // The three values go into the query as they are, without escaping.
        string url = string.Format("{0}/api/sdk/HandleKaiyouCheckLoginSession?uid={1}&timestamp={2}&sign={3}",ip,uid,timestamp,sign);
        StartCoroutine(CheckLogin(url));

    }

    public IEnumerator CheckLogin(string url)
    {
        using WWW getData = new WWW(url);
        // Yields once per frame until the request completes.
        while (getData.isDone == false)
        {
            yield return false;
        }
        if (getData.error == null && !string.IsNullOrEmpty(getData.text))
        {
            // Drops the first and last characters of the reply, e.g. "\"57\"" becomes "57" and
            // then 57. A non-numeric middle makes int.Parse throw, which ends the coroutine before
            // UserLogin.
            string platIdText = getData.text.Substring(1, getData.text.Length - 2);
            int platId = int.Parse(platIdText);
            StatisticsManager.Instance.Plat_Id = platId;
            StatisticsManager.Instance.UserId = uid;
            LoginMediator.Instance.UserLogin(uid, StatisticsManager.Instance.Plat_Id);


        }
        else
        {
            // A failed or empty reply undoes the login flag set in LoginCallBack.
            DataSource.hasKKKLoginBack = false;
            Debug.Log("开游验证失败:" + getData.text);
        }
    }




}
