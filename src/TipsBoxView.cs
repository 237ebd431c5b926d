using UnityEngine;

/// <summary>
/// The box that explains a resource of the main screen (strength, gold, coin) beside its icon; a
/// click on the box closes it.
/// </summary>
public class TipsBoxView : BaseView
{
    public enum Tab
    {
        strength,
        gold,
        coin,
    }

    private static TipsBoxView instance;
    private GameObject[] tabs;

    public TipsBoxView(GameObject go) : base(go)
    {
    }

    public static TipsBoxView Instance
    {
        get
        {
            if (instance == null || instance.cachedGO == null)
            {
                instance = new TipsBoxView(UITool.FindUIGameObject("TipsBoxView", UITool.PanelType.Top));
                instance.Show(false);
            }
            return instance;
        }
    }

    protected override void InitStatic()
    {
        string[] names = System.Enum.GetNames(typeof(Tab));
        tabs = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            tabs[i] = mTrans.Find(names[i]).gameObject;
        }
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(cachedGO).onClick = OnClose;
    }

    /// <summary>Shows the tab's box at the position.</summary>
    public void ShowTab(Tab tab, Vector3 pos)
    {
        mTrans.localPosition = pos;
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == (int)tab);
        }
        Show(true);
    }

    private void OnClose(GameObject source)
    {
        Show(false);
    }
}
