/*
 * Drives the equipment refining panel for one hero, cardConfig. UpdateConfig fills six slot grids
 * from the hero's worn equipment and selects the first slot. ShowSelecEquip then shows that item's
 * current and next star rows, its progress within the current star, and its bonus labels. Picking
 * items in the material bag toggles them into the selection lists, and SlectUpdate adds their
 * refining value to the progress text. The refine button checks preconditions and may ask for
 * confirmation; SureHander sends the request, and its callback swaps the returned item into the
 * role's equipment, removes consumed materials, redraws the panel and animates the fight-value
 * gain.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using System;
using System.Reflection;

public class NewEquipRefineView : BasePanel
{
	public StringDelegate onClickBtn;

	public HeroConfig cardConfig;

	public GameObject LeftFrame;

	public GameObject RefineBtn;

	private List<EquipGridItem> EquipGridItemList;

	private CardGridItem cardGridItem;

	/// <summary>
	/// Grid on the right that shows the equipment chosen for refining; ShowSelecEquip fills it and
	/// Rest hides it.
	/// </summary>
	public EquipGridItem CurSelectEquip;

	public List<UILabel> CurProtyLabs;

	public List<UISprite> CurStarts;

	public List<UILabel> NextProtyLabs;

	public List<UISprite> NextStarts;

	private ClipView EquipMateriaBag;

	public UILabel progresslab;

	private UISlider progressBar;

	/// <summary>
	/// Config of the equipment being refined. Null means nothing is selected, which blocks both
	/// material picking and the refine button.
	/// </summary>
	private EquipmentConfig SelectEuEquipmentConfig;

	/// <summary>
	/// Instance data of the selected equipment (Id, EvolutionLevel, accumulated EvolutionValue),
	/// set together with SelectEuEquipmentConfig.
	/// </summary>
	private EquipmentBag SelectEquipmentBag;

	/// <summary>
	/// Kept in step with SelectMatriasItem: EquipMateriaBagClick adds to and removes from both
	/// lists, and ClearSelect empties both.
	/// </summary>
	public List<EquipmentBag> SelectMatrias;

	public List<EquipGridItem> SelectMatriasItem;

	/// <summary>
	/// Progress inside the current star band: curEvolutionValue is the value earned past the
	/// previous star's threshold, and nextValue is the width of the band. ShowSelecEquip sets both.
	/// </summary>
	private int curEvolutionValue;

	private int nextValue;

	/// <summary>
	/// Total refining value of the selected materials, recomputed by SlectUpdate and compared by
	/// the refine button against the last star's threshold.
	/// </summary>
	private int addvalue;

	public UILabel MaxlevelLab;

	private EquipGridItem LastSelectEqipGridItem;

	private GameObject EvenltionEffect;

	private UILabel TeamFightAddLabel;

	/// <summary>
	/// Index 0–5 of the selected slot; the refine callback uses it to update that slot's grid.
	/// </summary>
	private int SelectIndex;

	/// <summary>
	/// TeamFightValue is the hero's fight number after the last refine. lastTeamFightValue is the
	/// baseline for the next gain animation, reset by UpdateConfig when the panel is shown.
	/// </summary>
	private int TeamFightValue;

	private int lastTeamFightValue;

	public NewEquipRefineView(GameObject go)
		: base(go)
	{
	}

	protected override void InitStatic()
	{
		LeftFrame = mTrans.Find("LeftFrame").gameObject;
		RefineBtn = mTrans.Find("RightFrame/GeneralBtn").gameObject;
		progressBar = mTrans.Find("RightFrame/Progressbar").GetComponent<UISlider>();
		progresslab = mTrans.Find("RightFrame/Progressbar/valueLab").GetComponent<UILabel>();
		EquipGridItemList = new List<EquipGridItem>();
		// Slots are named Item_Equipment1 to Item_Equipment6 and stored at index number minus one.
		// OnClickEquipGrid relies on this when it parses the last digit of the clicked name.
		for (int i = 1; i < 7; i++)
		{
			EquipGridItemList.Add(new EquipGridItem(mTrans.Find("LeftFrame/Item_Equipment" + i).gameObject, null));
			MouseClickEvent.Get(EquipGridItemList[i - 1].cachedGO).onClick = OnClickEquipGrid;
		}
		cardGridItem = new CardGridItem(mTrans.Find("LeftFrame/Item_card").gameObject, null);
		cardGridItem.SetClickFunc(CardGirdClick);
		TeamFightAddLabel = mTrans.Find("LeftFrame/Item_card/AddFighting").GetComponent<UILabel>();
		CurSelectEquip = new EquipGridItem(mTrans.Find("RightFrame/Sprite_bg1/Item_Equipment").gameObject, null);
		EvenltionEffect = mTrans.Find("RightFrame/StrengthenExplosion").gameObject;
		CurProtyLabs = new List<UILabel>();
		NextProtyLabs = new List<UILabel>();
		CurStarts = new List<UISprite>();
		NextStarts = new List<UISprite>();
		// Two attribute labels and five star sprites on each side; ShowSelecEquip and Rest index
		// these fixed counts.
		for (int j = 1; j < 3; j++)
		{
			CurProtyLabs.Add(mTrans.Find("RightFrame/Sprite_bg1/CurPro/Label_" + j).GetComponent<UILabel>());
			NextProtyLabs.Add(mTrans.Find("RightFrame/Sprite_bg1/NextPro/Label_" + j).GetComponent<UILabel>());
		}
		for (int k = 0; k < 5; k++)
		{
			CurStarts.Add(mTrans.Find("RightFrame/Sprite_bg1/CurPro/Starts/Star" + k).GetComponent<UISprite>());
			NextStarts.Add(mTrans.Find("RightFrame/Sprite_bg1/NextPro/Starts/Star" + k).GetComponent<UISprite>());
		}
		EquipMateriaBag = new ClipView(mTrans.Find("EqipmentBag").gameObject);
		EquipMateriaBag.createItem = CreateItem;
		EquipMateriaBag.onClickItem = EquipMateriaBagClick;
		EquipMateriaBag.Padding = new Vector2(16f, 10f);
		EquipMateriaBag.MaxPerLine = 6;
		SelectMatrias = new List<EquipmentBag>();
		SelectMatriasItem = new List<EquipGridItem>();
		MaxlevelLab = mTrans.Find("RightFrame/Maxlevel").GetComponent<UILabel>();
		// Rest uses the labels, stars and progress bar found above, so it runs last.
		Rest();
	}

	private BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		return new EquipGridItem(itemGO, itemVO);
	}

	protected override void AddEvent()
	{
		MouseClickEvent.Get(RefineBtn).onClick = OnBtnClicked;
	}

	private void CardGirdClick(BaseItem item)
	{
		// Clicking the hero card switches the parent view back to the selection tab and clears
		// this panel.
		NewEquipRefineMediator.Instance.view.curTab = NewEquipRefineMainView.Tab.Select;
		Rest();
	}

	private void EquipMateriaBagClick(BaseItem item)
	{
		// Materials cannot be picked until equipment to refine has been chosen.
		if (SelectEuEquipmentConfig == null)
		{
			UITool.ShowFloatMsg(Localization.Get("请先选择需要精炼的装备"), 2f);
		}
		else
		{
			EquipGridItem equipGridItem = item as EquipGridItem;
			// Each click toggles the item. The material's first bag entry is the one recorded for
			// consumption, and deselecting removes it only if it was recorded.
			equipGridItem.Select = !equipGridItem.Select;
			if (equipGridItem.Select)
			{
				SelectMatrias.Add(equipGridItem.configVO.bagList[0]);
				SelectMatriasItem.Add(equipGridItem);
			}
			else if (SelectMatrias.Contains(equipGridItem.configVO.bagList[0]))
			{
				SelectMatrias.Remove(equipGridItem.configVO.bagList[0]);
				SelectMatriasItem.Remove(equipGridItem);
			}
			SlectUpdate();
		}
	}

	private void SlectUpdate()
	{
		addvalue = 0;
		foreach (EquipGridItem material in SelectMatriasItem)
		{
			// A material's value comes from its first bag entry when that entry has a non-zero
			// EvolutionValue; otherwise it comes from the config's base value. For example, base
			// 10 with an entry value of 0 counts as 10.
			int materialValue = (((material.configVO.bagList != null) && (material.configVO.bagList.Count > 0)) && (material.configVO.bagList[0].EvolutionValue != 0) ? material.configVO.bagList[0].EvolutionValue : material.configVO.EvolutionValue);
			addvalue += materialValue;
		}
		// With materials selected the label reads current+added/needed, e.g. 30+20/100; without
		// any it reads 30/100. The progress bar is not moved here.
		if (addvalue != 0)
		{
			progresslab.text = curEvolutionValue.ToString() + "+" + addvalue.ToString() + "/" + nextValue.ToString();
		}
		else
		{
			progresslab.text = curEvolutionValue.ToString() + "/" + nextValue.ToString();
		}
	}

	public void ClearSelect()
	{
		foreach (EquipGridItem material in SelectMatriasItem)
		{
			material.Select = false;
		}
		SelectMatrias.Clear();
		SelectMatriasItem.Clear();
	}

	private void OnClickEquipGrid(GameObject source)
	{
		// The last character of the clicked name is read as a 1-based slot number, so
		// Item_Equipment3 gives index 2. Names must end in a single digit.
		SelectIndex = int.Parse(source.name.Substring(source.name.Length - 1, 1)) - 1;
		// Only one slot stays highlighted: the previous one is unmarked before the new one is
		// marked.
		if (LastSelectEqipGridItem != null)
		{
			LastSelectEqipGridItem.Select = false;
		}
		EquipGridItemList[SelectIndex].Select = true;
		LastSelectEqipGridItem = EquipGridItemList[SelectIndex];
		ShowSelecEquip(EquipGridItemList[SelectIndex].configVO, EquipGridItemList[SelectIndex].vo);
	}

	private void OnBtnClicked(GameObject source)
	{
		switch (source.name)
		{
		case "GeneralBtn":
			// Checks run in order: no equipment selected, equipment already at EvolutionLimit, no
			// materials selected. If current plus added value would pass the threshold of the last
			// star (EvolutionStars[EvolutionLimit - 1]), a confirm box opens with SureHander as
			// its callback; otherwise the request goes out directly.
			if (SelectEuEquipmentConfig == null)
			{
				UITool.ShowFloatMsg(Localization.Get("请选择装备"), 2f);
			}
			else if (SelectEquipmentBag.EvolutionLevel == SelectEuEquipmentConfig.EvolutionLimit)
			{
				UITool.ShowFloatMsg(Localization.Get("精炼等级已达到最高等级"), 2f);
			}
			else if (SelectMatrias.Count == 0)
			{
				UITool.ShowFloatMsg(Localization.Get("请选择装备材料"), 2f);
			}
			else if (addvalue + SelectEquipmentBag.EvolutionValue > SelectEuEquipmentConfig.EvolutionStars[SelectEuEquipmentConfig.EvolutionLimit - 1].EvolutionNeedVaule)
			{
				MsgBox.Instance.Show(SureHander, "提 示", Localization.Get("消耗装备所提供的精炼值溢出当前装备最高等级，是否继续精炼"), Localization.Get("确定"));
			}
			else
			{
				SureHander(true);
			}
			break;
		}
	}

	private void SureHander(bool value)
	{
		if (value)
		{
			UITool.ShowLoading(true, true, string.Empty);
			// The request names the refined equipment's Id and the Ids of all selected materials.
			// The loading overlay stays up until the callback runs.
			EquipmentEvolution equipmentEvolution = new EquipmentEvolution();
			equipmentEvolution.EquipmentId = SelectEquipmentBag.Id;
			equipmentEvolution.EquipmentIds = new List<string>();
			for (int i = 0; i < SelectMatrias.Count; i++)
			{
				equipmentEvolution.EquipmentIds.Add(SelectMatrias[i].Id);
			}
			Cmds1.HandleEquipmentEvolution(equipmentEvolution, delegate(EquipmentBag data)
				{
					UITool.ShowLoading(false, true, string.Empty);
					// The effect object is activated only when the returned level is higher than
					// the level before the request.
					if (data.EvolutionLevel > SelectEquipmentBag.EvolutionLevel)
					{
						EvenltionEffect.SetActive(true);
					}
					// Each consumed material is removed from the role's equipment list by Id; Ids
					// that are not found are skipped.
					int i = 0;
					int count = SelectMatrias.Count;
					while (i < count)
					{
						EquipmentBag eq = SelectMatrias[i];
						EquipmentBag equipmentBag = UIDataManager.Instance.role.AllEquipment.Find((EquipmentBag a) => a.Id == eq.Id);
						if (equipmentBag != null)
						{
							UIDataManager.Instance.role.AllEquipment.Remove(equipmentBag);
						}
						i++;
					}
					// The returned entry takes the old entry's UserCard before replacing it in the
					// list, so the equipment stays linked to its hero.
					EquipmentBag oldBag = UIDataManager.Instance.role.AllEquipment.Find((EquipmentBag a) => a.Id == data.Id);
					HeroConfig userCard = oldBag.UserCard;
					UIDataManager.Instance.role.AllEquipment.Remove(oldBag);
					data.UserCard = userCard;
					UIDataManager.Instance.role.AllEquipment.Add(data);
					// The slot grid gets the new data and the right side is redrawn from it.
					// ShowSelecEquip already clears the material selection, so the ClearSelect
					// that follows finds empty lists.
					EquipGridItemList[SelectIndex].ResetItemVO(data);
					ShowSelecEquip(EquipGridItemList[SelectIndex].configVO, EquipGridItemList[SelectIndex].vo);
					ClearSelect();
					// Tells listeners the equipment bag changed, then recomputes the hero's stats
					// and fight number so the gain can be animated.
					Facade.Instance.SendNotification("UPDATE_EquipBag");
					cardConfig.ReFreshHeroConfig();
					cardGridItem.ResetItemVO(cardConfig);
					TeamFightValue = (int)cardConfig.HeroFightNum();
					setFightLabMove();
				});
		}
	}

	/// <summary>
	/// Each time the panel is shown, the slots and the selection are rebuilt from cardConfig.
	/// </summary>
	public override void Show(bool isShow)
	{
		base.Show(isShow);
		if (isShow)
		{
			UpdateConfig();
		}
	}

	public void UpdateConfig()
	{
		// With no hero set, nothing is rebuilt and the previous display stays.
		if (cardConfig != null)
		{
			cardGridItem.ResetItemVO(cardConfig);
			lastTeamFightValue = (int)cardConfig.HeroFightNum();
			// Slot i shows the hero's equipment of EquipmentType i and is hidden when none of that
			// type is worn.
			for (int i = 0; i < 6; i++)
			{
				EquipmentType equipmentType = (EquipmentType)i;
				EquipmentBag equipmentBag = null;
				EquipGridItem equipGridItem = EquipGridItemList[i];
				if ((cardConfig.UseEquipment != null) && cardConfig.UseEquipment.ContainsKey(equipmentType))
				{
					equipmentBag = cardConfig.UseEquipment[equipmentType];
				}
				if (equipmentBag != null)
				{
					equipGridItem.ResetItemVO(equipmentBag);
					equipGridItem.Show(true);
				}
				else
				{
					equipGridItem.Show(false);
				}
			}
			// Only slot 0 is selected automatically. If it is empty, the right side is reset
			// instead of another slot being picked.
			if (EquipGridItemList[0].show)
			{
				SelectIndex = 0;
				EquipGridItemList[0].Select = true;
				LastSelectEqipGridItem = EquipGridItemList[0];
				ShowSelecEquip(EquipGridItemList[0].configVO, EquipGridItemList[0].vo);
			}
			else
			{
				ShowSelecEquip();
			}
		}
	}

	/// <summary>
	/// With a null config it falls through to Rest. bag is read without a null check, so callers
	/// pass it whenever config is set.
	/// </summary>
	private void ShowSelecEquip(EquipmentConfig config = null, EquipmentBag bag = null)
	{
		ClearSelect();
		if (config != null)
		{
			CurSelectEquip.Show(true);
			SelectEuEquipmentConfig = config;
			CurSelectEquip.ResetItemVO(config);
			SelectEquipmentBag = bag;
			int evolutionLevel = bag.EvolutionLevel;
			for (int i = 0; i < 5; i++)
			{
				// Stars past EvolutionLimit are hidden, and the first evolutionLevel of the rest
				// are lit. For example, limit 4 and level 2 give stars 0–1 lit, 2–3 dim and 4
				// hidden.
				if (i < config.EvolutionLimit)
				{
					CurStarts[i].alpha = 1f;
					CurStarts[i].spriteName = (((i < evolutionLevel)) ? "star1" : "stardesat");
				}
				else
				{
					CurStarts[i].alpha = 0f;
				}
			}
			bool isMaxLevel = bag.EvolutionLevel == config.EvolutionLimit;
			// nextLevel is the star level shown as "next". For example, with a limit of 5 and level
			// 2, nextLevel is 3. At max level, nextLevel falls back to limit-1, which is the last
			// valid index into EvolutionStars.
			int nextLevel = (evolutionLevel + 1 <= config.EvolutionLimit && !isMaxLevel) ? (evolutionLevel + 1) : (config.EvolutionLimit - 1);
			for (int j = 0; j < 5; j++)
			{
				if (j < config.EvolutionLimit)
				{
					NextStarts[j].alpha = 1f;
					// The next row lights the stars below nextLevel, so level 2 lights stars 0–2.
					// At max level all are dim and are blanked further down.
					NextStarts[j].spriteName = ((j >= nextLevel || isMaxLevel) ? "stardesat" : "star1");
				}
				else
				{
					NextStarts[j].alpha = 0f;
				}
			}
			// EvolutionNeedVaule is treated as a cumulative threshold, so progress is shown
			// relative to the previous star. For example, thresholds 100 and 250 with a bag value
			// of 160 at level 1 give 60/150 and a bar of 0.4.
			if (evolutionLevel < config.EvolutionLimit)
			{
				curEvolutionValue = bag.EvolutionValue;
				nextValue = config.EvolutionStars[evolutionLevel].EvolutionNeedVaule;
				if (evolutionLevel > 0)
				{
					curEvolutionValue -= config.EvolutionStars[evolutionLevel - 1].EvolutionNeedVaule;
					nextValue -= config.EvolutionStars[evolutionLevel - 1].EvolutionNeedVaule;
				}
				progresslab.text = curEvolutionValue.ToString() + "/" + nextValue.ToString();
				progressBar.value = (float)curEvolutionValue / (float)nextValue;
			}
			else
			{
				// At max level the bar is full and the label shows the total value over itself.
				progressBar.value = 1f;
				curEvolutionValue = bag.EvolutionValue;
				progresslab.text = curEvolutionValue.ToString() + "/" + curEvolutionValue.ToString();
			}
			AddEffectConfig addEffectConfig = null;
			AddEffectConfig nextAddEffectConfig = null;
			// Current bonuses come from the star just reached, index level-1, or from star 0 at
			// level 0. At level 0 the labels below show only the description text, without a
			// bonus.
			int currentStarIndex = (evolutionLevel == 0) ? 0 : (evolutionLevel - 1);
			addEffectConfig = GetAddEffect(config.EvolutionStars[currentStarIndex].EffectAddList);
			if (isMaxLevel)
			{
				// At max level, nextLevel is limit-1, so this reads the last star's bonuses.
				nextAddEffectConfig = GetAddEffect(config.EvolutionStars[nextLevel].EffectAddList);
			}
			else
			{
				// Below max, nextLevel-1 equals the current level, so this is the next star's entry.
				nextAddEffectConfig = GetAddEffect(config.EvolutionStars[nextLevel - 1].EffectAddList);
			}
			for (int m = 0; m < 2; m++)
			{
				CurProtyLabs[m].text = string.Empty;
				NextProtyLabs[m].text = string.Empty;
			}
			int labelIndex = 0;
			// Desc holds one ';'-separated text per bonus, in the same order as the checks below.
			// labelIndex picks both the text and the label it goes into.
			string[] descParts = config.Desc.Split(';');
			// Each positive bonus fills the next free label. From the third check on, the method
			// returns once both labels are used, which also skips the MaxlevelLab and max-level
			// steps at the end.
			if (addEffectConfig.AddAttack > 0.0)
			{
				// [32CD32]…[-] is NGUI colour markup that draws the bonus in that colour.
				CurProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + addEffectConfig.AddAttack + "[-]");
				if (evolutionLevel == 0)
				{
					CurProtyLabs[labelIndex].text = descParts[labelIndex];
				}
				if (!isMaxLevel)
				{
					NextProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + nextAddEffectConfig.AddAttack + "[-]");
				}
				labelIndex++;
			}
			if (addEffectConfig.AddLife > 0.0)
			{
				CurProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + addEffectConfig.AddLife + "[-]");
				if (evolutionLevel == 0)
				{
					CurProtyLabs[labelIndex].text = descParts[labelIndex];
				}
				if (!isMaxLevel)
				{
					NextProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + nextAddEffectConfig.AddLife + "[-]");
				}
				labelIndex++;
			}
			if (addEffectConfig.AddCrit > 0.0)
			{
				if (labelIndex > CurProtyLabs.Count - 1)
				{
					return;
				}
				CurProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + addEffectConfig.AddCrit + "[-]");
				if (evolutionLevel == 0)
				{
					CurProtyLabs[labelIndex].text = descParts[labelIndex];
				}
				if (!isMaxLevel)
				{
					NextProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + nextAddEffectConfig.AddCrit + "[-]");
				}
				labelIndex++;
			}
			if (addEffectConfig.AddDefense > 0.0)
			{
				if (labelIndex > CurProtyLabs.Count - 1)
				{
					return;
				}
				CurProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + addEffectConfig.AddDefense + "[-]");
				if (evolutionLevel == 0)
				{
					CurProtyLabs[labelIndex].text = descParts[labelIndex];
				}
				if (!isMaxLevel)
				{
					NextProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + nextAddEffectConfig.AddDefense + "[-]");
				}
				labelIndex++;
			}
			if (addEffectConfig.AddDodge > 0.0)
			{
				if (labelIndex > CurProtyLabs.Count - 1)
				{
					return;
				}
				CurProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + addEffectConfig.AddDodge + "[-]");
				if (evolutionLevel == 0)
				{
					CurProtyLabs[labelIndex].text = descParts[labelIndex];
				}
				if (!isMaxLevel)
				{
					NextProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + nextAddEffectConfig.AddDodge + "[-]");
				}
				labelIndex++;
			}
			if (addEffectConfig.AddHit > 0.0)
			{
				if (labelIndex > CurProtyLabs.Count - 1)
				{
					return;
				}
				CurProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + addEffectConfig.AddHit + "[-]");
				if (evolutionLevel == 0)
				{
					CurProtyLabs[labelIndex].text = descParts[labelIndex];
				}
				if (!isMaxLevel)
				{
					NextProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + nextAddEffectConfig.AddHit + "[-]");
				}
				labelIndex++;
			}
			if (addEffectConfig.AddMethod > 0.0)
			{
				if (labelIndex > CurProtyLabs.Count - 1)
				{
					return;
				}
				CurProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + addEffectConfig.AddMethod + "[-]");
				if (evolutionLevel == 0)
				{
					CurProtyLabs[labelIndex].text = descParts[labelIndex];
				}
				if (!isMaxLevel)
				{
					NextProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + nextAddEffectConfig.AddMethod + "[-]");
				}
				labelIndex++;
			}
			if (addEffectConfig.AddAntiknock > 0.0)
			{
				if (labelIndex > CurProtyLabs.Count - 1)
				{
					return;
				}
				CurProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + addEffectConfig.AddAntiknock + "[-]");
				if (evolutionLevel == 0)
				{
					CurProtyLabs[labelIndex].text = descParts[labelIndex];
				}
				if (!isMaxLevel)
				{
					NextProtyLabs[labelIndex].text = (descParts[labelIndex] + "[32CD32]+" + nextAddEffectConfig.AddAntiknock + "[-]");
				}
				labelIndex++;
			}
			// The max-level label shows only at the limit, where the next-row texts and star
			// sprites are blanked.
			MaxlevelLab.alpha = isMaxLevel ? 1 : 0;
			if (isMaxLevel)
			{
				for (int k = 0; k < 2; k++)
				{
					NextProtyLabs[k].text = string.Empty;
				}
				for (int l = 0; l < 5; l++)
				{
					NextStarts[l].spriteName = string.Empty;
				}
			}
		}
		else
		{
			Rest();
		}
	}

	/// <summary>
	/// Builds an AddEffectConfig by reflection. Each entry's AddEffect name must match a public
	/// field of AddEffectConfig, and its Value is written there. Fields that no entry names keep
	/// their defaults, and a later entry with the same name overwrites an earlier one.
	/// </summary>
	public AddEffectConfig GetAddEffect(List<EffectAdd> EffectAddList)
	{
		AddEffectConfig addEffectConfig = new AddEffectConfig();
		Type type = addEffectConfig.GetType();
		foreach (EffectAdd effectAdd in EffectAddList)
		{
			type.GetField(effectAdd.AddEffect.ToString()).SetValue(addEffectConfig, effectAdd.Value);
		}
		return addEffectConfig;
	}

	/// <summary>
	/// Returns the right side to its empty state and drops the selected config and materials. With
	/// SelectEuEquipmentConfig null, material picks and the refine button are refused until a slot
	/// is chosen again.
	/// </summary>
	public void Rest()
	{
		CurSelectEquip.Show(false);
		for (int i = 0; i < 2; i++)
		{
			CurProtyLabs[i].text = string.Empty;
			NextProtyLabs[i].text = string.Empty;
		}
		for (int j = 0; j < 5; j++)
		{
			CurStarts[j].alpha = 0f;
			NextStarts[j].alpha = 0f;
		}
		progressBar.value = 0f;
		progresslab.text = "0/0";
		SelectEuEquipmentConfig = null;
		ClearSelect();
		MaxlevelLab.alpha = 0f;
		if (LastSelectEqipGridItem != null)
		{
			LastSelectEqipGridItem.Select = false;
			LastSelectEqipGridItem = null;
		}
	}

	/// <summary>
	/// Fills the material bag with the given configs. EquipMateriaBagClick later reads each item's
	/// first bag entry.
	/// </summary>
	public void SetMatraisData(List<EquipmentConfig> value)
	{
		EquipMateriaBag.ResetAllItem(value);
	}

	private void setFightLabMove()
	{
		// The gain is the change in fight number since the baseline, and the baseline moves to the
		// new value even when nothing is shown. Only an increase is animated: the label counts
		// from 0 up to the gain over 0.8 s, e.g. +120, and setFightComplete then clears it.
		int reslustvalue = TeamFightValue - lastTeamFightValue;
		lastTeamFightValue = TeamFightValue;
		if (reslustvalue > 0)
		{
			LeanTween.value(base.cachedGO, delegate(float x)
				{
					TeamFightAddLabel.text = ((reslustvalue <= 0) ? string.Empty : "+") + (int)x;
				}, 0f, reslustvalue, 0.8f).onComplete = setFightComplete;
		}
	}

	private void setFightComplete()
	{
		TeamFightAddLabel.text = string.Empty;
	}
}
