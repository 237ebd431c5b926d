/*
 * Drives the hero-selection screen for a new account. InitStatic caches three hero textures and
 * four item and four shadow objects by path; showByIndex takes the first card config, fills the
 * detail panel and fans the hero textures out to show its quality range, and the close button
 * reverses this and returns to the character picker. Enter sends the init-card selection once per
 * showing, guarded by HasSelect, and SelectHero stores the returned role, advances the tutorial to
 * step 3 and starts the game scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Zaldara.Model;

namespace Logic
{
	public class LoginSelectView : BaseView
	{
		private UILabel heroDetial;
		private UILabel heroName;
		public StringDelegate onClickBtn;
		private List<GameObject> daoyings;
		private List<GameObject>Items;
		private GameObject enter;
		private GameObject detials;
		private GameObject title;
		private GameObject close;




		public LoginSelectView(GameObject go) : base(go) {
		}

		List<UISprite> bgList;

		protected override void InitStatic() {
			bgList = new List<UISprite>();
			for(int i =0;i<3;i++)
			{
				bgList.Add(mTrans.Find("Hero/Hero"+i+"/BG"+i).GetComponent<UISprite>());
			}
			close = mTrans.Find("CloseBtn").gameObject;
			// Hidden at start; OnCloseClick also hides it and disables its collider, and
			// onComplete re-enables the collider.
			close.SetActive(false);
			title = mTrans.Find("Title").gameObject;
			heroDetial = mTrans.Find ("Detial/Label2").GetComponent<UILabel>();
			heroName = mTrans.Find ("Detial/Label1").GetComponent<UILabel>();
			detials = mTrans.Find("Detial").gameObject;
			enter = mTrans.Find ("Detial/Enter").gameObject;
			Items = new List<GameObject>();
			daoyings = new List<GameObject>();
			// Items and daoyings share indices 0 to 3, which OnCloseClick, resetvalue and
			// showByIndex rely on.
			for(int i = 0;i<4;i++)
			{
				daoyings.Add(mTrans.Find("DaoYing/daoying"+i).gameObject);
				Items.Add(mTrans.Find ("Item/Item"+i).gameObject);
				MouseClickEvent.Get(Items[i]).onClick = OnItemClick;
			}
			
			heros = new List<UITexture>();
			for(int i =0;i<3;i++)
			{
				heros.Add(mTrans.Find("Hero/Hero"+i).gameObject.GetComponent<UITexture>());
			}
			
		}

		protected override void AddEvent() {
			MouseClickEvent.Get(enter).onClick = OnBtnClick;
			MouseClickEvent.Get(close).onClick = OnCloseClick;
		}
		string SelectName;
		private bool HasSelect;
		
		/// <summary>
		/// SetAccountLevel runs on every click, before the guard; HasSelect stops repeated clicks
		/// from sending SelectInitCard again until Show resets it.
		/// </summary>
		void OnBtnClick(GameObject source) {
			TalkingDataFunc.SetAccountLevel(1);
			if (HasSelect)
				return;
			HasSelect = true;
			UITool.ShowLoading(true, true, string.Empty);
			StatisticsManager.Instance.role_type = SelectName;
			// SelectHero runs as the callback with the resulting Role and hides the loading
			// indicator shown above.
			Cmds1.SelectInitCard(0, SelectHero);
			PlayerPrefs.SetString("sourcHero",SelectName);
			StatisticsManager.Instance.FinishCreate();
			StatisticsManager.Instance.FinishCreateRoleType();
		}
		
		void OnCloseClick(GameObject ob)
		{
			for(int i =0;i<4;i++)
			{
				Items[i].SetActive(true);
				// Items reappear after a 1.3 s delay: alpha fades from 0 to 1 through resetvalue
				// while they slide back to fixed positions, and the shadows return to z 0 at 1.4
				// s.
				LeanTween.value(Items[i], resetvalue, 0, 1, 0.2f).setDelay(1.3f);
				LeanTween.moveLocalZ(daoyings[i],0f,0.1f).setDelay(1.4f);
			}

			LeanTween.moveLocal(Items[0],new Vector3(-447,40,0),0.2f).setDelay(1.3f);
			LeanTween.moveLocal(Items[1],new Vector3(-125,-12,0),0.2f).setDelay(1.3f);
			LeanTween.moveLocal(Items[2],new Vector3(237,40,0),0.2f).setDelay(1.3f);
			LeanTween.moveLocal(Items[3],new Vector3(558,-12,0),0.2f).setDelay(1.3f);

			LeanTween.moveLocalY(detials.gameObject,-500f,0.5f);

			// Heroes leave to x -1100 in reverse order, index 2 at once, index 1 at 0.2 s and
			// index 0 at 0.4 s.
			LeanTween.moveLocalX(heros[2].gameObject,-1100f,0.4f).setEase(LeanTweenType.easeInCirc);
			LeanTween.moveLocalX(heros[1].gameObject,-1100f,0.3f).setDelay(0.2f).setEase(LeanTweenType.easeInCirc);
			LeanTween.moveLocalX(heros[0].gameObject,-1100f,0.2f).setDelay(0.4f).setEase(LeanTweenType.easeInCirc);
			// Disabled so the close button cannot fire again until showByIndex's last tween calls
			// onComplete.
			close.GetComponent<BoxCollider>().enabled=false;

			title.SetActive(true);
			close.SetActive(false);
			UITool.selectCharacter.Show();
		}

		void resetvalue(float va)
		{
			for(int i =0;i<4;i++)
			{
				Items[i].GetComponent<UITexture>().alpha = va;
			}
		}

		void SelectHero (Role role)
		{
			// The lambda reads UIDataManager.Instance.role when it runs, so if the reply arrives
			// after this method it writes into the role assigned below; the local guide step is
			// set to 3 without waiting.
			Cmds1.SetTutorialStep(3, step => {
				UIDataManager.Instance.role.RoleInfo.TutorialStep = step;
			});
			UIDataManager.Instance.localGuideStep = 3;
			UIDataManager.Instance.role = role;
			UITool.ShowLoading(false, true, string.Empty);
			StatisticsManager.Instance.PlayerLogin();
			StatisticsManager.Instance.create_time = UIDataManager.Instance.localTicks.ToString();
			NewGuildManager.Instance.firstAfterWar = true;
			SceneControl.Instance.GameStartEnter ();

		}

		List<UITexture> heros;

		void value(float val)
		{
			for(int i =0;i<4;i++)
			{
				Items[i].GetComponent<UITexture>().alpha = val;
			}
		}

		/// <summary>
		/// Called when the last hero tween in showByIndex ends, letting the close button be
		/// clicked.
		/// </summary>
		void onComplete()
		{
			close.GetComponent<BoxCollider>().enabled=true;
		}
		
		void OnItemClick(GameObject source)
		{
		}

		public override void Show(bool isShow) {
			base.Show(isShow);
			if(isShow)
			{
				HasSelect=false;
			}
			if (isShow) {
				StatisticsManager.Instance.EnterUserInterface();
				StatisticsManager.Instance.EnterRoleTypeInterface();
			}
		
		}

		public void showByIndex(List<FirstGetNewCardConfig> list)
		{
			for(int i =0;i<4;i++)
			{
				LeanTween.moveLocalZ(daoyings[i],10f,0.1f);
			}
			
			title.SetActive(false);
			LeanTween.moveLocalY(detials.gameObject,-277,1f);
			for(int i=0;i<3;i++)
			{
				heros[i].alpha=0;
			}
			// Only list[0] is used; an empty list throws here.
			FirstGetNewCardConfig fc = list[0];
			SelectName = fc.HeroName;
			// Quality values map pairwise to texture steps: for MinQuality 1 and MaxQuality 5,
			// (1+1)/2 = 1 and (5+1)/2 = 3, so textures C{CardId}1 to C{CardId}3 are shown.
			int maxQuality = (fc.MaxQuality+1)/2;
			int minQuality = (fc.MinQuality+1)/2;


			// A spread of 3 or less starts at -241 with spacing 482, giving slots -241, 241, 723;
			// wider spreads start at -339 with spacing 350, giving -339, 11, 361.
			float offset = fc.MaxQuality-fc.MinQuality<=3?-241:-339;
			float offset1 = fc.MaxQuality-fc.MinQuality<=3?482:350;
			
			// All three heroes first slide to slot one at 1 s, then heroes 1 and 2 to slot two at
			// 1.8 s, then hero 2 to slot three at 2.6 s, fanning them out.
			LeanTween.moveLocalX(heros[2].gameObject, offset, 0.4f).setDelay(1f).setEase(LeanTweenType.easeInCirc);
			LeanTween.moveLocalX(heros[1].gameObject, offset, 0.4f).setDelay(1f).setEase(LeanTweenType.easeInCirc);
			LeanTween.moveLocalX(heros[0].gameObject, offset, 0.4f).setDelay(1f).setEase(LeanTweenType.easeInCirc);
			
			LeanTween.moveLocalX(heros[1].gameObject, offset+offset1, 0.4f).setDelay(1.8f).setEase(LeanTweenType.easeInCirc);
			
			LeanTween.moveLocalX(heros[2].gameObject, offset+offset1, 0.4f).setDelay(1.8f).setEase(LeanTweenType.easeInCirc);
			
			LeanTween.moveLocalX(heros[2].gameObject, offset+offset1*2, 0.4f).setDelay(2.6f).setEase(LeanTweenType.easeInCirc).setOnComplete(onComplete);
			
			heroName.text = fc.HeroName;
			
			heroDetial.text = fc.Des;
			
			// The loop assumes at most three quality steps, one per hero texture; textures past
			// the step count stay at alpha 0.
			for(int i =0;i<maxQuality-minQuality+1;i++)
			{
				heros[i].alpha=1;
				string name = "C"+fc.CardId+(minQuality+i);
				Log.Cly(name);
				TextureManager.Instance.cardHD.SetTexture(name,heros[i],null);
			}

		}
	}
}
