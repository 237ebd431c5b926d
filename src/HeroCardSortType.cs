/// <summary>
/// 卡牌排序方式: what DataSort.SortHeroCard orders by, and what a card grid shows beside the card
/// (HeroConfig.sortType).
/// </summary>
public enum HeroCardSortType
{
    /// <summary>
    /// 按等级
    /// </summary>
    Level = 0,
    /// <summary>
    /// 按战斗力
    /// </summary>
    Fight = 1,
}
