/// <summary>
/// 抽卡价格表: the price of one way of drawing cards (DataReader.cardPricesConfig).
/// </summary>
public class GetNewCardPriceConfig
{
    /// <summary>
    /// 抽卡方式
    /// </summary>
    public GetNewCardType Type;

    /// <summary>
    /// 价格 (金币 or 元宝, as the way is)
    /// </summary>
    public int Price;
}
