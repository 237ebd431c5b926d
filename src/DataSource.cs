using System.Collections.Generic;

/// <summary>
/// 全局状态: flags of the login and the guide, and what the next battle fights with.
/// </summary>
public static class DataSource
{
    /// <summary>
    /// 平台登录已返回 (a platform SDK signed the player in)
    /// </summary>
    public static bool hasKKKLoginBack;

    /// <summary>
    /// 已点进入游戏 (a server is chosen)
    /// </summary>
    public static bool hasSelectServer;

    /// <summary>
    /// 平台登录进行中
    /// </summary>
    public static bool HasLoging;

    /// <summary>
    /// 已登出: set by a platform logout, cleared by the next login; what is under way stops
    /// </summary>
    public static bool LoginOut;

    /// <summary>
    /// 新手引导中 (until the guide passes step 6)
    /// </summary>
    public static bool newguide = true;

    /// <summary>
    /// 新手第一步的拖卡已完成
    /// </summary>
    public static bool XinShouStep1Finish;

    /// <summary>
    /// 回到主场景时重新取角色信息
    /// </summary>
    public static bool RefreshRoleInfo;

    /// <summary>
    /// 本次战斗的敌方阵容
    /// </summary>
    public static ZhenConfig CurrentEnemyZhen;

    /// <summary>
    /// 本次战斗的我方卡牌
    /// </summary>
    public static List<BattleConfig> CurrentPlyaerTeam = new List<BattleConfig>();

    /// <summary>
    /// 剧情对话, by scene key
    /// </summary>
    public static Dictionary<string, NpcDialogConfig> DiaList;

    /// <summary>
    /// 当前战斗
    /// </summary>
    public static GameManager GameManager;
}
