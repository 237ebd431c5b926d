/*
 * While a role is loaded, a check runs on each timer callback registered by Init. It counts ticks
 * to send a statistics update, requests new shop lists at fixed shifted hours, and every 60 ticks
 * fetches the role again once the sign-in date has passed. Server time is estimated by adding the
 * stored server-minus-local tick offset to the current UTC time. A fetched role replaces the
 * cached one, clears cached dungeon data and reloads the mail list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class HeartChek
{
    public static readonly HeartChek Instance = new HeartChek();

    private int curTime;

    private int staticTime;

    private bool refreshshop;

    public void Init()
    {
        TimerMgr.Instance.AddCallBack(CheckRoleInfoChange, TimerMgr.RepeatType.OneSecond);
    }

    void CheckRoleInfoChange()
    {
      
        // No counter advances while no role is loaded, so the timings below count only ticks seen
        // with a role present.
        if (UIDataManager.Instance.role == null)
        {
            return;
        }
        staticTime++;
        // That is 1800 ticks; with the OneSecond repeat set in Init, the update comes every 30
        // minutes, and the counter then restarts.
        if(staticTime == 30 * 60)
        {
            StatisticsManager.Instance.RoelUpate();
            staticTime = 0;
        }
        curTime++;
        // UTC now minus localTicks is the time elapsed since serverTicks was stored, and that is
        // added to serverTicks before the 8-hour shift. For example, a stored 10:59:30 read 30
        // seconds later gives 11:00:00, then 19:00:00.
        DateTime time = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).AddHours(8);
        // The refreshshop flag limits the request to one per matching minute: it stays true
        // through minute 0 and is cleared only when the minute is past 0.
        if ((time.Hour == 12 || time.Hour == 9 || time.Hour == 18 || time.Hour == 21) && time.Minute == 0 && refreshshop == false)
        {
            refreshshop = true;
            Cmds1.UpdateShopItemListByTime(delegate (ShopItemListConfig param)
            {
                Log.Cly("请求商店列表刷新", string.Empty);
                // Each of the four config fields gets the same param, and each dictionary gets its
                // own ShopItemType entry from param.ShopItemList.
                UIDataManager.Instance.ShopItemListConfig = param;
                UIDataManager.Instance.NewShopItemConfigDictionary = param.ShopItemList[ShopItemType.DiamondNum];

                UIDataManager.Instance.FriendShopItemListConfig = param;
                UIDataManager.Instance.FriendnShopItemConfigDictionary = param.ShopItemList[ShopItemType.PointNum];

                UIDataManager.Instance.LilianShopItemListConfig = param;
                UIDataManager.Instance.LilianShopItemConfigDictionary = param.ShopItemList[ShopItemType.LilianNum];

                UIDataManager.Instance.WinShopItemListConfig = param;
                UIDataManager.Instance.WinShopItemConfigDictionary = param.ShopItemList[ShopItemType.WinNum];

                Facade.Instance.SendNotification("UPDATE_NEWSHOP");
            },
                null);
        }
        else if (time.Minute > 0)
        {
            refreshshop = false;
        }

        if(curTime == 60)
        {
            curTime = 0;

            DateTime today = time.Date;
            DateTime lastSignIn = new DateTime(UIDataManager.Instance.role.RoleInfo.LastSiginTimeSpam);
            
            // Asks for the role again when today's date is later than the last sign-in time, both
            // shifted by the same 8 hours. Failures are ignored, and the next minute asks again.
            if(today > lastSignIn.AddHours(8))
            {
                Cmds1.GetRoleInfo(UIDataManager.Instance.user._id, GetRoleInfoSuccess, 
                    delegate (string error) 
                    {
                    });
            }
        }
    }

    /// <summary>
    /// The fetched role is stored before UPDATE_ROLE_INFO is sent, then the cached login-award,
    /// NewPataDupView and dungeon data are cleared.
    /// </summary>
    void GetRoleInfoSuccess(Role role)
    {
        UIDataManager.Instance.role = role;

        Facade.Instance.SendNotification("UPDATE_ROLE_INFO");

        LoginAwardMediator.Instance.Destory();

        NewPataDupView.pataAllData = null;
        NewPataDupView.MoveToIndex = true;
        DupMediator.Instance.Destory();
        UIDataManager.Instance.litmitDupList = null;
        UIDataManager.Instance.stageClearRecord = null;

        #region 更新邮件列表
        Cmds1.GetNoticeList(delegate (List<NoticeConfig> noticeList)
        {
            UIDataManager.Instance.MailList = noticeList;
            // MailList keeps every notice, while NoticeList is cleared and refilled with only the
            // unread notices whose Type is 0.
            UIDataManager.Instance.NoticeList.Clear();

            foreach (NoticeConfig notice in noticeList)
            {
                if (!notice.IsRead && notice.Type == 0)
                {
                    UIDataManager.Instance.NoticeList.Add(notice);
                }
            }
        }, null);
        #endregion
    }
}
