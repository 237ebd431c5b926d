/// <summary>
/// 掉落翻倍的副本类型: the key of what Cmds1.GetMoreRewardInfo answers.
/// </summary>
public enum DropMoreType
{
    /// <summary>
    /// 普通副本
    /// </summary>
    PuTong = 1,
}
