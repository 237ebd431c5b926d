/*
 * Connects the game's purchase flow to the AnySDK IAP plugin. Start publishes this component
 * through the static Instance and registers it as the receiver of user and payment messages.
 * QuasaliaBuyItem fills a product dictionary from the current role and server, shows a loading
 * overlay and asks the plugin to pay. The plugin answers through IAPExternalCall, which hides the
 * overlay and branches on the result code. A success refreshes role data and starts a coroutine
 * that polls the diamond balance until it rises, and a first failure resends the stored request
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using anysdk;
using UnityEngine;

public class WanPuSDKControl : MonoBehaviour
{
    /// <summary>
    /// Allows one automatic retry per purchase: QuasaliaBuyItem clears it and TryBuyAgain sets it
    /// before resending.
    /// </summary>
    private bool HasTry;
    public static WanPuSDKControl Instance;
    /// <summary>
    /// Last purchase request, kept so TryBuyAgain can resend exactly the same fields; it is null
    /// until QuasaliaBuyItem has run once.
    /// </summary>
    private Dictionary<string, string> products;

    // 初始化SDK相关操作
    private void Start()
    {
        // Instance stays null until Start has run, so any caller reaching it earlier gets null.
        Instance = this;
        AnyInit.getInstance();

        // Each listener is registered by method name on this component, so the string has to match
        // the receiving method's name.
        AnySDKUser.getInstance().setListener(this, "UserExternalCall"); //设置消息接受回调函数   
        AnySDKIAP.getInstance().setListener(this, "IAPExternalCall"); //设置消息接受回调函数
        Log.Cly("wan pu SDK Init");
    }

    private void IAPExternalCall(string msg)
    {
        // Runs before the switch, so the overlay is cleared for every result code, including codes
        // the switch does not handle.
        UITool.ShowLoading(false, fogAdd: true);
        Debug.Log("IAPExternalCall(" + msg + ")");
        var dicMsg = AnySDKUtil.stringToDictionary(msg);
        // The plugin sends one string; it becomes a dictionary, and its code entry is converted to
        // an int to pick the branch.
        var resultCode = Convert.ToInt32(dicMsg["code"]);
        var sMsg = dicMsg["msg"];
        Log.Print(string.Format("收到支付回调:{0}msg:{1}", resultCode, sMsg));
        switch (resultCode)
        {
            //0:支付成功 1:支付失败 2:支付取消 3:支付超时 4:支付信息不完整 7:支付进行中
            case 0:
                Log.Print("成功接收到支付回调");
                // Balance snapshot taken before the refresh; if the refreshed role shows more
                // diamonds, for example 100 before and 160 after, the charge is recorded through
                // TalkingDataFunc.
                var curGold = UIDataManager.Instance.role.RoleInfo.Diamond;
                Cmds1.GetNewRole(param =>
                {
                    UIDataManager.Instance.AddRewardData(param, false, true);
                    if (UIDataManager.Instance.role.RoleInfo.Diamond > curGold)
                        TalkingDataFunc.RecordCharge();
                });
                // The refresh can arrive before the purchase has been credited, so polling
                // continues in the background with the 2-second variant.
                StartCoroutine(CheckRecharge());
                break;
            case 1:
                Log.Cly("支付失败回调........");
                // Only the first failure is retried; a failure of the resend reaches this branch
                // with HasTry set, and nothing more happens.
                TryBuyAgain();
                break;
            case 2:
                Log.Cly("支付取消回调........");
                break;
            case 3:
                Log.Cly("支付超时回调........");
                break;
            case 4:
                Log.Cly("支付信息不完整........");
                break;
            case 7:
                //充值中
                AnySDKIAP.getInstance().resetPayState();
                Log.Cly("正在进行中回调........");
                break;
        }
    }

    /// <summary>
    /// Same polling as the parameterless CheckRecharge, but the wait between rounds is chosen by
    /// the caller.
    /// </summary>
    public IEnumerator CheckRecharge(float time)
    {
        var curDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
        int count = 0;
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
                break;
            }
            Debug.Log("充值数据没有及时到达,重复检测");
            // Each round without an increase requests fresh role data; the callback merges it into
            // UIDataManager, so the next round compares against the updated balance.
            Cmds1.GetNewRole(param =>
            {
                Log.Cly("成功拿到角色信息 元宝数为:" + param.roleInfo.Diamond);
                UIDataManager.Instance.AddRewardData(param, false, true);
            }, null);
        }
    }

    private void TryBuyAgain()
    {
        if (!HasTry)
        {
            UITool.ShowLoading(true, fogAdd: true);
            HasTry = true;
            // Resends the stored request unchanged; the overlay shown here is hidden again by the
            // next IAPExternalCall.
            AnySDKIAP.getInstance().payForProduct(products, "");
        }
    }

    public IEnumerator CheckRecharge()
    {
        // The baseline is read once when the coroutine starts, so any rise after that point ends
        // the poll.
        var curDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
        int count = 0;
        // count++ < 10 gives ten rounds of 2 seconds, so the poll stops after about 20 seconds
        // without an increase; a rise breaks out early after a message and, if the recharge view
        // is open, a refresh of it.
        while (count++ < 10)
        {
            yield return new WaitForSeconds(2f);
            var newDiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
            if (newDiamond > curDiamond)
            {
                Debug.Log("充值数据更新成功,停止心跳检测");
                UITool.ShowFloatMsg("已获得充值元宝");
                if (VipMediator.Instance != null && VipMediator.Instance.view != null &&
                    VipMediator.Instance.view.rechargeView != null)
                    VipMediator.Instance.view.rechargeView.ChagerHander();
                break;
            }
            Debug.Log("充值数据没有及时到达,重复检测");
            Cmds1.GetNewRole(param =>
            {
                Log.Cly("成功拿到角色信息 元宝数为:" + param.roleInfo.Diamond);
                UIDataManager.Instance.AddRewardData(param, false, true);
            }, null);
        }
    }

    public void QuasaliaBuyItem(int money, string id = "", string productDes = "", string productName = "", string levonId = "")
    {
        Debug.Log("QuasaliaBuyItem----------------------------------------");
        // Cleared for every new purchase, so each purchase gets its own single retry.
        HasTry = false;
        products = new Dictionary<string, string>();
        products["Product_Price"] = money.ToString();
        products["Product_Id"] = id;
        products["Product_Name"] = productName;
        // Reads the selected server and the loaded role, so it needs a completed login; with no
        // current server or role these reads throw a NullReferenceException.
        products["Server_Id"] = LoginMediator.Instance.currServer.id;
        // The count is always one, and the price is money written as a decimal string.
        products["Product_Count"] = "1";
        products["Role_Id"] = UIDataManager.Instance.role._id;
        products["Role_Name"] = UIDataManager.Instance.role.Nick;
        products["Role_Grade"] = UIDataManager.Instance.role.RoleInfo.Level.ToString();
        products["Role_Balance"] = UIDataManager.Instance.role.RoleInfo.Diamond.ToString();
        UITool.ShowLoading(true, fogAdd: true);
        Debug.Log("QuasaliaBuyItem---------------------------------------- Product_Id:" + products["Product_Id"]);
        AnySDKIAP.getInstance().payForProduct(products, "");
    }
}
