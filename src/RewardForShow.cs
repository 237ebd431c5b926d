using System.Collections.Generic;

/// <summary>
/// 展示用的奖励: the entries of a reward text in order (UIDataManager.GetRewardFromString).
/// </summary>
public class RewardForShow
{
    /// <summary>
    /// 每项奖励: its name (金币, 元宝, 体力, 经验, or the name of a card, item or fragment) and how many
    /// </summary>
    public List<KeyValuePair<string, int>> Items = new List<KeyValuePair<string, int>>();
}
