/*
 * Shows the seven-day activity: seven day buttons, a detail area and a one-column list of
 * NewSevenItem task rows. Choosing a day lights that day's sprite and fetches the seven-day list
 * from the server if the mediator has none yet. It then fills in the name, time and rules and
 * stores the day in UIDataManager.qiRiDay. Each task row reads qiRiDay back to decide whether it
 * is claimed, expired or open. On a click, a row checks bag space, the day window in
 * server-adjusted time and task completion before asking the server for the reward.
 */
using GameCmd;
using System;
using System.Collections.Generic;
using UnityEngine;
//NewActivityPanel 七日活动界面
//2016年3月29日14:12:56

public class NewQiRi : BaseView
{
    public StringDelegate onClickBtn;

    private List<GameObject> btnList;
    private List<UISprite> spriteList;
    public UILabel labName;
    public UILabel labTime;
    public UILabel labNeirong;
    public ClipView clipView;

	   /// <summary>
	   /// Set either by setinfoData or by the fetch in setinfo; SHowInfo searches it by CreateDay.
	   /// </summary>
	   List<SevenActivityListConfig> dataSeven;

    public NewQiRi(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {

        btnList = new List<GameObject>();
        // The children are SpriteBtn1 to SpriteBtn7, so list index i holds day i + 1.
        for (int i = 1; i < 8; i++)
        {
            btnList.Add(mTrans.Find("Sprite/SpriteBtn" + i).gameObject);
        }

        spriteList = new List<UISprite>();
        for (int i = 1; i < 8; i++)
        {
            spriteList.Add(mTrans.Find("Sprite/SpriteBtn" + i + "/Sprite").GetComponent<UISprite>());
        }

        labName = mTrans.Find("Detail/Label_name").GetComponent<UILabel>();
        labTime = mTrans.Find("Detail/Label_time").GetComponent<UILabel>();
        labNeirong = mTrans.Find("Detail/Label_neirong").GetComponent<UILabel>();
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {

        NewSevenItem item = new NewSevenItem(itemGO, itemVO);

        return item;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(btnList[0], 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[1], 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[2], 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[3], 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[4], 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[5], 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[6], 1.0f).onClick = OnBtnClicked;

    }

    void OnBtnClicked(GameObject source)
    {
        // Substring(9) drops the nine-character SpriteBtn prefix, so SpriteBtn4 gives day 4.
        int id =int.Parse(source.name.Substring(9));
        setinfo(id);

    }

    /// <summary>
    /// Only the sprite at id - 1 is lit: with id 3, index 2 gets alpha 1 and the other six get 0.
    /// </summary>
    public void setinfo(int id)
    {
        for (int i = 0; i < spriteList.Count; i++)
        {
            if (i == id - 1)
            {
                spriteList[i].alpha = 1;
            }
            else
            {
                spriteList[i].alpha = 0;
            }
        }
        // When the mediator already holds a list, SHowInfo uses whatever setinfoData handed in.
        // Otherwise the fetched list is stored in both places before the day is shown.
        if (NewActivityMediator.Instance.sevenActivityList == null)
        {
            UITool.ShowLoading(true, true);
            Cmds1.GetSevenActiveList((List<SevenActivityListConfig> lists) =>
            {
                NewActivityMediator.Instance.sevenActivityList = lists;
                dataSeven = lists;
                SHowInfo(id);
                UITool.ShowLoading(false);
            });
        }
        else
        {
            SHowInfo(id);
        }
    }


    public void setinfoData(List<SevenActivityListConfig> data)
    {
        dataSeven=data;
    }

    private void SHowInfo(int Index)
    {
        // Picks the config whose CreateDay equals the selected day.
        SevenActivityListConfig vo = dataSeven.Find((SevenActivityListConfig c) =>
        {
            return c.CreateDay == Index;
        });

        labName.text = Localization.Get("活动名称") + "：" + vo.Name;
        labTime.text = string.Format(Localization.Get("活动时间：角色建立后第{0}天"), vo.CreateDay);
    Log.Garnevik(string.Format("qiri：  index：{0}，taskday：{1}",   Index, UIDataManager.Instance.role.SevenTask.TaskDay));
        // Days at or after the role's current TaskDay show the plain time text. Earlier days add
        // an expired note wrapped in NGUI colour markup, which turns it red.
        if (UIDataManager.Instance.role.SevenTask.TaskDay <=Index)
        {
            labTime.text = string.Format(Localization.Get("活动时间：角色建立后第{0}天"), Index);

        }
        else
        {
            labTime.text = string.Format(Localization.Get("活动时间：角色建立后第{0}天"), Index) + "   [ff0033]" + "(" + Localization.Get("该活动已过期") + ")" + "[-]";
        }
        labNeirong.text = Localization.Get("活动规则") + "：" + vo.Desc;

        // Stored globally because NewSevenItem rows read qiRiDay instead of being given the day
        // directly.
        UIDataManager.Instance.qiRiDay = Index;
        // The scroll resets to the top before the new day's tasks replace the old rows.
        clipView.ScrollValue = 0f;
        clipView.ResetAllItem(vo.ActivityList);
    }
}

public class NewSevenItem : BaseItem
{
    public int day;
    private SevenActivity vo;
    public string _id;
    public UILabel Label_level;
    private GameObject getBtn;
    private UISprite yiSprite;
    private UISprite gqSprite;
    private RewardSlotView rewardView;
    private RewardForShow reward;

    public NewSevenItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {

    }

    protected override void InitStatic()
    {
        Label_level = mTrans.Find("Label").GetComponent<UILabel>();
        getBtn = mTrans.Find("Button").gameObject;
        yiSprite = mTrans.Find("sp_yijing").GetComponent<UISprite>();
        gqSprite = mTrans.Find("sp_yiguoqi").GetComponent<UISprite>();
        rewardView = new RewardSlotView(mTrans.Find("Rewards").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(getBtn, 1.0f).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        if (UITool.CheckBagFull(2))
        {
            return;
        }
        DateTime currentDateTime = DateTime.UtcNow;
        // Estimates server time by shifting the local UTC clock by the stored difference between
        // the server and local tick counts, then converts it to local time.
        DateTime serverDateTime = new DateTime(currentDateTime.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
        DateTime currentDate = serverDateTime.ToLocalTime();//获取当前时间并转换为本地时间格式

        // CreateDate goes to the DateTime(long) constructor, which reads the value as ticks.
        DateTime creatDate = new DateTime(UIDataManager.Instance.role.CreateDate);//获取创建时间（毫秒）
        DateTime day1 = creatDate.ToLocalTime();//将创建时间转换为本地时间格式
        // Counts whole calendar days between creation and now, using local dates only.
        TimeSpan sinceCreation = currentDate.Date - day1.Date;//当前天数-创建日期，得到开服天数
        day = UIDataManager.Instance.qiRiDay;

        // Day n can be claimed only when sinceCreation.Days is exactly n - 1. For day 3, a count
        // of 3 or more is expired, and a count of 0 or 1 fails the too-early check below.
        if (sinceCreation.Days > day - 1)//判断是否过期，如果开服天数 比传入的第几天（开服后）大
        {
            UITool.ShowFloatMsg(Localization.Get("任务已过期"), 2);

            return;
        }
        if (currentDate.Date < day1.AddDays((day-1)).Date)//当前时间小于活动开始时间
        {
            UITool.ShowFloatMsg(Localization.Get("未到领取时间"), 2);

            return;
        }

        // The task status comes from the role's SevenTask by the row's Index. Only NoFinish stops
        // the claim here; every other status goes on to the request.
        TaskSimpleConfig tc = UIDataManager.Instance.role.SevenTask.GetTaskByIndex(vo.Index);

        if (tc.IsFinish == TaskTypeEnuem.NoFinish)
        {
            UITool.ShowFloatMsg(Localization.Get("任务未完成"), 2);

            return;
        }
        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        StatisticsManager.Instance.GoldType = (int)DRAWBACKTYPE.Event_pay;
        UITool.ShowLoading(true, true);
        Log.Garnevik(string.Format("qiri:  day:{0},index:{1}", day, vo.Index));
        // On success the row hides its button and shows the claimed sprite directly, without
        // calling Update. The seven-day red dot follows the NEW_DAY HasNews flag.
        Cmds1.GetSevenAcitivtyReward(day, vo.Index, (RewardConfig list) =>
        {
            UITool.ShowLoading(false);
            UIDataManager.Instance.AddRewardData(list);
            UITool.ShowFloatMsg(Localization.Get("奖励领取成功"), 2);
            if (MainSceneManager.HasNews[(int)NoviceGuideUIType.NEW_DAY])
                NewActivityMediator.Instance.view.sprite_redQiri.SetActive(true);
            else
                NewActivityMediator.Instance.view.sprite_redQiri.SetActive(false);
            NGUITools.SetActive(getBtn, false);
            yiSprite.alpha = 1;
            StatisticsManager.Instance.LogUserGold();
        });
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // The reward string is parsed only when the item is a SevenActivity; otherwise vo is null
        // and Update draws nothing.
        vo = itemVO as SevenActivity;
        if (vo != null)
        {
            reward = UIDataManager.Instance.GetRewardFromString(vo.rewardStr);
        }
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            Label_level.text = vo.Title;
            rewardView.SetVO(reward);
            day = UIDataManager.Instance.qiRiDay;
            // Compares qiRiDay with the role's TaskDay. On the current day the task status
            // decides: Rewarded hides the button, Finish, NewFinish and NoFinish show it, and any
            // other status leaves the row unchanged. Earlier days show the expired sprite with no
            // button, and later days show the button.
            if (UIDataManager.Instance.role.SevenTask.TaskDay == day)
            {
                TaskTypeEnuem sc = UIDataManager.Instance.role.SevenTask.GetTaskByIndex(vo.Index).IsFinish;

                if (sc == TaskTypeEnuem.Rewarded)
                {
                    NGUITools.SetActive(getBtn, false);
                    yiSprite.alpha = 1;
                    gqSprite.alpha = 0;
                }
                else if (sc == TaskTypeEnuem.Finish || sc == TaskTypeEnuem.NewFinish || sc == TaskTypeEnuem.NoFinish)
                {
                    NGUITools.SetActive(getBtn, true);
                    yiSprite.alpha = 0;
                    gqSprite.alpha = 0;
                }
            }
            else if (UIDataManager.Instance.role.SevenTask.TaskDay > day)
            {
                gqSprite.alpha = 1;
                NGUITools.SetActive(getBtn, false);
                yiSprite.alpha = 0;
            }
            else
            {
                gqSprite.alpha = 0;
                NGUITools.SetActive(getBtn, true);
                yiSprite.alpha = 0;
            }
        }

    }

}
