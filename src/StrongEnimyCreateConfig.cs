using ProtoBuf;

/// <summary>
/// 强敌: a strong enemy that appears in battle (Global.enimyCreateConfig, Global.BossList).
/// </summary>
[ProtoContract]
public class StrongEnimyCreateConfig : ConfigBaseItem
{
    /// <summary>
    /// 强敌名称
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 强敌的卡牌编号
    /// </summary>
    [ProtoMember(3)]
    public string CardID;

    /// <summary>
    /// 当前血量
    /// </summary>
    [ProtoMember(4)]
    public double CurrHealth;
}
