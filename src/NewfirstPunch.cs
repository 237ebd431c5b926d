/*
 * Shows the first-recharge gift panel for one ActivityConfig. upData shows one of two button
 * sprites depending on whether the role has recharged. Once the reward is claimed, upData hides
 * the button and shows sprite2. The button opens the VIP view before a recharge and claims the
 * reward after one. SetVO must run before upData or a click, because both read config.
 */
using UnityEngine;
using PureMVC.Patterns;
using System.Collections.Generic;



public class NewfirstPunch : BaseView {
		public StringDelegate onClickBtn;
		public GameObject btnReceive;
		List<UISprite> dropFrameList;
		List<UISprite> awardList;
		List<UILabel> frameLabelList;
		List<GameObject> dropFrameGO;
		private UISprite sprite,sprite1,sprite2;
		private UITexture texture;
		private ActivityConfig config;
		private RewardSlotView rewardView;


		public NewfirstPunch(GameObject go):base(go){

		}

		protected override void InitStatic()
		{
			btnReceive= mTrans.Find ("Button_firstPunch").gameObject;
			sprite=mTrans.Find ("Button_firstPunch/Sprite").GetComponent<UISprite>();
			sprite1=mTrans.Find ("Button_firstPunch/Sprite1").GetComponent<UISprite>();
			sprite2=mTrans.Find ("Sprite2").GetComponent<UISprite>();
			texture = mTrans.Find ("Texture").GetComponent<UITexture> ();
			rewardView = new RewardSlotView (mTrans.Find ("Rewards").gameObject);
			// The English layout moves and resizes the texture.
			if (Localization.language == "English") {
						texture.transform.localPosition = new Vector3 ( -336f, 8f, 0f);
					texture.width = 360;
					texture.height = 450;
				}
		}	
	public void upData(){
		if (DataReader.RoleChargeRecConfig.IsCharge) {
			
				sprite.alpha = 0f;
				sprite1.alpha = 1f;
			}else{
				sprite.alpha = 1f;
				sprite1.alpha = 0f;
			}		
		if (config.IsRewardCanGet == 1) {
			NGUITools.SetActive (btnReceive, false);
			sprite2.alpha=1;
		}
	}
		protected override void AddEvent ()
		{
			btnReceive.Get (1f).onClick = OnBtnClicked;
		}
		
			
		private void OnBtnClicked (GameObject source) {
			// sprite at alpha 1 means the role has not recharged, so the click opens the VIP view
			// instead of claiming.
			if (sprite.alpha == 1f) {
				Facade.Instance.SendNotification ("OPEN_VIP_VIEW");

			} else {
				Cmds1.AcitivtyReward (config._id, list => {			
					UITool.ShowLoading (false, true);
					UIDataManager.Instance.AddRewardData (list, false, true);
					UITool.ShowFloatMsg (Localization.Get ("首充礼包领取成功"), 2f);
					NewActivityMediator.Instance.view.sprite_redShouChong.SetActive(false);
					upData();
					// The button and sprite2 are set here directly, because upData changes them
					// only when config.IsRewardCanGet is 1, which this reply does not set.
					NGUITools.SetActive(btnReceive, false);
					Facade.Instance.SendNotification("UPDATE_ROLE_ICON");
					sprite2.alpha=1;
				},null);
			}
		}


		public void SetVO (ActivityConfig vo)
		{
			config=vo;
			rewardView.SetVO(vo.Rewards);
			upData();
}
}
