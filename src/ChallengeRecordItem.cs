/*
 * Renders one row of the arena challenge log from a JjcLogConfig. UpdateItemVO stores the entry,
 * and Update passes its nick and local time to SetRecordInfo. SetRecordInfo compares the entry's
 * FromPlayerId with the current role's id to pick the win or lose badge, the sentence and the
 * portrait. The again button sends the stored entry to the static ChallengeView.recordView.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Scripts.Net;

/// <summary>
/// 挑战记录Item-Script
/// </summary>
public class ChallengeRecordItem : BaseItem
{
    Role _role;

    JjcLogConfig vo;

    public UIButton AgainBtn;

    public UILabel MUiLabel;

    public List<GameObject> ShowGO;
    public UISprite WinIcon;
    public UISprite IconSprite;

    public ChallengeRecordItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
    }

    protected override void InitStatic()
    {
        cachedGO.SetActive(true);
        // The win marker and the again button both start hidden; ShowGO keeps them reachable as
        // entries 0 and 1.
        ShowGO = new List<GameObject>();
        ShowGO.Add(mTrans.Find("Win").gameObject);
        mTrans.Find("Win").gameObject.SetActive(false);
        ShowGO.Add(mTrans.Find("Button_Again").gameObject);
        AgainBtn = mTrans.Find("Button_Again").GetComponent<UIButton>();
        mTrans.Find("Button_Again").gameObject.SetActive(false);
        MUiLabel = mTrans.Find("Label_Tip0").GetComponent<UILabel>();
        WinIcon = mTrans.Find("WinIcon").GetComponent<UISprite>();
        IconSprite = mTrans.Find("Icon/Sprite_Icon").GetComponent<UISprite>();
    }

    protected override void AddEvent()
    {
        EventDelegate.Add(AgainBtn.onClick, AgainBtnCallback);
    }

    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as JjcLogConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            // A winNum of 1 means the entry's challenger won; SetRecordInfo flips this for rows
            // where the current player was the one challenged.
            bool state = vo.winNum== 1;
            // InsertDate is converted to local time before formatting, giving month/day followed
            // by 24-hour time with seconds.
            SetRecordInfo(vo.Nick, vo.InsertDate.ToLocalTime().ToString("MM/dd HH:mm:ss"), state);
        }
    }

    void AgainBtnCallback()
    {
        AudioTool.PlaySound("Ui_button.mp3");

        // recordView is static and is set in ChallengeView.InitStatic; the null check skips the
        // call until that panel has been built.
        if (ChallengeView.recordView != null)
            ChallengeView.recordView.AgainBtnDelegate(vo);
    }

    private void SetRecordInfo(string roleName, string dateTime, bool state)
    {
        string str;
        // The outcome is read from the current player's side. A challenger who won, or a defender
        // whose challenger lost (winNum not 1), gets the 149-pixel win badge; every other case
        // gets the 108-pixel lose badge.
        if (state && vo.FromPlayerId == UIDataManager.Instance.role._id)
        {
            WinIcon.spriteName = "win";
            WinIcon.width = WinIcon.height = 149;
            str = Localization.Get("你胜利了");
        }
        else if (!state && vo.FromPlayerId != UIDataManager.Instance.role._id)
        {
            WinIcon.spriteName = "win";
            WinIcon.width = WinIcon.height = 149;
            str = Localization.Get("你胜利了");
        }
        else
        {
            WinIcon.spriteName = "lose";
            WinIcon.width = WinIcon.height = 108;
            str = Localization.Get("你失败了");
        }

        HeroConfig head;
        // The portrait shows the other side: the defender's ToHeadCard when the player made the
        // challenge, otherwise the challenger's HeadCard, each with its own arguments to
        // GetHeroConfigFromSimple.
        if (vo.FromPlayerId == UIDataManager.Instance.role._id)
        {
            MUiLabel.text = string.Format(Localization.Get("你在 {0} 挑战了 {1},{2}"), dateTime, vo.ToNick, str);
            head = vo.ToHeadCard.GetHeroConfigFromSimple(true, 0);
        }
        else
        {
            MUiLabel.text = string.Format(Localization.Get("{0} 在 {1} 挑战你, {2}"), roleName, dateTime, str);
            head = vo.HeadCard.GetHeroConfigFromSimple(false, 1);
        }
        // With no hero config, the label text is already set but the icon sprite keeps whatever it
        // showed before.
        if (head == null)
        {
            return;
        }

        UITool.SetCardIcon(IconSprite, null, head.Name, head.LvData.Quality);
    }
}
