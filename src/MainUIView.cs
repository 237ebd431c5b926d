/*
 * Builds and drives the main HUD panel. InitStatic finds the currency labels and right-hand
 * buttons by fixed hierarchy paths, AddEvent forwards each wired button click to onClickBtn by
 * GameObject name, and SetData writes the gold, coin and stamina figures. Each Show call decides
 * which activity buttons are visible from MainSceneManager.HasNews, a holiday config window, a
 * turntable date range and server callbacks, and calls upshow after most changes so both UIGrids
 * lay out again. The charge record is polled each second through TimerMgr, and its answer decides
 * whether the first-recharge button appears.
 */
using System;
using System.Collections.Generic;
using Sollavio.Util;
using UnityEngine;

public class MainUIView : BasePanel
{
	/// <summary>
	/// Set by the mediator and receives the clicked object's name; while it is null, clicks are
	/// dropped.
	/// </summary>
	public StringDelegate onClickBtn;
	#region 组件

	/// <summary>
	/// Index order comes from InitStatic: 0 Recharge, 1 SignIn, 2 Boss, 3 Level. The mediator and
	/// Show address tips by these indices, so inserting a tip earlier in the list shifts them.
	/// </summary>
	public List<UISprite> tipsSprite;

	public GameObject bossBtn;
	
	private GameObject rechargeBtn;//充值
	private GameObject siginInBtn;//登陆奖励

	private GameObject bigWheel;//大转盘
     
	private GameObject goldGO;
	private GameObject coinGO;
	private GameObject strengthGO;
	private UILabel goldLabel;
	private UILabel coinLabel;
	private UILabel strengthLabel;
	private GameObject strengthTipsIcon;
	
	/// <summary>
	/// Lives on the stamina label object; it is off after InitStatic and switched on by SetData
	/// when stamina is below its maximum.
	/// </summary>
	private FatigueTimer fatigueTimer;//体力计时器

	/// <summary>
	/// Countdown for RoleChargeRec: 8 marks the first tick, which sends the request, and 0 the
	/// last, which gives up and hides the loading indicator.
	/// </summary>
	private int time = 8;
    public GameObject notice;//公告
    public GameObject rank;
    public GameObject firstRecharge;//新冲值

    public GameObject single;//光棍
    public GameObject flashSale;//限时抢购
    public GameObject qiriActivity;//七日
    public GameObject levelActivity;//等级
    public GameObject ActivityNotice;//活动公告
    public GameObject Intrusion;//南蛮入侵

    public GameObject fund;//精英基金
    public GameObject doubleJoe;//双蛋
    public GameObject newGenerals;//名将来袭

    public UIGrid uiGridOne;
    public UIGrid uiGridTwo ;
	#endregion
	
	public MainUIView(GameObject go) : base(go)
	{

	}
	
	protected override void InitStatic()
	{
		tipsSprite = new List<UISprite>();

		// Each path must exist in the prefab; Transform.Find returns null otherwise and the
		// following member access throws.
		rechargeBtn = mTrans.Find("Btns_Right/UIgridOne/Recharge").gameObject;
		tipsSprite.Add(rechargeBtn.transform.Find("Sprite_tips").GetComponent<UISprite>());

		siginInBtn = mTrans.Find("Btns_Right/UIgridOne/SignIn").gameObject;
		tipsSprite.Add(siginInBtn.transform.Find("Sprite_tips").GetComponent<UISprite>());

		bossBtn = mTrans.Find("Btns_Right/UIgridOne/Boss").gameObject;
		tipsSprite.Add(bossBtn.transform.Find("Sprite_tips").GetComponent<UISprite>());

		bigWheel = mTrans.Find("Btns_Right/UIgridTwo/BigWheel").gameObject;
        
		
		goldLabel = mTrans.Find("Data/Gold/Label").GetComponent<UILabel>();
		coinLabel = mTrans.Find("Data/Coin/Label").GetComponent<UILabel>();
		strengthLabel = mTrans.Find("Data/Strength/Label").GetComponent<UILabel>();
		strengthTipsIcon = mTrans.Find("Data/Strength/tipsIcon").gameObject;

		// The FatigueTimer must already sit on the stamina label's object; it is fetched here, not
		// added.
		fatigueTimer = strengthLabel.cachedGameObject.GetComponent<FatigueTimer>();
		// The timer writes the stamina label it sits on, as the prefab hands it.
		fatigueTimer.FatigueLabel = strengthLabel;
		fatigueTimer.enabled = false;
		strengthGO = mTrans.Find("Data/Strength").gameObject;
		goldGO = mTrans.Find("Data/Gold").gameObject;
		coinGO = mTrans.Find("Data/Coin").gameObject;
        firstRecharge = mTrans.Find("Btns_Right/UIgridOne/FirstRecharge").gameObject;
        rank = mTrans.Find("Btns_Right/UIgridTwo/Rank").gameObject;
        notice = mTrans.Find("Btns_Right/UIgridOne/Notice").gameObject;

        single = mTrans.Find("Btns_Right/UIgridTwo/single").gameObject;
        flashSale = mTrans.Find("Btns_Right/UIgridTwo/flashSale").gameObject;
        fund = mTrans.Find("Btns_Right/UIgridTwo/fund").gameObject;
        doubleJoe = mTrans.Find("Btns_Right/UIgridTwo/doubleJoe").gameObject;
        newGenerals = mTrans.Find("Btns_Right/UIgridTwo/generals").gameObject;
        qiriActivity = mTrans.Find("Btns_Right/UIgridOne/Qiri").gameObject;
        levelActivity = mTrans.Find("Btns_Right/UIgridOne/Level").gameObject;
        // Added last, so the Level tip is index 3 in tipsSprite.
        tipsSprite.Add(levelActivity.transform.Find("Sprite_tips").GetComponent<UISprite>());
        ActivityNotice = mTrans.Find("Btns_Right/UIgridTwo/ActivityNotice").gameObject;
        Intrusion = mTrans.Find("Btns_Right/UIgridTwo/Intrusion").gameObject;
        uiGridOne = mTrans.Find("Btns_Right/UIgridOne").GetComponent<UIGrid>();
        uiGridTwo = mTrans.Find("Btns_Right/UIgridTwo").GetComponent<UIGrid>();
		
		// Ensures the stamina tips icon carries one StrengthTime component and enables it.
		StrengthTime.get(strengthTipsIcon).enabled = true;
		// The first-recharge button stays hidden until the charge record says its reward has not
		// been taken.
		NGUITools.SetActive(firstRecharge, false);

	}
	
	/// <summary>
	/// Every button routes to the same handler; the mediator tells them apart by GameObject name,
	/// so renaming an object in the prefab changes which case it reaches.
	/// </summary>
	protected override void AddEvent()
	{
		MouseClickEvent.Get(rechargeBtn).onClick = OnBtnClicked;
		MouseClickEvent.Get(siginInBtn).onClick = OnBtnClicked;
		MouseClickEvent.Get(bossBtn).onClick = OnBtnClicked;

		MouseClickEvent.Get(coinGO).onClick = OnBtnClicked;
		MouseClickEvent.Get(goldGO).onClick = OnBtnClicked;
		MouseClickEvent.Get(strengthGO).onClick = OnBtnClicked;

		MouseClickEvent.Get(bigWheel).onClick = OnBtnClicked;

		MouseClickEvent.Get(single).onClick = OnBtnClicked;
		MouseClickEvent.Get(flashSale).onClick = OnBtnClicked;
        MouseClickEvent.Get(fund).onClick = OnBtnClicked;
        MouseClickEvent.Get(doubleJoe).onClick = OnBtnClicked;
        MouseClickEvent.Get(newGenerals).onClick = OnBtnClicked;
        MouseClickEvent.Get(qiriActivity).onClick = OnBtnClicked;
        MouseClickEvent.Get(levelActivity).onClick = OnBtnClicked;
        MouseClickEvent.Get(firstRecharge).onClick = OnBtnClicked;
        MouseClickEvent.Get(rank).onClick = OnBtnClicked;
        MouseClickEvent.Get(notice).onClick = OnBtnClicked;
        MouseClickEvent.Get(ActivityNotice).onClick = OnBtnClicked;
        MouseClickEvent.Get(Intrusion).onClick = OnBtnClicked;
	}

	/// <summary>
	/// Shows the strength tab of the tips box at the stamina element's local position; the gold and
	/// coin variants below do the same for their elements.
	/// </summary>
	void OnPressStrength(object ob)
	{
		TipsBoxView.Instance.ShowTab(TipsBoxView.Tab.strength, strengthGO.transform.localPosition);
	}

	void OnPressGold(object ob)
	{
		TipsBoxView.Instance.ShowTab(TipsBoxView.Tab.gold, goldGO.transform.localPosition);
	}

	void OnPressCoin(object ob)
	{
		TipsBoxView.Instance.ShowTab(TipsBoxView.Tab.coin, coinGO.transform.localPosition);
	}

	void OnBtnClicked(GameObject source)
	{
		if (onClickBtn != null)
		{
			onClickBtn(source.name);
		}
	}

	/// <summary>
	/// 设置界面上角色的数据，包括金币，银币，体力，体力上限，以及体力计时器等
	/// </summary>
	public void SetData(int coin, int gold, int strength, int strengthMax)
	{
		// Stamina renders as current/max, so 35 and 60 give "35/60". This method turns the timer
		// on when stamina is below the maximum and leaves it as it is otherwise.
		goldLabel.text = gold.ToString();
		coinLabel.text = coin.ToString();
		strengthLabel.text = strength.ToString() + "/" + strengthMax.ToString();

		
		if (strength < strengthMax)
		{
			fatigueTimer.enabled = true;
		}
	}

	/// <summary>
	/// Shows the single button only while the locally converted server time lies between the first
	/// holiday entry's OpenTime and EndTime, both ends included. With no holiday config the button
	/// keeps its current state and the grids are not repositioned.
	/// </summary>
	public void updatySingle()
	{
        // Current server time is the server tick count recorded at sync plus the local time
        // elapsed since then; ToLocalTime treats this unspecified-kind value as UTC.
        DateTime serverTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
        DateTime tmpTime = serverTime.ToLocalTime();
		if (DataReader.holidayListConfig != null && DataReader.holidayListConfig.Count > 0)
		{
			// Convert.ToDateTime parses with the current culture, so the config strings must be in
			// a format it accepts.
			DateTime openTime = Convert.ToDateTime(DataReader.holidayListConfig[0].OpenTime);
			DateTime endTime = Convert.ToDateTime(DataReader.holidayListConfig[0].EndTime);
			if (tmpTime < openTime || tmpTime > endTime)
			{
				NGUITools.SetActive(single,false);
                upshow();
			}
			else
			{
				NGUITools.SetActive(single, true);
                upshow();
			}
		}
	}
    
	/// <summary>
	/// Refreshes each indicator whenever the panel is shown; hiding only runs the base class.
	/// </summary>
	public override void Show(bool isShow)
	{
		base.Show(isShow);
		if(isShow)
		{
			// Tips 0 to 2 follow HasNews keys 16, 17 and 18; a missing key counts as false.
			for (int i = 0; i < 3; i++)
			{
                tipsSprite[i].alpha = MainSceneManager.HasNews.ContainsKey(16 + i) && MainSceneManager.HasNews[16 + i] ? 1 : 0;
			}
		    tipsSprite[3].alpha = MainSceneManager.HasNews.ContainsKey((int)NoticeTypeEnum.GradeTask) && MainSceneManager.HasNews[(int)NoticeTypeEnum.GradeTask] ? 1 : 0;

            updatySingle();
				
			// The charge record is fetched only once per session; after that the cached config is
			// used and no timer is added. Until then each show starts the countdown anew.
			if(DataReader.RoleChargeRecConfig == null)
			{
				time = 8;
				TimerMgr.Instance.AddCallBack(RoleChargeRec, TimerMgr.RepeatType.OneSecond);
			}

            // doubleJoe is visible only while HasNews holds true under key 38.
            if (MainSceneManager.HasNews.ContainsKey(38) && MainSceneManager.HasNews[38])
            {
                NGUITools.SetActive(doubleJoe, true);
            }
            else
            {
                NGUITools.SetActive(doubleJoe, false);
            }


            if (MainSceneManager.HasNews.ContainsKey((int)NoticeTypeEnum.FlashSales) && MainSceneManager.HasNews[(int)NoticeTypeEnum.FlashSales])
            {
                NGUITools.SetActive(flashSale, false);
            }
            else
            {
                NGUITools.SetActive(flashSale, false);
            }
            // The seven-day button first follows ShowSevenTask here and may be hidden again later
            // by the GetSevenActiveList callback.
            if (MainSceneManager.HasNews.ContainsKey((int)NoticeTypeEnum.ShowSevenTask) && MainSceneManager.HasNews[(int)NoticeTypeEnum.ShowSevenTask])
            {
                NGUITools.SetActive(qiriActivity, true);
            }
            else
            {
                NGUITools.SetActive(qiriActivity, false);
            }
            // newGenerals follows the DurationAct flag and is hidden when the key is missing.
            if (MainSceneManager.HasNews.ContainsKey((int)NoticeTypeEnum.DurationAct) && MainSceneManager.HasNews[(int)NoticeTypeEnum.DurationAct])
            {
                NGUITools.SetActive(newGenerals, true);
            }
            else
            {
                NGUITools.SetActive(newGenerals, false);
            }
            // Both server callbacks arrive after Show has returned, so they reposition the grids
            // themselves.
            Cmds1.IsResetChargeIconShow(delegate(bool data)
            {
                ActivityNotice.SetActive(data);
                upshow();
            });
            Cmds1.GetSevenActiveList(delegate(List<SevenActivityListConfig> lists)
            {
                // Only the first list entry is read; a CreateDay above 7 hides the seven-day
                // button, while 7 or less leaves the ShowSevenTask result in place.
                if (lists[0].CreateDay > 7)
                {
                    NGUITools.SetActive(qiriActivity, false);
                    upshow();
                    
                }
            }); 
			// Server time is computed again, in the same way as in updatySingle, for the turntable
			// check.
			DateTime serverTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
            DateTime tmpTime = serverTime.ToLocalTime();

			// Turntable dates are read as year/month/day from the text before the first space, so
			// "Y/3/10 hh:mm" gives start month 3, day 10. The wheel is shown when today falls
			// between start and end, compared field by field.
			if (DataReader.tTurntableBacks.TurntableList != null)
			{
				TurntableConfig turntable = DataReader.tTurntableBacks.TurntableList[0];
				string openTime = turntable.OpenTime;
				string endTime = turntable.EndTime;
				string[] starTime = openTime.Split(' ')[0].Split('/');
				string[] overTime = endTime.Split(' ')[0].Split('/');
				
				if (int.Parse(starTime[0]) <= tmpTime.Year && tmpTime.Year <= int.Parse(overTime[0]))
				{
					NGUITools.SetActive(bigWheel, true);
					// Any year before the end year already lies inside the range, so Show returns
					// here and leaves the wheel on.
					if (tmpTime.Year < int.Parse(overTime[0]))
					{
						return;
					}
					// Month and day are compared as separate fields; the start month counts only in
					// the start year, and the start day only in the start month.
					if ((tmpTime.Year > int.Parse(starTime[0]) || int.Parse(starTime[1]) <= tmpTime.Month) && tmpTime.Month <= int.Parse(overTime[1]))
					{
						NGUITools.SetActive(bigWheel, true);
						// Within the end year, a month before the end month is inside the range;
						// only the end month needs the day check below. For example, with start
						// 3/10 and end 5/20 in the same year, on 4/1 this returns with the wheel
						// shown, while on 5/25 the day test fails and the wheel is hidden.
						if (tmpTime.Month < int.Parse(overTime[1]))
						{
							return;
						}
						if ((tmpTime.Year > int.Parse(starTime[0]) || tmpTime.Month > int.Parse(starTime[1]) || int.Parse(starTime[2]) <= tmpTime.Day) && tmpTime.Day <= int.Parse(overTime[2]))
						{
							NGUITools.SetActive(bigWheel, true);
                            upshow();
						}
						else
						{
							NGUITools.SetActive(bigWheel, false);
                            upshow();
						}
					}
					else
					{
						NGUITools.SetActive(bigWheel, false);
                        upshow();
					}


				}
				else
				{
					NGUITools.SetActive(bigWheel, false);
                    upshow();
				}
			}
		}
	}

	/// <summary>
	/// TimerMgr calls this once per second after Show registers it. The tick with time 8 sends the
	/// request, and the counter then falls by one each tick. If no answer has come, the tick with
	/// time 0 (the ninth) hides the loading indicator and unregisters. Any tick that finds
	/// RoleChargeRecConfig already stored also unregisters.
	/// </summary>
	public void RoleChargeRec()
	{
		
		Log.Fenritia("Get RoleChargeRec", string.Empty);
		if (time == 8)
		{
			UITool.ShowLoading(true, true, String.Empty);
			Cmds1.GetRoleChargeRec(delegate(RoleChargeRecordConfig data)
			{
				// A null answer is replaced by an empty config, so RoleChargeRecConfig becomes
				// non-null and Show stops restarting the poll.
				if (data == null)
				{
					data = new RoleChargeRecordConfig();
				}
				UITool.ShowLoading(false, true, String.Empty);
				DataReader.RoleChargeRecConfig = data;
				ProgressBar.Instance.Update(0.81f);
				// If the reward has already been taken, the first-recharge button is hidden;
				// otherwise it is shown.
				if (DataReader.RoleChargeRecConfig.IsGainFirstChargeReward)
				{
					NGUITools.SetActive(firstRecharge, false);
                    upshow();
				}
				else
				{
					NGUITools.SetActive(firstRecharge, true);
                    upshow();
				}
				Log.Fenritia("GetRoleChargeRec Ready", string.Empty);
				TimerMgr.Instance.RemoveCallBack(RoleChargeRec, TimerMgr.RepeatType.OneSecond);
			});
		}
		else if (time == 0)
		{
			UITool.ShowLoading(false, true, String.Empty);
			TimerMgr.Instance.RemoveCallBack(RoleChargeRec, TimerMgr.RepeatType.OneSecond);
		}

	    if (DataReader.RoleChargeRecConfig != null)
	    {
	        Log.Fenritia("GetRoleChargeRec Ready", string.Empty);
	        TimerMgr.Instance.RemoveCallBack(RoleChargeRec, TimerMgr.RepeatType.OneSecond);
	    }
	    time--;
	}

    /// <summary>
    /// Lays out both button grids again; it is called after visibility changes so positions reflect
    /// the changed buttons.
    /// </summary>
    public void upshow()
    {
        uiGridOne.Reposition();
        uiGridTwo.Reposition();
    }
}
