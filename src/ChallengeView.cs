/*
 * Drives the arena main panel. It wires the rule, ranking, record, defence-setup, buy-chance and
 * refresh buttons, and shows the player's rank as digit sprites, the remaining challenges out of 5
 * and the defence line-up with its total power. It also fills five opponent slots and runs a
 * once-per-second cooldown countdown. InitStatic must build every child view before AddEvent binds
 * handlers by ArenaBtns index; it also creates the static recordView that log rows use. Show(true)
 * refreshes the defence cards and requests the cooldown, whose reply starts the timer; every Show
 * call also updates the record button's news dot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Scripts.Net;
using PureMVC.Patterns;
using Sollavio.Util;
using UnityEngine;

public class ChallengeView : BasePanel
{
    private GameObject closeBtn;
    public StringDelegate onClickBtn;
    public GameObject MainViewGO;
    public UILabel MyRankingUiLabel;
    private List<UISprite> numbers;
    public UILabel MyChallengeTimeUiLabel;
    public UILabel MyFightUiLabel;

    public List<UIButton> ArenaBtns = new List<UIButton>();
    public GameObject RuleGO;
    public UILabel RuleUiLabel;
    public GameObject RuleCloseBtn;

    public List<ChallengeRoleItem> ChallengeRoles = new List<ChallengeRoleItem>();


    public static ChallengeRecordView recordView;

    private DefendCardItemView defendView;

    private UISprite recordTips;

    private ShopConfig bagGridProp;
    public UILabel Label_ChallengeTime;
    public TimeSpan timeSpan;

    public PvpFightCDConfig pvpFightCDConfig;

    public bool changeFree;

    public ChallengeView(GameObject go) : base(go)
    {
        // This shop entry supplies the price, amount and effect text for the buy-chance dialog and
        // the price checked in RefreshData.
        bagGridProp = DataReader.GetShopConfig(BuyShopItemType.BuyJJCNum.ToString());
    }

    protected override void InitStatic()
    {
        MainViewGO = mTrans.Find("Center/MainView").gameObject;


        closeBtn = mTrans.Find("Btn_Close").gameObject;
        // ArenaBtns order is fixed as rule, ranking, record, set cards, buy chance and refresh,
        // matching indices 0 to 5 in AddEvent; adding a button in between shifts every handler.
        var tmp = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Rule").gameObject.GetComponent<UIButton>();
        ArenaBtns.Add(tmp);
        tmp = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Ranking").gameObject.GetComponent<UIButton>();
        ArenaBtns.Add(tmp);
        tmp = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Record").gameObject.GetComponent<UIButton>();
        recordTips = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Record/Tips").gameObject.GetComponent<UISprite>();
        ArenaBtns.Add(tmp);
        tmp = MainViewGO.transform.Find("Defend/Button_SetCards").gameObject.GetComponent<UIButton>();
        ArenaBtns.Add(tmp);
        tmp = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_buychance").gameObject.GetComponent<UIButton>();
        ArenaBtns.Add(tmp);
        tmp = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_refresh").gameObject.GetComponent<UIButton>();
        ArenaBtns.Add(tmp);
        // The rule button's sprite is resized to 83 by 37 only when the language is English.
        if (Localization.language== "English")
        {
            var sprite = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Rule/Sprite").gameObject.GetComponent<UISprite>();
            sprite.width = 83;
            sprite.height = 37;
        }
        MyRankingUiLabel = MainViewGO.transform.Find("MyRoleInfo/Ranking/Label_Ranking").gameObject.GetComponent<UILabel>();
        numbers = new List<UISprite>();
        // There are six digit sprites, Sprite0 to Sprite5, so SetMyRankingUiLabel can draw ranks
        // of up to six characters.
        for (int i = 0; i < 6; i++)
        {
            numbers.Add(MainViewGO.transform.Find("MyRoleInfo/Ranking/Numbers/Sprite" + i).GetComponent<UISprite>());
        }

        //time
        MyChallengeTimeUiLabel = MainViewGO.transform.Find("MyRoleInfo/Chance/Label_Time").gameObject.GetComponent<UILabel>();

        Label_ChallengeTime = MainViewGO.transform.Find("MyRoleInfo/Chance/Label_ChallengeTime").gameObject.GetComponent<UILabel>();
        //combat effectiveness
        MyFightUiLabel = MainViewGO.transform.Find("MyRoleInfo/Fight/Label_Ranking").gameObject.GetComponent<UILabel>();


        RuleGO = mTrans.Find("Center/Rule").gameObject;
        RuleUiLabel = mTrans.Find("Center/Rule/Panel/Label").gameObject.GetComponent<UILabel>();
        RuleCloseBtn = mTrans.Find("Center/Rule/Btn_Close").gameObject;

        // Setting the static field here lets ChallengeRecordItem reach the record view; a later
        // panel instance replaces it.
        recordView = new ChallengeRecordView(mTrans.Find("Center/Record").gameObject);

        GameObject template = MainViewGO.transform.Find("Challenge/Role").gameObject;
        Vector3 templatePos = template.transform.localPosition;
        ChallengeRoleItem role = new ChallengeRoleItem(template);
        ChallengeRoles.Add(role);
        // The template itself is slot 0. Four clones sit to its right at offsets 170, 340, 510 and
        // 680, giving the five ChallengeRoles that SetChallengeRoles fills.
        for (int i = 1; i < 5; i++)
        {
            GameObject clone = UnityEngine.Object.Instantiate(template);
            UITool.AddChild(clone, template.transform.parent.gameObject);
            clone.transform.localPosition = templatePos + new Vector3(i * 170, 0, 0);
            role = new ChallengeRoleItem(clone);
            ChallengeRoles.Add(role);
        }

        defendView = new DefendCardItemView(MainViewGO.transform.Find("Defend").gameObject);
    }

    protected override void AddEvent()
    {
        // The close button forwards its GameObject name to onClickBtn, leaving the close action to
        // whoever sets that delegate.
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(RuleCloseBtn).onClick = ClickRuleClose;
        EventDelegate.Add(ArenaBtns[0].onClick, ClickRuleBtn);
        EventDelegate.Add(ArenaBtns[1].onClick, ClickRankingBtn);
        EventDelegate.Add(ArenaBtns[2].onClick, ClickRecordBtn);
        EventDelegate.Add(ArenaBtns[3].onClick, ClickSetCardsBtn);
        EventDelegate.Add(ArenaBtns[4].onClick, buyChanceBtn);
        EventDelegate.Add(ArenaBtns[5].onClick, refreshChangeler);
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    void refreshChangeler()
    {
        Facade.Instance.SendNotification("REFRESH_CHALLENGE");
    }
    void buyChanceBtn()
    {
        UIDataManager.Instance.BuyShopItem(BuyShopItemType.BuyJJCNum);
        // Confirming the dialog calls EnterRefrashBtn, which goes on to RefreshData only when
        // isClick is true; the price and amount appear in red and green NGUI color tags.
        MsgBox.Instance.Show(EnterRefrashBtn, string.Empty, string.Format(Localization.Get("确定花费 [ff0000]{0} [-]元宝购买 [00ff00]{1}[-]个 {2}?"),
            bagGridProp.currPrice, bagGridProp.effectValue, Localization.Get(bagGridProp.effect)), Localization.Get("确定"), Localization.Get("取消"), true);
    }
    void EnterRefrashBtn(bool isClick)
    {
        if (isClick)
        {
            RefreshData();
        }
    }
    void RefreshData()
    {
        // The indexer expects a BuyJJCNum entry in the purchase-record dictionary. The purchase
        // stops, each check showing its own message, if the remaining count or the gold is short;
        // otherwise BuyShopItem is sent and the reward is added on success.
        BuyTimesRecord record = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.BuyJJCNum];
        if (UITool.CheckFrequencyLack(record.CurrentTime, record.MaxTime, Localization.Get("亲，购买次数不足，提高VIP等级，可获得更多购买次数！")))
        {
            UITool.ShowLoading(false, true, string.Empty);
            return;
        }

        if (UITool.CheckGoldLack(bagGridProp.currPrice, Localization.Get("元宝不足来一发")))
        {
            return;
        }
        BuyData data = new BuyData
        {
            BuyShopItemType = bagGridProp._id
        };
        Cmds1.BuyShopItem(data, (RewardConfig param) =>
            {
                UIDataManager.Instance.AddRewardData(param);
                UITool.ShowLoading(false, true, string.Empty);
                UITool.ShowFloatMsg(Localization.Get("购买成功"));
            },null);
    }
    void ClickRuleBtn()
    {
        AudioTool.PlaySound("Ui_button.mp3");
        ShowRuleGO();
    }

    void ClickRankingBtn()
    {
        AudioTool.PlaySound("Ui_button.mp3");
        Facade.Instance.SendNotification("OPEN_ArenaRank");
    }

    void ClickRecordBtn()
    {
        AudioTool.PlaySound("Ui_button.mp3");
        ShowRecordGO();
    }

    void ClickSetCardsBtn()
    {
        AudioTool.PlaySound("Ui_button.mp3");
        // Both flags are set before the notification goes out, so they are already in place when
        // OPEN_EMBATTLE is handled.
        UiEmbattle.IsDefence = true;
        SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;
        Facade.Instance.SendNotification("OPEN_EMBATTLE");
    }

    public void SetMyRankingUiLabel(string ranking)
    {
        MyRankingUiLabel.text = ranking;
        // All six digits are hidden first, then one sprite per character is shown, named after
        // that character. For "123", sprites 0 to 2 show 1, 2 and 3, and sprites 3 to 5 stay
        // hidden.
        foreach (var num in numbers)
        {
            num.alpha = 0;
        }
        for (int i = 0, imax = ranking.Length; i < imax; i++)
        {
            string str = ranking.Substring(i, 1);
            numbers[i].alpha = 1;
            numbers[i].spriteName = str;
        }
    }

    public void SetMyChallengeTimeUiLabel(string time)
    {
        // Zero remaining shows in red and any other value in green, over a fixed total of 5; "3"
        // gives [32CD32]3[-] / 5.
        string color = time != "0" ? "[32CD32]" : "[ff0000]";
        MyChallengeTimeUiLabel.text = color + time + "[-] / 5";
    }
    public void SetChallgeLeftTime(PvpFightCDConfig _pvpFightCDConfig)
    {
        pvpFightCDConfig = _pvpFightCDConfig;
        // Removing before adding keeps a single one-second registration when the cooldown is set
        // again; the direct call then updates the label without waiting for the first tick.
        TimerMgr.Instance.RemoveCallBack(ChallgeLeftTimeChange, TimerMgr.RepeatType.OneSecond);
        TimerMgr.Instance.AddCallBack(ChallgeLeftTimeChange, TimerMgr.RepeatType.OneSecond);
        ChallgeLeftTimeChange();
    }
    void ChallgeLeftTimeChange()
    {
        // Estimates server time by adding the server-minus-local tick gap stored in UIDataManager
        // to the current UTC ticks. It then shifts the result by 7 hours for the Vietnam language
        // and 8 otherwise before comparing it with the cooldown end.
        DateTime dt =new DateTime(System.DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
        int hourOffset = Localization.language == "Vietnam" ? 7 : 8;
        dt = dt.AddHours(hourOffset);
        {
            // The cooldown ends CDminute minutes after LastRefurbishTick, and the remaining time
            // is that end minus the adjusted now.
            DateTime lastRefresh = new DateTime(pvpFightCDConfig.LastRefurbishTick);
            DateTime cooldownEnd = lastRefresh.AddMinutes(pvpFightCDConfig.CDminute);
            timeSpan = cooldownEnd - dt;
            // Once the end has passed, challenges are free, the label clears and the timer
            // unregisters itself, so only another SetChallgeLeftTime call restarts it.
            if (timeSpan.Ticks < 0)
            {
                changeFree = true;
                Label_ChallengeTime.text = string.Empty;
                TimerMgr.Instance.RemoveCallBack(ChallgeLeftTimeChange, TimerMgr.RepeatType.OneSecond);
            }
            else
            {
                changeFree = false;
                // Days fold into the hour field, so the text can pass 24 hours: 1 day 2 h 3 min 4
                // s prints 26:03:04.
                Label_ChallengeTime.text = ((24 * (timeSpan.Days) + timeSpan.Hours)).ToString("00") + ":" + (timeSpan.Minutes).ToString("00") + ":" + (timeSpan.Seconds).ToString("00");
            }
        }
        
    }

    private void SetMyFightUiLabel(string value)
    {
        MyFightUiLabel.text = value;
    }

    //防御英雄 排名 挑战次数
    public void SetMainViewInfo(string ranking, string challengeTime)
    {
        SetMyRankingUiLabel(ranking);
        SetMyChallengeTimeUiLabel(challengeTime);
        SetDefendCards();
    }

    public void SetDefendCards()
    {
        // The power label reads defendView.fight, which SetDefendCards has just recomputed, so
        // these two calls must run in this order.
        List<HeroConfig> arenaList = UIDataManager.Instance.GetArenaZhen();
        defendView.SetDefendCards(arenaList);
        SetMyFightUiLabel(defendView.fight.ToString());
    }

    public void SetChallengeRoles(Dictionary<int, JjcRole> list)
    {
        List<JjcRole> roleList = new List<JjcRole>();
        // Null opponents are dropped, and the rest are sorted by jjcRank from lowest to highest.
        foreach (JjcRole role in list.Values)
        {
            if (role == null)
                continue ;
            roleList.Add(role);
        }

        roleList = roleList.OrderBy(role => role.jjcRank).ToList();
        int index = roleList.Count;
        // The first Count slots take the opponents; slots past that are blanked.
        for (int i = 0; i < ChallengeRoles.Count; i++)
        {
            ChallengeRoles[i].ResetItemVO(i < index ? roleList[i] : null);
        }
    }

    public void ShowRuleGO()
    {
        if (!NGUITools.GetActive(RuleGO))
            NGUITools.SetActive(RuleGO, true);

        SetRuleUiLabel();
    }

    public void CloseRuleGO()
    {
        if (NGUITools.GetActive(RuleGO))
            NGUITools.SetActive(RuleGO, false);
    }

    void SetRuleUiLabel(string content = null)
    {
        // Only non-empty content replaces the rule text, so ShowRuleGO, which passes nothing,
        // leaves the existing text.
        if (!string.IsNullOrEmpty(content))
            RuleUiLabel.text = content;
    }

    void ClickRuleClose(GameObject source)
    {
        CloseRuleGO();
    }

    public void ShowRecordGO()
    {
        recordView.Show(true);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            SetDefendCards();
            UITool.ShowLoading(true, true, string.Empty);

            //开始计时
            Cmds1.HandleGetPvpFightCDById((data) =>
            {
                SetChallgeLeftTime(data);
                // The loading indicator shown above is hidden only when the cooldown reply
                // arrives.
                UITool.ShowLoading(false, true, string.Empty);
            });
        }
        // This runs on both show and hide: the record dot gets alpha 1 only when HasNews holds
        // true for the Enemy notice type.
        if (MainSceneManager.HasNews.ContainsKey((int)NoticeTypeEnum.Enemy))
            setRecordTips = MainSceneManager.HasNews[(int)NoticeTypeEnum.Enemy] ? 1 : 0;
        else
            setRecordTips = 0;
    }

    /// <summary>
    /// A write-only property: the integer becomes the dot's alpha, so 1 shows it and 0 hides it.
    /// </summary>
    public int setRecordTips
    {
        set
        {
            recordTips.alpha = value;
        }
    }
}
