using UnityEngine;

/// <summary>
/// The result of a card draw over the store: what was drawn, the price of drawing again and its
/// currency. "Again" calls back with the button; "close" clears it.
/// </summary>
public class ChouZhuangBei : BaseView
{
    /// <summary>The buy types of draws paid in coins (once, ten times); the others are paid in diamonds.</summary>
    private const int CoinBuyType = 6;
    private const int Coin10BuyType = 7;
    private RewardSlotView rewardView;
    private UILabel priceLabel;
    private UISprite priceIcon;
    private GameObject againBtn;
    private GameObject closeBtn;
    private GameObjectDelegate onAgain;

    public ChouZhuangBei(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        rewardView = new RewardSlotView(mTrans.Find("Rewards").gameObject);
        priceLabel = mTrans.Find("Btn_Again/Price").GetComponent<UILabel>();
        priceIcon = mTrans.Find("Btn_Again/Icon").GetComponent<UISprite>();
        againBtn = mTrans.Find("Btn_Again").gameObject;
        closeBtn = mTrans.Find("Btn_Close").gameObject;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(againBtn, 1f).onClick = OnClickAgain;
        MouseClickEvent.Get(closeBtn).onClick = OnClickClose;
    }

    /// <summary>
    /// Shows a draw: message is the reward text of the draw (RewardConfig.Message), onAgain what
    /// "again" does, price and buyType the cost of drawing again.
    /// </summary>
    public void SetTheItem(string message, GameObjectDelegate onAgain, int price, int buyType)
    {
        this.onAgain = onAgain;
        rewardView.SetVO(message);
        priceLabel.text = price.ToString();
        priceIcon.spriteName = buyType == CoinBuyType || buyType == Coin10BuyType ? "Coin" : "Gold";
        Show(true);
    }

    /// <summary>Hides the result and forgets its "again".</summary>
    public void Clear()
    {
        onAgain = null;
        Show(false);
    }

    private void OnClickAgain(GameObject source)
    {
        if (onAgain != null)
        {
            onAgain(source);
        }
    }

    private void OnClickClose(GameObject source)
    {
        Clear();
    }
}
