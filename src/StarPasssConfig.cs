/// <summary>
/// 章节星级奖励表: the reward for enough stars in a chapter (DataReader.StarPasssConfigs). Hard
/// chapters count from 51.
/// </summary>
public class StarPasssConfig
{
    /// <summary>
    /// 章节
    /// </summary>
    public int Chapter;

    /// <summary>
    /// 需要的星数
    /// </summary>
    public int Condition;

    /// <summary>
    /// 奖励, in the form UIDataManager.GetRewardFromString reads
    /// </summary>
    public string Rewards;
}
