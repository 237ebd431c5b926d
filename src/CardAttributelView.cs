using UnityEngine;

/// <summary>
/// The card screen: a card's parts (Tab) with a left panel beside them (LeftTab), such as the
/// equipment bag of the slot being filled. One of the role's cards shows its equipment, its stats
/// and its upgrade; a card's fragments show the card they compound into. Its parts tell it when the
/// card changed (UpdateVo); its buttons report their names through onClickBtn.
/// </summary>
public class CardAttributelView : BasePanel
{
    public enum Tab
    {
        Equipment,
        Upgrade,
        /// <summary>The card's stats, opened from the equipment part.</summary>
        Attribute,
        /// <summary>A card's fragments and their compounding.</summary>
        Debris,
    }

    public enum LeftTab
    {
        /// <summary>The equipment bag of the slot being filled.</summary>
        Equipment,
    }

    /// <summary>Hears that the card of the screen changed, e.g. after an upgrade.</summary>
    public VoidDelegate onVoChange;
    public StringDelegate onClickBtn;
    public Tab currTab;
    /// <summary>The card shown: one of the role's, or the card of the fragments shown.</summary>
    public HeroConfig vo;
    /// <summary>The fragments shown on the Debris tab.</summary>
    public FragmentSimpleConfig fragment;
    public CardEquipemtView equipmentView;
    public NewCardUpgradeView upgradeView;
    public CardAttributeDetailView attributeView;
    public DebrisCardDetailView debrisView;
    private BaseView[] parts;
    private GameObject tabBtns;
    private GameObject[] leftTabs;

    public CardAttributelView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        string[] names = System.Enum.GetNames(typeof(LeftTab));
        leftTabs = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            leftTabs[i] = mTrans.Find("Left/" + names[i]).gameObject;
        }
        equipmentView = new CardEquipemtView(mTrans.Find("Tab/Equipment").gameObject);
        equipmentView.partentView = this;
        upgradeView = new NewCardUpgradeView(mTrans.Find("Tab/Upgrade").gameObject);
        upgradeView.parentView = this;
        attributeView = new CardAttributeDetailView(mTrans.Find("Tab/Attribute").gameObject);
        debrisView = new DebrisCardDetailView(mTrans.Find("Tab/Debris").gameObject);
        parts = new BaseView[] { equipmentView, upgradeView, attributeView, debrisView };
        tabBtns = mTrans.Find("TabBtns").gameObject;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(mTrans.Find("Btn_Close").gameObject).onClick = OnBtnClicked;
        MouseClickEvent.Get(mTrans.Find("Tab/Debris/Btn_Compound").gameObject).onClick = OnBtnClicked;
        MouseClickEvent.Get(mTrans.Find("TabBtns/Equipment").gameObject).onClick = OnTabClicked;
        MouseClickEvent.Get(mTrans.Find("TabBtns/Upgrade").gameObject).onClick = OnTabClicked;
        equipmentView.onClickBtn = OnPartBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    private void OnTabClicked(GameObject source)
    {
        ShowTab((Tab)System.Enum.Parse(typeof(Tab), source.name));
    }

    private void OnPartBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Attribute":
                ShowTab(Tab.Attribute);
                break;
        }
    }

    /// <summary>Shows one of the role's cards on the tab it is at (its equipment at first).</summary>
    public void SetVo(HeroConfig hero)
    {
        vo = hero;
        fragment = null;
        tabBtns.SetActive(true);
        ShowTab(currTab == Tab.Debris ? Tab.Equipment : currTab);
    }

    /// <summary>Shows a card's fragments with the card they make.</summary>
    public void SetFragment(FragmentSimpleConfig fragment, HeroConfig card)
    {
        this.fragment = fragment;
        vo = card;
        tabBtns.SetActive(false);
        ShowTab(Tab.Debris);
    }

    /// <summary>Shows the part of the tab with the card, and no left panel.</summary>
    public void ShowTab(Tab tab)
    {
        // The upgrade preview reads the level table, which is loaded when first needed.
        if (tab == Tab.Upgrade && DataReader.levelDataConfig == null)
        {
            DataReader.ReadLevelData(data => ShowTab(Tab.Upgrade));
            return;
        }
        currTab = tab;
        for (int i = 0; i < parts.Length; i++)
        {
            if (i != (int)tab)
            {
                parts[i].Show(false);
            }
        }
        for (int i = 0; i < leftTabs.Length; i++)
        {
            leftTabs[i].SetActive(false);
        }
        switch (tab)
        {
            case Tab.Equipment:
                equipmentView.equipBag.Show(false);
                equipmentView.SetVO(vo);
                break;
            case Tab.Upgrade:
                // The main card is set before the part shows, as its preview needs it.
                upgradeView.mainCard.ResetItemVO(vo);
                break;
            case Tab.Attribute:
                attributeView.SetVo(vo);
                break;
            case Tab.Debris:
                debrisView.Set(vo);
                debrisView.debrisCount = fragment.Count;
                break;
        }
        parts[(int)tab].Show(true);
    }

    /// <summary>Shows the left panel of the tab and hides the others.</summary>
    public void ShowLeftTab(LeftTab tab)
    {
        for (int i = 0; i < leftTabs.Length; i++)
        {
            leftTabs[i].SetActive(i == (int)tab);
        }
    }

    /// <summary>The card of the screen changed: whoever listens draws it again.</summary>
    public void UpdateVo()
    {
        if (onVoChange != null)
        {
            onVoChange();
        }
    }
}
