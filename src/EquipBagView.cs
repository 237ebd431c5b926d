/*
 * Shows the equipment bag as six tabbed grids, one ClipView per Tab value, each paired with a
 * toggle under TabBtns. Turning a toggle on calls ToggleTab, which switches the visible grid
 * through ShowTab. Show re-selects the remembered currTab each time the panel opens. UpdateData
 * fills one grid from DataReader, and clicking a filled cell sends an OPEN_Equip notification
 * carrying that cell's data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备背包界面
/// </summary>
public class EquipBagView : BasePanel
{

	public StringDelegate onClickBtn;

	public GameObject closeBtn;

	Dictionary<Tab, UIToggle> tabToggle;
	List<ClipView> tabList;


	public enum Tab
    {
		Weapon,
		Armor,
		Headwear,
		Necklace,
		Shoes,
		Ring,
	}
    
    public Tab currTab
    {
        get;
        set;
    }

    public EquipBagView(GameObject go) : base(go)
    {
        currTab = Tab.Weapon;
    }

    Dictionary<EquipmentType, List<EquipmentConfig>> configData = null;
    /// <summary>
    /// 静态部分初始化
    /// </summary>
    protected override void InitStatic()
    {
		closeBtn = mTrans.Find("Btn_Close").gameObject;
		MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;


		tabToggle = new Dictionary<Tab, UIToggle>();
		tabList = new List<ClipView>();
		// The loop runs once per Tab member, so the children Tab/0 to Tab/5 and TabBtns/0 to
		// TabBtns/5 must exist, and each index i is cast to the Tab it serves.
		for (int i = 0; i < 6; i++)
		{
			ClipView tab = new ClipView(mTrans.Find("Tab/" + i).gameObject);
			tab.createItem = CreateItem;
			tab.onClickItem = OnClickItem;
			tab.Padding = new Vector2(5, 5);
			tab.MaxPerLine = 5;
			tabList.Add(tab);


			Tab t = (Tab)i;
			UIToggle toggle = mTrans.Find("TabBtns/" + i).GetComponent<UIToggle>();
			UIChangeEvent.Add(toggle, ToggleTab, t);
			tabToggle.Add(t, toggle);
		}
	}

	BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		return new EquipGridItem(itemGO, itemVO);
    }

    /// <summary>
    /// 按钮事件处理方法
    /// </summary>
    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    void OnClickItem(BaseItem source)
	{
		// Empty cells carry no data, so clicking one sends nothing.
		if (source.itemVO == null)
			return;
		PureMVC.Patterns.Facade.Instance.SendNotification("OPEN_Equip", source.itemVO);
	}
    
	/// <summary>
    /// 点击选项卡
    /// </summary>
    void ToggleTab(object tab)
    {
		Tab t = (Tab)tab;
		// Acts only when the toggle is switched on for a tab that is not already shown, so the
		// scroll-to-top happens only on a real tab change.
		if (tabToggle[t].value && currTab != t)
		{
			ShowTab(t, true);
		}
    }
	public override void Show(bool isShow)
	{
		base.Show(isShow);

		if (isShow)
		{
			if (tabToggle.ContainsKey(currTab))
			{
				// If setting the toggle raises the change handler, ToggleTab ignores it because
				// currTab already equals that tab.
				tabToggle[currTab].value = true;
			}
			ShowTab(currTab);
		}
	}

	/// <summary>
	/// 显示对应的选项卡,不触发事件
	/// </summary>
	/// <param name="tab"></param>
	public void ShowTab(Tab tab, bool toTop = false)
	{
		currTab = tab;
		int t = (int)tab;
		for (int i = 0, len = tabList.Count; i < len; i++)
		{
			ClipView c = tabList[i];
			if (i == t)
			{
				c.Show(true);
				if (toTop) c.ScrollValue = 0;
			}
			else
			{
				c.Show(false);
			}
		}
	}

	/// <summary>
	/// 更新装备列表
	/// </summary>
	public void UpdateData(int i)
	{
		// The same i serves as the EquipmentType value and as the grid index, so it must lie in 0
		// to 5.
		List<EquipmentConfig> iteamList = DataReader.GetAllEquipByType((EquipmentType)i);
		tabList[i].ResetAllItem(iteamList);
	}
}
