/*
 * Drives one row of a reward list: each row holds a TargetReward whose Target is compared against
 * the role's StartSevenDiamond value, and it offers a claim button. UpdateItemVO stores the row
 * data and parses its reward string. Update redraws the labels and chooses between the button and
 * two badges from a per-day status table. OnBtnClicked checks bag space, the day range and the
 * threshold, then calls the server; on success it marks the local status as claimed.
 */
using UnityEngine;
using System.Collections.Generic;
public class NGItem : BaseItem
{
    /// <summary>
    /// Row data cast from the item VO. It is null when the VO is not a TargetReward, and then
    /// Update leaves every widget as it was.
    /// </summary>
    private TargetReward vo;

    public string _id;
    public UILabel Label_level;
    public UILabel Label_Progress;
    private GameObject getBtn;
    private UISprite yiSprite;
    private UISprite gqSprite;
    private RewardSlotView rewardView;
    /// <summary>
    /// Parsed from vo.Reward in UpdateItemVO and handed to rewardView on each Update.
    /// </summary>
    private RewardForShow reward;
    public NGItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
    }


    protected override void InitStatic()
    {
        // Child names must match the prefab exactly, since each Find result is used without a null
        // check.
        Label_level = mTrans.Find("Label").GetComponent<UILabel>();
        Label_Progress = mTrans.Find("Label_Progress").GetComponent<UILabel>();
        getBtn = mTrans.Find("Button").gameObject;
        yiSprite = mTrans.Find("sp_yijing").GetComponent<UISprite>();
        gqSprite = mTrans.Find("sp_yiguoqi").GetComponent<UISprite>();
        rewardView = new RewardSlotView(mTrans.Find("Rewards").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(getBtn, 1f).onClick = OnBtnClicked;
    }
    private void OnBtnClicked(GameObject source)
    {
        // Returns before any server call when the bag check reports full; the argument 2 is passed
        // straight to UITool.
        if (UITool.CheckBagFull(2))
        {
            return;
        }

        // Refuses days past DurationDay. For the same condition, Update shows 0/target on an
        // unclaimed slot.
        if (UIDataManager.Instance.NGDay > DataReader.RoleDurationActivity.DurationDay)
        {
            UITool.ShowFloatMsg(Localization.Get("未到领取时间"), 2f);
            return;
        }

        if (UIDataManager.Instance.role.RoleInfo.StartSevenDiamond < vo.Target)
        {
            UITool.ShowFloatMsg(Localization.Get("未达到要求"), 2f);
            return;
        }
        UITool.ShowLoading(true, true, string.Empty);

        // The server key is the day and the reward id joined by a comma: NGDay 3 and Id 2 give
        // "3,2".
        string coderword = UIDataManager.Instance.NGDay.ToString() + "," + vo.Id.ToString();
        Cmds1.GetDurationActReward(coderword, (data) =>
        {
            // On success the loading overlay is removed and the rewards are added. Today's local
            // status is set to 1, so the next Update keeps the claimed badge without refetching.
            UITool.ShowLoading(false, true, string.Empty);
            UIDataManager.Instance.AddRewardData(data, false, true);
            // Id 1 writes RewardOne and any other Id writes RewardTwo. Update picks the slot by
            // voIndex (0 reads RewardOne), so the first row is expected to carry Id 1.
            if (vo.Id==1)
            {
                DataReader.RoleDurationActivity.GetStartReward[UIDataManager.Instance.NGDay].RewardOne = 1;
            }
            else
            {
                DataReader.RoleDurationActivity.GetStartReward[UIDataManager.Instance.NGDay].RewardTwo = 1;
            }
            UITool.ShowFloatMsg(Localization.Get("奖励领取成功"), 2f);
            NGUITools.SetActive(getBtn, false);
            yiSprite.alpha = 1;
            StatisticsManager.Instance.LogUserGold();
           
        }, null);
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // The as cast yields null for other types, which leaves reward from the previous VO
        // untouched.
        vo = itemVO as TargetReward;

        if (vo != null)
        {
            reward = UIDataManager.Instance.GetRewardFromString(vo.Reward);
        }
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            Label_level.text = string.Format(Localization.Get("[FFF3B5]当日累计充值[-][6666ff]{0}[-][FFF3B5]元宝可获得:[-]"), vo.Target.ToString());
            rewardView.SetVO(reward);
            // Progress reads current/target, e.g. 350/500. The status switch below may overwrite
            // or clear it.
            Label_Progress.text = UIDataManager.Instance.role.RoleInfo.StartSevenDiamond + "/" + vo.Target;
            // Row 0 reads the RewardOne status and every other row reads RewardTwo; both switches
            // use the same mapping.
            if (voIndex == 0)
            {
                switch (DataReader.RoleDurationActivity.GetStartReward[UIDataManager.Instance.NGDay].RewardOne)
                {
                    // Status 0: button shown and both badges hidden. The progress text resets to
                    // 0/target once NGDay exceeds DurationDay.
                    case 0:
                        NGUITools.SetActive(getBtn, true);
                        yiSprite.alpha = 0;
                        gqSprite.alpha = 0;
                        if (UIDataManager.Instance.NGDay> DataReader.RoleDurationActivity.DurationDay)
                        {
                            Label_Progress.text = "0" + "/" + vo.Target;
                        }
                        break;
                    // Status 1, which the claim callback also sets: button hidden, yiSprite shown,
                    // progress cleared.
                    case 1:
                       
                        NGUITools.SetActive(getBtn, false);
                        yiSprite.alpha = 1;
                        gqSprite.alpha = 0;
                        Label_Progress.text = "";
                        break;
                    // Status 2: gqSprite is shown instead of yiSprite. Any other value leaves the
                    // widgets as the last status set them.
                    case 2:
                        gqSprite.alpha = 1;
                        NGUITools.SetActive(getBtn, false);
                        yiSprite.alpha = 0;
                        Label_Progress.text = "";
                        break;
                    default:
                        break;
                }
               
            }
            else
            {
                switch (DataReader.RoleDurationActivity.GetStartReward[UIDataManager.Instance.NGDay].RewardTwo)
                {
                    case 0:
                        NGUITools.SetActive(getBtn, true);
                        yiSprite.alpha = 0;
                        gqSprite.alpha = 0;
                        if (UIDataManager.Instance.NGDay> DataReader.RoleDurationActivity.DurationDay)
                        {
                            Label_Progress.text = "0" + "/" + vo.Target;
                        }
                        break;
                    case 1:
                   
                        NGUITools.SetActive(getBtn, false);
                        yiSprite.alpha = 1;
                        gqSprite.alpha = 0;
                        Label_Progress.text = "";
                        break;
                    case 2:
                        gqSprite.alpha = 1;
                        NGUITools.SetActive(getBtn, false);
                        yiSprite.alpha = 0;
                        Label_Progress.text = "";
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
