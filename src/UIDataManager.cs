using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using SampleClassLibrary;

/// <summary>
/// 界面数据: the signed-in user and role and what the screens keep of them between calls. A new one
/// replaces it when the player goes back to the login (SceneControl.LoadStartLevel).
/// </summary>
public class UIDataManager
{
    public static UIDataManager Instance { get; set; } = new UIDataManager();

    /// <summary>
    /// 副本模式
    /// </summary>
    public enum BattleType
    {
        Normal = 0,
        Hard = 1,
    }

    /// <summary>
    /// 登录的用户
    /// </summary>
    public User user;

    /// <summary>
    /// 当前角色 (also Global.CurrentRole, whose id the server calls carry). Setting a role also
    /// raises localGuideStep to the role's saved guide step, so a player past the guide is not
    /// guided again, and gives a role without items (the wire drops an empty list) an empty list.
    /// </summary>
    public Role role
    {
        get { return _role; }
        set
        {
            _role = value;
            Global.CurrentRole = value;
            if (value != null && value.RoleInfo.TutorialStep > localGuideStep)
            {
                localGuideStep = value.RoleInfo.TutorialStep;
            }
            if (value != null && value.AllEquipment == null)
            {
                value.AllEquipment = new List<EquipmentBag>();
            }
        }
    }
    private Role _role;

    /// <summary>
    /// 服务器时间 at the last answer, and the local UTC time it came (ticks): server time now is
    /// DateTime.UtcNow.Ticks - localTicks + serverTicks
    /// </summary>
    public long serverTicks;
    public long localTicks;

    /// <summary>
    /// 登录随机数, sent in every header
    /// </summary>
    public int LoginNum;

    /// <summary>
    /// 本地新手引导步骤: the guide step the client is at (above 6: the new-player guide is over)
    /// </summary>
    public int localGuideStep;

    /// <summary>
    /// 新建的角色 (its name was just made)
    /// </summary>
    public bool newUser;

    /// <summary>
    /// 金币, 元宝, 经验 as last set by RoleInfo (0 until a role is loaded)
    /// </summary>
    public int Coin;
    public int Diamond;
    public double Exp;

    /// <summary>
    /// 抽卡记录
    /// </summary>
    public RoleGetCardRecordConfig roleGetCardRecordConfig;

    /// <summary>
    /// 角色的卡牌, made from role.Bag by InitBag
    /// </summary>
    public List<HeroConfig> Bag = new List<HeroConfig>();

    /// <summary>
    /// 图鉴: the best card of each name the role has had
    /// </summary>
    public Dictionary<string, HeroSimpleConfig> cardCollectConfig = new Dictionary<string, HeroSimpleConfig>();

    #region 副本
    public BattleType Battle_Type;

    /// <summary>
    /// 打开副本时移到最新的章节
    /// </summary>
    public bool MoveToLastChapter = true;

    /// <summary>
    /// 困难副本双倍掉落: -1 unknown, 0 no, 1 yes
    /// </summary>
    public int hardDouble = -1;

    /// <summary>
    /// 从任务打开副本, at taskChapter
    /// </summary>
    public bool isTask;
    public int taskChapter;

    /// <summary>
    /// 已领取星级奖励的章节
    /// </summary>
    public List<int> RewardChapterList;

    /// <summary>
    /// 关卡通关星级, as Cmds1.GetMapStarList answers
    /// </summary>
    public Dictionary<int, int> stageClearRecord;

    /// <summary>
    /// 限时副本 (dropped on a new day)
    /// </summary>
    public List<int> litmitDupList;
    #endregion

    #region 活动
    /// <summary>
    /// 活动列表 (fetched once)
    /// </summary>
    public List<ActivityConfig> activtyConfigList;

    /// <summary>
    /// 体力活动的计时 (seconds, 60 a full minute)
    /// </summary>
    public int cueTimeTili;

    /// <summary>
    /// 七日活动选中的一天
    /// </summary>
    public int qiRiDay;

    /// <summary>
    /// 名将来袭活动的第几天 (the server's day, China time as HeartChek counts it, from
    /// DataReader.RoleDurationActivity.OpenTime; day 1 is the opening day)
    /// </summary>
    public int NGDay
    {
        get
        {
            DateTime now = new DateTime(DateTime.UtcNow.Ticks - localTicks + serverTicks).AddHours(8);
            return (now.Date - Convert.ToDateTime(DataReader.RoleDurationActivity.OpenTime).Date).Days + 1;
        }
    }
    #endregion

    #region 商店
    public ShopItemListConfig ShopItemListConfig;
    public Dictionary<string, ShopItemConfig> NewShopItemConfigDictionary;
    public ShopItemListConfig FriendShopItemListConfig;
    public Dictionary<string, ShopItemConfig> FriendnShopItemConfigDictionary;
    public ShopItemListConfig LilianShopItemListConfig;
    public Dictionary<string, ShopItemConfig> LilianShopItemConfigDictionary;
    public ShopItemListConfig WinShopItemListConfig;
    public Dictionary<string, ShopItemConfig> WinShopItemConfigDictionary;

    /// <summary>
    /// 正在购买的东西 (BuyShopItem)
    /// </summary>
    public BuyShopItemType CurBuyShopItemType;

    /// <summary>
    /// 抽卡界面展示的卡牌
    /// </summary>
    public ShowCardConfig ShowCardConfig
    {
        get { return DataReader.showCardConfig; }
    }
    #endregion

    /// <summary>
    /// 角色的公会 (null without one)
    /// </summary>
    public SociatyConfig sociatyConfig;

    /// <summary>
    /// 邮件, and the unread mails of type 0 among them
    /// </summary>
    public List<NoticeConfig> MailList;
    public List<NoticeConfig> NoticeList = new List<NoticeConfig>();

    /// <summary>
    /// 头像卡牌 (RoleInfo.HeadCardId)
    /// </summary>
    public HeroConfig HeadCard
    {
        get { return Bag.Find(a => a._id == role.RoleInfo.HeadCardId); }
    }

    /// <summary>
    /// Makes Bag from the role's cards.
    /// </summary>
    public void InitBag()
    {
        Bag = new List<HeroConfig>();
        foreach (HeroSimpleConfig simple in role.Bag)
        {
            Bag.Add(MakeHero(simple));
        }
    }

    /// <summary>
    /// One of the role's cards in full: its items know it wears them, and a card of the defending
    /// team is marked as deployed.
    /// </summary>
    private HeroConfig MakeHero(HeroSimpleConfig simple)
    {
        HeroConfig hero = simple.GetHeroConfigFromSimple(true);
        foreach (EquipmentBag bag in hero.UseEquipment.Values)
        {
            bag.UserCard = hero;
        }
        if (role.DefaultZhen != null && role.DefaultZhen.Heros.ContainsValue(hero._id))
        {
            hero.OnZhen = 1;
            hero.tips = Localization.Get("已上阵");
        }
        return hero;
    }

    /// <summary>
    /// Puts a reward into the role: its RoleInfo replaces the role's, its cards join the bag (with
    /// replace, a card of the same id is taken out first, as an upgraded card comes back), its
    /// fragments and items are added. With a new RoleInfo (the purse) or updateRoleInfo the screens
    /// are told (UPDATE_ROLE_INFO).
    /// </summary>
    public void AddRewardData(RewardConfig reward, bool replace = true, bool updateRoleInfo = false)
    {
        if (reward.roleInfo != null)
        {
            role.RoleInfo = reward.roleInfo;
        }
        if (reward.Heros != null)
        {
            foreach (HeroSimpleConfig simple in reward.Heros)
            {
                if (replace)
                {
                    role.Bag.RemoveAll(a => a._id == simple._id);
                    Bag.RemoveAll(a => a._id == simple._id);
                }
                role.Bag.Add(simple);
                Bag.Add(MakeHero(simple));
            }
        }
        if (reward.Fragments != null)
        {
            if (role.Fragments == null)
            {
                role.Fragments = new List<FragmentSimpleConfig>();
            }
            foreach (FragmentSimpleConfig fragment in reward.Fragments)
            {
                FragmentSimpleConfig own = role.Fragments.Find(a => a.Name == fragment.Name);
                if (own != null)
                {
                    own.Count += fragment.Count;
                }
                else
                {
                    role.Fragments.Add(fragment);
                }
            }
        }
        if (reward.Equipments != null)
        {
            role.AllEquipment.AddRange(reward.Equipments);
        }
        if (reward.EquipmentFragments != null)
        {
            if (role.AllEquipmentFragment == null)
            {
                role.AllEquipmentFragment = new List<EquipmentFragment>();
            }
            foreach (EquipmentFragment fragment in reward.EquipmentFragments)
            {
                EquipmentFragment own = role.AllEquipmentFragment.Find(a => a.Name == fragment.Name);
                if (own != null)
                {
                    own.Count += fragment.Count;
                }
                else
                {
                    role.AllEquipmentFragment.Add(fragment);
                }
            }
        }
        if (updateRoleInfo || reward.roleInfo != null)
        {
            Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
        }
    }

    /// <summary>
    /// Reads a reward text: entries "name,count" joined by ';', e.g. "金币,5000;元宝,50;关羽,1".
    /// </summary>
    public RewardForShow GetRewardFromString(string rewards)
    {
        RewardForShow show = new RewardForShow();
        foreach (string entry in rewards.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = entry.Split(',');
            show.Items.Add(new KeyValuePair<string, int>(parts[0], int.Parse(parts[1])));
        }
        return show;
    }

    /// <summary>
    /// How the feature is opened (its LimitConfig row).
    /// </summary>
    public LimitConfig GetRolLimitConfig(LimitIdEum id)
    {
        return DataReader.limitConfig.Find(a => a._id == id.ToString());
    }

    /// <summary>
    /// The card of this name in the card table, or null.
    /// </summary>
    public CardsConfig GetHeroBaseConfigByName(string name)
    {
        CardsConfig card;
        DataReader.heroBaseConfigNameDic.TryGetValue(name, out card);
        return card;
    }

    /// <summary>
    /// The fragment row of the card of this name, or null.
    /// </summary>
    public FragmentConfig GetFragmentConfigByName(string name)
    {
        return DataReader.fragmentConfig.Find(a => a.Name == name);
    }

    /// <summary>
    /// The experience a card of this quality needs to go up from level; 0 when the level table has
    /// no such level.
    /// </summary>
    public int GetLevelUpExp(int level, int quality)
    {
        LevelDataConfig data = DataReader.levelDataConfig.Find(a => a.Level == level);
        return data == null ? 0 : data.Exp[quality - 1];
    }

    /// <summary>
    /// The card's position in Bag.
    /// </summary>
    public int GetBagIndex(HeroConfig hero)
    {
        return Bag.IndexOf(hero);
    }

    /// <summary>
    /// The cards of the defending team (role.DefaultZhen).
    /// </summary>
    public List<HeroConfig> GetArenaZhen()
    {
        List<HeroConfig> list = new List<HeroConfig>();
        if (role.DefaultZhen != null)
        {
            foreach (string id in role.DefaultZhen.Heros.Values)
            {
                HeroConfig hero = Bag.Find(a => a._id == id);
                if (hero != null)
                {
                    list.Add(hero);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// The role's items for this slot that no card wears.
    /// </summary>
    public List<EquipmentBag> GetCanWearEquipList(HeroConfig hero, EquipmentType type)
    {
        return role.AllEquipment.FindAll(a => a.UserCard == null && a.GetEquipmentConfig().Type == type);
    }

    /// <summary>
    /// Whether the item can reach its next star with the items no card wears as material.
    /// </summary>
    public bool EquipCanEvoLe(EquipmentBag equipment)
    {
        EquipmentConfig config = equipment.GetEquipmentConfig();
        if (equipment.EvolutionLevel >= config.EvolutionLimit)
        {
            return false;
        }
        int value = equipment.EvolutionValue;
        foreach (EquipmentBag material in EvolutionMaterials(equipment))
        {
            value += material.EvolutionValue != 0 ? material.EvolutionValue : material.GetEquipmentConfig().EvolutionValue;
        }
        return value >= config.EvolutionStars[equipment.EvolutionLevel].EvolutionNeedVaule;
    }

    /// <summary>
    /// Whether the item is below its star limit and some item no card wears could feed it.
    /// </summary>
    public bool EquipCanGetEvoLeMaterial(EquipmentBag equipment)
    {
        return equipment.EvolutionLevel < equipment.GetEquipmentConfig().EvolutionLimit && EvolutionMaterials(equipment).Count > 0;
    }

    private List<EquipmentBag> EvolutionMaterials(EquipmentBag equipment)
    {
        return role.AllEquipment.FindAll(a => a != equipment && a.UserCard == null);
    }

    /// <summary>
    /// Remembers what the player is buying; the purchase goes through Cmds1.BuyShopItem once it is
    /// confirmed.
    /// </summary>
    public void BuyShopItem(BuyShopItemType type)
    {
        CurBuyShopItemType = type;
    }
}
