/// <summary>
/// 抽卡方式: the key of DataReader.cardPricesConfig and what Cmds1.GetNewCard sends.
/// </summary>
public enum GetNewCardType
{
    /// <summary>
    /// 金币单抽
    /// </summary>
    Coin = 1,
    /// <summary>
    /// 金币十连抽
    /// </summary>
    Coin10 = 2,
    /// <summary>
    /// 元宝单抽
    /// </summary>
    ProbDiamond = 3,
    /// <summary>
    /// 元宝十连抽
    /// </summary>
    ProbDiamond10 = 4,
    /// <summary>
    /// 神将抽卡
    /// </summary>
    GodCard = 5,
}
