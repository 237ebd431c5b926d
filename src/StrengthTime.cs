/*
 * Builds the stamina tooltip text for the object it is attached to and registers it with
 * TipsManger. The text always holds the local clock. While stamina is below the role's maximum, it
 * also shows the time until the next point and until full, counted in 4-minute recovery steps from
 * RoleInfo.RecordFatigueTime against a server clock derived from UIDataManager's tick pair. It
 * refreshes once at Start and every second while the object is held pressed.
 */
using System;
using UnityEngine;

/// <summary>
/// 体力tips的时间脚本
/// </summary>
public class StrengthTime : MonoBehaviour
{
    /// <summary>
    /// Minutes per recovered stamina point, used both for the period count and for the AddMinutes
    /// offsets.
    /// </summary>
    public const int StrengthBackTime = 4;

    public TimeSpan timeLeft;
    public TimeSpan famouTimeSpan1;
    private int dist;
    private int dis;

    /// <summary>
    /// 服务器时间
    /// </summary>
    private DateTime serverTime;
    //tips第一个显示时间
    private DateTime nextPointTime;
    //tips最后显示时间
    private DateTime fullTime;


    void Start()
    {
        AutoFlashTime();
    }

    /// <summary>
    /// NGUI's press message: refresh at once and every second while held, and stop on release.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            InvokeRepeating("AutoFlashTime", 0, 1f);
        }
        else
        {
            CancelInvoke("AutoFlashTime");
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
    /// <summary>
    /// 获取体力已恢复整数数值。
    /// </summary>
    private int getRebackFatigue()
    {
        // Counts whole 4-minute periods since RecordFatigueTime; 10 minutes elapsed gives 2, with
        // the fraction dropped.
        long localTicks = DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks;
        long serverTicks = localTicks +UIDataManager.Instance.serverTicks;
        long moment = UIDataManager.Instance.role.RoleInfo.RecordFatigueTime;
        long distance = (serverTicks - moment) / TimeSpan.FromMinutes(StrengthBackTime).Ticks;
        return (int)distance;
    }

    //自动刷新时间
    void AutoFlashTime()
    {
        string time = Localization.Get("当前时间:") + String.Format("{0:00}:{1:00}:{2:00}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        // Without a role, the component disables itself and registers no tip.
        if (UIDataManager.Instance.role == null)
        {
            enabled = false;
           
            return;
        }
        //获得tips需要显示的体力数量
        var toRecover = UIDataManager.Instance.role.RoleInfo.MaxFatigue - FatigueTimer.GetCurrFatigue();
        if (toRecover <= 0)
        {
            time += "\n" + Localization.Get("体力已回满");
        }
        else
        {
            dist = getRebackFatigue();
            dis = UIDataManager.Instance.role.RoleInfo.MaxFatigue - FatigueTimer.GetCurrFatigue();
            serverTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime();
            // The next point is due at the end of the current period; with dist 2 that is record
            // time plus 12 minutes.
            nextPointTime = new DateTime(UIDataManager.Instance.role.RoleInfo.RecordFatigueTime).ToLocalTime().AddMinutes((dist + 1) * StrengthBackTime);
            timeLeft = nextPointTime - serverTime;
            time += "\n" + Localization.Get("下点体力恢复:") + string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
            // Full recovery comes toRecover periods after the start of the current period. For
            // example, with dist=2 and toRecover=3, that is record time plus 20 minutes.
            fullTime = new DateTime(UIDataManager.Instance.role.RoleInfo.RecordFatigueTime).ToLocalTime().AddMinutes((dist + toRecover) * StrengthBackTime);
            timeLeft = fullTime - serverTime;
            time += "\n" +Localization.Get("恢复全部体力:")+ string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);

        }
        TipsManger.Instance.RegisterTips(gameObject, time, new Vector3(-200, 1, 0), TipsManger.Layer.NORMAL);
    }

    //重写了获取componment的脚本，以后以后所有这个脚本都尽量使用StrengthTime.get(GameObject go)这个方法来获取组件.
    public static StrengthTime get(GameObject gameObj)
    {
        // Returns the existing component or adds one, so repeated calls never stack duplicates.
        var task = gameObj.GetComponent<StrengthTime>();
        if (task == null)
        {
            task = gameObj.AddComponent<StrengthTime>();
        }

        return task;
    }
}
