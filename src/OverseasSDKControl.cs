/*
 * Connects the game to an Android login, an AnySDK store and a Java main activity reached through
 * static calls. SDKInit registers IAPExternalCall as the store listener. KkkBuyItem fills the
 * products dictionary and the static product fields, starts the payment, and shows a loading
 * screen that CloseLoading closes after 15 seconds. IAPExternalCall reads the result code. Success
 * runs KKKPayCallBack, CheckRecharge and Purchase, and a failure retries once through TryBuyAgain.
 * Both recharge coroutines poll the role's diamond count and request fresh role data until it
 * rises or ten checks pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using anysdk;
using LitJson;
using Debug = UnityEngine.Debug;
using System.Collections;
using System.Security.Cryptography;
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class OverseasSDKControl : BaseSDK
{
    
    /// <summary>
    /// Prefix for the Java class that ShowKKKLogin calls.
    /// </summary>
    public static string PackageForAndroid = "com.garnevik.GameSdk";

    /// <summary>
    /// Static so that the static Purchase method can report the last product after a successful
    /// payment.
    /// </summary>
    public static string productId;
    public static string productprice;
    public static string productName;
    public static string productDes;
    int money;
    string orderNumber;
    string accessKey;
    /// <summary>
    /// Kept from the last KkkBuyItem so that TryBuyAgain can submit the same order again.
    /// </summary>
    Dictionary<string, string> products;
    /// <summary>
    /// Reset by each KkkBuyItem, which limits TryBuyAgain to one retry per purchase.
    /// </summary>
    bool HasTry;
    public Dictionary<string, string> Overseas;
    public Dictionary<string, string> OverSeaForEnglish;
    int curTime;
     
    string logincallbackData;
    // Use this for initialization
    void Start()
    {
        // Both maps below get the same seven entries, keyed "1" to "7".
        products = new Dictionary<string, string>();
        Overseas = new Dictionary<string, string>();
        OverSeaForEnglish = new Dictionary<string, string>();

        Overseas["1"] = "fenririo_mhyj_01";
        Overseas["2"] = "fenririo_mhyj_02";
        Overseas["3"] = "fenririo_mhyj_03";
        Overseas["4"] = "fenririo_mhyj_04";
        Overseas["5"] = "fenririo_mhyj_05";
        Overseas["6"] = "fenririo_mhyj_06";
        Overseas["7"] = "fenririo_mhyj_07";


        OverSeaForEnglish["1"] = "fenririo_mhyj_01";
        OverSeaForEnglish["2"] = "fenririo_mhyj_02";
        OverSeaForEnglish["3"] = "fenririo_mhyj_03";
        OverSeaForEnglish["4"] = "fenririo_mhyj_04";
        OverSeaForEnglish["5"] = "fenririo_mhyj_05";
        OverSeaForEnglish["6"] = "fenririo_mhyj_06";
        OverSeaForEnglish["7"] = "fenririo_mhyj_07";
      
    }

    public override void SDKInit()
    {
        Debug.Log("SDKInit");
        AnyInit.getInstance();

        // The listener is given by method name, so IAPExternalCall must keep exactly that name.
        AnySDKIAP.getInstance().setListener(this,"IAPExternalCall");
         
    }



	 
     
    public override bool ShowKKKLogin()
    {
        Log.Cly("调用登陆界面");
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                jc.CallStatic("kkkShowLoginView");
            }
        }
        return false;
    }


    void IAPExternalCall(string msg)
    {
        // Hides the loading screen on every result. For success it is shown again while the
        // recharge checks run.
        UITool.ShowLoading(false, true);

        Debug.Log("IAPExternalCall(" + msg + ")");
        Dictionary<string, string> dict = AnySDKUtil.stringToDictionary(msg);
        // Convert.ToInt32 throws on non-numeric text, and the indexers throw if the code or msg
        // key is missing.
        int ret = Convert.ToInt32(dict["code"]);
        string msg1 = dict["msg"];


        Log.Print("收到支付回调:" + ret + "msg:" + msg1);

        if (ret == 0)
        {
            UITool.ShowLoading(true, true);
        }





        // Codes 0, 1 and 7 act. Codes 2, 3, 4 and any other value only log or do nothing.
        switch (ret)
        {
            case 0:
                {
                    Log.Cly("支付成功回调........");
                     // Success starts CheckRechargeOther through KKKPayCallBack and CheckRecharge
                     // on the next line, so two pollers run at once, at 3 s and 1.2 s intervals.
                     KKKPayCallBack(string.Empty);

                    StartCoroutine(CheckRecharge(1.2f));
                    Purchase();
                    

                    break;
                }
            case 1:
                {
                    Log.Cly("支付失败回调........");
                    TryBuyAgain();

                    break;
                }
            case 2:
                {
                    Log.Cly("支付取消回调........");
                    break;
                }
            case 3:
                {
                    Log.Cly("支付超时回调........");
                    break;
                }
            case 4:
                {
                    Log.Cly("支付信息不完整........");
                    break;
                }
            
            case 7:
                {
                    // Code 7 resets the store's pay state before logging.
                    AnySDKIAP.getInstance().resetPayState();
                    Log.Cly("正在进行中回调........");
                    break;
                }

         
            
            default:
                break;
        }

       
     
        
    }


   

    /// <summary>
    /// Compares against the diamond count taken at the start. With time 1.2 the loop checks at most
    /// ten times, about 12 seconds. On success it hides the loading screen before ending; after ten
    /// passes it hides it at the end.
    /// </summary>
    public IEnumerator CheckRecharge(float time)
    {
         int curDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;

          int newDiamond;
        int count = 0;
        // count++ < 10 runs the body for count 0 to 9, which is ten passes.
        while (count++ < 10)
        {
            yield return new WaitForSeconds(time);
          
            newDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
            if (newDiamond > curDiamond)
            {
                Debug.Log("充值数据更新成功,停止心跳检测");
                UITool.ShowFloatMsg("已获得充值的元宝",2f);
                // Each level is null-checked, so the recharge view is refreshed only when the VIP
                // screen and its recharge view exist.
                if(VipMediator.Instance != null && VipMediator.Instance.view != null && VipMediator.Instance.view.rechargeView != null)
                VipMediator.Instance.view.rechargeView.ChagerHander();

             

                UITool.ShowLoading(false,true);

                yield break;
            }
            else
            {
                Debug.Log("充值数据没有及时到达,重复检测");
                //心跳检测
                Cmds1.GetNewRole((param) =>
                {
                    // This reply arrives later. The next pass compares the merged role data
                    // against curDiamond.
                    Log.Cly("成功拿到角色信息 元宝数为:" + param.roleInfo.Diamond);
                    UIDataManager.Instance.AddRewardData(param, replace: false);

                });
            }
        }
        UITool.ShowLoading(false,true);
    }
    /// <summary>
    /// Polls every 3 seconds for up to ten checks. When the count rises it also sends the
    /// first-charge activity notifications.
    /// </summary>
    public IEnumerator CheckRechargeOther()
    {
        Log.Cly("第三方的充值检测");


        int curDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
        Log.Cly("充值前元宝数:" + curDiamond);

        int count = 0;
        while (true)
        {
            yield return new WaitForSeconds(3f);

            count +=1 ;
            int newDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
            if (newDiamond > curDiamond)
            {
               
                Debug.Log("充值数据更新成功,停止心跳检测");
                UITool.ShowFloatMsg("已获得充值的元宝", 2f);
                // UPDATA_NEWACTIVITY goes out while the first-charge reward is not yet gained.
                // UPDATA_ACTIVITY goes out only on the first charge, which also sets IsCharge.
                if (!DataReader.RoleChargeRecConfig.IsGainFirstChargeReward)
                {
                    Facade.Instance.SendNotification("UPDATA_NEWACTIVITY");
                }
                if (!DataReader.RoleChargeRecConfig.IsCharge)
                {
                    DataReader.RoleChargeRecConfig.IsCharge = true;
                    Facade.Instance.SendNotification("UPDATA_ACTIVITY");
                }

                yield break;
            }
            else
            {
                // After the tenth failed check it stops without making another request.
                if(count >= 10)
                {
                    yield break;
                }
                Debug.Log("充值数据没有及时到达,重复检测 元宝数为:"+ newDiamond);
                //心跳检测
                Cmds1.GetNewRole((param) =>
                {
                    Log.Cly("成功拿到角色信息 元宝数为:" + param.roleInfo.Diamond);
                    UIDataManager.Instance.AddRewardData(param, replace: false);
                });
            }
        }

    }



    /// <summary>
    /// Started by name so that StopCoroutine("CloseLoading") in KkkBuyItem can cancel the previous
    /// timer. Unity's string overload only stops coroutines started by string.
    /// </summary>
    IEnumerator CloseLoading()
    {
        yield return new WaitForSeconds(15f);
        UITool.ShowLoading(false,true);
    }
    void TryBuyAgain()
    {

        
        
        // Retries only once. HasTry stays true until the next KkkBuyItem.
        if (!HasTry)
        {
            UITool.ShowLoading(true, true);
            HasTry = true;
            AnySDKIAP.getInstance().payForProduct(products, string.Empty);
        }
    }
    

    public override void KkkBuyItem(int _money, string id = "", string _productDes="", string _productName="",string levonId = "")
    {
        HasTry = false;



        Debug.Log("KkkBuyItem----------------------------------------");
        // The static fields keep the item for Purchase, and the dictionary goes to the store.
        productprice = _money.ToString ();
        productId = id;
		productDes = _productDes;
		productName = _productName;

        products = new Dictionary<string, string>();
        // Values are strings, e.g. money 6 gives "6". Product_Count is always "1".
        products["Product_Price"] = _money.ToString ();
        products["Product_Id"] = id;
        products["Product_Name"] = productName;
        products["Server_Id"] = LoginMediator.Instance.currServer.id;
        products["Product_Count"] = "1";
        products["Role_Id"] = UIDataManager.Instance.role._id;
        products["Role_Name"] = UIDataManager.Instance.role.Nick;
        products["Role_Grade"] = UIDataManager.Instance.role.RoleInfo.Level.ToString();
        products["Role_Balance"] = UIDataManager.Instance.role.RoleInfo.Diamond.ToString();

        AnySDKIAP.getInstance().payForProduct(products, string.Empty);

        UITool.ShowLoading(true,true);
        // Restarting the timer gives each purchase a full 15 seconds before the loading screen is
        // forced closed.
        StopCoroutine("CloseLoading");
        StartCoroutine("CloseLoading");

        Debug.Log ("KkkBuyItem---------------------------------------- Product_Id:" + products["Product_Id"]);
    }


    /// <summary>
    /// Calls a static method on the Java class named by MainActivityName. Static field initialisers
    /// run before any of these methods, so that field's later position in the file does not matter.
    /// </summary>
    public static void SetSercerId(string value)
    {
        
        using (AndroidJavaClass curActivityClass = new AndroidJavaClass(MainActivityName))
        {
            curActivityClass.CallStatic("SetServerid",value);
        }
    }


   public static void Level_achieved()
    {
        using (AndroidJavaClass curActivityClass = new AndroidJavaClass(MainActivityName))
        {


            JsonData json = new JsonData();
            // Sends one JSON object, e.g. {"level":30}.
            json["level"] = UIDataManager.Instance.role.RoleInfo.Level;


            curActivityClass.CallStatic("Level_achieved", json.ToJson());
        }
    }


    public static void Purchase()
    {
        using (AndroidJavaClass curActivityClass = new AndroidJavaClass(MainActivityName))
        {

            Debug.Log("开始购买");
            JsonData buyInfo = new JsonData();
            buyInfo["productId"] = productId;
            buyInfo["productDes"] = productDes;
            buyInfo["roleId"] = UIDataManager.Instance.role._id;
            // price is the string set in KkkBuyItem.
            buyInfo["price"] = productprice;
            buyInfo["roleName"] = UIDataManager.Instance.role.Nick;
            buyInfo["ServceName"] = LoginMediator.Instance.currServer.name;
            curActivityClass.CallStatic("Purchase", buyInfo.ToJson());
        }
    }

    public static void Complete_registration()
    {
        using (AndroidJavaClass curActivityClass = new AndroidJavaClass(MainActivityName))
        {
            curActivityClass.CallStatic("Complete_registration");
        }
    }


    public static void Login()
    {
        using (AndroidJavaClass curActivityClass = new AndroidJavaClass(MainActivityName))
        {
            curActivityClass.CallStatic("Login");
        }
    }

	public override void LoginCallBack (string data)
	{
        logincallbackData = data;

        Debug.Log("登陆成功回调:" + data);
		// Splits on = and & and drops empty pieces, so "uid=abc&token=t" gives uid, abc, token, t.
		// parts[1] is then "abc", the first value. An empty first value or an = inside it shifts
		// the indexes.
		string[] parts = logincallbackData.Split (new string[] { "=", "&" }, StringSplitOptions.RemoveEmptyEntries);
        string accountId = parts[1];
		DataSource.hasKKKLoginBack = true;

        Log.Cly("userid:" + accountId);
        
        // The platform id is a fixed value here.
        StatisticsManager.Instance.Plat_Id = 200002;
        // The Java Login call comes before AccountLogin and before UserId is set.
        Login();
        StatisticsManager.Instance.AccountLogin();
        StatisticsManager.Instance.UserId = accountId;
        Facade.Instance.SendNotification("INITSEVERLIST");
	}
	 



	/// <summary>
	/// Java class used by every static bridge method in this class.
	/// </summary>
	public static string MainActivityName = "com.fenririo.mobi.mhyj.andriod.google.MainActivity";


    //重置订单
    public void ResetPayState()
    {
        Debug.Log("回调重置订单");
        AnySDKIAP.getInstance().resetPayState();
    }
    /// <summary>
    /// Called from IAPExternalCall on success. It asks the UI to refresh charge data and starts the
    /// 3-second recharge poll.
    /// </summary>
    public override void KKKPayCallBack(string data)
    {
        Log.Cly("KKKPayCallBack........");

        Facade.Instance.SendNotification("REFRESH_CHARGE");

        StartCoroutine(CheckRechargeOther());
       
    }



}
