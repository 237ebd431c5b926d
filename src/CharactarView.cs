using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character screen: the card bag and the card fragments, one list each (Tab, OPEN_CHARACTAR's
/// body names the one it opens on). A card or a fragment picked opens it through onClickItem.
/// </summary>
public class CharactarView : BasePanel
{
    public enum Tab
    {
        /// <summary>The card bag.</summary>
        Bag,
        /// <summary>The card fragments.</summary>
        Debris,
    }

    public StringDelegate onClickBtn;
    public ItemDelegate onClickItem;
    public Tab currTab;
    private GameObject closeBtn;
    private List<ClipView> tabList;

    public CharactarView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        tabList = new List<ClipView>();
        foreach (string name in System.Enum.GetNames(typeof(Tab)))
        {
            ClipView tab = new ClipView(mTrans.Find("Tab/" + name).gameObject);
            tab.Padding = new Vector2(160f, 220f);
            tab.MaxPerLine = 4;
            tabList.Add(tab);
            MouseClickEvent.Get(mTrans.Find("TabBtns/" + name).gameObject).onClick = OnTabClicked;
        }
        tabList[(int)Tab.Bag].createItem = (itemGO, itemVO) => new CardItemView(itemGO, itemVO);
        tabList[(int)Tab.Debris].createItem = (itemGO, itemVO) => new DebrisItem(itemGO, itemVO);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        foreach (ClipView tab in tabList)
        {
            tab.onClickItem = OnClickItem;
        }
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

    private void OnClickItem(BaseItem item)
    {
        if (onClickItem != null)
        {
            onClickItem(item);
        }
    }

    /// <summary>Shows the list of the tab and hides the other.</summary>
    public void ShowTab(Tab tab)
    {
        currTab = tab;
        for (int i = 0; i < tabList.Count; i++)
        {
            tabList[i].Show(i == (int)tab);
        }
    }

    public void SetBag(List<HeroConfig> cards)
    {
        tabList[(int)Tab.Bag].ResetAllItem(cards);
    }

    public void SetDebris(List<FragmentSimpleConfig> fragments)
    {
        tabList[(int)Tab.Debris].ResetAllItem(fragments);
    }

    /// <summary>A card's fragments: the card's name and how many of the number it takes are held.</summary>
    public class DebrisItem : BaseItem
    {
        private UILabel nameLabel;
        private UILabel countLabel;

        public DebrisItem(GameObject go, object itemVO) : base(go, itemVO)
        {
        }

        protected override void InitStatic()
        {
            base.InitStatic();
            nameLabel = mTrans.Find("Name").GetComponent<UILabel>();
            countLabel = mTrans.Find("Count").GetComponent<UILabel>();
        }

        public override void Update()
        {
            FragmentSimpleConfig fragment = itemVO as FragmentSimpleConfig;
            if (fragment == null)
            {
                return;
            }
            nameLabel.text = fragment.Name;
            countLabel.text = fragment.Count + "/" + UIDataManager.Instance.GetFragmentConfigByName(fragment.Name).CombineCount;
        }
    }
}
