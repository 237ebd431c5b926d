/*
 * Show rebuilds the list each time the panel opens, so heroes that have gained or lost equipment
 * since the last opening appear or drop out. The clipView draws one row per line through
 * CreateItem and reports clicks to OnClickItem.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// The hero choice of the equipment refine screen: the heroes of the bag that wear equipment,
/// strongest first. Picking one sends SELECT_EquipRefineMain with its HeroConfig.
/// </summary>
public class EquipSelectView : BasePanel
{
	public StringDelegate onClickBtn;

	private GameObject closeBtn;
	private ClipView clipView;
	private List<HeroConfig> data = new List<HeroConfig>();

	public EquipSelectView(GameObject go) : base(go)
	{
	}

	protected override void InitStatic()
	{
		closeBtn = mTrans.Find("Select_Close").gameObject;
		clipView = new ClipView(mTrans.Find("ClipView").gameObject);
		clipView.createItem = CreateItem;
		clipView.Padding = new Vector2(9f, 12f);
		clipView.MaxPerLine = 1;
	}

	private BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		CardGridItem item = new CardGridItem(itemGO, itemVO);
		item.toggleValue = false;
		return item;
	}

	protected override void AddEvent()
	{
		MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
		clipView.onClickItem = OnClickItem;
	}

	private void OnBtnClicked(GameObject source)
	{
		if (onClickBtn != null)
		{
			onClickBtn(source.name);
		}
	}

	private void OnClickItem(BaseItem source)
	{
		// A row whose data is not a HeroConfig sends nothing.
		HeroConfig hero = source.itemVO as HeroConfig;
		if (hero == null)
		{
			return;
		}
		Facade.Instance.SendNotification(PureMVCConst.SELECT_EquipRefineMain, hero);
	}

	public override void Show(bool isShow)
	{
		base.Show(isShow);
		if (isShow)
		{
			// The same list is cleared and refilled on each opening.
			data.Clear();
			foreach (HeroConfig hero in UIDataManager.Instance.Bag)
			{
				// Heroes with no UseEquipment dictionary, or an empty one, are left out.
				if (hero.UseEquipment != null && hero.UseEquipment.Count > 0)
				{
					data.Add(hero);
				}
			}
			// This also sets each hero's sortType to Fight.
			DataSort.SortHeroCard(data, HeroCardSortType.Fight);
			clipView.ResetAllItem(data);
			// Each opening starts back at the top of the list.
			clipView.ScrollValue = 0f;
		}
	}
}
