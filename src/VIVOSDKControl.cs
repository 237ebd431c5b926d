/*
 * Runs an Android login and a two-step payment for an SDK reached through the static Java class
 * PackageForAndroid + ".GameSdk". KkkBuyItem asks the current server to create an order. VivoTrade
 * reads the order number and access key from the reply, and only then does AskBuyItem send the
 * full purchase JSON to Java. Login follows the same pattern: LoginCallBack takes the access token
 * from the callback string, and CheckLogin exchanges it with the server for a user id and platform
 * id before reporting the login. Shared fields carry the data from each first step to the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using LitJson;
using Debug = UnityEngine.Debug;
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class VIVOSDKControl : BaseSDK
{

	
    public static string PackageForAndroid = "com.garnevik.GameSdk";
    void Start()
    {
        
    }

    /// <summary>
    /// Filled by KkkBuyItem and VivoTrade and read by AskBuyItem. A new purchase made before the
    /// reply arrives overwrites them.
    /// </summary>
    int money;
    string productName;
    string productDes;
    string orderNumber;
    string accessKey;
     
    /// <summary>
    /// Raw login callback text, kept by LoginCallBack.
    /// </summary>
    string logincallbackData;
    public override bool ShowKKKLogin()
    {
        Log.Cly("调用vovo登陆界面");
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(PackageForAndroid+ ".GameSdk"))
            {
                jc.CallStatic("kkkShowLoginView");
            }
        }
        // Returns false even when the view was asked for.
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
    public override void KkkBuyItem(int _money,string id="",string _productDes="",string _productName="",string levonId = "")
    {
        productDes = _productDes;
        productName = _productName;
        money = _money;

        //Vivo 订单
        string url = LoginMediator.Instance.currServer.IP + "/api/sdk/HandleVivoTrade?orderAmount="+money*100+"&orderTitle=" + Uri.EscapeDataString(productName)+"&orderDesc="+Uri.EscapeDataString(productDes)+"&extInfo="+LoginMediator.Instance.currServer.id +","+UIDataManager.Instance.role._id+","+id;
        Debug.Log("请求购买" + url);
        StartCoroutine(VivoTrade(url));

    }
    public IEnumerator VivoTrade(string Brandstr)
    {
        WWW getData = new WWW(Brandstr);
        while (getData.isDone == false)
        {
            yield return false;
        }
        Debug.Log("订单推送返回:" + getData.text);
        JsonData json = JsonMapper.ToObject(getData.text);

        // respCode must be the string "200". A numeric or missing value makes the lookup or the
        // cast throw.
        string code = (string)json["respCode"];
        if (code == "200")
        {
            orderNumber = (string)json["orderNumber"];
            Log.Cly("orderNumber:" + orderNumber);
           accessKey = (string)json["accessKey"];
            // The order number and access key are stored first because AskBuyItem reads them from
            // fields.
            AskBuyItem();
        }
        else
        {
            Debug.Log("订单推送失败:" + getData.text);
        }

    }
    void AskBuyItem()
    {
        // Unlike ShowKKKLogin and SwithCounter, this method makes no Android platform check.
        using (AndroidJavaClass jc = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
        {
            Debug.Log("开始购买");
            JsonData buyInfo = new JsonData();
            buyInfo["productName"] = productName;
            buyInfo["productDes"] = productDes;
            buyInfo["roleId"] = UIDataManager.Instance.role._id;
            // Uses the same times-100 amount as the order request, e.g. 600 for money 6.
            buyInfo["price"] = money * 100;
            buyInfo["vip"] = UIDataManager.Instance.role.RoleInfo.VIP;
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
            buyInfo["blance"] = UIDataManager.Instance.role.RoleInfo.Diamond;
            // transNo and accessKey come from the server order created in VivoTrade.
            buyInfo["transNo"] = orderNumber;
            buyInfo["accessKey"] = accessKey;
            jc.CallStatic("kkkBuyItem", buyInfo.ToJson());
        }
    }

	public override void LoginCallBack (string data)
	{
        logincallbackData = data;
        Debug.Log("登陆成功回调");
        // Splits on = and & and drops empty pieces, so "a=1&access_token=T" gives a, 1,
        // access_token, T. parts[3] is then the second value. Fewer than four pieces make the
        // index throw.
        string[] parts = logincallbackData.Split(new string[] { "=", "&" }, StringSplitOptions.RemoveEmptyEntries);
        // The token is appended without escaping.
        string url = LoginMediator.Instance.currServer.IP + "/api/sdk/HandleVivoLogin?access_token=" + parts[3];
        StartCoroutine(this.CheckLogin(url));
    }

    public IEnumerator CheckLogin(string url)
    {
        WWW getData = new WWW(url);
        while (getData.isDone == false)
        {
            yield return false;
        }

        Log.Cly("getData.text:"+getData.text);
        JsonData json = getData.error == null ? JsonMapper.ToObject(getData.text) : null;
        // A reply that parses as JSON counts as success only if its text does not contain "stat".
        // Anything else is logged as a failure.
        if (json != null && !getData.text.Contains("stat"))
        {

            string[] parts = logincallbackData.Split(new string[] { "=", "&" }, StringSplitOptions.RemoveEmptyEntries);
            string accountId = (string)json["uid"];
            // The cast needs PlatId to be an integer in the reply.
            StatisticsManager.Instance.Plat_Id = (int)json["PlatId"];
            DataSource.hasKKKLoginBack = true;
            Log.Garnevik("userid:" + accountId);
            StatisticsManager.Instance.AccountLogin();
            StatisticsManager.Instance.UserId = accountId;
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
            Debug.Log("获取Id失败:" + getData.text);

        }
    }


     

   




}
