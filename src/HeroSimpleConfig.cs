using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 角色拥有的一张卡牌, as it travels (Role.Bag): which card it is (by name), its level, quality and
/// worn equipment. GetHeroConfigFromSimple makes the full card from it and the card table.
/// </summary>
[ProtoContract]
public class HeroSimpleConfig : ConfigBaseItem
{
    /// <summary>
    /// 卡牌名 (CardsConfig.Name)
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 等级
    /// </summary>
    [ProtoMember(3)]
    public int Level;

    /// <summary>
    /// 当前等级的经验
    /// </summary>
    [ProtoMember(4)]
    public int Exp;

    /// <summary>
    /// 品阶
    /// </summary>
    [ProtoMember(5)]
    public int Quality;

    /// <summary>
    /// 注灵等级
    /// </summary>
    [ProtoMember(6)]
    public int ZhuLingLevel;

    /// <summary>
    /// 是否收藏 (locked cards are not used up)
    /// </summary>
    [ProtoMember(7)]
    public bool Locked;

    /// <summary>
    /// 穿戴的装备: slot → EquipmentBag.Id
    /// </summary>
    [ProtoMember(8)]
    public Dictionary<EquipmentType, string> UseEquipment = new Dictionary<EquipmentType, string>();

    /// <summary>
    /// The full card. For one of the role's own cards (isMine) the role's talent level counts and
    /// its worn equipment is taken from the role's equipment; for another role's card talentLevel
    /// counts and no equipment is known.
    /// </summary>
    public HeroConfig GetHeroConfigFromSimple(bool isMine = false, int talentLevel = 0)
    {
        CardsConfig card = DataReader.heroBaseConfigNameDic[Name];
        HeroConfig hero = new HeroConfig();
        hero._id = _id;
        hero.CardId = card.CardId;
        hero.Name = card.Name;
        hero.EnglishName = card.EnglishName;
        hero.Character = card.Character;
        hero.Country = card.BaseData.Country;
        hero.MaxQuality = card.MaxQuality;
        hero.BaseData = card.BaseData;
        hero.Level = Level;
        hero.Exp = Exp;
        hero.ZhuLingLevel = ZhuLingLevel;
        hero.Locked = Locked;
        hero.LvData = DataReader.GetCardsQualityData(card.CardId, Quality);
        hero.UseEquipment = new Dictionary<EquipmentType, EquipmentBag>();
        hero.TalentLevel = talentLevel;
        if (isMine)
        {
            Role role = UIDataManager.Instance.role;
            hero.TalentLevel = role.RoleInfo.TalentLevel;
            foreach (KeyValuePair<EquipmentType, string> pair in UseEquipment)
            {
                EquipmentBag bag = role.AllEquipment.Find(e => e.Id == pair.Value);
                if (bag != null)
                {
                    hero.UseEquipment[pair.Key] = bag;
                }
            }
        }
        hero.ReFreshHeroConfig();
        return hero;
    }
}
