/*
 * Battle screen panel holding the close button and the chapter map, whose show it forwards; button
 * clicks are reported by name through onClickBtn to the mediator.
 */
using UnityEngine;

public class BattleView : BasePanel
{
    public StringDelegate onClickBtn;

    private GameObject closeBtn;
    public BattleLevelView levelView;

    public int step = 0;

    public BattleView(GameObject go) : base(go) { }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        // The chapter map is built here, so the mediator can reach levelView as soon as the panel
        // exists.
        levelView = new BattleLevelView(mTrans.Find("Level").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // Hiding does not forward to the level view; only showing refreshes it.
            levelView.Show(isShow);
        }

    }
}
