using UnityEngine;

/// <summary>
/// A card as a small grid icon: the hero's picture in a frame that shows its stars, and its level.
/// An empty grid (no HeroConfig) shows the bare frame. onVOChange hears every change of the card.
/// </summary>
public class CardGridItem : BaseItem
{
    public HeroConfig vo;
    /// <summary>The frame; a screen may give it a sprite of its own, as the god card draw does.</summary>
    public UISprite iconBg;
    public ItemDelegate onVOChange;
    private UITexture icon;
    private UILabel levelLabel;

    public CardGridItem(GameObject go, object itemVO = null)
        : base(go, itemVO)
    {
    }

    protected override void InitStatic()
    {
        base.InitStatic();
        icon = mTrans.Find("Icon").GetComponent<UITexture>();
        iconBg = mTrans.Find("IconBg").GetComponent<UISprite>();
        levelLabel = mTrans.Find("Level").GetComponent<UILabel>();
    }

    /// <summary>Sets what a click on the card does.</summary>
    public void SetClickFunc(ItemDelegate func)
    {
        onClick = func;
    }

    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as HeroConfig;
        base.UpdateItemVO(itemVO);
        if (onVOChange != null)
        {
            onVOChange(this);
        }
    }

    public override void Update()
    {
        if (vo != null)
        {
            TextureManager.Instance.cardHero.SetTexture(vo.CardId, icon);
            // Two quality steps make one star, rounding up, as on the large card.
            int starCount = (vo.LvData.Quality + 1) / 2;
            iconBg.spriteName = "kuang" + starCount;
            levelLabel.text = "Lv." + vo.Level;
        }
        else
        {
            icon.mainTexture = null;
            iconBg.spriteName = "kuang";
            levelLabel.text = string.Empty;
        }
    }
}
