using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card bag picker: the cards to choose from; a click picks a card (up to the most that can be
/// picked) or puts it back. Its buttons report their names through onClickBtn.
/// </summary>
public class BagSelectView : BasePanel
{
    public StringDelegate onClickBtn;
    /// <summary>The cards picked, in the order they were picked.</summary>
    public List<HeroConfig> picked = new List<HeroConfig>();
    private int maxCount;
    private ClipView clipView;

    public BagSelectView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = (itemGO, itemVO) => new CardGridItem(itemGO, itemVO);
        clipView.Padding = new Vector2(110f, 110f);
        clipView.MaxPerLine = 5;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(mTrans.Find("Btn_Confirm").gameObject).onClick = OnBtnClicked;
        MouseClickEvent.Get(mTrans.Find("Btn_Close").gameObject).onClick = OnBtnClicked;
        clipView.onClickItem = OnClickItem;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    private void OnClickItem(BaseItem item)
    {
        HeroConfig hero = item.itemVO as HeroConfig;
        if (picked.Contains(hero))
        {
            picked.Remove(hero);
        }
        else if (picked.Count < maxCount)
        {
            picked.Add(hero);
        }
        item.toggleValue = picked.Contains(hero);
    }

    /// <summary>Lists the cards with those picked already, of which at most maxCount.</summary>
    public void SetData(List<HeroConfig> cards, List<HeroConfig> picked, int maxCount)
    {
        this.picked = picked;
        this.maxCount = maxCount;
        clipView.ResetAllItem(cards);
        foreach (BaseItem item in clipView.items)
        {
            item.toggleValue = picked.Contains(item.itemVO as HeroConfig);
        }
    }
}
