using System.Collections.Generic;

/// <summary>
/// 排序方法 for cards and equipment.
/// </summary>
public static class DataSort
{
    /// <summary>
    /// Higher Force first.
    /// </summary>
    public static int SortEquipByForce(EquipmentBag a, EquipmentBag b)
    {
        return b.GetEquipmentConfig().Force.CompareTo(a.GetEquipmentConfig().Force);
    }

    /// <summary>
    /// Items no card wears first, so they are the ones used up.
    /// </summary>
    public static int SortEquipByUsed(EquipmentBag a, EquipmentBag b)
    {
        return (a.UserCard != null).CompareTo(b.UserCard != null);
    }

    /// <summary>
    /// Sorts the cards in place, highest first, by fight or level, and has each show that value.
    /// </summary>
    public static void SortHeroCard(List<HeroConfig> list, HeroCardSortType type)
    {
        foreach (HeroConfig hero in list)
        {
            hero.sortType = type;
        }
        if (type == HeroCardSortType.Fight)
        {
            list.Sort((a, b) => b.HeroFightNum().CompareTo(a.HeroFightNum()));
        }
        else
        {
            list.Sort((a, b) => b.Level.CompareTo(a.Level));
        }
    }
}
