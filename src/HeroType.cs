/// <summary>
/// 武将特性: CardsAbuteValueConfig.HeroType, a class (肉盾, 辅助, 群攻, 治疗, 虎将) at one of three
/// grades (初级, 中级, 高级).
/// </summary>
public enum HeroType
{
    /// <summary>
    /// 未定义
    /// </summary>
    weidin = 0,
    RoudunLow = 1,
    RoudunNormal = 2,
    RoudunHeight = 3,
    FuzhuLow = 4,
    FuzhuNormal = 5,
    Fuzhuheight = 6,
    QungongLow = 7,
    QungongNormal = 8,
    QungongHeight = 9,
    ZhiliaoLow = 10,
    ZhiliaoNormal = 11,
    ZhiliaoHeight = 12,
    MengjiangLow = 13,
    MengjiangNormal = 14,
    MengjiangHeight = 15,
}
