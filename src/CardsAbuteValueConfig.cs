using ProtoBuf;

/// <summary>
/// 卡牌属性值: a card's country, class, words and battle values. CardsConfig.BaseData holds the
/// table's values; HeroConfig.CardsBattle holds a copy raised by the card's level, talent and
/// equipment.
/// </summary>
[ProtoContract]
public class CardsAbuteValueConfig : ConfigBaseItem
{
    /// <summary>
    /// 国家 (1-based)
    /// </summary>
    [ProtoMember(2)]
    public int Country;

    /// <summary>
    /// 武将特性, a HeroType value
    /// </summary>
    [ProtoMember(3)]
    public int HeroType;

    /// <summary>
    /// 武将语录
    /// </summary>
    [ProtoMember(4)]
    public string HeroQuotations;

    /// <summary>
    /// 攻击
    /// </summary>
    [ProtoMember(5)]
    public double Attack;

    /// <summary>
    /// 生命
    /// </summary>
    [ProtoMember(6)]
    public double Life;

    /// <summary>
    /// 防御
    /// </summary>
    [ProtoMember(7)]
    public double Defense;

    /// <summary>
    /// 法强
    /// </summary>
    [ProtoMember(8)]
    public double Method;

    /// <summary>
    /// 暴击
    /// </summary>
    [ProtoMember(9)]
    public double Crit;

    /// <summary>
    /// 闪避
    /// </summary>
    [ProtoMember(10)]
    public double Dodge;

    /// <summary>
    /// 命中
    /// </summary>
    [ProtoMember(11)]
    public double Hit;

    /// <summary>
    /// 抗暴
    /// </summary>
    [ProtoMember(12)]
    public double Antiknock;

    /// <summary>
    /// 攻击间隔 (秒)
    /// </summary>
    [ProtoMember(13)]
    public double AttackTime;

    /// <summary>
    /// 吸血
    /// </summary>
    [ProtoMember(14)]
    public double Absorption;

    /// <summary>
    /// 免伤修正
    /// </summary>
    [ProtoMember(15)]
    public double AvoidInjuryRateCorrection;

    /// <summary>
    /// 回复百分比
    /// </summary>
    [ProtoMember(16)]
    public double RecoveryPpercentage;

    /// <summary>
    /// 破甲
    /// </summary>
    [ProtoMember(17)]
    public double SunderArmor;

    /// <summary>
    /// A copy of these values.
    /// </summary>
    public CardsAbuteValueConfig Clone()
    {
        return (CardsAbuteValueConfig)this.MemberwiseClone();
    }
}
