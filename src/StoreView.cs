/*
 * Shows the store panel with coin and diamond draw entries, a luck bar and an optional
 * featured-draw panel. InitStatic looks up the children, builds the StoreSubView and
 * GoldJiangView, and records the entry items' prefab positions. The entry buttons open the sub
 * view in the matching mode, and the close button forwards its name to onClickBtn, which
 * StoreMediator handles. RefreshView redraws the luck bar and both entry prices, asking
 * StoreGetCardTime to recompute first so the free flags are current.
 */
using UnityEngine;

public class StoreView : BasePanel
{
    public StringDelegate onClickBtn;
    public StoreSubView StoreSubView;
    public GoldJiangView goldJiangView; //金匠页
    GameObject BtnClose;
    GameObject BtnCoins;
    GameObject BtnDiamond;
    UILabel DesCostCoins;
    UILabel DesCostDiamond;
    UILabel DesBarPoint;
    public UISlider SlBar;
    private StoreGetCardTime StoreGetCardTime;

    GameObject CoinsGameobject;
    GameObject GoldGameobject;
    /// <summary>
    /// These positions are captured in InitStatic before ShowShenjiang can move the items.
    /// </summary>
    Vector3 CoinsPosition;
    Vector3 GoldPosition;
    
    public StoreView(GameObject go)
        : base(go)
	{
    }

    protected override void InitStatic()
    {
        this.StoreGetCardTime = mTrans.GetComponent<StoreGetCardTime>();
        BtnClose = mTrans.Find("Btn_Close").gameObject;
        BtnCoins = mTrans.Find("CoinsItem/BtnCoins").gameObject;
        BtnDiamond = mTrans.Find("DiamondsItem/BtnDiamond").gameObject;
		SlBar = mTrans.Find("Bar").GetComponent<UISlider>();
		DesBarPoint = mTrans.Find("Bar/Point").GetComponent<UILabel>();

        GameObject SubView = mTrans.Find("SubView").gameObject;
        this.StoreSubView = SubView.GetComponent<StoreSubView>();
        DesCostCoins = mTrans.Find("CoinsItem/Cost").GetComponent<UILabel>();
        DesCostDiamond = mTrans.Find("DiamondsItem/Cost").GetComponent<UILabel>();
        // The sub view starts hidden. The entry clicks activate it before calling its setup
        // method.
        this.StoreSubView.gameObject.SetActive(false);
		
		goldJiangView=new GoldJiangView(mTrans.Find("GoldJiang").gameObject);
		
		CoinsGameobject=mTrans.Find("CoinsItem").gameObject;
		GoldGameobject=mTrans.Find("DiamondsItem").gameObject;
		CoinsPosition=CoinsGameobject.transform.localPosition;
		GoldPosition=GoldGameobject.transform.localPosition;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(BtnClose, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(BtnCoins, 1f).onClick = OnClickCoins;
        MouseClickEvent.Get(BtnDiamond, 1f).onClick = OnClickDiamond;
    }

    public void RefreshView()
    {
		RefreshBar ();
        int priceGet0 = DataReader.cardPricesConfig[GetNewCardType.Coin].Price;
        int priceGet1 = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond].Price;

        DesCostCoins.text = priceGet0.ToString();
        DesCostDiamond.text = priceGet1.ToString();
        // Recomputes the timers so the free flags read below are current, rather than left from
        // the last one-second tick.
        StoreGetCardTime.AutoFlashTime();
        if (StoreGetCardTime.FamousFree)
        {
            DesCostDiamond.text = Localization.Get("免费");
        }
        if (StoreGetCardTime.CoinFree)
        {
            DesCostCoins.text = Localization.Get("免费");
        }
    }
    private void RefreshBar()
    {
        int baodi = UIDataManager.Instance.roleGetCardRecordConfig.CurLuckNum;
		// CurLuckNum is treated as a percentage, so 35 gives a slider value of 0.35 and the label
		// 35%.
		float result = baodi / 100f;
        SlBar.value = result;
		DesBarPoint.text=string.Format("{0}%", baodi);
    }

    private void OnClickCoins(GameObject go)
    {
		StoreSubView.gameObject.SetActive(true);
		StoreSubView.SetupCoinsConfig();
    }

    private void OnClickDiamond(GameObject go)
    {
        // Removes any guide marker attached to the store panel before opening the diamond sub
        // view.
        NewGuildManager.Instance.removeGuild(cachedGO);
				StoreSubView.gameObject.SetActive(true);
				StoreSubView.SetupDiamongdConfig();
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }

    public void ShowShenjiang(bool value)
    {
        if (value)
        {
			// While the featured panel is shown, the two entry items move to fixed positions.
			CoinsGameobject.transform.localPosition = new Vector3(-419f, 16f, 0f);
			GoldGameobject.transform.localPosition = new Vector3(14f, 16f, 0f);
			goldJiangView.Show(true);
        }
        else
        {
            // The two entry items go back to where the prefab placed them.
            CoinsGameobject.transform.localPosition = CoinsPosition;
            GoldGameobject.transform.localPosition = GoldPosition;
            goldJiangView.Show(false);
        }
    }
}
