/// <summary>
/// 抽卡界面展示的卡牌 (UIDataManager.ShowCardConfig): the names of the cards the store shows, one
/// picked from each list.
/// </summary>
public class ShowCardConfig
{
    /// <summary>
    /// 四星卡牌名, joined by ','
    /// </summary>
    public string Point4Hero;

    /// <summary>
    /// 五星卡牌名, joined by ','
    /// </summary>
    public string Point5Hero;
}
