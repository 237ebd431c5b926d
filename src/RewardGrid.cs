using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One slot of a reward row: the icon of the reward (a coin, a card, an item... by its name) and
/// how many.
/// </summary>
public class RewardGrid : BaseView
{
    private UISprite icon;
    private UILabel countLabel;

    public RewardGrid(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        icon = mTrans.Find("Icon").GetComponent<UISprite>();
        countLabel = mTrans.Find("Count").GetComponent<UILabel>();
    }

    /// <summary>Shows one reward: its name and how many.</summary>
    public void SetVO(KeyValuePair<string, int> reward)
    {
        icon.spriteName = reward.Key;
        countLabel.text = "x" + reward.Value;
    }
}
