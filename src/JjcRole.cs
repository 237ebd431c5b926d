using ProtoBuf;

/// <summary>
/// 竞技场对手: another role as the arena list shows it (Global.ChallengeRole).
/// </summary>
[ProtoContract]
public class JjcRole
{
    /// <summary>
    /// 昵称
    /// </summary>
    [ProtoMember(1)]
    public string Nick;

    /// <summary>
    /// 竞技场排名
    /// </summary>
    [ProtoMember(2)]
    public int jjcRank;

    /// <summary>
    /// 战斗力
    /// </summary>
    [ProtoMember(3)]
    public double Fighting;

    /// <summary>
    /// 头像卡牌
    /// </summary>
    [ProtoMember(4)]
    public HeroSimpleConfig headCard;

    /// <summary>
    /// 天赋等级 (for its cards' values)
    /// </summary>
    [ProtoMember(5)]
    public int TalentLevel;
}
