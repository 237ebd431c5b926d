using UnityEngine;

/// <summary>
/// The star reward of a chapter over the chapter map: the reward, the stars won against the stars
/// it needs, and whether it is claimed already (the chapter is in UIDataManager.RewardChapterList).
/// The close button hides it.
/// </summary>
public class BattlePassReward : MonoBehaviour
{
    /// <summary>The stars won in the chapter.</summary>
    public int starAmount;
    /// <summary>The chapter's id (hard chapters from 51).</summary>
    public int Pass_chapter;
    private RewardSlotView rewardView;
    private UILabel progressLabel;
    private GameObject claimedSprite;
    private GameObject closeBtn;

    /// <summary>Finds the parts and hides the reward until it is shown.</summary>
    public void Init()
    {
        rewardView = new RewardSlotView(transform.Find("Rewards").gameObject);
        progressLabel = transform.Find("Progress").GetComponent<UILabel>();
        claimedSprite = transform.Find("Claimed").gameObject;
        closeBtn = transform.Find("Btn_Close").gameObject;
        MouseClickEvent.Get(closeBtn).onClick = OnClickClose;
        gameObject.SetActive(false);
    }

    /// <summary>Whether the star reward of the chapter has been claimed.</summary>
    public static bool checkHasGetALLStar(int chapter)
    {
        return UIDataManager.Instance.RewardChapterList.Contains(chapter);
    }

    /// <summary>Shows the reward of the chapter's star config against starAmount.</summary>
    public void SetVO(StarPasssConfig config)
    {
        rewardView.SetVO(config.Rewards);
        progressLabel.text = string.Format("{0}/{1}", starAmount, config.Condition);
        claimedSprite.SetActive(checkHasGetALLStar(Pass_chapter));
    }

    private void OnClickClose(GameObject source)
    {
        gameObject.SetActive(false);
    }
}
