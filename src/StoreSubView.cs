/*
 * Shows a popup for single and ten-card draws in either coin or diamond mode. StoreView activates
 * it and calls SetupCoinsConfig or SetupDiamongdConfig, which set Type and the price labels, and
 * the click handlers branch on Type. Free single draws depend on the flags of the StoreGetCardTime
 * found in a parent. After a free draw, the local draw record is updated so the countdown restarts
 * without a server reload. Each successful draw shows the reward popup, whose callback clears it
 * and runs the same draw again. Clicking the mask hides this popup.
 */
using UnityEngine;
using System;


public class StoreSubView : MonoBehaviour
{

    public UITexture HeroImageLelft;
    public UITexture HeroImageRight;
    public UIButton BtnDanChou;
    public UIButton BtnShiLianChou;
    
    public UILabel DesDanChou;
    public UILabel DesShiLianChou;
    public UISprite SpDanChou;
    public UISprite SpShiLianChou;

    public GameObject TipShiLianChou;
    public GameObject EN_TipShiLianChou;
    public GameObject Mask;
    /// <summary>
    /// Looked up in the parents at Awake, so this view has to sit under the object that carries
    /// StoreGetCardTime.
    /// </summary>
    private StoreGetCardTime StoreGetCardTime;

    private bool GetData;
    void Awake()
    {
        this.StoreGetCardTime = NGUITools.FindInParents<StoreGetCardTime>(gameObject);
        SetEvent();
        GetData = false;
    }

    void SetEvent()
    {
        EventDelegate.Add(BtnDanChou.onClick, OnClickDanChou);
        EventDelegate.Add(BtnShiLianChou.onClick, OnClickShiLianChou);
		UIEventListener.Get (Mask).onClick = delegate(GameObject a) {
			gameObject.SetActive(false);
		};
    }

    /// <summary>
    /// Runs a single draw. A free draw skips the currency check but not the bag check, while a paid
    /// draw returns early if currency is short.
    /// </summary>
    void OnClickDanChou()
    {
		GetData = false;
        if (UITool.chouZhuangBei != null) 
        {
            UITool.chouZhuangBei.Clear();
        }

        // Removes any guide marker attached to this view.
        NewGuildManager.Instance.removeGuild(gameObject);

        GetNewCardType sendType ;
        int cardBuyType = 0;
        bool freeChou = false;
        GetNewCardPriceConfig priceInfo;
        switch (Type)
        {
            case ChoukaType.Diamond:
                sendType = GetNewCardType.ProbDiamond;
                cardBuyType = 2;
                priceInfo = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond];
                // The free flag comes from the last timer tick or RefreshView call, not from a
                // fresh time check here.
                if (StoreGetCardTime.FamousFree)
                {
                    freeChou = true;
                }
                else if (UITool.CheckGoldLack(priceInfo.Price, Localization.Get("元宝不足来一发")))
                {
                    return;
                }
                break;
            case ChoukaType.Coins:
                sendType = GetNewCardType.Coin;
                cardBuyType = 6;
                priceInfo = DataReader.cardPricesConfig[GetNewCardType.Coin];
                if (StoreGetCardTime.CoinFree)
                {
                    freeChou = true;
                }
                else if (UITool.CheckCoinLack(priceInfo.Price, Localization.Get("额，金币不足？")))
                {
                    return;
                }
                break;
            default:
                sendType = GetNewCardType.Coin;
                break;
        }

        // A single draw needs one free bag slot, and the ten-card draw below needs ten.
        if (UITool.CheckBagFull(1))
        {
            return;
        }



        UITool.ShowLoading(true, true, string.Empty);

        Cmds1.GetNewCard(
            sendType, 
            delegate(RewardConfig param) 
            {
                StopAllCoroutines();
				GetData = true;
                   // For a free draw the record is updated locally with estimated server ticks,
                   // using the same offset formula as StoreGetCardTime, so the next timer tick
                   // restarts the countdown. A coin draw also adds one to today's free count.
                   if (freeChou)
                {
                	long ticks =DateTime.UtcNow.Ticks-UIDataManager.Instance.localTicks+UIDataManager.Instance.serverTicks;
                    switch (sendType)
                    {
                        case GetNewCardType.ProbDiamond:
                            UIDataManager.Instance.roleGetCardRecordConfig.LastGetProbDiamodCardTick = ticks;
                            break;
                        case GetNewCardType.Coin:
                            UIDataManager.Instance.roleGetCardRecordConfig.CurFreeDailyCoinCount = UIDataManager.Instance.roleGetCardRecordConfig.CurFreeDailyCoinCount + 1;
                            UIDataManager.Instance.roleGetCardRecordConfig.LastGetCoinCardTick = ticks;
                            break;
                    }
                }

                UITool.ShowLoading(false, true, string.Empty);
                UIDataManager.Instance.AddRewardData(param, false);
			// The luck value is stored before RefreshView so the store's bar shows the new value.
			UIDataManager.Instance.roleGetCardRecordConfig.CurLuckNum=param.CurLuckNum;

				if (StoreMediator.Instance != null)
				{
					StoreMediator.Instance.view.RefreshView();
				}
                
                GetNewCardPriceConfig priceInfo2 = DataReader.cardPricesConfig[sendType];
                // The labels are set again so the single-draw label switches between the free text
                // and the price after the record update.
                switch(Type)
				{
				case ChoukaType.Coins:
				SetupCoinsConfig();
                    break;
				case ChoukaType.Diamond:
				SetupDiamongdConfig();
                    break;
                }
                
                // The popup callback clears it and calls OnClickDanChou again, so a repeat re-runs
                // every check, including the free flag.
                UITool.chouZhuangBei.SetTheItem(param.Message, delegate(GameObject ob)
                {
                    if (UITool.chouZhuangBei != null)
                    {
                        UITool.chouZhuangBei.Clear();
                    }
                    OnClickDanChou();
                }, priceInfo2.Price, cardBuyType);
                
            },
            delegate(String error) {
                UITool.ShowLoading(false, true, string.Empty);
                // On error the message box shows the error text, and confirming it reloads the UI
                // level.
                MsgBox.Instance.Show(delegate(bool b) { 
					SceneControl.Instance.LoadUILevel(null);
				}, string.Empty, error, Localization.Get("确定"));
            }
        );
    }
    /// <summary>
    /// Runs a ten-card draw. It has no free case, needs ten bag slots, and otherwise follows the
    /// same path as the single draw.
    /// </summary>
    void OnClickShiLianChou()
    {
			GetData = false;
			if (UITool.chouZhuangBei != null) 
			{
				UITool.chouZhuangBei.Clear();
			}
			
			GetNewCardType sendType ;
			int cardBuyType = 0;
			GetNewCardPriceConfig priceInfo;
			switch (Type)
			{
			case ChoukaType.Diamond:
				sendType = GetNewCardType.ProbDiamond10;
				cardBuyType = 5;
				priceInfo = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond10];
				if (UITool.CheckGoldLack(priceInfo.Price, Localization.Get("元宝不足来一发")))
				{
					
					return;
				}
				break;
			case ChoukaType.Coins:
				sendType = GetNewCardType.Coin10;
				cardBuyType = 7;
				priceInfo = DataReader.cardPricesConfig[GetNewCardType.Coin10];
				if (UITool.CheckCoinLack(priceInfo.Price, Localization.Get("额，金币不足？")))
				{
					return;
				}
				break;
			default:
				sendType = GetNewCardType.ProbDiamond10;
				break;
			}
			
			if (UITool.CheckBagFull(10))
			{
				return;
			}
			
			UITool.ShowLoading(true, true, string.Empty);
		
		
			Cmds1.GetNewCard(
			sendType, 
			delegate(RewardConfig param) 
			{
				StopAllCoroutines();
				GetData = true;
				UITool.ShowLoading(false, true, string.Empty);
			UIDataManager.Instance.AddRewardData(param, false);
			GetNewCardPriceConfig priceInfo2 = DataReader.cardPricesConfig[sendType];
			UIDataManager.Instance.roleGetCardRecordConfig.CurLuckNum=param.CurLuckNum;
			StoreMediator.Instance.view.RefreshView();
			
			UITool.chouZhuangBei.SetTheItem(param.Message, delegate(GameObject ob)
			{
				if (UITool.chouZhuangBei != null)
				{
					UITool.chouZhuangBei.Clear();
				}
				// Repeating from the popup re-runs the currency and bag checks for another
				// ten-card draw.
				OnClickShiLianChou();
			}, priceInfo2.Price, cardBuyType);
		}, 

		delegate(String error) {
			UITool.ShowLoading(false, true, string.Empty);
			MsgBox.Instance.Show(delegate(bool b) { 
				SceneControl.Instance.LoadUILevel(null);
			}, string.Empty, error, Localization.Get("确定"));
		});
    }

    public enum ChoukaType
    {
        Coins,
        Diamond,
    }

    /// <summary>
    /// Set by the two Setup methods. The click handlers read it to choose the request type, the
    /// price and cardBuyType.
    /// </summary>
    public ChoukaType Type;
    
    public void SetupCoinsConfig()
    {
        SetHeroImage();

        ChoukaType type = ChoukaType.Coins;
        this.Type = type;

        int priceGet0 = DataReader.cardPricesConfig[GetNewCardType.Coin].Price;
        int priceGet1 = DataReader.cardPricesConfig[GetNewCardType.Coin10].Price;
        DesDanChou.text = priceGet0.ToString();
        // The free text replaces the price only on the single-draw label.
        if (StoreGetCardTime.CoinFree)
        {
            DesDanChou.text = Localization.Get("免费");
        }
        DesShiLianChou.text = priceGet1.ToString();
        SpDanChou.spriteName = "coin";
        SpShiLianChou.spriteName = "coin";
        TipShiLianChou.SetActive(false);
        EN_TipShiLianChou.SetActive(false);
    }

    public void SetupDiamongdConfig()
    {
        SetHeroImage();

        ChoukaType type = ChoukaType.Diamond;
        this.Type = type;

        int priceGet0 = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond].Price;
        int priceGet1 = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond10].Price;
        DesDanChou.text = priceGet0.ToString();
        if (StoreGetCardTime.FamousFree)
        {
            DesDanChou.text = Localization.Get("免费");
        }
        DesShiLianChou.text = priceGet1.ToString();
        SpDanChou.spriteName = "gold";
        SpShiLianChou.spriteName = "gold";
        // The English and Vietnam languages get the EN_ tip object in place of the default tip.
        if (Localization.language == "English" || Localization.language == "Vietnam")
        {
            TipShiLianChou.SetActive(false);
            EN_TipShiLianChou.SetActive(true);
        }
        else
        {
            TipShiLianChou.SetActive(true);
            EN_TipShiLianChou.SetActive(false);
        }
    }

    /// <summary>
    /// Picks one random name from each list, split on ASCII or full-width commas with empty entries
    /// dropped. It looks up each name's card config and sets the left and right textures by CardId.
    /// </summary>
    void SetHeroImage()
    {
        //英雄预览图；找到拉取的掉落英雄名称是什么，然后拉取配置表名称是什么，然后再拉取配置表的ID，根据ID来显示贴图。
        string[] heroListString = UIDataManager.Instance.ShowCardConfig.Point4Hero.Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);//这里拿到的是卡牌名称
        string[] godListString = UIDataManager.Instance.ShowCardConfig.Point5Hero.Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);

        System.Random heroeRandom = new System.Random();
        System.Random godRandom = new System.Random();
        // Next(0, n) returns an index from 0 to n - 1, so a list of 4 names gives 0 to 3. An empty
        // list makes Next return 0, and the indexing below then throws.
        int idx2 = godRandom.Next(0, godListString.Length);
        int idx1 = heroeRandom.Next(0, heroListString.Length);
        CardsConfig configLeft = UIDataManager.Instance.GetHeroBaseConfigByName(heroListString[idx1]) as CardsConfig;
        CardsConfig configRight = UIDataManager.Instance.GetHeroBaseConfigByName(godListString[idx2]) as CardsConfig;
        TextureManager.Instance.cardHero.SetTexture(configLeft.CardId, HeroImageLelft);
        TextureManager.Instance.cardHero.SetTexture(configRight.CardId, HeroImageRight);
        HeroImageLelft.MakePixelPerfect();
        HeroImageRight.MakePixelPerfect();
    }
	/// <summary>
	/// Re-shows the current guide marker when this view is enabled during recruit step 5.
	/// </summary>
	void OnEnable()
	{
		if(NewGuildManager.Instance.GuideAction==NewGuildConfig.GuideAction.ZHAOMU_Step5 && NewGuildManager.Instance.CurGuildGameObjct != null)
		{
			NewGuildManager.Instance.CurGuildGameObjct.SetActive(true);
		}
	}
	
}
