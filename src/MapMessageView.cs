using UnityEngine;

/// <summary>
/// The stage information before a stage battle: the stage's name ("chapter-stage", hard chapters
/// counted from 1 too), the fight and close buttons.
/// </summary>
public class MapMessageView : BasePanel
{
    public StringDelegate onClickBtn;
    private UILabel nameLabel;
    private GameObject fightBtn;
    private GameObject closeBtn;

    public MapMessageView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        nameLabel = mTrans.Find("Name").GetComponent<UILabel>();
        fightBtn = mTrans.Find("Btn_Fight").gameObject;
        closeBtn = mTrans.Find("Btn_Close").gameObject;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(fightBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    /// <summary>Shows the stage of the chapter id (normal or hard).</summary>
    public void SetStage(int chapter, int stage)
    {
        nameLabel.text = (chapter > 50 ? chapter - 50 : chapter) + "-" + stage;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }
}
