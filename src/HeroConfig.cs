using System.Collections.Generic;
using SampleClassLibrary;

/// <summary>
/// 卡牌: a card as the screens and battles use it, joined from the role's HeroSimpleConfig and the
/// card table, with its battle values worked out (CardsBattle). Only the client has it.
/// </summary>
public class HeroConfig
{
    /// <summary>
    /// 卡牌id (HeroSimpleConfig._id)
    /// </summary>
    public string _id;

    /// <summary>
    /// 卡牌编号
    /// </summary>
    public string CardId;

    public string Name;

    public string EnglishName;

    /// <summary>
    /// 职业
    /// </summary>
    public int Character;

    /// <summary>
    /// 国家 (1-based)
    /// </summary>
    public int Country;

    /// <summary>
    /// 最高品阶
    /// </summary>
    public int MaxQuality;

    public int Level;

    public int Exp;

    /// <summary>
    /// 是否收藏
    /// </summary>
    public bool Locked;

    /// <summary>
    /// 注灵等级
    /// </summary>
    public int ZhuLingLevel;

    /// <summary>
    /// 上阵 (above 0: in the defending team or helping, so it cannot be used up)
    /// </summary>
    public int OnZhen;

    /// <summary>
    /// 卡牌上的提示 (e.g. "已上阵", "援助")
    /// </summary>
    public string tips;

    /// <summary>
    /// 卡牌格显示的排序值
    /// </summary>
    public HeroCardSortType sortType;

    /// <summary>
    /// 天赋等级 used for CardsBattle
    /// </summary>
    public int TalentLevel;

    /// <summary>
    /// 当前品阶的数据
    /// </summary>
    public CardsQualityDataConfig LvData;

    /// <summary>
    /// 表中的基础属性
    /// </summary>
    public CardsAbuteValueConfig BaseData;

    /// <summary>
    /// 当前属性 (ReFreshHeroConfig)
    /// </summary>
    public CardsAbuteValueConfig CardsBattle;

    /// <summary>
    /// 穿戴的装备, by slot
    /// </summary>
    public Dictionary<EquipmentType, EquipmentBag> UseEquipment;

    /// <summary>
    /// Works CardsBattle out again: the table values, life raised by LvData.LifeInit per level,
    /// attack, life, defense and method raised by 1% per talent level, then the worn equipment's
    /// bonuses and the bonuses of its evolution star added.
    /// </summary>
    public void ReFreshHeroConfig()
    {
        CardsAbuteValueConfig battle = BaseData.Clone();
        battle.Life += Level * LvData.LifeInit;
        double talent = 1 + TalentLevel / 100.0;
        battle.Attack *= talent;
        battle.Life *= talent;
        battle.Defense *= talent;
        battle.Method *= talent;
        if (UseEquipment != null)
        {
            // The worn items are the role's own: an item the role holds anew under the same id (the
            // answer of a refine) takes the place of the one kept here.
            foreach (EquipmentType slot in new List<EquipmentType>(UseEquipment.Keys))
            {
                EquipmentBag own = UIDataManager.Instance.role.AllEquipment.Find(e => e.Id == UseEquipment[slot].Id);
                if (own != null)
                {
                    UseEquipment[slot] = own;
                }
            }
            foreach (EquipmentBag bag in UseEquipment.Values)
            {
                AddEffect(battle, bag.GetAddEffect());
                if (bag.EvolutionStar != null)
                {
                    AddEffect(battle, AddEffectConfig.FromList(bag.EvolutionStar.EffectAddList));
                }
            }
        }
        CardsBattle = battle;
    }

    private static void AddEffect(CardsAbuteValueConfig battle, AddEffectConfig effect)
    {
        battle.Attack += effect.AddAttack;
        battle.Life += effect.AddLife;
        battle.Crit += effect.AddCrit;
        battle.Defense += effect.AddDefense;
        battle.Dodge += effect.AddDodge;
        battle.Hit += effect.AddHit;
        battle.Method += effect.AddMethod;
        battle.Antiknock += effect.AddAntiknock;
    }

    /// <summary>
    /// 战斗力: attack, defense and method, a fifth of life, and crit, dodge, hit and antiknock.
    /// </summary>
    public double HeroFightNum()
    {
        CardsAbuteValueConfig b = CardsBattle;
        return b.Attack + b.Defense + b.Method + b.Life / 5 + b.Crit + b.Dodge + b.Hit + b.Antiknock;
    }

    /// <summary>
    /// 攻击 as shown.
    /// </summary>
    public int GetAtkData()
    {
        return (int)CardsBattle.Attack;
    }

    /// <summary>
    /// 作为升级材料提供的经验: the quality's material experience and the card's own.
    /// </summary>
    public int GetMaterialCardScar()
    {
        return LvData.MaterialExp + Exp;
    }

    /// <summary>
    /// The values of the skill's description (null when it has none).
    /// </summary>
    public List<int> GetSkillKillData()
    {
        return LvData.SkillKill == null ? null : LvData.SkillKill.Data;
    }

    public List<int> GetSkillCaptionData()
    {
        return LvData.SkillCaptain == null ? null : LvData.SkillCaptain.Data;
    }

    public List<int> GetSkillViceData()
    {
        return LvData.SkillVice == null ? null : LvData.SkillVice.Data;
    }

    /// <summary>
    /// Replaces the worn equipment by the answer of an equipment change (slot → item), using the
    /// role's own items of those ids, and works the values out again.
    /// </summary>
    public void UpdateEquipment(Dictionary<EquipmentType, EquipmentBag> useEquipment)
    {
        UseEquipment = new Dictionary<EquipmentType, EquipmentBag>();
        if (useEquipment != null)
        {
            foreach (KeyValuePair<EquipmentType, EquipmentBag> pair in useEquipment)
            {
                UseEquipment[pair.Key] = UIDataManager.Instance.role.AllEquipment.Find(e => e.Id == pair.Value.Id);
            }
        }
        ReFreshHeroConfig();
    }

    /// <summary>
    /// The card as it travels.
    /// </summary>
    public HeroSimpleConfig HeroToSimlep()
    {
        HeroSimpleConfig simple = new HeroSimpleConfig();
        simple._id = _id;
        simple.Name = Name;
        simple.Level = Level;
        simple.Exp = Exp;
        simple.Quality = LvData.Quality;
        simple.ZhuLingLevel = ZhuLingLevel;
        simple.Locked = Locked;
        if (UseEquipment != null)
        {
            foreach (KeyValuePair<EquipmentType, EquipmentBag> pair in UseEquipment)
            {
                simple.UseEquipment[pair.Key] = pair.Value.Id;
            }
        }
        return simple;
    }

    /// <summary>
    /// A copy with its own LvData and CardsBattle, so changing the copy's quality leaves the
    /// card it came from as it is. The worn equipment is shared.
    /// </summary>
    public object Clone()
    {
        HeroConfig copy = (HeroConfig)this.MemberwiseClone();
        copy.LvData = LvData.Clone();
        copy.CardsBattle = CardsBattle.Clone();
        return copy;
    }
}
