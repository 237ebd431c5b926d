/*
 * Shows one hero card's equipment page: six equipment slots, a star row, an animated Spine model
 * that plays a random action and quote when clicked, and buttons for one-click equipping and
 * recycling the card. SetVO is the entry point. It fills each CardEquipGrid, collects the grids
 * whose tipsType is 1 or 2 for the one-click button, loads the hero model only when model.name
 * differs, and splits the quotes. Clicking a slot hands the card and slot to equipBag. After an
 * equipment change, EquipmentChangeSBack updates item ownership and SetVO is called again with the
 * same card. SetVO must run before any click handler, since they read cardVO and heroTalks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CardEquipemtView : BaseView 
{
	public CardAttributelView partentView;
	public StringDelegate onClickBtn;

	public GameObject Btn_Attribute;
	public UISprite Btn_AttributeSp;

	public GameObject model;
	public SkeletonAnimation  modelAnim;
	/// <summary>
	/// Index (0 to 3) of the last action played on a model click; GetRandomValue never returns the
	/// same index twice in a row.
	/// </summary>
	private int CurrentAniIndex;

	private GameObject keyEquipBtn;
	private GameObject recoverBtn;		

	private List<UISprite> star;	

	private CardAttributelView.Tab currTab;

	public UILabel talkLab;
	public GameObject taleObj;
	
	private string[] heroTalks;

	public CardEquipBagView equipBag;
	private List<CardEquipGrid> equipGridList;
	private HeroConfig cardVO;
	private EquipmentConfig vo;
	private CardEquipGrid focusEquipGrid;
	private int quality;
	/// <summary>
	/// Rebuilt on every SetVO call; it holds only the shown, unlocked slots that the one-click
	/// button can fill.
	/// </summary>
	private List<CardEquipGrid> keyEquipGridList = new List<CardEquipGrid>();

	public CardEquipemtView(GameObject go) : base(go)
	{
	}

	protected override void InitStatic ()
	{
		Btn_Attribute = mTrans.Find("Btn/Btn_Attribute").gameObject;
		Btn_AttributeSp = Btn_Attribute.GetComponent<UISprite> ();
		keyEquipBtn = mTrans.Find ("Btn/Btn_KeyEquip").gameObject;
		recoverBtn = mTrans.Find ("Btn/Btn_Recover").gameObject;

		model = mTrans.Find ("Model").gameObject;
		MouseClickEvent.Get (mTrans.Find ("Model/ModelClick").gameObject).onClick = OnClickModel;
		modelAnim = model.GetComponent<SkeletonAnimation>();

		star = new List<UISprite>();
		for (int i=0; i<5; i++) {
			star.Add (mTrans.Find ("HeroInfo/Starts/Star"+i).GetComponent<UISprite> ());
		}

		taleObj = mTrans.Find("Talk").gameObject;
		taleObj.SetActive(false);
		talkLab = mTrans.Find ("Talk/Label").GetComponent<UILabel> ();

		equipGridList = new List<CardEquipGrid> ();
		// The slot index doubles as the EquipmentType value, so grid order must follow the enum
		// order. Grid objects are named Item0 to Item5, and OnClickEquipGrid parses the index back
		// from that name.
		for (int i=0; i<6; i++) {
			CardEquipGrid grid = new CardEquipGrid (mTrans.Find ("EquipGrid/Item" + i).gameObject, i);
			grid.type = (EquipmentType)i;
			MouseClickEvent.Get (grid.cachedGO).onClick = OnClickEquipGrid;
			equipGridList.Add (grid);
		}
		equipBag = new CardEquipBagView (mTrans.Find ("EquipBag").gameObject);
		equipBag.partent = this;
	}

	protected override void AddEvent ()
	{		
		MouseClickEvent.Get(Btn_Attribute).onClick = OnBtnClicked;
		MouseClickEvent.Get(keyEquipBtn).onClick = OnKeyEquipBtnClicked;	
		MouseClickEvent.Get(recoverBtn).onClick = OnrecoverBtnClicked;
	}
	private void OnKeyEquipBtnClicked(GameObject source)
	{
		// Each listed grid sends one id. tipsType 1 is an empty slot and takes canUseList[0], the
		// strongest candidate. tipsType 2 has a worn item, which CardEquipGrid.SetVO inserted at
		// index 0, so the strongest candidate sits at [1].
		if (keyEquipGridList.Count > 0) {
			EquipmentChangeS data = new EquipmentChangeS ();
			data.HeroId = cardVO._id;
			data.EquipmentIds = new List<string> ();
			for (int i=0, max=keyEquipGridList.Count; i<max; i++) {
				CardEquipGrid grid = keyEquipGridList [i];
				switch (grid.tipsType) {
				case 1:
					data.EquipmentIds.Add (grid.canUseList [0].Id);
					break;
				case 2:
					data.EquipmentIds.Add (grid.canUseList [1].Id);
					break;
				}
			}
			UITool.ShowLoading (true, true);
			// The reply is applied before SetVO rebuilds the grids, so the recomputed tips and
			// keyEquipGridList reflect the new equipment; then the bag refreshes.
			Cmds1.EquipmentChangeS (data, (EquipmentChangeSBack back) => {
				UITool.ShowLoading(false, true);				
				EquipmentChangeSBack (back);
				SetVO (cardVO);
				equipBag.UpdateInfo();
			});
		} else {
			UITool.ShowFloatMsg (Localization.Get ("无可一键穿戴的装备"));
		}		
	}
	private void OnrecoverBtnClicked(GameObject source)
	{
		// Recycling needs role level 10. The card is refused, with a message, if it is in the
		// lineup (OnZhen > 0), is the head card, or is locked. Otherwise a confirmation box calls
		// EnterRefrashBtn with the player's choice.
		if (UIDataManager.Instance.role.RoleInfo.Level >= 10) {
			
			if (cardVO.OnZhen>0) 
			{
				UITool.ShowFloatMsg(Localization.Get("援助武将和已上阵武将\n不可回收，请先更换！"));
				return;
			}

			if (UIDataManager.Instance.HeadCard._id == cardVO._id) {
				UITool.ShowFloatMsg(Localization.Get("头像卡牌不可回收，请先更换！"));
				return;
			}
		
			if (cardVO.Locked) {
				UITool.ShowFloatMsg(Localization.Get("卡牌已被收藏不可回收，\n请先更换或者取消收藏！"));
				return;
			}
			
			MsgBox.Instance.Show (EnterRefrashBtn, "", Localization.Get("卡牌一旦回收[ff0000]不可再用[-]\n回收规则：\n1、回收卡牌可提升图鉴总战力，图鉴总战力可提升封地等级\n2、卡牌战力来源于卡牌等级，技能等级，注灵等级\n3、相同的卡牌可多次回收，但只保留最高战力卡牌"), Localization.Get("确定"), Localization.Get("取消"));
		} else {
			UITool.ShowFloatMsg(Localization.Get("10级开放此功能"));
		}
	}
	private void EnterRefrashBtn(bool isClick)
	{
		if (isClick) {
			UITool.ShowLoading(true, true);
			// On success the rewards are added, the card's equipment returns to the role and the
			// card leaves the bag. The collection map is updated, and the atlas marked for
			// refresh, only if that map is already loaded (non-empty). The atlas then opens on the
			// card's country as Country - 1, and the cached fief config is cleared.
			Cmds1.HandleCallbackCards(cardVO._id,(data)=> {
				UIDataManager.Instance.AddRewardData(data);
				UITool.ShowLoading(false, true);

				UIDataManager.Instance.role.BackEquipment(cardVO);
				UIDataManager.Instance.Bag.Remove(cardVO);

				if (UIDataManager.Instance.cardCollectConfig.Count != 0) {
					AtlasMediator.Instance.needFresh = true;
					UIDataManager.Instance.cardCollectConfig[data.HeroCard.Name] = data.HeroCard;
				}

				CardsConfig _card = UIDataManager.Instance.GetHeroBaseConfigByName (data.HeroCard.Name);
				PureMVC.Patterns.Facade.Instance.SendNotification("OPEN_ATLAS_VIEW", _card.BaseData.Country-1);
				FengFieldData.Instance.myRoleFiefConfig=null;
			});
		}
	}

	private void EquipmentChangeSBack(EquipmentChangeSBack data)
	{
		// Items are matched by Id in AllEquipment, and ids not found there are skipped. Old items
		// lose their owner and new ones are linked to cardVO; then the card's slot map is replaced
		// from UseEquipment.
		if (data.OldEquipment != null && data.OldEquipment.Count > 0) {
			for(int i=0, max=data.OldEquipment.Count; i<max; i++)
			{
				EquipmentBag eBag=UIDataManager.Instance.role.AllEquipment.Find((a)=>{return a.Id==data.OldEquipment[i].Id;});
				if(eBag!=null)
				{
					eBag.UserCard=null;
				}
			}
		}

		if (data.NewEquipment != null && data.NewEquipment.Count > 0) {
			for(int i=0, max=data.NewEquipment.Count; i<max; i++)
			{
				EquipmentBag eBag=UIDataManager.Instance.role.AllEquipment.Find((a)=>{return a.Id==data.NewEquipment[i].Id;});
				if(eBag!=null)
				{
					eBag.UserCard=cardVO;
				}
			}
		}
		cardVO.UpdateEquipment (data.UseEquipment);
	}

	private void OnBtnClicked(GameObject source)
	{
		if(onClickBtn!=null)
		{
			onClickBtn(source.name);
		}
	}

	private void OnClickEquipGrid(GameObject source)
	{
		// Substring(4) drops the "Item" prefix, so "Item3" gives slot 3.
		int index = int.Parse (source.name.Substring (4));
		focusEquipGrid = equipGridList [index];
		// A locked slot only shows its tip, so the bag never opens for it.
		if (focusEquipGrid.isLock) { 
			UITool.ShowFloatMsg (focusEquipGrid.lockTips);
			return;
		}
		equipBag.SetVO (cardVO, focusEquipGrid);
		partentView.ShowLeftTab (CardAttributelView.LeftTab.Equipment);
		NewGuildManager.Instance.removeGuild (cachedGO, true);
	}	

	private void OnClickModel(GameObject source)
	{
		CurrentAniIndex = GetRandomValue (CurrentAniIndex);
		// The pose is reset before switching actions. One-shot actions queue a looping Idle after
		// them, while Walk loops on its own until the next click.
		modelAnim.skeleton.SetSlotsToSetupPose();
		switch (CurrentAniIndex) {
		case 0:	
			modelAnim.state.SetAnimation(0,"Attack",false);
			modelAnim.state.AddAnimation(0,"Idle",true,0);
			break;
		case 1:
			modelAnim.state.SetAnimation(0,"Skill",false);
			modelAnim.state.AddAnimation(0,"Idle",true,0);
			break;
		case 2:
			modelAnim.state.SetAnimation(0,"Walk",true);
			break;
		case 3:
			modelAnim.state.SetAnimation(0,"Win",false);
			modelAnim.state.AddAnimation(0,"Idle",true,0);
			break;
		}

		taleObj.SetActive (true);
		// The integer Range excludes its upper bound, so any quote can be chosen.
		int talkIndex = UnityEngine.Random.Range(0,heroTalks.Length);
		talkLab.text = heroTalks[talkIndex];

		// The quote hides 3 seconds after this click.
		LeanTween.delayedCall (3, (hideTalk) => {
			taleObj.SetActive (false);
		});
	}

	private int GetRandomValue(int currenIndex)
	{
		// Range(0,4) yields 0 to 3. A draw equal to the current index draws again: with current 2
		// and a draw of 2, the method recurses until it gets 0, 1 or 3.
		int index = UnityEngine.Random.Range(0,4);
		if (currenIndex == index) {
			return GetRandomValue (currenIndex);
		}
		return index;
	}

	private void HeroResLoaded(ResLoader data)
	{
		// The model name works as a cache key. A late load for a hero that is no longer shown is
		// dropped, because the loaded file's name is compared with the current cardVO.
		if (!data.loadError && model.name != "Hero_" + cardVO.CardId && System.IO.Path.GetFileNameWithoutExtension(data.path) == "Hero_" + cardVO.CardId) {
			GameObject prefab;
			// Bundle loads take the bundle's main asset, and other loads take the loaded object.
			// If HeroManager lacks a skeleton reference, the child "Model" supplies it.
			if (data.resType == ResLoader.RESTYPE.WWW)
			{
				prefab = (GameObject)data.www.assetBundle.mainAsset;
			}else{
				prefab=data.gameObj;
			}
			if(prefab.GetComponent<HeroManager>().MySkeletonAnimation==null)
			{
				prefab.GetComponent<HeroManager>().MySkeletonAnimation=prefab.transform.FindChild("Model").GetComponent<SkeletonAnimation>();
			}
			SkeletonDataAsset heroDataAsset=prefab.GetComponent<HeroManager>().MySkeletonAnimation.skeletonDataAsset;

			// The local model takes the prefab's skeleton data, then Clear and Reset rebuild it
			// from that data. The mixes and the Idle loop are set after Reset, on the rebuilt
			// state.
			modelAnim.skeletonDataAsset = heroDataAsset;
			modelAnim.skeletonDataAsset.Clear();
			
			modelAnim.Reset ();
			

			// These are crossfade durations in seconds between the named actions. Other pairs use
			// the data's default mix.
			modelAnim.state.Data.SetMix("Attack", "Idle", 0.5f);
			modelAnim.state.Data.SetMix("Walk", "Idle", 0.5f);
			modelAnim.state.Data.SetMix("Skill", "Idle", 0.35f);
			modelAnim.state.Data.SetMix("Attack", "Walk", 0.2f);
			modelAnim.state.SetAnimation(0,"Idle",true);

			// Naming the model after the card marks it as loaded, so a later SetVO for the same
			// card only reactivates it.
			model.name = "Hero_"+cardVO.CardId;
			model.SetActive (true);

			// Card "40125" is placed at x 121 and all others at 190; y is kept.
			float x = cardVO.CardId=="40125"?121:190;
			model.transform.localPosition=new Vector3(x,model.transform.localPosition.y,0);
		}
	}

	public void SetVO(HeroConfig vo, bool isAtlas = false)
	{
		cardVO = vo;		
		quality = cardVO.LvData.Quality;		
		keyEquipBtn.SetActive (!isAtlas);
		recoverBtn.SetActive (!isAtlas);

		// For card names accepted by Config.GetIsFirstCardName, quality 4 is raised to 5. This
		// changes only the star display below.
		if(Config.GetIsFirstCardName(vo.Name)&&quality==4)
		{
			quality=5;
		}

		keyEquipGridList.Clear ();
		bool isLock;
		CardEquipGrid currentGrid;
		for (int i=0; i<6; i++) {
			EquipmentType equmType = (EquipmentType)i;
			EquipmentBag content = null;
			currentGrid = equipGridList [i];
			if (vo.UseEquipment != null && vo.UseEquipment.ContainsKey (equmType)) {
				content = vo.UseEquipment [equmType];
			}
			// A slot is locked when its index is at least EquipmentCount and hidden when it is at
			// least MaxEquipmentCount. With 4 and 6, slots 4 and 5 are shown but locked.
			isLock = i >= cardVO.LvData.EquipmentCount;
			currentGrid.SetVO (isLock, content, vo, isAtlas);	
			currentGrid.Show(i<cardVO.LvData.MaxEquipmentCount);

			if (currentGrid.show && !currentGrid.isLock) {
				if (currentGrid.tipsType == 1 || currentGrid.tipsType == 2) {
					keyEquipGridList.Add (currentGrid);
				}
			}
		}

		if (model.name != "Hero_"+vo.CardId) {
			model.SetActive (false);
			ResManager.Instance.getHeorRes (vo.CardId, HeroResLoaded);
		} else {
			model.SetActive(true);
		}

		// Two quality steps make one star. For quality 6 and MaxQuality 8, qual is 3 and maxQual
		// is 4: stars 1 and 2 get "star1", star 3 gets "star0" (even quality), and star 4 gets "".
		// The loop starts at 1, so star[0] keeps its scene sprite.
		int qual = (quality + 1) / 2;
		int maxQual = (vo.MaxQuality + 1) / 2;
		for (int i = 1; i < 5; i++) {
			if (i < qual) {
				star[i].spriteName = "star1";
			} else if (i == qual && quality % 2 == 0) {	
				star[i].spriteName = "star0";
			} else if (i < maxQual) {
				star[i].spriteName = "stardesat";
			} else {
				star[i].spriteName = "";
			}
		}

		string talkStr= vo.BaseData.HeroQuotations;
		// Quotes are separated by backslashes; text with none yields a single quote.
		heroTalks= talkStr.Split(Char.Parse("\\"));
	}	

	/// <summary>
	/// One equipment slot: shows the worn item, an add sign or a lock, evolution stars, and a red
	/// dot when tipsType calls for it.
	/// </summary>
	public class CardEquipGrid : BaseView 
	{
		public List<EquipmentBag> canUseList;
		public EquipmentType type;
		public bool isLock;
		public string lockTips;
		public EquipmentBag vo;
		public HeroConfig hero;
		public int tipsType;

		private UILabel detailLabel = null;
		private UILabel lockLabel = null;
		private UISprite detailBg = null;
		private UISprite iconSprite = null;
		private UISprite addSprite = null;
		private UISprite typeSprite = null;
		private UISprite tipsSprite = null;
		private UISprite iconBg;
		private Collider collider;
		private List<UISprite> Starts;

		/// <summary>
		/// Values formatted into the lock label, picked by slot index; there are six entries, one
		/// per grid.
		/// </summary>
		private string[] unLockStar = new string[]{"3", "3", "3.5", "4", "3.5", "4"};
		private int index;

		public CardEquipGrid (GameObject go, int index) : base (go)
		{
			this.index = index;
			canUseList = new List<EquipmentBag> ();
			collider = mTrans.GetComponent<Collider> ();
			
			lockLabel.text = string.Format (Localization.Get ("{0}星开启"), unLockStar [index]);
			lockTips = string.Format (Localization.Get ("开启装备栏"), unLockStar [index]);
		}

		protected override void InitStatic ()
		{
			iconSprite = mTrans.Find ("Icon").GetComponent<UISprite> ();
			iconBg = mTrans.Find ("IconBg").GetComponent<UISprite> ();
			addSprite = mTrans.Find ("SpriteAdd").GetComponent<UISprite> ();
			typeSprite = mTrans.Find ("SpriteType").GetComponent<UISprite> ();
			tipsSprite = mTrans.Find ("TipSp").GetComponent<UISprite>();
			tipsSprite.alpha=0;
			detailLabel = mTrans.Find ("Detail").GetComponent<UILabel> ();
			detailBg = detailLabel.cachedTransform.Find ("LabelBg").GetComponent<UISprite> ();
			lockLabel = mTrans.Find ("Lock").GetComponent<UILabel> ();
			// The star row is optional; without it Starts stays null and all star code is skipped.
			Transform starTransform=mTrans.Find ("starSprite");
			if(starTransform!=null)
			{
				Starts=new List<UISprite>();
				for(int i=0;i<5;i++)
				{
					Starts.Add(starTransform.Find("Sprite"+(i+1)).GetComponent<UISprite>());
					Starts[i].spriteName="";
				}
			}
		}

		public void SetVO (bool isLock, EquipmentBag vo, HeroConfig hero, bool isAtlas = false)
		{
			// Atlas mode disables clicks and hides the icon the same way a lock does, but the lock
			// label shows only for a real lock.
			collider.enabled = !isAtlas;

			this.isLock = isLock;
			tipsType = 0;
			detailLabel.text = "";
			tipsSprite.alpha = 0;
			if (isLock || isAtlas) {
				iconSprite.alpha = 0;
				iconBg.alpha = 0;
				addSprite.alpha = 0;
				lockLabel.alpha = isLock ? 1 : 0;
				typeSprite.alpha = 1;				
				detailBg.alpha=0;
				if(vo!=null&&Starts!=null)
				{
					for(int i=0;i<5;i++)
					{
						Starts[i].alpha = 0;
						Starts[i].spriteName="";
					}
				}
				return;
			}

			this.vo = vo;
			this.hero = hero;
			canUseList.Clear ();
			// Candidates for this slot's type, sorted by force from high to low.
			canUseList.AddRange (UIDataManager.Instance.GetCanWearEquipList (hero, type)); //该武器有无替换的装备
			bool isReplace = canUseList.Count > 0;
			if (isReplace)
				canUseList.Sort (DataSort.SortEquipByForce); //排序高到低
			// Only for heroes in the lineup, checked in this order: 3 if the item can evolve, 4 if
			// evolution material can be obtained (with a label), 2 if the best candidate has more
			// force. An empty slot gets 1 when candidates exist.
			if (vo != null) {
				if (hero.OnZhen>0) {
					if (UIDataManager.Instance.EquipCanEvoLe (vo)) {
						tipsType = 3;
					} else if (UIDataManager.Instance.EquipCanGetEvoLeMaterial(vo)) {
						tipsType = 4;
						detailLabel.text=Localization.Get("待进化");
					} else if (isReplace && vo.GetEquipmentConfig ().Force < canUseList [0].GetEquipmentConfig ().Force) {
						tipsType = 2;
					}
				}
				// The worn item goes first, shifting the candidates by one.
				canUseList.Insert (0, vo);
				EquipmentConfig config = vo.GetEquipmentConfig ();
				UITool.SetEquipIcon (iconSprite, iconBg, config);
				addSprite.alpha = 0;
				typeSprite.alpha = 0;
				lockLabel.alpha = 0;
				if(vo!=null&&Starts!=null)
				{
					int level=vo.EvolutionLevel;
					for(int i=0;i<5;i++)
					{
						// Shows EvolutionLimit stars, at most 5, with the first EvolutionLevel
						// filled. For limit 4 and level 2 this gives two "star1", two "stardesat"
						// and one hidden star.
						if(i<config.EvolutionLimit&&iconSprite.alpha!=0)
						{
							Starts[i].alpha=1;
							Starts[i].spriteName=(i>=level)?"stardesat":"star1";
						}
						else
						{
							Starts[i].alpha=0;
						}

					}
				}
			} else {
				tipsType = isReplace ? 1 : 0;
				iconSprite.alpha = 0;
				iconBg.alpha = 0;
				addSprite.alpha = 1;
				typeSprite.alpha = 1;
				lockLabel.alpha = 0;
				if(Starts!=null)
				{
					for(int i=0;i<5;i++)
					{
						Starts[i].spriteName="";
						Starts[i].alpha = 0;
					}
				}
			}

			// The detail background shows only when a label text was set.
			detailBg.alpha=(string.IsNullOrEmpty(detailLabel.text))?0:1;

			if(hero.OnZhen>0)
			{
				// The dot shows only for heroes in the lineup with tipsType 1 to 3. Type 4 is
				// still recorded in tipsType.
				tipsSprite.alpha = tipsType > 0 && tipsType!=4? 1 : 0;//暂时屏蔽待进化红点
			}
		}
	}
}
