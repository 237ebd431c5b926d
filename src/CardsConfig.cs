using ProtoBuf;

/// <summary>
/// 卡牌表: one card as the game defines it, by name (DataReader.heroBaseConfigNameDic). A role's own
/// cards are HeroSimpleConfig; HeroSimpleConfig.GetHeroConfigFromSimple joins the two.
/// </summary>
[ProtoContract]
public class CardsConfig : ConfigBaseItem
{
    /// <summary>
    /// 卡牌编号 (its art is "C" + CardId + stars)
    /// </summary>
    [ProtoMember(2)]
    public string CardId;

    /// <summary>
    /// 名字
    /// </summary>
    [ProtoMember(3)]
    public string Name;

    /// <summary>
    /// 外文名
    /// </summary>
    [ProtoMember(4)]
    public string EnglishName;

    /// <summary>
    /// 职业
    /// </summary>
    [ProtoMember(5)]
    public int Character;

    /// <summary>
    /// 获得时的品阶
    /// </summary>
    [ProtoMember(6)]
    public int InitQuality;

    /// <summary>
    /// 最高品阶 (two steps make one star)
    /// </summary>
    [ProtoMember(7)]
    public int MaxQuality;

    /// <summary>
    /// 基础属性
    /// </summary>
    [ProtoMember(8)]
    public CardsAbuteValueConfig BaseData;

    /// <summary>
    /// A new card of this kind as a role would get it: level 1 at its first quality, with no id.
    /// </summary>
    public HeroSimpleConfig CardsToSimple()
    {
        HeroSimpleConfig simple = new HeroSimpleConfig();
        simple.Name = Name;
        simple.Level = 1;
        simple.Quality = InitQuality;
        return simple;
    }
}
