/*
 * Shows charge offers as a two-column list of VipReItem cells and runs the purchase when one is
 * clicked. OnClickItem stores the chosen ChargeConfig in focusVO. It either shows a message for an
 * offer already used or calls sendCharge, which buys through the SDK when one exists and through
 * Cmds1.Charge otherwise. ChagerHander, reached from the Charge reply or from ChageCallBack,
 * updates the shared charge record dictionary and refreshes the list, so focusVO must already be
 * set by a click.
 */
using System;
using System.Security.Cryptography;
using PureMVC.Patterns;
using UnityEngine;

public class VipRechargeView : BaseView
{
    private System.Collections.Generic.List<ChargeConfig> mData;

    public RoleChargeRecordConfig roleChargeRecordConfig;
    public StringDelegate onClickBtn;

    public ClipView clipView;

    public VipSpecialPlatForm VipSpecialPlat;

    private ChargeConfig focusVO;

    private ChargeRecordConfig hargeRecordConfig;

    public VipRechargeView(GameObject go) : base(go) { }

    public System.Collections.Generic.List<ChargeConfig> dataSource
    {
        set
        {
            if (mData != value)
            {
                mData = value;
                clipView.ResetAllItem(mData);
            }
        }
    }

    private System.Collections.Generic.List<ChargeConfig> _data;

    protected override void InitStatic()
    {
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.onClickItem = OnClickItem;

        // An optional VipSpecialPlatForm on the same object gets a callback that redraws the
        // current items.
        VipSpecialPlat = mTrans.GetComponent<VipSpecialPlatForm>();
        if (VipSpecialPlat != null)
        {
            VipSpecialPlat.CallBack = () => { clipView.Refresh(); };           
        }
        
        clipView.Padding = new Vector2(10, 15);
        clipView.MaxPerLine = 2;
    }
    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        return new VipReItem(itemGO, itemVO);
    }
    protected override void AddEvent()
    {
        clipView.onClickItem = OnClickItem;
    }

    private void OnClickItem(BaseItem source)
    {
        if (source.itemVO == null)
        {
            source.toggleValue = false;
            return;
        }
        focusVO = (source as VipReItem).vo;

        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        StatisticsManager.Instance.GoldType = 4;

        // Id 1 is blocked while RewardCounts days remain, with the count colored by NGUI markup;
        // id 2 is blocked once BuyCounts is above zero; every other case charges. With no record,
        // the field is cleared so ChagerHander starts a fresh one.
        if (DataReader.RoleChargeRecConfig.ChargeRecordDic.ContainsKey(focusVO._id))
        {
            hargeRecordConfig = DataReader.RoleChargeRecConfig.ChargeRecordDic[focusVO._id];
            if (focusVO._id == "1" && hargeRecordConfig.RewardCounts > 0)
            {
                UITool.ShowFloatMsg(string.Format(Localization.Get("这个月已购买\n月卡特权剩余[CC0000]{0}[-]天"), hargeRecordConfig.RewardCounts), 2.0f);
            }
            else if (focusVO._id == "2" && hargeRecordConfig.BuyCounts > 0)
            {
                UITool.ShowFloatMsg(Localization.Get("已购买"), 2.0f);
            }
            else
            {
                sendCharge();
            }
        }
        else
        {
            hargeRecordConfig = null;
            sendCharge();
        }
    }

    private void sendCharge()
    {
        if (GameStart.Instance.sdkControl != null)
        {
            TalkingDataFunc.RequestCharge(focusVO.Name, focusVO.money, focusVO.diamond);
            GameStart.Instance.sdkControl.KkkBuyItem(focusVO.money, focusVO._id, focusVO.ItemInfo, focusVO.Name, focusVO.LianXiangId.ToString());
        }
        else
        {
            Cmds1.Charge(focusVO._id, param =>
            {
                UIDataManager.Instance.AddRewardData(param, false, true);
                ChagerHander();
            });
        }
    }

    public void ChageCallBack()
    {
        int curGold = UIDataManager.Instance.role.RoleInfo.Diamond;
        // The purchase counts only if the refreshed diamond total exceeds the total read before
        // the request: 100 before and 160 after runs ChagerHander, while 100 after does nothing.
        Cmds1.GetNewRole(param1 =>
        {
            UIDataManager.Instance.AddRewardData(param1, false, true);
            
            if (UIDataManager.Instance.role.RoleInfo.Diamond>curGold)
            {
                TalkingDataFunc.RecordCharge();
                ChagerHander();
            }
        });
    }

    public void ChagerHander()
    {
        Facade.Instance.SendNotification("REFRESH_CHARGE");
        if (hargeRecordConfig == null)
        {
            hargeRecordConfig = new ChargeRecordConfig();
        }
        // The record is stored by reference, so setting RewardCounts to 29 for id 1 after the
        // dictionary write still reaches the stored entry.
        hargeRecordConfig.BuyCounts++;
        DataReader.RoleChargeRecConfig.ChargeRecordDic[focusVO._id] = hargeRecordConfig;
        if (focusVO._id == "1")
        {
            hargeRecordConfig.RewardCounts = 29;
            StatisticsManager.Instance.LogUserGold();
        }
        if (focusVO.Name == "至尊终身卡")
        {
        }
        clipView.Refresh();

        if (!DataReader.RoleChargeRecConfig.IsGainFirstChargeReward)
        {
            Facade.Instance.SendNotification("UPDATA_NEWACTIVITY");
        }
        // On the first charge every item is rebuilt through ResetAllItem instead of only
        // refreshed.
        if (!DataReader.RoleChargeRecConfig.IsCharge)
        {
            DataReader.RoleChargeRecConfig.IsCharge = true;
            Facade.Instance.SendNotification("UPDATA_ACTIVITY");
            clipView.ResetAllItem(mData);
        }
    }

    /// <summary>
    /// Hashes the text's Encoding.Default bytes, whose result for non-ASCII text depends on the
    /// runtime. Returns the 16-byte MD5 as 32 uppercase hex characters without separators.
    /// </summary>
    public string UserMd5(string str)
    {
        byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
        using MD5 md5 = new MD5CryptoServiceProvider();
        byte[] result = md5.ComputeHash(bytes);
        string output = BitConverter.ToString(result);
        output = output.Replace("-", "");
        return output;
    }
}
