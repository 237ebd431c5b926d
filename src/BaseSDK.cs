/*
 * Base for the SDK bridges. Every hook is virtual and most do nothing, so a platform subclass
 * overrides only what it supports. SetNoticeTip and ShowUpdatePackage call a static method on a
 * Java GameSdk class and do nothing off Android. The remaining handlers take string results from
 * the native side and update shared state: device details for statistics, the chat package name,
 * the version-check flag, and a logout reset that returns the game to its login screen.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using VersionControl;
using PureMVC.Patterns;


public abstract class BaseSDK : MonoBehaviour
{
    public static string PackageForAndroid = "com.garnevik.GameSdk";
    public virtual void SDKInit()
    {
    }

    public virtual void LogoutFromGame()
    {
    }
    public virtual void SetNoticeTip(bool isAble,bool IsUpdate){
        if (Application.platform == RuntimePlatform.Android)
        {
            // The Java class name is the package plus ".GameSdk". The using block disposes the
            // class handle after the call.
            using (AndroidJavaClass jc = new AndroidJavaClass(Global.PackageForAndroid + ".GameSdk"))
            {
                jc.CallStatic("SetNoticeTip",isAble,IsUpdate);
            }
        }   
    }

    public virtual bool ShowKKKLogin()
    {
        return false;
    }
    public virtual void KKKSendMsg(string severName, string roleId, string nike, int level, string severid)
    {
    }

    public virtual void KkkBuyItem(int money, string id = "", string productDes = "", string productName = "", string levonId = "")
    {
    }

    public virtual void SwithCounter()
    {
    }

    public virtual void SendRoleInfo()
    {
    }

    public virtual void ShowUpdatePackage()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // This uses this class's PackageForAndroid, while SetNoticeTip uses
            // Global.PackageForAndroid.
            using (AndroidJavaClass jc = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                jc.CallStatic("ShowUpdatePackage");
            }
        }
    }

    private bool _needCheckVersion;

    public bool NeedCheckVersion
    {
        get { return _needCheckVersion; }
        set { _needCheckVersion = value; }
    }

    /// <summary>
    /// 重写接受SDK登录成功回调
    /// </summary>
    /// <param name="data">SDK返回的登录数据(json)</param>
    public virtual void LoginCallBack(string data)
    {
    }
    public virtual IEnumerator LoginCallBack2(string sid)
    {
        return null;
    }



    /// <summary>
    /// 重写接受SDK哪马退出游戏
    /// </summary>
    public virtual void KKKShowExitGameWindow(string data)
    {
        MsgBox.Instance.Show((exit) =>
        {
            if (exit)
            {
                Application.Quit();
            }
        }, "提 示", "确定退出游戏？", "确 定", "取 消", true);
    }

    //重写安卓获取消息机制
    public virtual void MobileMsgHandler(string data)
    {
        Log.Cly("返回的安卓信息:" + data, string.Empty);

        // Expects the JSON keys Mtype, IMEi, NetType, operators and Mac. utma joins IMEi, Mtype
        // and Mac in that order and passes the result to MD5Bulider.MDString.
        LitJson.JsonData Msg = LitJson.JsonMapper.ToObject(data);
        StatisticsManager.Instance.model = Msg["Mtype"].ToString();
        StatisticsManager.Instance.IMEI = Msg["IMEi"].ToString();
        StatisticsManager.Instance.net = Msg["NetType"].ToString();
        StatisticsManager.Instance.operators = Msg["operators"].ToString();
        StatisticsManager.Instance.utma = MD5Bulider.MDString(Msg["IMEi"].ToString() + Msg["Mtype"].ToString() + Msg["Mac"].ToString());
    }

    /// <summary>
    /// 重写SDK内容
    /// </summary>
    /// <param name="data"></param>
    public virtual void kkkLogoutCallback(string data = null)
    {
        // Clears the logging-in state and both login flags. A later SDK login therefore reaches
        // UserLogin only after a server has been selected again.
        LoginMediator.Instance.isLogining = false;
        UITool.ShowLoading(false);
        DataSource.LoginOut = true;
        Facade.Instance.SendNotification("OPEN_LOGIN", LoginView.Tab.LoginStart);
        DataSource.hasSelectServer = DataSource.hasKKKLoginBack = false;
        ProgressBar.Instance.Close();
    }

    /// <summary>
    /// 重写支付充值回调
    /// </summary>
    /// <param name="data"></param>
    public virtual void KKKPayCallBack(string data = "")
    {
        Log.Cly("KKKPayCallBack........", string.Empty);
        Facade.Instance.SendNotification("REFRESH_CHARGE");
    }

    /// <summary>
    /// 接受SDK返回的包名
    /// </summary>
    /// <param name="data"></param>
    public virtual void PackName(string data = "")
    {
        ChatServer.PackName = data;
        Log.Cly("返回的报名是........" + data + ",chatserver packageName:" + ChatServer.PackName, string.Empty);
    }

    public virtual void VersionCallback(string data = "")
    {
        // Only the exact string "1" turns the check on. Any other value, including the empty
        // default, turns it off.
        NeedCheckVersion = data == "1";
        Log.Cly("是否需要版本控制:"+data, string.Empty);
    }
}
