/*
 * Shows single-recharge rewards as a one-column list of NewSingViewItem rows, with a header giving
 * the activity's date range.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCmd;
using System;

//NewActivityPanel 单笔充值界面
//2016年3月29日14:12:56

public class NewSingView : BaseView
{
   
    public StringDelegate onClickBtn;

    public ClipView clipView;
    private UILabel labTime;
    public NewSingView(GameObject go)
       : base(go)
    {

    }

	protected override void InitStatic()
	{
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        labTime=mTrans.Find("Sprite/Sprite/Label").GetComponent<UILabel>();
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
	}

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {

        NewSingViewItem item = new NewSingViewItem(itemGO, itemVO);

        return item;
    }

    public void SetVOList(List<ActivityConfig> data)
    {
        clipView.ResetAllItem(data);

        // The range comes only from the first config: OpenTime parsed by Convert.ToDateTime, plus
        // EffectiveDay days, written without zero padding. For example, day 28 of a 31-day month
        // plus 7 days ends on day 4 of the next month. An empty list throws on data[0].
        DateTime openTime = Convert.ToDateTime(data[0].OpenTime);
        DateTime endTime = openTime.AddDays(data[0].EffectiveDay);
        labTime.text = Localization.Get("单笔充值送好礼") + openTime.Year + "/" +
            openTime.Month + "/" + openTime.Day + "-" + endTime.Year + "/" +
            endTime.Month + "/" + endTime.Day + "[-]";
    }
}
