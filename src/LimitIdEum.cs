/// <summary>
/// 功能开启限制的编号: the key of Role.LimitDic and DataHeader.LimitDic (a feature is open once its
/// key is there) and of the LimitConfig rows that describe how to open it.
/// </summary>
public enum LimitIdEum
{
    /// <summary>
    /// 困难副本
    /// </summary>
    HardStage = 1,
    /// <summary>
    /// 神将抽卡
    /// </summary>
    GodCard = 2,
    /// <summary>
    /// 装备进化
    /// </summary>
    Evolution = 3,
    /// <summary>
    /// 南蛮入侵
    /// </summary>
    NanMan = 4,
    /// <summary>
    /// 血战强敌
    /// </summary>
    StrongeEnemy = 5,
}
