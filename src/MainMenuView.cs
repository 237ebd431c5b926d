using UnityEngine;

/// <summary>
/// The main menu bar: one button for each screen that no other button reaches, and the storage
/// button that folds the bar. The bar's buttons slide in and out with tweenPosGameObj, and the
/// storage button shows "-" while the bar is out (showStorage) and "+" while it is pushed aside.
/// </summary>
public class MainMenuView : BasePanel
{
    /// <summary>The screen buttons, by their GameObject names, which the mediator reads.</summary>
    public static readonly string[] ScreenButtons =
    {
        "Btn_Battle", "Btn_Arena", "Btn_Card", "Btn_EquipBag", "Btn_EquipRefine", "Btn_EquipRefineMain", "Btn_Shop", "Btn_Store", "Btn_Chat",
    };

    public StringDelegate onClickBtn;
    /// <summary>The part of the bar that slides.</summary>
    public GameObject tweenPosGameObj;
    public UISprite btnStorageSprite;
    /// <summary>Whether the bar is out.</summary>
    public bool showStorage = true;
    private UIPanel panel;
    private GameObject storageBtn;

    public MainMenuView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        panel = cachedGO.GetComponent<UIPanel>();
        tweenPosGameObj = mTrans.Find("TweenPos").gameObject;
        storageBtn = mTrans.Find("TweenPos/Btn_Storage").gameObject;
        btnStorageSprite = mTrans.Find("TweenPos/Btn_Storage/Sprite").GetComponent<UISprite>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(storageBtn).onClick = OnBtnClicked;
        foreach (string name in ScreenButtons)
        {
            MouseClickEvent.Get(mTrans.Find("TweenPos/" + name).gameObject).onClick = OnBtnClicked;
        }
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    /// <summary>Puts the bar at the given panel depth, over (12) or under (1) the open screen.</summary>
    public void SetLayer(int depth)
    {
        panel.depth = depth;
    }
}
