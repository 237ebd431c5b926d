using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The refine part of the equipment refine screen: the chosen hero (cardConfig, set before it is
/// shown) and the equipment it wears, one slot per equipment type. Its buttons report their names
/// through onClickBtn.
/// </summary>
public class EquipRefineView : BasePanel
{
	public StringDelegate onClickBtn;
	public HeroConfig cardConfig;

	/// <summary>One slot per equipment type, Weapon to Ring.</summary>
	private const int SlotCount = 6;
	private CardGridItem cardGrid;
	private List<EquipGridItem> equipGrids;
	private GameObject closeBtn;
	private GameObject addBiBtn;
	private GameObject switchBtn;

	public EquipRefineView(GameObject go) : base(go)
	{
	}

	protected override void InitStatic()
	{
		closeBtn = mTrans.Find("Btn_Close").gameObject;
		addBiBtn = mTrans.Find("AddBiBtn").gameObject;
		switchBtn = mTrans.Find("SwitchingGeneralsBtn").gameObject;
		cardGrid = new CardGridItem(mTrans.Find("LeftFrame/Item_card").gameObject);
		equipGrids = new List<EquipGridItem>();
		for (int i = 1; i <= SlotCount; i++)
		{
			equipGrids.Add(new EquipGridItem(mTrans.Find("LeftFrame/Item_Equipment" + i).gameObject, null));
		}
	}

	protected override void AddEvent()
	{
		MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
		MouseClickEvent.Get(addBiBtn).onClick = OnBtnClicked;
		MouseClickEvent.Get(switchBtn).onClick = OnBtnClicked;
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
		if (isShow)
		{
			cardGrid.ResetItemVO(cardConfig);
			for (int i = 0; i < SlotCount; i++)
			{
				EquipmentType type = (EquipmentType)i;
				EquipmentBag equipment = null;
				if (cardConfig != null && cardConfig.UseEquipment != null && cardConfig.UseEquipment.ContainsKey(type))
				{
					equipment = cardConfig.UseEquipment[type];
				}
				// An empty slot is hidden.
				if (equipment != null)
				{
					equipGrids[i].ResetItemVO(equipment);
				}
				equipGrids[i].Show(equipment != null);
			}
		}
	}
}
