using UnityEngine;

/// <summary>
/// The main menu bar: its buttons slide in and out with tweenPosGameObj, and the storage button
/// shows "-" while the bar is out (showStorage) and "+" while it is pushed aside.
/// </summary>
public class MainMenuView : BasePanel
{
    /// <summary>The part of the bar that slides.</summary>
    public GameObject tweenPosGameObj;
    public UISprite btnStorageSprite;
    /// <summary>Whether the bar is out.</summary>
    public bool showStorage = true;
    private UIPanel panel;

    public MainMenuView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        panel = cachedGO.GetComponent<UIPanel>();
        tweenPosGameObj = mTrans.Find("TweenPos").gameObject;
        btnStorageSprite = mTrans.Find("TweenPos/Btn_Storage/Sprite").GetComponent<UISprite>();
    }

    /// <summary>Puts the bar at the given panel depth, over (12) or under (1) the open screen.</summary>
    public void SetLayer(int depth)
    {
        panel.depth = depth;
    }
}
