using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment that a card can wear in one slot, beside the card's equipment view: the item worn
/// now first, then the others strongest first (the slot's canUseList). Picking one that is not
/// worn puts it on the card.
/// </summary>
public class CardEquipBagView : BaseView
{
    /// <summary>The card's equipment view, shown again after a change.</summary>
    public CardEquipemtView partent;
    private ClipView clipView;
    private HeroConfig hero;
    private CardEquipemtView.CardEquipGrid grid;

    public CardEquipBagView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5f, 5f);
        clipView.MaxPerLine = 1;
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        return new EquipGridItem(itemGO, itemVO);
    }

    protected override void AddEvent()
    {
        clipView.onClickItem = OnClickItem;
    }

    /// <summary>Shows what the card can wear in the slot of the grid.</summary>
    public void SetVO(HeroConfig hero, CardEquipemtView.CardEquipGrid grid)
    {
        this.hero = hero;
        this.grid = grid;
        UpdateInfo();
        Show(true);
    }

    /// <summary>Shows the slot's list again, after the card's equipment changed, with the owned counts
    /// its rows read from the slot's equipment.</summary>
    public void UpdateInfo()
    {
        if (grid == null)
        {
            return;
        }
        DataReader.GetAllEquipByType(grid.type);
        clipView.ResetAllItem(grid.canUseList);
    }

    private void OnClickItem(BaseItem source)
    {
        EquipmentBag equipment = source.itemVO as EquipmentBag;
        if (equipment == null || equipment == grid.vo)
        {
            return;
        }
        EquipmentChangeS data = new EquipmentChangeS();
        data.HeroId = hero._id;
        data.EquipmentIds = new List<string> { equipment.Id };
        UITool.ShowLoading(true, true);
        Cmds1.EquipmentChangeS(data, back =>
        {
            UITool.ShowLoading(false, true);
            // The items taken off lose their owner and the new one gains the card, as the one-tap
            // equip does.
            if (back.OldEquipment != null)
            {
                foreach (EquipmentBag old in back.OldEquipment)
                {
                    EquipmentBag bag = UIDataManager.Instance.role.AllEquipment.Find(a => a.Id == old.Id);
                    if (bag != null)
                    {
                        bag.UserCard = null;
                    }
                }
            }
            if (back.NewEquipment != null)
            {
                foreach (EquipmentBag worn in back.NewEquipment)
                {
                    EquipmentBag bag = UIDataManager.Instance.role.AllEquipment.Find(a => a.Id == worn.Id);
                    if (bag != null)
                    {
                        bag.UserCard = hero;
                    }
                }
            }
            hero.UpdateEquipment(back.UseEquipment);
            partent.SetVO(hero);
            UpdateInfo();
        });
    }
}
