/*
 * Shows the cumulative-recharge rewards as a one-column scrolling list with one NewLeiJiItem per
 * ActivityConfig. Each row parses its threshold from GetForStr and compares it with the role's
 * TotalCharge divided by 10. On a claim it calls the server, marks the config as claimed and
 * redraws itself. The alpha of the already-claimed sprite doubles as the claimed flag that the
 * next click checks.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCmd;

//NewActivityPanel 累计充值界面
//2016年3月29日14:12:56

public class NewLeiJi : BaseView
{
   
    public StringDelegate onClickBtn;

    public ClipView clipView;

    private UILabel Lab;

    public NewLeiJi(GameObject go)
       : base(go)
    {

    }

	protected override void InitStatic()
	{
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        // ClipView builds each row through createItem, so SetVOList depends on this hook being set
        // here.
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        Lab = mTrans.Find("Sprite/Sprite/Label").GetComponent<UILabel>();
        Lab.text = Localization.Get("充值送好礼，充值越多，好礼越多！");
        clipView.MaxPerLine = 1;
	}

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {

        NewLeiJiItem item = new NewLeiJiItem(itemGO, itemVO);

        return item;
    }

    /// <summary>
    /// ResetAllItem replaces the rows with one row for each config in data.
    /// </summary>
    public void SetVOList(List<ActivityConfig> data)
    {
        clipView.ResetAllItem(data);
    }
}

public class NewLeiJiItem : BaseItem
{
    private ActivityConfig vo;
    public UILabel Label_level;
    public GameObject getBtn;
    public UISprite yiSprite;
    private RewardSlotView rewardView;
    /// <summary>
    /// Set in Update; it stays 0 until Update has run with a config.
    /// </summary>
    private int getLevel;
    private RewardForShow reward;

    public NewLeiJiItem(GameObject go, object itemVO)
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
        // Integer division: with a TotalCharge of 995, a threshold of 100 fails (995 / 10 = 99),
        // while a TotalCharge of 1000 passes.
        if (getLevel > UIDataManager.Instance.role.RoleInfo.TotalCharge / 10)
        {
			//提示未达到条件
           UITool.ShowFloatMsg(Localization.Get("未达到要求"), 2);
		   return;
        }
		
		// Update sets alpha to 1 only when IsRewardCanGet is 1, so this check reads it as the
		// claimed flag.
		if (yiSprite.alpha ==1)
		{
			UITool.ShowFloatMsg(Localization.Get("奖励已领取"), 2);
		    return;
		}
		// The Diamond count is recorded before the request, and GoldType just below, for the
		// LogUserGold call made after a successful claim.
		StatisticsManager.Instance.remain_Gold= UIDataManager.Instance.role.RoleInfo.Diamond;
		// Without a claim time the row only shows a message; no claim request is sent.
		if (vo.GetTime == null)
		{
			UITool.ShowFloatMsg(Localization.Get("网络异常,请重新登录游戏"), 2);
			return;
		}
		UITool.ShowLoading(true, true);
		StatisticsManager.Instance.GoldType = (int)DRAWBACKTYPE.Event_pay;	
        // On success the callback marks the config claimed locally, adds the rewards, updates the
        // red dot and calls Update, which hides the button.
        Cmds1.AcitivtyReward(vo._id, (RewardConfig list) =>
        {
            vo.IsRewardCanGet = 1; 
            UITool.ShowLoading(false);
            UIDataManager.Instance.AddRewardData(list);
            UITool.ShowFloatMsg(Localization.Get("奖励领取成功"), 2);

        // The red dot follows the existing HasNews flag for LiJi; it is read as it is here, not
        // recomputed.
        if (MainSceneManager.HasNews[(int)NoviceGuideUIType.LiJi])
            NewActivityMediator.Instance.view.sprite_redLeiji.SetActive(true);
        else
            NewActivityMediator.Instance.view.sprite_redLeiji.SetActive(false);

            Update();   StatisticsManager.Instance.LogUserGold();
        });
	}

    protected override void UpdateItemVO(object itemVO)
    {
        // The reward string is parsed once for each assigned config. Anything that is not an
        // ActivityConfig leaves vo null, and Update then draws nothing.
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
            // Removes the prefix text together with both ASCII and full-width parentheses so that
            // only the number remains, for example "(100)" after the prefix gives 100. Any other
            // leftover text makes int.Parse throw.
            getLevel = int.Parse(vo.GetForStr.Replace("累计充值数(", string.Empty).
                Replace(")", string.Empty).Replace("累计充值数（", string.Empty).Replace("）", string.Empty));
            Label_level.text = vo.Title;

            // A value of 1 means already claimed: the button is hidden, the claimed sprite is
            // shown and the button is tinted grey.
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
