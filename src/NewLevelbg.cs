/*
 * Shows level-up reward packages as a one-column list with one NewActivityPakageItem per
 * ActivityConfig. Each row works like a cumulative-recharge row, except that the threshold parsed
 * from GetForStr is compared with the role's Level and is also used to build the row's title.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCmd;

//NewActivityPanel 升级礼包界面
//2016年3月29日14:12:51

public class NewLevelbg : BaseView
{
   
    public StringDelegate onClickBtn;
    public ClipView clipView;

    public NewLevelbg(GameObject go)
       : base(go)
    {

    }

	protected override void InitStatic()
	{
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        // ClipView builds each row through this hook, which SetVOList relies on.
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
	}

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {

        NewActivityPakageItem item = new NewActivityPakageItem(itemGO, itemVO);

        return item;
    }

    public void SetVOList(List<ActivityConfig> data)
    {
        clipView.ResetAllItem(data);
    }
}

public class NewActivityPakageItem : BaseItem
{
    private ActivityConfig vo;
    public UILabel Label_level;
    public GameObject getBtn;
    public UISprite yiSprite;
    private RewardSlotView rewardView;
    /// <summary>
    /// Parsed in Update; it stays 0 until Update has run.
    /// </summary>
    private int getLevel;
    private RewardForShow reward;

    public NewActivityPakageItem(GameObject go, object itemVO)
		: base(go, itemVO)
	{
		
	}

	protected override void InitStatic()
	{
        Label_level = mTrans.Find("Label").GetComponent<UILabel>();
        getBtn = mTrans.Find("Button").gameObject;
        yiSprite = mTrans.Find("Sprite_yijing").GetComponent<UISprite>();
        rewardView = new RewardSlotView(mTrans.Find("Rewards").gameObject);
	}
	
	protected override void AddEvent()
	{
        MouseClickEvent.Get(getBtn, 1.0f).onClick = OnBtnClicked;
	}
	
	void OnBtnClicked(GameObject source)
	{
        // The role needs at least getLevel: with a getLevel of 30, a level-29 role gets the
        // message and a level-30 role passes.
        if (getLevel > UIDataManager.Instance.role.RoleInfo.Level)
        {
			//提示未达到要求
           UITool.ShowFloatMsg(Localization.Get("等级不够"), 2);
		   return;
        }
		
		// Alpha 1 is set only by Update for a claimed config, so it works as the claimed flag.
		if (yiSprite.alpha ==1)
		{
			UITool.ShowFloatMsg(Localization.Get("奖励已领取"), 2);
		    return;
		}
		StatisticsManager.Instance.remain_Gold= UIDataManager.Instance.role.RoleInfo.Diamond;
		// Without a claim time the row only shows a message; no claim request is sent.
		if (vo.GetTime == null)
		{
			UITool.ShowFloatMsg(Localization.Get("网络异常,请重新登录游戏"), 2);
			return;
		}
		UITool.ShowLoading(true, true);
		StatisticsManager.Instance.GoldType = (int)DRAWBACKTYPE.Event_pay;		
        // Unlike the cumulative-recharge row, success here changes no red-dot sprite; it only
        // marks the config claimed and redraws the row.
        Cmds1.AcitivtyReward(vo._id, (RewardConfig list) =>
        {
            vo.IsRewardCanGet = 1; 
            UITool.ShowLoading(false);
            UIDataManager.Instance.AddRewardData(list);
            UITool.ShowFloatMsg(Localization.Get("奖励领取成功"), 2);
            
            Update();   StatisticsManager.Instance.LogUserGold();
        });
	}

    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as ActivityConfig;

        if (vo != null)
        {
            reward = UIDataManager.Instance.GetRewardFromString(vo.Rewards);
        }
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {

        if (vo != null)
        {
            // Strips the prefix and both kinds of parentheses, so the remaining text must be an
            // integer. The label is then built from the localized prefix plus that number, not
            // from vo.Title.
            getLevel = int.Parse(vo.GetForStr.Replace("等级(", string.Empty).
                Replace(")", string.Empty).Replace("等级（", string.Empty).Replace("）", string.Empty));
            Label_level.text = Localization.Get("等级")+getLevel.ToString();

            if (vo.IsRewardCanGet == 1)
            {
                NGUITools.SetActive(getBtn, false);
                yiSprite.alpha = 1;
                LeanTween.color(getBtn, Color.gray, 0.1f);

            }
            else
            {
                NGUITools.SetActive(getBtn, true);
                yiSprite.alpha = 0;
                LeanTween.color(getBtn, Color.white, 1);
            }

            rewardView.SetVO(reward);
        }

    }
    
}
