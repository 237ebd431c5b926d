/*
 * Runs the equipment decomposition screen. Five quality tabs (All, White, Green, Blue, Up) each
 * hold a six-column grid of EquipmentConfig cells, and a one-column list on the right shows what
 * the player has picked. Clicking a grid cell appends its config to SelectList and rebuilds the
 * right list from it. Show clears that selection and re-selects the remembered tab every time the
 * panel opens. The close and confirm buttons only report their object names through onClickBtn,
 * which leaves the action to whoever set that delegate.
 */
using System.Collections.Generic;
using UnityEngine;


//装备分解界面
public class EquipDecompositionView : BasePanel
{

    public StringDelegate onClickBtn;


    /// <summary>
    /// 关闭按钮    
    /// </summary>
    public GameObject closeBtn;

    public GameObject fenjieBtn;

    Dictionary<Tab, List<EquipmentConfig>> configData;
    Dictionary<Tab, UIToggle> tabToggle;
    List<ClipView> tabList;

    public enum Tab
    {
        All,
        White,
        Green,
		Blue,
        Up,
    }

    public Tab currTab
    {
        get;
        set;
    }


    public EquipDecompositionView(GameObject go)
        : base(go)
    {
        currTab = Tab.All;
    }
   

    /// <summary>
    /// 静态部分初始化
    /// </summary>
    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("DecBtn_Close").gameObject;
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabList = new List<ClipView>();
        // Makes five passes, one per Tab member, so Tab/i and TabBtns/i must exist for each i from
        // 0 to 4.
        for (int i = 0; i < 5; i++)
        {

            ClipView tab = new ClipView(mTrans.Find("Tab/" + i).gameObject);
            tab.createItem = CreateItem;
            tab.onClickItem = OnClickItem;
            tab.Padding = new Vector2(8, 5);
            tab.MaxPerLine = 6;
            tabList.Add(tab);


            Tab t = (Tab)i;
            UIToggle toggle = mTrans.Find("TabBtns/" + i).GetComponent<UIToggle>();
            UIChangeEvent.Add(toggle, ToggleTab, t);
            tabToggle.Add(t, toggle);
        }

        // The selection list has no onClickItem, so its rows do not react to clicks.
        LeftshowEquip = new ClipView(mTrans.Find("Right/List").gameObject);
        LeftshowEquip.createItem = CreateDecomItem;
        LeftshowEquip.Padding = new Vector2(8, 10);
        LeftshowEquip.MaxPerLine = 1;

		fenjieBtn = mTrans.Find("Right/Btn/Btn_Confirm").gameObject;

    }

    /// <summary>
    /// 添加事件
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();
        // Both buttons share one handler, and the receiver tells them apart by name: DecBtn_Close
        // or Btn_Confirm.
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
		MouseClickEvent.Get(fenjieBtn).onClick = OnBtnClicked;
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        EquipGridItem item = new EquipGridItem(itemGO, itemVO);
        // GridType 1 makes the cell's count label show the bare number.
        item.GridType = 1;
        return item;
    }

    ClipView LeftshowEquip;

    BaseItem CreateDecomItem(GameObject itemGO, object itemVO)
    {
        return new EquipDecomItem(itemGO, itemVO);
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
    /// <summary>
    /// 按钮事件处理方法
    /// </summary>
    void OnClickItem(BaseItem source)
    {

        if (source.itemVO == null)
            return;


        AddSelectEquip(source.itemVO as EquipmentConfig);

    }

    List<EquipmentConfig> SelectList = new List<EquipmentConfig>();
    public void AddSelectEquip(EquipmentConfig config)
    {
        // No duplicate check is made, so clicking the same cell twice lists it twice. The whole
        // right list is rebuilt from SelectList on every add.
        SelectList.Add(config);
        LeftshowEquip.ResetAllItem(SelectList);
    }

    /// <summary>
    /// 点击选项卡
    /// </summary>
    void ToggleTab(object tab)
    {
        Tab t = (Tab)tab;
        // Reacts only to a toggle turning on for a tab other than currTab, and then scrolls the
        // new grid to the top.
        if (tabToggle[t].value && currTab != t)
        {
            ShowTab(t, true);
        }
    }
    /// <summary>
    /// 显示界面
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
			
        if (isShow)
        {
            if (tabToggle.ContainsKey(currTab))
            {
                tabToggle[currTab].value = true;
            }
            ShowTab(currTab);
            // Clearing before the rebuild drops any picks left over from the last time the panel
            // was open.
            SelectList.Clear();
            LeftshowEquip.ResetAllItem(SelectList);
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
        // i is both the quality passed to DataReader and the tab index, so it must be 0 to 4.
        List<EquipmentConfig> iteamList = DataReader.GetAllEquipByQuality(i);
        tabList[i].ResetAllItem(iteamList);
	}

}
