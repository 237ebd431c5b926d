/// <summary>
/// 出战配置: one card of the player's team in a battle (DataSource.CurrentPlyaerTeam).
/// </summary>
public class BattleConfig
{
    /// <summary>
    /// 出战的卡牌
    /// </summary>
    public HeroConfig hero;
}
