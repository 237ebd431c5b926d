/*
 * Shows a stamina reward panel whose claim button follows three timed windows on a server clock
 * shifted eight hours ahead. SetVO stores the configs and registers checkedGet as a one-second
 * timer callback, but a shared counter lets its body run only on every 61st call. Each run sets
 * the time label, the button's colour and visibility, and curConfig. Clicking Buttonbg passes
 * curConfig to setInfo, which refuses while the button's default colour is gray.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Sollavio.Util;

public class NewTili : BaseView {
		public StringDelegate onClickBtn;
		/// <summary>
		/// Copied into labelTiliNum by checkedGet, one string per window.
		/// </summary>
		private string tili1 = string.Empty, tili2 = string.Empty, tili3 = string.Empty;
		List<UISprite> spriteNameList;
		List<UILabel> labList;//显示字符串的地方
		List<GameObject> btnList;//领取按钮
		List<UILabel> timeList;
		List<UILabel> tiliList;
		private GameObject redTipObj;

		public UILabel labelTiliNum;
		public UILabel labeltime;
		public GameObject buttonbg;
		public UIButton buttonSet;
		public UISprite btnSprite;
		public UISprite sprite_Linqu;
		private List<ActivityConfig> data;
		private int labtimeA, labtimeB;
		private DateTime serverTime;
		private int windowIndex;
		private int passCount;
		private bool refetched;
	ActivityConfig curConfig ;

		  public NewTili(GameObject go) : base(go) {
			
		}

		protected override void InitStatic()
		{
			spriteNameList = new List<UISprite>();
			for (int i = 1; i < 4; i++) {
				spriteNameList.Add (mTrans.Find ("Sprite/Sprite/Sprite" + i.ToString () + "/Sprite_name").GetComponent<UISprite> ());
			}
			labList = new List<UILabel>();
			for (int i = 1; i < 4; i++) {
				labList.Add (mTrans.Find ("Sprite/Sprite/Sprite" + i.ToString () + "/Label").GetComponent<UILabel> ());
			}
			btnList = new List<GameObject>();
			for (int i = 1; i < 4; i++) {
				btnList.Add (mTrans.Find ("Sprite/Sprite/Sprite" + i.ToString () + "/Button" + i.ToString ()).gameObject);
			}


			labelTiliNum= mTrans.Find ("Sprite/Sprite/SpriteBg/LabelTiliNum").GetComponent<UILabel>();
			labeltime= mTrans.Find("Sprite/Sprite/SpriteBg/Label_time").GetComponent<UILabel>();
			buttonbg= mTrans.Find ("Sprite/Sprite/SpriteBg/Buttonbg").gameObject;
			buttonSet = mTrans.Find ("Sprite/Sprite/SpriteBg/Buttonbg").GetComponent<UIButton> ();
			btnSprite = mTrans.Find ("Sprite/Sprite/SpriteBg/Buttonbg/Sprite").GetComponent<UISprite> ();
			sprite_Linqu = mTrans.Find ("Sprite/Sprite/SpriteBg/Sprite_Linqu").GetComponent<UISprite> ();
		}

		protected override void AddEvent ()
		{
			// All four buttons share one handler, but only a source named Buttonbg acts.
			btnList[0].Get (1f).onClick = OnBtnClicked;
			btnList[1].Get (1f).onClick = OnBtnClicked;
			btnList[2].Get (1f).onClick = OnBtnClicked;
			buttonbg.Get (1f).onClick = OnBtnClicked;
		}

		private void OnBtnClicked (GameObject source)
		{
			switch (source.name) {
			case "Buttonbg":
			{
				setInfo(curConfig);
				break;
			}
			}
		}
		public void setInfo(ActivityConfig config){
		// The gray default colour set by checkedGet is the only gate; the claim request is sent
		// for any other colour.
		if (buttonSet.defaultColor == Color.gray) {
			UITool.ShowFloatMsg (Localization.Get ("未到领取时间"), 2f);
			return;
		}

			Cmds1.AcitivtyReward (config._id, list => {
				// On success the claim time is taken from serverTicks and the button is swapped
				// for the claimed sprite.
				config.LastGainRewardTime=UIDataManager.Instance.serverTicks;
				UITool.ShowLoading (false, true);
				UIDataManager.Instance.AddRewardData (list, false, true);
				UITool.ShowFloatMsg (Localization.Get ("体力领取成功"), 2f);
				if (MainSceneManager.HasNews [(int)NoticeTypeEnum.ManualTask]) {
					NewActivityMediator.Instance.view.sprite_red.SetActive (true);
				} else {
					NewActivityMediator.Instance.view.sprite_red.SetActive (false);
				}
					sprite_Linqu.alpha=1;
				buttonbg.SetActive(false);
			}, null);
		}
		public void SetVO(List<ActivityConfig> configs){
				data=configs;
			checkedGet ();
			
			// The one-second callback is registered once, however often SetVO is called.
			TimerMgr.Instance.RemoveCallBack (checkedGet, TimerMgr.RepeatType.OneSecond);
			TimerMgr.Instance.AddCallBack (checkedGet, TimerMgr.RepeatType.OneSecond);
		}
	public void checkedGet()
		{
		
		// Calls that find the counter at 0 through 59 only increment it. The call that finds 60
		// resets it and runs the check, so the check runs on every 61st tick. Code that needs an
		// immediate run sets the counter to 60 first.
		if(UIDataManager.Instance.cueTimeTili!=60){
				UIDataManager.Instance.cueTimeTili++;
				return;
			}else{
				UIDataManager.Instance.cueTimeTili=0;
			}
			serverTime = default(DateTime);
			serverTime = new DateTime (DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).AddHours (8);
		int[] windowHours={11,13,17,19,21,23};
				// At the top of a window's start or end hour the role info is refetched once, and the
				// check reruns immediately after; the flag clears once a later minute is seen.
				if (windowHours.Contains(serverTime.Hour) && serverTime.Minute == 0 && !refetched){
					refetched = true;
					Cmds1.GetNewRoleInfo((data) => {
					        UIDataManager.Instance.role.RoleInfo = data;
					        UIDataManager.Instance.cueTimeTili=60;
							checkedGet();
					    });
				} else if (serverTime.Minute > 0) {
					refetched = false;
				}
				for (int i = 0; i < data.Count; i++) {
					ActivityConfig vo = data[ i];
					// GetTime must contain a '-' with text after it, or time1[1] throws.
					string[] time1 = vo.GetTime.Split('-');
					string enumPower1 = time1[0].Replace(":", "");
					string enumPower2 = time1[1].Replace(":", "");
					// Hour and minute are packed as HHMM, e.g. 17:45 gives 1745, so plain integer
					// ranges can select the window.
					int date = serverTime.Hour * 100 + serverTime.Minute;
					// The label ranges use exclusive lower bounds: 19:01 to 23:00 shows the
					// evening window and 13:01 to 19:00 the afternoon one. Every other time,
					// including times after 23:00, shows the morning one.
					if (1900 < date && date <= 2300) {
						labeltime.text = "21:00-23:00";
						labelTiliNum.text = tili3;
						if (vo.IsRewardCanGet == 2) {
							sprite_Linqu.alpha = 0f;
							buttonbg.SetActive(true);
						} else if (vo.IsRewardCanGet == 1) {
							sprite_Linqu.alpha = 1f;
							buttonbg.SetActive(false);
						}
					} else if (1300 < date && date <= 1900) {
						labeltime.text = "17:00-19:00";
						labelTiliNum.text = tili2;
					} else {
						labeltime.text = "11:00-13:00";
						labelTiliNum.text = tili1;
					}
					// Outside all three windows both bounds are 0, and windowIndex keeps its
					// previous value.
					if (1700 <= date && date <= 1900) {
						labtimeA = 1700;
						labtimeB = 1900;
						windowIndex=2;
					} else if (1100 <= date && date <= 1300) {
						labtimeA = 1100;
						labtimeB = 1300;
						windowIndex=1;
					} else if (2100 <= date && date <= 2300) {
						labtimeA = 2100;
						labtimeB = 2300;
						windowIndex=3;
					} else {
						labtimeA = 0;
						labtimeB = 0;
					}
					if((2100 <= date && date <= 2300)
					   || (1700 <= date && date <= 1900)
				       || (1100 <= date && date <= 1300)){
						if (vo.IsRewardCanGet == 2 || vo.IsRewardCanGet == 0) {
							sprite_Linqu.alpha = 0f;
							buttonbg.SetActive(true);
						} else if (vo.IsRewardCanGet == 1) {
							sprite_Linqu.alpha = 1f;
							buttonbg.SetActive(false);
						}
					}else{
						sprite_Linqu.alpha = 0f;
						buttonbg.SetActive(true);
					}
					// In either branch curConfig becomes this config. Out of range, the button
					// turns gray and the method returns, so later configs are not examined.
					if (labtimeA <= date && date <= labtimeB) {

						// Only IsRewardCanGet 2 makes the button claimable; 0 and 1 both leave it
						// gray.
						if(vo.IsRewardCanGet == 2){
							buttonSet.defaultColor = Color.white;
							btnSprite.color=Color.white;
					curConfig=data[i];
						}else{
							buttonSet.defaultColor = Color.gray;
							btnSprite.color=Color.gray;
							curConfig=data[i];
						}


					} else {

						buttonSet.defaultColor = Color.gray;
						btnSprite.color=Color.gray;
						curConfig=data[i];
					return;
					}
				// Pending ManualTask news overrides the state computed above, making the button
				// white and visible and hiding the claimed sprite.
				if (MainSceneManager.HasNews [(int)NoticeTypeEnum.ManualTask]) {
					NewActivityMediator.Instance.view.sprite_red.SetActive (true);
					buttonSet.defaultColor = Color.white;
					btnSprite.color=Color.white;
					buttonbg.SetActive(true);
					sprite_Linqu.alpha=0;
				} else {
					
					NewActivityMediator.Instance.view.sprite_red.SetActive (false);
					buttonSet.defaultColor = Color.gray;
					btnSprite.color=Color.gray;
				}
					
				// passCount counts passes through the loop and ends it once it equals windowIndex, then
				// resets.
				passCount++;
				// With windowIndex 2 the counter reaches 1 after the first config and 2 after the
				// second, so the method returns after two configs. If data runs out first,
				// passCount carries its value into the next run.
				if(passCount==windowIndex){
					passCount=0;
				return;
				}
				}

	}
	public void SetTIleTIps(GameObject obj)
	{
		redTipObj = obj;

	}

}
