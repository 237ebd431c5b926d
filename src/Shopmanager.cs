/*
 * Shows the hour of the next shop refresh on four labels and opens confirm dialogs for the shop
 * buttons. While the component is enabled, AutoFlashTime runs once a second. It estimates server
 * time from the local clock and the tick pair kept by UIDataManager, converts it to local time,
 * and takes the first refresh hour in flashtimes after the current hour. It writes that hour in
 * 12-hour form for English and Vietnamese, or with a 点 suffix otherwise. Each button passes a
 * callback to MsgBox, and the callback acts only when it is called with true.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class Shopmanager : MonoBehaviour 
{
    /// <summary>
    /// Refresh hours in ascending order; the search in AutoFlashTime stops at the first hour above
    /// the current one, so it relies on that order.
    /// </summary>
    List<int> flashtimes = new List<int>() { 9, 12, 18, 21 };
    List<bool> refresh = new List<bool>() { false, false, false, false };

    GameObject shopMain;
    GameObject cangBao;

    int itemCost;
        
    int costKind;

    public UILabel Gold_ReflashLabel;
            
    public UILabel Lilian_ReflashLabel;
            
    public UILabel Win_ReflashLabel;
            
    public UILabel Friend_Label;
    
    void Awake()
    {
        // The labels stay blank until the first AutoFlashTime call fills them.
        Gold_ReflashLabel.text = string.Empty;
        Lilian_ReflashLabel.text = string.Empty;
        Win_ReflashLabel.text = string.Empty;
        Friend_Label.text = string.Empty;
    }


    void OnEnable()
    {
        // Zero delay makes the first update immediate, then once a second until CancelInvoke in
        // OnDisable.
        InvokeRepeating("AutoFlashTime", 0f, 1f);  
    }

    void AutoFlashTime()
    {
        // Ticks elapsed on the device since localTicks was taken, added to serverTicks, estimate
        // the current server time in UTC. The resulting DateTime has unspecified kind, which
        // ToLocalTime treats as UTC.
        System.DateTime time = new System.DateTime(System.DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks  + UIDataManager.Instance.serverTicks );
        System.DateTime localTime = time.ToLocalTime();//加上时区

        int currTime = localTime.Hour;//当前所处时间（小时）



        // When no hour is later, as from 21:00 to midnight, the first entry (9) is kept, which
        // points to the next morning.
        int nextFlashTime = flashtimes[0];
        foreach (var hour in flashtimes)
        {
            if (currTime < hour)
            {
                nextFlashTime = hour;
                break;
            }
        }

        // At 14:00 the next hour is 18, shown as "6 pm". 9 shows as "9 am" and 12 as "12 pm".
        if (Localization.language == "English" || Localization.language == "Vietnam")
        {
            if (nextFlashTime < 12)
            {
                Gold_ReflashLabel.text = nextFlashTime + " am";
                Lilian_ReflashLabel.text = nextFlashTime + " am";
                Win_ReflashLabel.text = nextFlashTime + " am";
                Friend_Label.text = nextFlashTime + " am";
            }
            else if (nextFlashTime == 12)
            {
                Gold_ReflashLabel.text = nextFlashTime + " pm";
                Lilian_ReflashLabel.text = nextFlashTime + " pm";
                Win_ReflashLabel.text = nextFlashTime + " pm";
                Friend_Label.text = nextFlashTime + " pm";
            }

            else if (nextFlashTime == 24)
            {
                Gold_ReflashLabel.text = (nextFlashTime - 12) + " am";
                Lilian_ReflashLabel.text = (nextFlashTime - 12) + " am";
                Win_ReflashLabel.text = (nextFlashTime - 12) + " am";
                Friend_Label.text = (nextFlashTime - 12) + " am";
            }
            else
            {
                Gold_ReflashLabel.text = (nextFlashTime - 12) + " pm";
                Lilian_ReflashLabel.text = (nextFlashTime - 12) + " pm";
                Win_ReflashLabel.text = (nextFlashTime - 12) + " pm";
                Friend_Label.text = (nextFlashTime - 12) + " pm";
            }

        }
        else
        {
            // Other languages keep the 24-hour number, e.g. 18点.
            Gold_ReflashLabel.text = nextFlashTime + "点";
            Lilian_ReflashLabel.text = nextFlashTime + "点";
            Win_ReflashLabel.text = nextFlashTime + "点";
            Friend_Label.text = nextFlashTime + "点";
        }
    }

    void OnDisable()
    {
        CancelInvoke("AutoFlashTime");
    }

    void Buyitem(bool result)
    {
        if(result)
        {
            // Sent through the PureMVC facade, so any observer registered for UPDATE_ROLE_INFO is
            // notified after a confirmed purchase.
            Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
        }
    }

    void Flashitem(bool result)
    {
        if (result)
        {
            Debug.Log("刷新！");
        }
    }

    void Buytobuy_Vip5(bool result)
    {
        if (result)
        {
            Debug.Log("判断是否vip5，vip5可以购买专柜，购买专柜后显示vip5组，保存至服务器上");
        }
    }

    void Buytobuy_Vip8(bool result)
    {
        if (result)
        {
            Debug.Log("判断是否vip8，vip8可以购买专柜，购买专柜后显示vip8组，保存至服务器上");
        }
    }
    
    public void FlashBtn()
    {
        // Flashitem is called with the dialog's result and only logs when it is true.
        MsgBox.Instance.Show(new BoolDelegate(Flashitem), "刷新", "刷新需要100元宝，是否刷新？", "刷新", "关闭", true);
    }

    public void BuyitemBtn()
    {
        MsgBox.Instance.Show(new BoolDelegate(Buyitem), "购买道具", "是否确定购买？", "购买", "关闭", true); 
    }
    
    public void BuytobuyBtn1()
    {
        MsgBox.Instance.Show(new BoolDelegate(Buytobuy_Vip5), "购买VIP5专柜", "是否确定购买？", "购买", "关闭", true); 
    }

    public void BuytobuyBtn2()
    {
        MsgBox.Instance.Show(new BoolDelegate(Buytobuy_Vip8), "购买VIP8专柜", "是否确定购买？", "购买", "关闭", true); 
    }


    /// <summary>
    /// Only stores the values.
    /// </summary>
    public void SetItemCost(int cost,int kind)
    {
        itemCost = cost;
        costKind = kind;
    }
}
