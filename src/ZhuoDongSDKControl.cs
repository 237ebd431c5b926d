/*
 * Drives a Java SDK class through static calls on PackageForAndroid + ".GameSdk". ShowKKKLogin
 * opens the SDK login view, and the SDK reports back through LoginCallBack; its key-value string
 * is split into a session and an account id, which CheckLogin verifies with the game server before
 * the game login starts. Purchases store the product fields and send a JSON request to the Java
 * side from AskBuyItem, and ZhuodongTrade can fetch an order first and then make the same request.
 * hasLoginSucess ties these together: the callback sets it, a failed verification clears it, and
 * while it is set ShowKKKLogin skips the view.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using PureMVC.Patterns;

public class ZhuoDongSDKControl : BaseSDK
{
    /// <summary>
    /// 应用的包名， 在安卓上交流调用需要
    /// </summary>
    public static string PackageForAndroid = "com.garnevik.GameSdk";

    // Use this for initialization
    void Start()
    {
    }

    public override void SDKInit()
    {
        // The Java call is made on Android only; on other platforms this does nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var jo = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                jo.CallStatic("InitExtFile2SpecificFolder");
            }
        }
    }

    /// <summary>
    /// Returns false on both paths; once a login callback has arrived, the view is not opened
    /// again.
    /// </summary>
    public override bool ShowKKKLogin()
    {
        if (hasLoginSucess)
            //有卓动的账号信息，直接用卓动的账号信息来赋值登陆
            return false;

        Log.Cly("调用卓动登陆界面");
        if (Application.platform == RuntimePlatform.Android)
        {
            //调用卓动的API，打开登陆界面
            using (var jo = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                jo.CallStatic("quasaliaShowLoginView");
            }
        }

        return false;
    }


    public override void SwithCounter()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            //调用卓动的API，打开切换账号面板
            using (var jo = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                jo.CallStatic("SwithCounter");
            }
        }
    }


    /// <summary>
    /// cp购买商品请求
    /// </summary>
    /// <param name="id">购买道具的代号Id</param>
    public override void KkkBuyItem(int _money, string id = "", string _productDes = "", string _productName = "", string levonId = "")
    {
        // Kept in fields because AskBuyItem reads them, including when ZhuodongTrade calls it.
        productDes = _productDes;
        productName = _productName;
        productId = id;
        money = _money;
        AskBuyItem();
    }

    /// <summary>
    /// 获取推送订单协程
    /// </summary>
    /// <param name="Brandstr"></param>
    /// <returns></returns>
    public IEnumerator ZhuodongTrade(string Brandstr)
    {
        using WWW getData = new WWW(Brandstr);
        // Yields one frame at a time until the request has finished.
        while (!getData.isDone)
        {
            yield return false;
        }

        Debug.Log("订单推送返回:" + getData.text);
        JsonData json = JsonMapper.ToObject(getData.text);
        string code = (string) json["respCode"];
        // Any code other than "200" ends the coroutine without a purchase; text that is not JSON
        // makes JsonMapper throw.
        if (code == "200")
        {
            //推送成功
            orderNumber = (string) json["orderNumber"];
            accessKey = (string) json["accessKey"];
            AskBuyItem();
        }
    }

    /// <summary>
    /// 进行购买设置
    /// </summary>
    void AskBuyItem()
    {
        using (var jo = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
        {
            Debug.Log("开始购买");

            // The request mixes the stored product fields with the current role and server.
            JsonData json = new JsonData();
            json["productId"] = productId;
            json["roleId"] = UIDataManager.Instance.role._id;
            json["price"] = money;
            json["roleName"] = UIDataManager.Instance.role.Nick;
            // The level is always sent as 1, not the role's level.
            json["level"] = 1;
            json["ServceName"] = LoginMediator.Instance.currServer.name;
            json["ServceID"] = LoginMediator.Instance.currServer.id;
            json["blance"] = 10000; //卓动会用到玩家余额这个，托过余额如果>=计费金额，会启动计费申请界面

            jo.CallStatic("quasaliaBuyItem", json.ToJson());
        }
    }

    /// <summary>
    /// 发送角色相关信息
    /// </summary>
    public override void SendRoleInfo()
    {
        Log.Cly("登陆成功发送统计给安卓");
        using (var jo = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
        {
            JsonData json = new JsonData();
            json["roleName"] = UIDataManager.Instance.role.Nick;
            json["ServceName"] = LoginMediator.Instance.currServer.name;
            json["ServceID"] = LoginMediator.Instance.currServer.id;

            // Only the role name and the server name and id are sent when the role is loaded.
            jo.CallStatic("OnRoleLoaded", json.ToJson());
        }
    }

    public override void LoginCallBack(string data)
    {
        // Set before verification, so another ShowKKKLogin does not reopen the view; CheckLogin
        // clears it if the server rejects the session.
        hasLoginSucess = true;
        logincallbackData = data;
        Debug.Log("登陆成功回调" + data);
        // Splitting on both '=' and '&' turns "key=value&key=value" into alternating keys and
        // values, e.g. "uid=42&session=abc" gives uid, 42, session, abc, so datas[1] is the first
        // value and datas[3] the second. Fewer than four parts throws IndexOutOfRangeException.
        string[] datas = logincallbackData.Split(new[] {"=", "&"}, System.StringSplitOptions.RemoveEmptyEntries);
        string url = LoginMediator.Instance.currServer.IP + "/api/sdk/HandleZuoDongCheckLoginSession?session=" + datas[3] +
                     "&gameuid=" + datas[1];
        accountId = datas[1];
        StartCoroutine(CheckLogin(url));
    }

    /// <summary>
    /// 连接服务端，进行登陆验证
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public IEnumerator CheckLogin(string url)
    {
        using WWW getData = new WWW(url);
        while (!getData.isDone)
        {
            yield return false;
        }

        Debug.Log("getData.text:" + getData.text);
        // A transport error yields null and is handled like a rejected session.
        JsonData json = getData.error == null ? JsonMapper.ToObject(getData.text) : null;
        // The explicit int cast on LitJson data throws if the value is not an int.
        if (json != null && (int) json["state"]["code"] == 0)
        {
            StatisticsManager.Instance.Plat_Id = (int) json["PlatId"];
            DataSource.hasKKKLoginBack = true;
            StatisticsManager.Instance.AccountLogin();
            //拉去服务器列表
            Facade.Instance.SendNotification("INITSEVERLIST");
            StatisticsManager.Instance.UserId = accountId;
            // Here UserLogin runs only if a server has already been chosen.
            if (DataSource.hasSelectServer)
                LoginMediator.Instance.UserLogin(accountId, StatisticsManager.Instance.Plat_Id);
        }
        else
        {
            hasLoginSucess = false;
            Debug.Log("登陆验证失败");
        }
    }

    private int money; //购买金额
    private string productName; //商品名字
    private string productDes; //商品详情
    private string orderNumber; //服务端传回的订单号
    private string accessKey;
    private string accountId; //游戏账号Id 
    private string productId; //商品Id 

    private bool hasLoginSucess;

    /// <summary>
    /// Raw login callback string, kept after it has been split.
    /// </summary>
    private string logincallbackData; //卓动登陆回调
}
