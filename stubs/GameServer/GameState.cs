// Stands in for the game server's store: users, one role per user with its records, and the tables it reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Data.Scripts.Net;
using GameCmd;
using Newtonsoft.Json;
using ProtoBuf;
using SampleClassLibrary;
using SampleClassLibrary.SharedData;

namespace GameServer;

/// <summary>A call the server refuses: answered with ExchangeMethod.Error and this message.</summary>
public sealed class Refused(string message) : Exception(message)
{
    public static void If(bool condition, string message)
    {
        if (condition)
        {
            throw new Refused(message);
        }
    }
}

/// <summary>One role and the records the server keeps beside it.</summary>
public sealed class RoleState
{
    public Role Role;
    public RoleGetCardRecordConfig CardRecord;
    public RoleChargeRecordConfig ChargeRecord = new();
    /// <summary>Rewards taken: activity ids, "wish:n", "day,id" of the duration activity.</summary>
    public HashSet<string> Taken = new();
    /// <summary>Charges paid (ServerHost.MarkPaid) that no Charge call has answered yet.</summary>
    public List<string> PaidCharges = new();
    public List<NoticeConfig> Mails = new();
    public Dictionary<int, int> MapStars = new();
    public List<int> StarRewards = new();
    /// <summary>The arena records that Revenge lists.</summary>
    public List<JjcLogConfig> JjcLogs = new();
    /// <summary>The last arena fight in China time ticks, from which the challenge cooldown runs.</summary>
    public long JjcFightTick;
    /// <summary>The server's day whose paid top-ups RoleInfo.StartSevenDiamond counts.</summary>
    public DateTime TopUpDay;
    public RoleInfo Info => Role.RoleInfo;
}

/// <summary>The server's own data (ResControl/Res/Server/Server.json).</summary>
public sealed class ServerData
{
    public List<ActivityConfig> Activities = new();
    public List<SevenActivityListConfig> Seven = new();
    /// <summary>The famous-generals activity: its open time, its days, and the top-up targets of each day.</summary>
    public DurationActivityConfig Duration = new();
    public List<string> Wishes = new();
    public List<GodCardList> GodCards = new();
    public List<RuleConfig> Rules = new();
    public Dictionary<ShopItemType, List<string>> ShopItems = new();
    /// <summary>The invaders' formations, one for each section of the invasion.</summary>
    public List<ZhenConfig> NanManZhens = new();
}

public sealed class GameState
{
    public readonly Dictionary<string, User> Users = new();
    public readonly HashSet<string> Registered = new();
    public readonly Dictionary<string, RoleState> Roles = new();

    public readonly List<CardsConfig> Cards;
    public readonly List<CardsQualityDataConfig> Qualities;
    public readonly Dictionary<GetNewCardType, int> Prices = new();
    public readonly List<FirstGetNewCardConfig> FirstCards;
    public readonly List<LevelDataConfig> LevelExp;
    public readonly List<EquipmentConfig> Equipment;
    public readonly List<FragmentConfig> Fragments;
    public readonly List<ShopConfig> Shop;
    public readonly List<ChargeConfig> Charges;
    public readonly List<VIPConfig> Vips;
    public readonly List<VIPGiftConfig> VipGifts;
    /// <summary>The level at which each feature opens, read from the Limit table's descriptions.</summary>
    public readonly Dictionary<LimitIdEum, int> OpenLevels = new();
    public readonly ServerData Data;

    // RoleInfo's Coin, Diamond and Exp setters write the client's UIDataManager (and may play a
    // sound); in tests the stand-in shares the client's process, so it writes the fields behind them.
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_coin")] public static extern ref int Coin(RoleInfo info);
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_diamond")] public static extern ref int Diamond(RoleInfo info);
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_exp")] public static extern ref double Exp(RoleInfo info);

    public GameState(string resControl)
    {
        Cards = Table<CardsConfig>(resControl, "Config/Cards.json");
        Qualities = Table<CardsQualityDataConfig>(resControl, "Config/CardsQualityData.json");
        foreach (GetNewCardPriceConfig price in Table<GetNewCardPriceConfig>(resControl, "Config/CardPrices.json"))
        {
            Prices[price.Type] = price.Price;
        }
        FirstCards = Table<FirstGetNewCardConfig>(resControl, "Config/FirstGetNewCard.json");
        LevelExp = Table<LevelDataConfig>(resControl, "Config/LevelData.json");
        Equipment = Table<EquipmentConfig>(resControl, "Config/Equipment.json");
        Fragments = Table<FragmentConfig>(resControl, "Config/Fragment.json");
        Shop = Table<ShopConfig>(resControl, "Config/Shop.json");
        Charges = Table<ChargeConfig>(resControl, "Config/Charge.json");
        Vips = Table<VIPConfig>(resControl, "Config/Vip.json");
        VipGifts = Table<VIPGiftConfig>(resControl, "Config/VIPGift.json");
        foreach (LimitConfig limit in Table<LimitConfig>(resControl, "Config/Limit.json"))
        {
            Match level = Regex.Match(limit.Discribe ?? "", @"(\d+)级");
            if (Enum.TryParse(limit._id, out LimitIdEum id) && level.Success)
            {
                OpenLevels[id] = int.Parse(level.Groups[1].Value);
            }
        }
        string server = Path.Combine(resControl, "Res", "Server", "Server.json");
        Data = File.Exists(server) ? JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(server)) : new ServerData();
    }

    private static List<T> Table<T>(string resControl, string name)
    {
        string file = Path.Combine(resControl, "Res", name);
        return File.Exists(file) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(file)) : new List<T>();
    }

    /// <summary>How far the server's clock is set from the real one (ServerHost.SetClock).</summary>
    public static TimeSpan ClockOffset;

    /// <summary>The server's clock (UTC).</summary>
    public static DateTime Now => DateTime.UtcNow + ClockOffset;

    public static string NewId() => Guid.NewGuid().ToString("N")[..24];

    /// <summary>The user of this name, made (not activated) on first sight.</summary>
    public User UserByName(string name)
    {
        if (!Users.TryGetValue(name, out User user))
        {
            user = new User { _id = NewId(), name = name, pwd = "", IsActivation = false, num = Users.Count + 1 };
            Users[name] = user;
        }
        return user;
    }

    public RoleState RoleOf(string userId) => Roles.Values.FirstOrDefault(r => r.Role.OwnerId == userId);

    /// <summary>A new role: no name, no cards, the starting purse and nothing opened beyond level 1.</summary>
    public RoleState NewRole(User user)
    {
        RoleInfo info = new RoleInfo
        {
            Fatigue = 60, MaxFatigue = 60, LvExp = 100, Level = 1, MaxBag = 50, LastChapter = 1, LastStage = 1,
            TutorialStep = 0, Leadership = 10, MaxFriend = 20, VIP = 0, LastSiginTimeSpam = Now.Ticks,
            RecordFatigueTime = Now.Ticks, VipGitList = new List<bool>(), SociatyName = "0",
            SaveNewBiGuide = new Dictionary<string, string>(),
            BuyTimesRecordsDic = new Dictionary<BuyShopItemType, BuyTimesRecord>
            {
                [BuyShopItemType.BuyCoin] = new BuyTimesRecord { MaxTime = 10 },
                [BuyShopItemType.BuyFatigue] = new BuyTimesRecord { MaxTime = 3 },
                [BuyShopItemType.JJCNum] = new BuyTimesRecord { MaxTime = 5 },
                [BuyShopItemType.BuyJJCNum] = new BuyTimesRecord { MaxTime = 3 },
                [BuyShopItemType.ShaoDanNum] = new BuyTimesRecord { MaxTime = 1 },
                [BuyShopItemType.XingJunLing] = new BuyTimesRecord { MaxTime = 10 },
                [BuyShopItemType.BuyXingJunLing] = new BuyTimesRecord { MaxTime = 3 },
            },
        };
        Coin(info) = 20000;
        Diamond(info) = 300;
        Role role = new Role
        {
            _id = NewId(), OwnerId = user._id, Nick = null, Sex = true, RoleInfo = info,
            Bag = new List<HeroSimpleConfig>(), Fragments = new List<FragmentSimpleConfig>(),
            DefaultZhen = new FiefWaveConfig(), CurrTasks = new RoleTaskConfig(),
            NoticeTypeList = new List<int>(new int[42]), AllRewardList = new Dictionary<string, int>(),
            ZhuLingStone = new List<ZhuLingStoneConfig>(), AllEquipment = new List<EquipmentBag>(),
            AllEquipmentFragment = new List<EquipmentFragment>(), HolidayTask = new List<RoleHolidayTask>(),
            CreateDate = Now.Ticks, jjcRank = Roles.Count + 1,
            SevenTask = new RoleSevenTask { TaskList = new List<TaskSimpleConfig>(), TaskDay = 1 },
        };
        role.SevenTask.TaskList.AddRange(SevenTasks(d => true).Select(t => new TaskSimpleConfig { _id = t.Index.ToString(), IsFinish = TaskTypeEnuem.NoFinish }));
        RoleState state = new RoleState
        {
            Role = role,
            CardRecord = new RoleGetCardRecordConfig
            {
                _id = role._id, GetDiamondCardFreeHour = 48, GetProbDiamondCardFreeHour = 48, GetCoinCardFreeMin = 10, MaxFreeDailyCoinCount = 5,
            },
        };
        Roles[role._id] = state;
        return state;
    }

    /// <summary>Brings the role's day-bound records up to today: opened features, seven-day tasks, the day's top-up count, notice flags.</summary>
    public void Refresh(RoleState state)
    {
        Role role = state.Role;
        foreach (KeyValuePair<LimitIdEum, int> open in OpenLevels)
        {
            if (state.Info.Level >= open.Value && !role.LimitDic.ContainsKey(open.Key))
            {
                role.LimitDic[open.Key] = 1;
            }
        }
        if (state.Info.LastChapter > 1 && !role.LimitDic.ContainsKey(LimitIdEum.HardStage))
        {
            role.LimitDic[LimitIdEum.HardStage] = 1;
        }
        role.SevenTask.TaskDay = (int)(Today() - Day(role.CreateDate)).TotalDays + 1;
        // The seven-day tasks are the day's sign-in: reaching the day finishes them.
        foreach (SevenActivity task in SevenTasks(d => d.CreateDay <= role.SevenTask.TaskDay))
        {
            TaskSimpleConfig record = role.SevenTask.GetTaskByIndex(task.Index);
            if (record?.IsFinish == TaskTypeEnuem.NoFinish)
            {
                record.IsFinish = TaskTypeEnuem.Finish;
            }
        }
        if (state.TopUpDay != Today())
        {
            state.TopUpDay = Today();
            state.Info.StartSevenDiamond = 0;
        }
        role.NoticeTypeList[(int)Sollavio.Util.NoticeTypeEnum.DurationAct] = DurationDay() >= 1 && DurationDay() <= Data.Duration.DurationDay ? 1 : 0;
        role.NoticeTypeList[(int)Sollavio.Util.NoticeTypeEnum.Mail] = state.Mails.Any(m => !m.IsRead) ? 1 : 0;
        role.NoticeTypeList[(int)Sollavio.Util.NoticeTypeEnum.ShowSevenTask] = role.SevenTask.TaskDay <= 7 ? 1 : 0;
        role.NoticeTypeList[(int)Sollavio.Util.NoticeTypeEnum.FirstCharge] = state.ChargeRecord.IsCharge && !state.ChargeRecord.IsGainFirstChargeReward ? 1 : 0;
        // The invasion runs on Tuesday, Thursday and Saturday from 20:00 to 22:00 China time.
        DateTime china = Now.AddHours(8);
        role.NoticeTypeList[(int)Sollavio.Util.NoticeTypeEnum.NanManIcon] = role.LimitDic.ContainsKey(LimitIdEum.NanMan)
            && china.DayOfWeek is DayOfWeek.Tuesday or DayOfWeek.Thursday or DayOfWeek.Saturday && china.Hour >= 20 && china.Hour < 22 ? 1 : 0;
    }

    private IEnumerable<SevenActivity> SevenTasks(Func<SevenActivityListConfig, bool> days) =>
        Data.Seven.Where(days).SelectMany(d => d.ActivityList ?? new List<SevenActivity>());

    /// <summary>The server's day: China time, as the client counts it.</summary>
    public static DateTime Today() => Day(Now.Ticks);

    public static DateTime Day(long utcTicks) => new DateTime(utcTicks).AddHours(8).Date;

    /// <summary>The server's day of the famous-generals activity, 1 its opening day.</summary>
    public int DurationDay() => (Today() - Convert.ToDateTime(Data.Duration.OpenTime).Date).Days + 1;

    public CardsConfig Card(string name) => Cards.Find(c => c.Name == name);

    /// <summary>A new card for the bag: the card of this name at the quality wanted, or the nearest one the quality table has.</summary>
    public HeroSimpleConfig NewHero(CardsConfig card, int quality)
    {
        List<int> known = Qualities.Where(q => q.CardId == card.CardId).Select(q => q.Quality).OrderBy(q => q).ToList();
        Refused.If(known.Count == 0, "卡牌数据缺失: " + card.Name);
        HeroSimpleConfig hero = card.CardsToSimple();
        hero._id = NewId();
        hero.Quality = known.Contains(quality) ? quality : known.OrderBy(q => Math.Abs(q - quality)).First();
        return hero;
    }

    /// <summary>
    /// Gives a reward text "name,count;name,count" to the role: money, stamina and the like go into
    /// its RoleInfo, card names into its bag, equipment names into its equipment, a fragment table
    /// name with 碎片 after it ("刘备碎片") into its fragments.
    /// </summary>
    public RewardConfig Grant(RoleState state, string rewards)
    {
        RewardConfig reward = new RewardConfig { roleInfo = state.Info, Message = rewards ?? "", Heros = new(), Equipments = new(), Fragments = new() };
        RoleInfo info = state.Info;
        foreach (string entry in (rewards ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = entry.Split(',');
            string name = parts[0];
            int count = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            switch (name)
            {
                case "金币": Coin(info) += count; break;
                case "元宝": Diamond(info) += count; break;
                case "体力": info.Fatigue += count; break;
                case "经验": Exp(info) += count; break;
                case "历练": info.Lilian += count; break;
                case "积分": info.Point += count; break;
                case "功勋": info.Feats += count; break;
                case "挑战次数": info.BuyTimesRecordsDic[BuyShopItemType.JJCNum].MaxTime += count; break;
                case "行军令": info.BuyTimesRecordsDic[BuyShopItemType.XingJunLing].MaxTime += count; break;
                case var _ when Fragments.Exists(f => f.Name + "碎片" == name):
                    string cardName = name.Substring(0, name.Length - 2);
                    FragmentSimpleConfig own = state.Role.Fragments.Find(f => f.Name == cardName);
                    if (own == null) state.Role.Fragments.Add(own = new FragmentSimpleConfig { Name = cardName });
                    own.Count += count;
                    reward.Fragments.Add(new FragmentSimpleConfig { Name = cardName, Count = count });
                    break;
                default:
                    CardsConfig card = Card(name);
                    EquipmentConfig equipment = Equipment.Find(e => e.Name == name);
                    for (int i = 0; i < count; i++)
                    {
                        if (card != null)
                        {
                            HeroSimpleConfig hero = NewHero(card, card.InitQuality);
                            state.Role.Bag.Add(hero);
                            reward.Heros.Add(hero);
                        }
                        else if (equipment != null)
                        {
                            EquipmentBag bag = new EquipmentBag { Id = NewId(), Name = name };
                            state.Role.AllEquipment.Add(bag);
                            reward.Equipments.Add(bag);
                        }
                    }
                    break;
            }
        }
        return reward;
    }

    /// <summary>Takes the price in coin or diamond, or refuses when the role has too little.</summary>
    public void Spend(RoleState state, bool diamond, int price)
    {
        ref int purse = ref diamond ? ref Diamond(state.Info) : ref Coin(state.Info);
        Refused.If(purse < price, diamond ? "元宝不足" : "金币不足");
        purse -= price;
        if (diamond)
        {
            state.Info.ConsumeDiamond += price;
            state.Info.TotalUseDiamond += price;
        }
    }

    /// <summary>A paid charge (ServerHost.MarkPaid): its diamonds, the top-up totals (the day's too, in diamonds) and the VIP level they reach, and the charge record.</summary>
    public bool Pay(string roleId, string chargeId)
    {
        ChargeConfig charge = Charges.Find(c => c._id == chargeId);
        if (charge == null || !Roles.TryGetValue(roleId ?? "", out RoleState state))
        {
            return false;
        }
        Diamond(state.Info) += charge.diamond;
        state.Info.TotalCharge += charge.money;
        state.Info.TotalVIPExp += charge.money;
        state.Info.VIP = Math.Max(state.Info.VIP, Vips.Where(v => v.NeedExp <= state.Info.TotalVIPExp).Select(v => int.Parse(v._id)).DefaultIfEmpty(0).Max());
        state.Info.SingleRechargeMoney = Math.Max(state.Info.SingleRechargeMoney, charge.money);
        Refresh(state);
        state.Info.StartSevenDiamond += charge.diamond;
        state.ChargeRecord.IsCharge = true;
        ChargeRecordConfig record = state.ChargeRecord.ChargeRecordDic.GetValueOrDefault(chargeId) ?? new ChargeRecordConfig();
        record.BuyCounts++;
        record.RewardCounts = charge.GiftCount;
        state.ChargeRecord.ChargeRecordDic[chargeId] = record;
        state.PaidCharges.Add(chargeId);
        return true;
    }

    /// <summary>A deep copy of a row, so a role's state can be set on it.</summary>
    public static T Copy<T>(T row) => Serializer.DeepClone(row);
}
