using UnityEngine;

/// <summary>
/// The card attribute screen: a card's parts (Tab) with a left panel beside them (LeftTab), such as
/// the equipment bag of the slot being filled. Its parts tell it when the card changed (UpdateVo).
/// </summary>
public class CardAttributelView : BasePanel
{
    public enum Tab
    {
        Equipment,
        Upgrade,
    }

    public enum LeftTab
    {
        /// <summary>The equipment bag of the slot being filled.</summary>
        Equipment,
    }

    /// <summary>Hears that the card of the screen changed, e.g. after an upgrade.</summary>
    public VoidDelegate onVoChange;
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
