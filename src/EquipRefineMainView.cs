/*
 * Hosts the refine screen's four states in one panel: a main choice menu and three sub-panels for
 * refining, decomposition and hero selection. Assigning curTab stores the value and runs
 * UpdateTab, which hides all four and shows only the chosen one, so the setter is the single way
 * to switch. Show(true) always returns to the main menu. Btn1, Btn2 and the background sprite
 * report their names through onClickBtn.
 */
using UnityEngine;
public class EquipRefineMainView : BasePanel
{
    public StringDelegate onClickBtn;


    public GameObject MianView;

    public EquipRefineView equipRefineView;

    public EquipDecompositionView equipDecompositionView;

    public EquipSelectView equipSelectView;
    public enum Tab
    {
        Main,
        Refine,
        Decomposition,
        Select,
    }
    private Tab _tab;
    public Tab curTab
    {
        get
        {
            return _tab;
        }
        set
        {
            _tab = value;
            // Runs even when the value is unchanged, so re-assigning the current tab shows its
            // panel again.
            UpdateTab(value);
        }
    }

    public EquipRefineMainView(GameObject go) : base(go)
    {
    }

    private GameObject Btn1;
    private GameObject Btn2;
    private GameObject SpriteBg;
    /// <summary>
    /// 初始化子物体对象
    /// </summary>
    protected override void InitStatic()
    {
        MianView = mTrans.Find("MainChoice").gameObject;
        Btn1 = mTrans.Find("MainChoice/Btn1").gameObject;
        Btn2 = mTrans.Find("MainChoice/Btn2").gameObject;
        SpriteBg = mTrans.Find("MainChoice/Sprite_Bg").gameObject;

        // Each sub-panel is built on a named child: EquipDecomposition, BagSelect and
        // RefiningEquipment.
        equipDecompositionView = new EquipDecompositionView(mTrans.Find("EquipDecomposition").gameObject);
        equipSelectView = new EquipSelectView(mTrans.Find("BagSelect").gameObject);
        equipRefineView = new EquipRefineView(mTrans.Find("RefiningEquipment").gameObject);
    }
    
    protected override void AddEvent()
    {
        MouseClickEvent.Get(Btn1).onClick = OnBtnClicked;
        MouseClickEvent.Get(Btn2).onClick = OnBtnClicked;
        MouseClickEvent.Get(SpriteBg).onClick = OnBtnClicked;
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
	/// 显示界面
	/// </summary>
	/// <param name="isShow"></param>
	public override void Show(bool isShow)
	{
		base.Show(isShow);
		if (isShow)
		{
            curTab = Tab.Main;
		}
	}

    void UpdateTab(Tab value)
    {
        MianView.SetActive(false);
        equipDecompositionView.Show(false);
        equipSelectView.Show(false);
        equipRefineView.Show(false);

        // Tab.Main toggles a plain GameObject, while the other tabs go through each panel's Show,
        // which for the decomposition panel also clears its selection.
        switch (value)
        {
            case Tab.Main:
                MianView.SetActive(true);
                break;
            case Tab.Decomposition:
                equipDecompositionView.Show(true);
                break;
            case Tab.Select:
                equipSelectView.Show(true);
                break;
            case Tab.Refine:
                equipRefineView.Show(true);
                break;
            default:
                break;
        }
    }
}
