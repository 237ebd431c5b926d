/*
 * One row of the single-recharge reward list, bound to an ActivityConfig. Update derives the
 * required amount from GetForStr and sets the claim button and the claimed and expired sprites
 * from IsRewardCanGet and the days since OpenTime. Clicking checks the amount and the claimed
 * sprite, then sends the claim. The reply marks the config claimed, grants the rewards, refreshes
 * the red dot and reruns Update.
 */
using UnityEngine;
using System;
using GameCmd;
using Sollavio.Util;

public class NewSingViewItem : BaseItem {
    ActivityConfig vo;
    public UILabel Label_level;
    public GameObject getBtn;
    public UISprite yiSprite;
	public UISprite yiguoqiSprite;
	private RewardSlotView rewardView;
	private int getLevel;

	private RewardForShow reward;

	public NewSingViewItem(GameObject go,object itemVO):base(go,itemVO){

    }


    protected override void InitStatic()
		{

			Label_level = mTrans.Find ("Label").GetComponent<UILabel> ();
			getBtn = mTrans.Find ("Button").gameObject;
			yiSprite = mTrans.Find ("Sprite_yijing").GetComponent<UISprite> ();
			yiguoqiSprite = mTrans.Find ("Sprite_yiguoqi") .GetComponent<UISprite>();
			rewardView = new RewardSlotView (mTrans.Find ("Rewards").gameObject);

		}

		protected override void AddEvent ()
		{
			getBtn.Get (1f).onClick = OnBtnClicked;
		}
			

		void OnBtnClicked(GameObject source){

            // getLevel is set by Update, so this check relies on Update having run for the current
            // vo.
            if (this.getLevel > UIDataManager.Instance.role.RoleInfo.SingleRechargeMoney)
		{
                UITool.ShowFloatMsg(Localization.Get("单笔充值金额未达到要求"), 2f);
			return;
		}

            // The claimed sprite's alpha serves as the claimed flag here, since Update sets it to
            // 1 only when IsRewardCanGet is 1.
            if (yiSprite.alpha == 1)
            {
                UITool.ShowFloatMsg(Localization.Get("奖励已领取"), 2f);
                return;
            }


            StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
            if (vo.GetTime == null)
            {
                UITool.ShowFloatMsg(Localization.Get("网络异常,请重新登录游戏"), 2f);
            }
            UITool.ShowLoading (true, true);
            StatisticsManager.Instance.GoldType = (int)DRAWBACKTYPE.Event_pay;
			Cmds1.AcitivtyReward (vo._id, list => {
				vo.IsRewardCanGet = 1;
				UITool.ShowLoading (false, true);
				UIDataManager.Instance.AddRewardData (list, false, true);
                UITool.ShowFloatMsg(Localization.Get("奖励领取成功"), 2f);

                if (MainSceneManager.HasNews[(int)NoticeTypeEnum.SingleChargeTask])
                {
                    NewActivityMediator.Instance.view.sprite_redSingle.SetActive(true);
                }else
                {
                    NewActivityMediator.Instance.view.sprite_redSingle.SetActive(false);
                }
		        this.Update();
                StatisticsManager.Instance.LogUserGold();

            },null);
		}


		protected override void UpdateItemVO (object itemVO)
		{
			// An argument that is not an ActivityConfig leaves vo null and reward unchanged.
			vo = itemVO as ActivityConfig;
			if(vo!=null)
				reward = UIDataManager.Instance.GetRewardFromString (vo.Rewards);
			
			base.UpdateItemVO (itemVO);
		}
		public override void Update ()
		{
			if (vo != null) {
				DateTime now, openTime;
				TimeSpan span;
				// The UTC clock is shifted by the difference between the stored server and local
				// ticks, then converted to local time for comparison with OpenTime.
				now = new DateTime (DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime ();
				openTime = Convert.ToDateTime (vo.OpenTime);
				span = now - openTime;
        // The fixed label and both half-width and full-width brackets are stripped so only the
        // number remains, e.g. label(100) becomes 100. Any other leftover text makes int.Parse
        // throw.
        getLevel=int.Parse(vo.GetForStr.Replace("单笔充值(", string.Empty).Replace(")", string.Empty).Replace("单笔充值（", string.Empty).Replace("）", string.Empty));
				Label_level.text = (string.Format(Localization.Get("单笔充值"), getLevel.ToString()));
		if (vo.IsRewardCanGet == 1) {
			NGUITools.SetActive (getBtn, false);
		
			yiSprite.alpha = 1;
            yiguoqiSprite.alpha = 0;
				LeanTween.color (getBtn, Color.gray, 0.1f);
		} else {
				NGUITools.SetActive (getBtn, true);
			
            yiSprite.alpha = 0;
            yiguoqiSprite.alpha = 0f;
            LeanTween.color(getBtn, Color.white, 1f);
		}

        // This runs after the claimed state is set, so an expired row shows only the expired
        // sprite even if it was claimed. With EffectiveDay 7, 8 whole days after OpenTime expire
        // the row, but 7 days and 23 hours do not.
        if (span.Days > vo.EffectiveDay)
        {
        NGUITools.SetActive(getBtn, false);
        yiSprite.alpha = 0;
        yiguoqiSprite.alpha = 1f;
        }
        
        rewardView.SetVO (reward);
    }
		}

}
