/*
 * Lists the heroes that can be refined and reports the one the player picks. Each time the panel
 * is shown, it copies UIDataManager.Instance.Bag. It drops heroes whose LvData.Leadership is above
 * 900 and heroes that wear nothing in any of the six slot types. The rest are sorted by fight
 * value, loaded into the single-column clip view and scrolled to the top. Clicking an entry sends
 * a SELECT_EquipRefine notification carrying its HeroConfig.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

public class NewEquipSelectView : BasePanel
{
	public StringDelegate onClickBtn;

	public ClipView clipView;

	private UIScrollBar myscrollBar;

	private GameObject Panel;

	private List<HeroConfig> data;

	public NewEquipSelectView(GameObject go)
		: base(go)
	{
		data = new List<HeroConfig>();
	}

	protected override void InitStatic()
	{
		clipView = new ClipView(mTrans.Find("ClipView").gameObject);
		clipView.createItem = CreateItem;
		clipView.Padding = new Vector2(9f, 12f);
		clipView.MaxPerLine = 1;
		myscrollBar = mTrans.Find("ClipView/ScrollBar").GetComponent<UIScrollBar>();
		Panel = mTrans.Find("ClipView/Panel").gameObject;
	}

	private BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		CardGridItem cardGridItem = new CardGridItem(itemGO, itemVO);
		cardGridItem.toggleValue = false;
		return cardGridItem;
	}

	protected override void AddEvent()
	{
		clipView.onClickItem = OnClickBagItem;
	}

	private void OnBtnClicked(GameObject source)
	{
		if (onClickBtn != null)
		{
			onClickBtn(source.name);
		}
	}

	private void OnClickBagItem(BaseItem source)
	{
		// Entries with no data are ignored.
		if (source.itemVO == null)
		{
			return;
		}
		HeroConfig itemVO = source.itemVO as HeroConfig;
		Facade.Instance.SendNotification("SELECT_EquipRefine", itemVO);
	}

	public override void Show(bool isShow)
	{
		base.Show(isShow);
		if (isShow)
		{
			data.Clear();
			data.AddRange(UIDataManager.Instance.Bag);
			// When a hero is removed in place, i steps back by one so the hero that moves into its
			// position is still checked.
			for (int i = 0; i < data.Count; i++)
			{
				HeroConfig heroConfig = data[i];
				if (heroConfig.LvData.Leadership > 900)
				{
					data.RemoveAt(i);
					i--;
				}
				else
				{
					bool wearsEquipment = false;
					for (int j = 0; j < 6; j++)
					{
						if ((heroConfig.UseEquipment != null) && heroConfig.UseEquipment.ContainsKey((EquipmentType)j))
						{
							wearsEquipment = true;
							break;
						}
					}
					if (!wearsEquipment)
					{
						data.RemoveAt(i);
						i--;
					}
				}
			}
			DataSort.SortHeroCard(data, HeroCardSortType.Fight);
			clipView.ResetAllItem(data);
			moveToTop();
		}
	}

	private void moveToTop()
	{
		clipView.ScrollValue = 0f;
	}
}
