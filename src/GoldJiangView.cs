/*
 * Runs a featured-draw panel that shows up to five heroes and a single paid draw, priced from the
 * GodCard entry of the card price table. On the first show with no cached list, it requests the
 * featured card list. It turns each card name into a hero config raised to its top quality, fills
 * the grid cells, puts the first entry in the large card and registers a tip for each cell. The
 * rule text is loaded once, from the cached rule list or by a request. Clicks are routed by
 * GameObject name, and a successful draw opens the reward display, whose callback runs the draw
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class GoldJiangView:BaseView
{

    #region 规则
	public GameObject Rule;
	public GameObject RuleCloseBtn;
	public GameObject RuleBtn;
	public UILabel Rulelab;
	#endregion

	private List<CardGridItem> Cardgrids;

	private CardItemView card;

	public UILabel Costlab;
	private GameObject BtnDiamond;
	protected override void InitStatic()
	{
		card =new CardItemView(mTrans.Find("Card").gameObject, null);
		card.isGold = true;
		Rule = mTrans.Find("Rule").gameObject;
		RuleCloseBtn = mTrans.Find("Rule/Btn_Close").gameObject;
		RuleBtn = mTrans.Find("RuleBtn").gameObject;


		Cardgrids=new List<CardGridItem>();
		// Five grid cells are looked up, named CardGrid0 to CardGrid4. Show indexes this list by
		// each card's position in the server list, so it relies on that list holding no more than
		// five entries.
		for (int i = 0; i < 5; i++)
		{
			Cardgrids.Add(new CardGridItem(mTrans.Find("Cards/CardGrid"+i).gameObject));
		}
		Costlab= mTrans.Find("Cost").GetComponent<UILabel>();
		BtnDiamond=mTrans.Find("BtnDiamond").gameObject;

		Rulelab =mTrans.Find("Rule/Panel/Label").GetComponent<UILabel>();
		// The label is cleared so Show can treat an empty label as "rule text not loaded yet" and
		// fill it only then.
		Rulelab.text = string.Empty;
	}
	
	protected override void AddEvent()
	{
		MouseClickEvent.Get (BtnDiamond).onClick=Clickhander;
		MouseClickEvent.Get(RuleCloseBtn).onClick=Clickhander;
		MouseClickEvent.Get (RuleBtn).onClick=Clickhander;
	}
	/// <summary>
	/// Dispatches on the clicked object's name, so renaming Btn_Close, RuleBtn or BtnDiamond in the
	/// prefab leaves that button without an action.
	/// </summary>
	void Clickhander(GameObject value)
	{
		Log.Cly (value.name);
		switch (value.name) {
		case "Btn_Close":
			Rule.SetActive(false);break;
		case "RuleBtn":Rule.SetActive(true);break;
		case "BtnDiamond":Chouka();break;
		default:
			break;
		}
	}
	bool GetData;
	private List<GodCardList> data = null;
	public GoldJiangView(GameObject go) : base(go)
	{

	}
	public override void Show (bool isShow)
	{
		base.Show (isShow);
		if (isShow) 
		{
			GetData = false;
			// The featured list is requested only while data is still null, so once a response has
			// been stored, later shows reuse the same grid contents.
			if (data == null)
			{
					UITool.ShowLoading (true, true, string.Empty);
				Cmds1.HandleGetGodCardList (
					delegate(List<GodCardList> _data) {
						UITool.ShowLoading (false, true, string.Empty);
						Log.Cly (_data.Count+"  ...data");
						data = _data;

						for (int i = 0; i <data.Count; i++) {
							// Each server entry carries only a card name. It is looked up in the
							// name-keyed config dictionary and converted to a hero config, and the
							// clone is the one whose quality is raised to MaxQuality for display.
							CardsConfig cardConfig=DataReader.heroBaseConfigNameDic [data [i].CardName];
							HeroConfig hero = cardConfig.CardsToSimple().GetHeroConfigFromSimple();
							HeroConfig heroVO = hero.Clone() as HeroConfig;
							heroVO.LvData.Quality = heroVO.MaxQuality;
							Cardgrids[i].ResetItemVO(heroVO);
							// The first entry also fills the large card and gets a different frame
							// sprite from the other cells.
							if(i==0){
								card.ResetItemVO(heroVO);
								Cardgrids [i].iconBg.spriteName="kuang6";
							}else{
								Cardgrids [i].iconBg.spriteName="kuang-5";
							}
							// For cells 0 to 2 the tip offset is x = 1. From cell 3 the x offset
							// moves left by 100 per cell, e.g. cell 3 gives -100 and cell 4 gives
							// -200, with y fixed at 370.
							if(i>2)TipsManger.Instance.RegisterTips (Cardgrids [i].cachedGO, heroVO, new Vector3(-100*(i-2) ,370, 0));
							else TipsManger.Instance.RegisterTips (Cardgrids [i].cachedGO, heroVO, new Vector3(1 ,370, 0));
						}
					},
					null
				);

				// The price label is set only on this first-load path, and only if the price table
				// has already been loaded.
				if(DataReader.cardPricesConfig!=null){
					GetNewCardPriceConfig priceInfo=DataReader.cardPricesConfig[GetNewCardType.GodCard];
					Costlab.text = priceInfo.Price.ToString();
				}
			}
			
			// The rule entry with _id "1" is shown. A fetched list is stored in
			// DataReader.RoleList, so later shows skip the request.
			if(Rulelab.text==string.Empty){
				if(DataReader.RoleList!=null)
				{
						RuleConfig oneRuleConfig = DataReader.RoleList.Find(a=>a._id == "1");
						ShowRole(oneRuleConfig);
				}else
				{
						Cmds1.HandleGetRuleList (delegate(List<RuleConfig> _data) {
							DataReader.RoleList=_data;
							
							RuleConfig oneRuleConfig = _data.Find(a=>a._id == "1");
								ShowRole(oneRuleConfig);
						},null);
				}
			}
		}
	}
	/// <summary>
	/// Builds the label text as a title line indented by leading spaces, then the rule body, with
	/// each part ending in a newline.
	/// </summary>
	private void ShowRole(RuleConfig ruleConfig)
	{
		StringBuilder XmlText = new StringBuilder ();
		XmlText.Append ("                          ");
		XmlText.Append (ruleConfig.RuleName);
		XmlText.Append ("\n");
		XmlText.Append (ruleConfig.RuleContent);
		XmlText.Append ("\n");

		Rulelab.text = XmlText.ToString ();
	}
	/// <summary>
	/// Runs one GodCard draw. It clears the previous reward display, then checks the price table,
	/// the gold balance and one free bag slot, and returns early on any failure before showing the
	/// loading overlay and sending the request.
	/// </summary>
	void Chouka()
	{
        GetData = false;
        if (UITool.chouZhuangBei != null) 
        {
            UITool.chouZhuangBei.Clear();
        }

        // Price, gold and bag checks run before the request so nothing is sent when the draw
        // cannot succeed.
        if (DataReader.cardPricesConfig == null)
        {
            return;
        }
        GetNewCardPriceConfig priceInfo = DataReader.cardPricesConfig[GetNewCardType.GodCard];
        if (UITool.CheckGoldLack(priceInfo.Price, Localization.Get("元宝不足来一发")))
        {
			
            return;
        }

        if (UITool.CheckBagFull(1))
        {
            return;
        }


        UITool.ShowLoading(true, true, string.Empty);

        GetNewCardType sendType = GetNewCardType.GodCard;
        Cmds1.HandleGetGodCardReward(
            sendType, 
            delegate(RewardConfig param) 
            {
                // On success the overlay is hidden, the reward is added to UI data, and the store
                // view's prices and luck bar are refreshed before the reward popup opens.
                GameStart.Instance.StopAllCoroutines();
                GetData = true;
                UITool.ShowLoading(false, true, string.Empty);
                UIDataManager.Instance.AddRewardData(param, false);

                if (StoreMediator.Instance != null)
                {
                    StoreMediator.Instance.view.RefreshView();
                }
                
                UITool.chouZhuangBei.SetTheItem(param.Message, delegate(GameObject ob)
                {
                    if (UITool.chouZhuangBei != null)
                    {
                        UITool.chouZhuangBei.Clear();
                    }
                    // The popup callback clears it and calls Chouka again, so each repeat goes
                    // through the same checks.
                    this.Chouka();
                }, priceInfo.Price, 8);
            },
            delegate(String error) {
                UITool.ShowLoading(false, true, string.Empty);
                MsgBox.Instance.Show(delegate(bool b) { 
					// On error the message box shows the error text, and confirming it reloads the
					// UI level.
					SceneControl.Instance.LoadUILevel(null);
				}, string.Empty, error, Localization.Get("确定"));
            }
        );
	}

}
