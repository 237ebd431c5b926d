/// <summary>
/// 文字: the one-character signs that card screens show for a card's job (HeroConfig.Character,
/// 0 for none) and country (HeroConfig.Country, 1-based, so CountrySign[Country - 1]).
/// </summary>
public class Language
{
    public static readonly string[] JobSign = { "", "辅", "攻", "防" };

    public static readonly string[] CountrySign = { "蜀", "魏", "吴", "群" };
}
