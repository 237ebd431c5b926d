using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The famous generals screen (名将来袭): the day's top-up targets, one NGItem a row, and the close
/// button, which reports its name through onClickBtn.
/// </summary>
public class NewGeneralsView : BasePanel
{
    public StringDelegate onClickBtn;
    private ClipView clipView;
    private GameObject closeBtn;

    public NewGeneralsView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = (itemGO, itemVO) => new NGItem(itemGO, itemVO);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    /// <summary>Shows the targets by Id: NGItem reads the claim state of Id 1 in the first row.</summary>
    public void SetVOList(List<TargetReward> targets)
    {
        clipView.ResetAllItem(targets.OrderBy(t => t.Id).ToList());
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }
}
