/*
 * Connects the game to AnySDK. SDKInit registers this component as the listener for user and
 * payment results, which arrive as strings carrying a code and a message and are routed by
 * UserExternalCall and IAPExternalCall. A login success runs AnyLogin, which hands the SDK user id
 * to the game's login flow, while logout and account-switch results return the game to its login
 * screen through the base kkkLogoutCallback. KkkBuyItem fills the order fields from the current
 * role and server, adjusts them per channel id, and starts the payment. After a paid order, the
 * diamond count saved at success time is compared with fresh role data until it rises or the
 * polling runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using anysdk;
using PureMVC.Patterns;

/// <summary>
/// AnySDK platform bridge: handles user and IAP callbacks by method name and, after a successful
/// payment, polls the server until the diamond count goes up (ten checks at most).
/// </summary>
public class AnySDKControl : BaseSDK
{
    /// <summary>
    /// Maps the game's product id to the id sent for channel 111226, and is read by KkkBuyItem.
    /// </summary>
    public Dictionary<string, string> ChongChongDic;
    public Dictionary<string, string> WangZheDic;
    public Dictionary<string, string> SanGuoShaoNianDic;
    public Dictionary<string, string> VietnamAnySDK;

    /// <summary>
    /// Cleared at each payment success, set by CheckRechargeNew once an increase is seen, and read
    /// by CheckRechargeIe to stop polling.
    /// </summary>
    public bool GetDiamond;
    private Dictionary<string, string> products;
    /// <summary>
    /// Diamond count saved at payment success, which is the baseline a later role reply must
    /// exceed.
    /// </summary>
    private int curDiamond;
    /// <summary>
    /// Fills the lookup tables. KkkBuyItem on channel 111226 reads ChongChongDic, so Start must
    /// have run before a purchase on that channel.
    /// </summary>
    void Start()
    {
        ChongChongDic = new Dictionary<string, string>();
        ChongChongDic["1"] = "102919";
        ChongChongDic["2"] = "102920";
        ChongChongDic["3"] = "102921";
        ChongChongDic["4"] = "102922";
        ChongChongDic["5"] = "102923";
        ChongChongDic["6"] = "102924";
        ChongChongDic["7"] = "102939";
        ChongChongDic["8"] = "102940";
        ChongChongDic["9"] = "102941";
        ChongChongDic["10"] = "102942";
        ChongChongDic["11"] = "102943";

        WangZheDic = new Dictionary<string, string>();
        WangZheDic["1"] = "com.obnotor.wzsgzj.product10";
        WangZheDic["2"] = "com.obnotor.wzsgzj.product11";
        WangZheDic["3"] = "com.obnotor.wzsgzj.product3";
        WangZheDic["4"] = "com.obnotor.wzsgzj.product4";
        WangZheDic["5"] = "com.obnotor.wzsgzj.product5";
        WangZheDic["6"] = "com.obnotor.wzsgzj.product6";
        WangZheDic["7"] = "com.obnotor.wzsgzj.product7";
        WangZheDic["8"] = "com.obnotor.wzsgzj.product8";

        SanGuoShaoNianDic = new Dictionary<string, string>();
        SanGuoShaoNianDic["1"] = "com.yg.koudais.product1";
        SanGuoShaoNianDic["2"] = "com.yg.koudais.product2";
        SanGuoShaoNianDic["3"] = "com.yg.koudais.product3";
        SanGuoShaoNianDic["4"] = "com.yg.koudais.product4";
        SanGuoShaoNianDic["5"] = "com.yg.koudais.product5";
        SanGuoShaoNianDic["6"] = "com.yg.koudais.product6";
        SanGuoShaoNianDic["7"] = "com.yg.koudais.product7";
        SanGuoShaoNianDic["8"] = "com.yg.koudais.product8";


        VietnamAnySDK = new Dictionary<string, string>();
        VietnamAnySDK["1"] = "com.yg.koudais.product1";
        VietnamAnySDK["2"] = "com.yg.koudais.product2";
        VietnamAnySDK["3"] = "com.yg.koudais.product3";
        VietnamAnySDK["4"] = "com.yg.koudais.product4";
        VietnamAnySDK["5"] = "com.yg.koudais.product5";
        VietnamAnySDK["6"] = "com.yg.koudais.product6";
        VietnamAnySDK["7"] = "com.yg.koudais.product7";
        VietnamAnySDK["8"] = "com.yg.koudais.product8";
    }

    public override void SDKInit()
    {
        AnyInit.getInstance();
        // The listener names must match the private callback methods below, because the SDK
        // reaches those methods by name.
        AnySDKUser.getInstance().setListener(this, "UserExternalCall");
        AnySDKIAP.getInstance().setListener(this, "IAPExternalCall");
    }

    public override void LogoutFromGame()
    {
        base.LogoutFromGame();
        // When the SDK offers its own exit, it shows it and reports back through UserExternalCall,
        // where kExitPage quits. Otherwise a local confirm box quits only when the player
        // confirms.
        if (AnySDKUser.getInstance().isFunctionSupported("exit"))
        {
            AnySDKUser.getInstance().callFuncWithParam("exit", (List<AnySDKParam>)null);
        }
        else
        {
            MsgBox.Instance.Show((exit) =>
            {
                if(exit)
                {
                    Application.Quit();
                }
            }, "提 示", "确定退出游戏？", "确 定", "取 消", true);
        }
    }


    public override bool ShowKKKLogin()
    {
        // This only starts the login. The outcome arrives later as a code in UserExternalCall.
        AnySDKUser.getInstance().login();
        return true;
    }

    void UserExternalCall(string msg)
    {
        Debug.Log("UserExternalCall(" + msg + ")");
        // The message must hold "code" and "msg". A missing key or a non-numeric code throws
        // before any case runs.
        Dictionary<string, string> dictMsg = AnySDKUtil.stringToDictionary(msg);

        int code = System.Convert.ToInt32(dictMsg["code"]);
        string result = dictMsg["msg"];

        Log.Print("UserExternalCall  收到回调:" + code);

        switch (code)
        {
            case (int)UserActionResultCode.kInitSuccess:
                {
                    if (AnySDKUser.getInstance().isFunctionSupported("getAnnouncementInfo"))
                    {
                        AnySDKUser.getInstance().callFuncWithParam("getAnnouncementInfo", (List<AnySDKParam>)null);
                    }
                    Log.Print("初始化SDK成功回调");
                }
                break;
            case (int)UserActionResultCode.kInitFail:
                Log.Print("初始化SDK失败回调");
                break;
            case (int)UserActionResultCode.kLoginSuccess:
                Log.Print("登陆成功回调");
                AnyLogin();
                ShowToolBar(ToolBarPlace.kToolBarBottomLeft); 
                break;
            case (int)UserActionResultCode.kLoginNetworkError:
            case (int)UserActionResultCode.kLoginFail:
            case (int)UserActionResultCode.kLoginCancel:
                Log.Print("登陆失败回调------------code:" + code + "----result:" + result);
                // Only a login failure whose result is SESSION_INVALID retries the login. Network
                // errors, cancels and other failures are just logged.
                if (code == (int)UserActionResultCode.kLoginFail && result == "SESSION_INVALID")
                {
                    AnySDKUser.getInstance().login();
                }
                
                break;
            // Logout success and logout failure, like both account-switch results below, all reset
            // the game to the login screen through kkkLogoutCallback.
            case (int)UserActionResultCode.kLogoutSuccess:
                //注销回调
                kkkLogoutCallback();
                break;
            case (int)UserActionResultCode.kLogoutFail:
                kkkLogoutCallback();
                break;
            case (int)UserActionResultCode.kPlatformEnter:
                break;
            case (int)UserActionResultCode.kPlatformBack:
                break;
            case (int)UserActionResultCode.kPausePage:
                break;
            case (int)UserActionResultCode.kExitPage:
                Log.Print("退出游戏回调------------code:" + code + "----result:" + result);
                Application.Quit();
				anysdk.AnySDK.getInstance().release();
                break;
            case (int)UserActionResultCode.kAntiAddictionQuery:
                break;
            case (int)UserActionResultCode.kRealNameRegister:
                // A real-name registration result runs the same login hand-off as a login success.
                AnyLogin();
                break;
            case (int)UserActionResultCode.kAccountSwitchSuccess:
                //切换账号成功回调
                //游戏需要重新登录,在调用login方法前需要调用logout方法进行账号的注销
                kkkLogoutCallback();
                break;
            case (int)UserActionResultCode.kAccountSwitchFail:
                //游戏登出
                kkkLogoutCallback();
                break;
            default:
                break;
        }
    }

    private void ShowToolBar(ToolBarPlace align)
    {
        if (AnySDKUser.getInstance().isFunctionSupported("showToolBar"))
        {
            // The toolbar position is sent as the enum's integer value.
            AnySDKParam para = new AnySDKParam((int)align);
            AnySDKUser.getInstance().callFuncWithParam("showToolBar", para);
        }
    }

    void IAPExternalCall(string msg)
    {
        Log.Cly("收到支付回调", string.Empty);
        Dictionary<string, string> dictMsg = AnySDKUtil.stringToDictionary(msg);

        int code = System.Convert.ToInt32(dictMsg["code"]);
        string result = dictMsg["msg"];
        Log.Print("收到支付回调:" + code + "msg:" + result);
        switch (code)
        {
            case (int)PayResultCode.kPaySuccess:
                Log.Cly("支付成功回调........", string.Empty);
                // GetDiamond is cleared and the current count saved before polling starts, so only
                // diamonds credited after this payment end the polling.
                GetDiamond = false;
                curDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
                StartCoroutine(CheckRechargeIe());
                // One check runs at once, and the coroutine repeats it every 2 seconds until
                // GetDiamond becomes true, ten times at most.
                CheckRechargeNew();
                break;
            case (int)PayResultCode.kPayFail:
                // Fail and cancel hide the loading indicator that KkkBuyItem showed.
                UITool.ShowLoading(false);
                Log.Cly("支付失败回调........", string.Empty);
                break;
            case (int)PayResultCode.kPayCancel:
                UITool.ShowLoading(false);
                Log.Cly("支付取消回调........", string.Empty);
                break;
            case (int)PayResultCode.kPayTimeOut:
                Log.Cly("支付超时回调........", string.Empty);
                break;
            case (int)PayResultCode.kPayProductionInfoIncomplete:
                Log.Cly("支付信息不完整........", string.Empty);
                break;
            case (int)PayResultCode.kPayPaying:
                // A payment reported as still in progress has its pay state reset.
                AnySDKIAP.getInstance().resetPayState();
                Log.Cly("正在进行中回调........", string.Empty);
                break;
            default:
                break;
        }
    }

    void CheckRechargeNew()
    {
        // Requests fresh role data, and the callback compares its diamond count with curDiamond.
        Cmds1.GetNewRole((param) =>
        {
            // A reply with no data or no roleInfo throws inside the callback, and GetDiamond stays
            // unchanged.
            if (param == null)
            {
                throw new System.Exception(" Cmds1.GetNewRole 拿到的数据param为空:");
            }
            if (param.roleInfo == null)
            {
                throw new System.Exception(" Cmds1.GetNewRole 拿到的数据param.roleInfo为空:");
            }
            Log.Cly("成功拿到角色信息 元宝数为:" + param.roleInfo.Diamond, string.Empty);
            // Only the first strict increase counts; a reply with the same count keeps the polling going.
            if (!GetDiamond && param.roleInfo.Diamond>curDiamond )
            {
                // Example: with curDiamond at 100, a reply of 160 passes, applies the new role
                // data and sets GetDiamond. A reply of 100 only logs, and the next round asks
                // again.
                UIDataManager.Instance.AddRewardData(param,false, true);
                Debug.Log("充值数据更新成功,停止心跳检测");
                UITool.ShowFloatMsg("已获得充值的元宝");
                GetDiamond = true;

            }
            else
            {
                Debug.Log("充值数据没有及时更新,重复获取");
            }
        });
    }

    IEnumerator CheckRechargeIe()
    {
        int count = 0;
        // count++ compares before it increments, so the body runs for count 0 through 9. That
        // gives ten rounds over about 20 seconds.
        while (count++ < 10)
        {
            // Waits 2 seconds before each check, ten times at most, and ends early when
            // GetDiamond is set.
            yield return new WaitForSeconds(2f);
            if (GetDiamond)
            {
                // The recharge view's ChagerHander runs only when the mediator, its view and the
                // recharge view all exist.
                if (VipMediator.Instance!=null && VipMediator.Instance.view!=null && VipMediator.Instance.view.rechargeView!= null)
                {
                    VipMediator.Instance.view.rechargeView.ChagerHander();
                } 
                UITool.ShowLoading(false);
                yield break;
            }
            else
            {
                CheckRechargeNew();
            }
        }
        // Reached after ten rounds without an increase, so the loading indicator is hidden on this
        // path as well.
        UITool.ShowLoading(false);
    } 

    public override void KkkBuyItem(int money, string id = "", string productDes = "", string productName = "", string levonId = "")
    {
        Debug.Log("KkkBuyItem----------------------------------------");
        // A new field set is built on each call, so nothing carries over from an earlier order.
        products = new Dictionary<string, string>();
        products["Product_Price"] = money.ToString();
        products["Product_Id"] = id;
        products["Product_Name"] = productName;
        // These fields read the selected server and the loaded role directly, so both must exist
        // before a purchase.
        products["Server_Id"] = LoginMediator.Instance.currServer.id;
        products["Product_Count"] = "1";
        products["Role_Id"] = UIDataManager.Instance.role._id;
        products["Role_Name"] = UIDataManager.Instance.role.Nick;
        products["Role_Grade"] = UIDataManager.Instance.role.RoleInfo.Level.ToString();
        products["Role_Balance"] = UIDataManager.Instance.role.RoleInfo.Diamond.ToString();
        string channel = AnySDK.getInstance().getChannelId();
		// Channel rules run in order: 000016 replaces the id with levonId, 111226 maps it through
		// ChongChongDic, and 000020 prefixes the name. For example, channel 111226 with id "3"
		// sends ChongChongDic["3"], while an unlisted id is sent unchanged.
		if (channel == "000016") {
			products["Product_Id"] = levonId;
		}
        if (channel == "111226" && ChongChongDic.ContainsKey(id))
        {
            products["Product_Id"] = ChongChongDic[id];
        }
        if (channel == "000020")
        {
            products["Product_Name"] = "份" + productName;
        }
        // Loading stays visible until a payment result or the end of the recharge polling hides
        // it.
        UITool.ShowLoading(true);
        Debug.Log(string.Format("KkkBuyItem---------------------------------------- Id:{0}  Product_Id:{1}",id, products["Product_Id"]));
        AnySDKIAP.getInstance().payForProduct(products);
    }

    public void AnyLogin()
    {
        // This flag is set first on every SDK login, and kkkLogoutCallback clears it again.
        DataSource.hasKKKLoginBack = true;
        string userid = AnySDKUser.getInstance().getUserID();
        string channelId = AnySDK.getInstance().getChannelId();
        Log.Garnevik("userid:" + userid);
        StatisticsManager.Instance.AccountLogin();
        Facade.Instance.SendNotification("INITSEVERLIST");
        StatisticsManager.Instance.UserId = userid;
        //发送玩家登录通知
        if (DataSource.hasSelectServer)
        {
            // channelId is parsed as an integer, so "000016" gives 16, and a non-numeric id
            // throws. Without a selected server, this method only sends the INITSEVERLIST
            // notification.
            LoginMediator.Instance.UserLogin(userid, int.Parse(channelId), string.Empty);
        }
        Log.Print("LoginMediator.Instance.UserLogin");
    }
}
