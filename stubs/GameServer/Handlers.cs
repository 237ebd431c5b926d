// Stands in for the game server's calls: one short answer per ExchangeMethod, built from the request and the caller's role.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Data.Scripts.Net;
using GameCmd;
using SampleClassLibrary;

namespace GameServer;

/// <summary>
/// Answers each serialized ExchangeData request by looking up its header method in a table of
/// handlers and running the handler on a Call. The Call carries the shared GameState, the request
/// body and the caller's RoleState, and whatever the handler returns is serialized as the answer
/// body. The role comes from header.roleId, or LoginByDevice and GetRoleInfo set it during the
/// call. Refresh runs on the role both before and after the handler, so day-bound flags follow the
/// server clock. Any exception becomes an ExchangeMethod.Error answer carrying its message, and
/// only exceptions other than Refused are written to the error log.
/// </summary>
public static class Handlers
{
    /// <summary>One exchange: the request, the store, and the caller's role (from header.roleId, or set by a sign-in call).</summary>
    private sealed class Call
    {
        public GameState S;
        public byte[] Body;
        public RoleState Role;
        public T Req<T>() => ConvertHelper1.DeserializeFromBytes<T>(Body);
        public RoleState Me => Role ?? throw new Refused("请先登录");
    }

    private static readonly Dictionary<ExchangeMethod, Func<Call, object>> table = new()
    {
        [ExchangeMethod.LoginByDevice] = LoginByDevice,
        [ExchangeMethod.GetRoleInfo] = GetRoleInfo,
        [ExchangeMethod.MakeNick] = MakeNick,
        [ExchangeMethod.UseLoginActivationCode] = c => throw new Refused("激活码无效"),
        [ExchangeMethod.GetFirstGetNewCardList] = c => c.S.FirstCards,
        [ExchangeMethod.SelectInitCard] = SelectInitCard,
        [ExchangeMethod.SetTutorialStep] = c => c.Me.Info.TutorialStep = c.Req<int>(),
        [ExchangeMethod.HandleGetLoginNum] = c => c.Me.Role.LoginNum = c.Req<int>(),
        [ExchangeMethod.HandleErrorLog] = c => { Console.Error.WriteLine("GameServer: client log: " + c.Req<string>()); return true; },
        [ExchangeMethod.GetNewRole] = c => new RewardConfig { roleInfo = c.Me.Info },
        [ExchangeMethod.GetNewRoleInfo] = c => c.Me.Info,
        [ExchangeMethod.GetLimitDic] = c => c.Me.Role.LimitDic,
        [ExchangeMethod.SetLimitOpen] = SetLimitOpen,
        [ExchangeMethod.GetNoticeList] = c => c.Me.Mails,
        [ExchangeMethod.SendInvite] = c => c.Me != null,
        [ExchangeMethod.GetMoreRewardInfo] = c => new Dictionary<DropMoreType, bool> { [DropMoreType.PuTong] = false },
        [ExchangeMethod.IsShowWeekendDouble] = c => GameState.Now.AddHours(8).DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday,
        [ExchangeMethod.GetMapStarList] = c => c.Me.MapStars,
        [ExchangeMethod.GetRoleStarRewRec] = c => c.Me.StarRewards,
        [ExchangeMethod.GetRoleGetCardRec] = c => c.Me.CardRecord,
        [ExchangeMethod.GetNewCard] = GetNewCard,
        [ExchangeMethod.HandleGetGodCardList] = c => c.S.Data.GodCards.FindAll(g => c.S.Card(g.CardName) != null),
        [ExchangeMethod.HandleGetGodCardReward] = GetGodCardReward,
        [ExchangeMethod.HandleGetRuleList] = c => c.S.Data.Rules,
        [ExchangeMethod.UpdateShopItemListByTime] = ShopItems,
        [ExchangeMethod.BuyShopItem] = BuyShopItem,
        [ExchangeMethod.Charge] = c => c.Me.PaidCharges.Remove(c.Req<string>()) ? new RewardConfig { roleInfo = c.Me.Info } : throw new Refused("订单未支付"),
        [ExchangeMethod.GetRoleChargeRec] = c => c.Me.ChargeRecord,
        [ExchangeMethod.IsResetChargeIconShow] = c => Activities(c).Exists(a => a.IsRewardCanGet == 2),
        [ExchangeMethod.BuyVipGift] = BuyVipGift,
        [ExchangeMethod.GetActivityList] = Activities,
        [ExchangeMethod.AcitivtyReward] = ActivityReward,
        [ExchangeMethod.GetSevenActiveList] = c => c.S.Data.Seven,
        [ExchangeMethod.GetSevenAcitivtyReward] = SevenReward,
        [ExchangeMethod.GetRoleDurationActivity] = DurationActivity,
        [ExchangeMethod.GetDurationActReward] = DurationReward,
        [ExchangeMethod.GetWishConfig] = c => new WishConfig { _id = WishStage(c).ToString(), Rewards = c.S.Data.Wishes.ElementAtOrDefault(WishStage(c)) ?? "" },
        [ExchangeMethod.GetWishReward] = WishReward,
        [ExchangeMethod.HandleGetRoleHolidayTask] = c => c.Me.Role.HolidayTask,
        [ExchangeMethod.UpgradeCard] = UpgradeCard,
        [ExchangeMethod.HandleCallbackCards] = CallbackCard,
        [ExchangeMethod.EquipmentChangeS] = ChangeEquipment,
        [ExchangeMethod.HandleEquipmentEvolution] = EvolveEquipment,
        [ExchangeMethod.CompoundCard] = CompoundCard,
        [ExchangeMethod.HandleGetPvpFightCDById] = c => new PvpFightCDConfig { _id = c.Me.Role._id, LastRefurbishTick = c.Me.JjcFightTick, CDminute = 10, Count = c.Me.Info.LeftJJCNum, CDPrice = 10 },
        [ExchangeMethod.GetNanManZhenList] = c => c.S.Data.NanManZhens,
        [ExchangeMethod.GetNanManInfo] = c => NanMan(c.Me, null),
        [ExchangeMethod.NanManAttack] = NanManAttack,
        [ExchangeMethod.Revenge] = c => new RevengeBack { JjcLogLists = c.Me.JjcLogs, rank = c.Me.Role.jjcRank },
        [ExchangeMethod.GetJjcRoles] = JjcRoles,
    };

    /// <summary>Answers one DataExchange body: an ExchangeData carrying the answer, or ExchangeMethod.Error and the message.</summary>
    public static byte[] Answer(GameState state, byte[] request)
    {
        DataHeader header = new DataHeader();
        Call call = new Call { S = state };
        byte[] body;
        try
        {
            ExchangeData data = ConvertHelper1.DeserializeFromBytes<ExchangeData>(request);
            Func<Call, object> handler = data?.header == null ? null : table.GetValueOrDefault(data.header.method);
            Refused.If(handler == null, "未知的请求");
            call.Body = data.body ?? Array.Empty<byte>();
            call.Role = state.Roles.GetValueOrDefault(data.header.roleId ?? "");
            if (call.Role != null)
            {
                state.Refresh(call.Role);
            }
            body = ConvertHelper1.SerializeToBytes(handler(call));
            header.method = data.header.method;
        }
        catch (Exception e)
        {
            if (e is not Refused)
            {
                Console.Error.WriteLine("GameServer: " + e);
            }
            header.method = ExchangeMethod.Error;
            body = ConvertHelper1.SerializeToBytes(e.Message);
        }
        header.severTicks = GameState.Now.Ticks;
        if (call.Role != null)
        {
            state.Refresh(call.Role);
            // The stamina tab lets a claim through only while this flag is up: a window is open and untaken.
            call.Role.Role.NoticeTypeList[(int)Sollavio.Util.NoticeTypeEnum.ManualTask] = Activities(call).Exists(a => a.Type == 3 && a.IsRewardCanGet == 2) ? 1 : 0;
            header.roleId = call.Role.Role._id;
            header.noticeTypeList = call.Role.Role.NoticeTypeList;
            header.LimitDic = call.Role.Role.LimitDic;
            header.LoginNum = call.Role.Role.LoginNum;
        }
        return ConvertHelper1.SerializeToBytes(new ExchangeData { header = header, body = body });
    }

    private static object LoginByDevice(Call c)
    {
        LoginData login = c.Req<LoginData>();
        Refused.If(string.IsNullOrEmpty(login.UserName), "用户名为空");
        bool known = c.S.Users.ContainsKey(login.UserName);
        User user = c.S.UserByName(login.UserName);
        if (!known)
        {
            user.pwd = login.Password ?? "";
        }
        else if (!string.IsNullOrEmpty(user.pwd) && user.pwd != login.Password)
        {
            throw new Refused("密码错误");
        }
        user.lastLogin = GameState.Now;
        c.Role = c.S.RoleOf(user._id);
        return user;
    }

    private static object GetRoleInfo(Call c)
    {
        string userId = c.Req<string>();
        User user = c.S.Users.Values.FirstOrDefault(u => u._id == userId) ?? throw new Refused("用户不存在");
        Refused.If(!user.IsActivation, "账号未激活");
        c.Role = c.S.RoleOf(userId) ?? c.S.NewRole(user);
        c.Role.Info.LastSiginTimeSpam = GameState.Now.Ticks;
        return c.Role.Role;
    }

    private static object MakeNick(Call c)
    {
        NickData nick = c.Req<NickData>();
        string name = (nick.Nick ?? "").Trim();
        Refused.If(name.Length == 0, "名字不能为空");
        Refused.If(c.S.Roles.Values.Any(r => r != c.Me && r.Role.Nick == name), "名字已存在");
        c.Me.Role.Nick = name;
        c.Me.Role.Sex = nick.Sex == "1";
        return name;
    }

    private static object SelectInitCard(Call c)
    {
        Role role = c.Me.Role;
        if (role.Bag.Count > 0)
        {
            return role; // the starter card is chosen once
        }
        FirstGetNewCardConfig first = c.S.FirstCards.ElementAtOrDefault(c.Req<int>()) ?? throw new Refused("没有这张卡牌");
        CardsConfig card = c.S.Card(first.HeroName) ?? throw new Refused("没有这张卡牌");
        HeroSimpleConfig hero = c.S.NewHero(card, first.MinQuality);
        role.Bag.Add(hero);
        role.RoleInfo.HeadCardId = hero._id;
        role.DefaultZhen.Heros[0] = hero._id;
        return role;
    }

    private static object SetLimitOpen(Call c)
    {
        LimitIdEum id = c.Req<LimitIdEum>();
        if (c.Me.Role.LimitDic.ContainsKey(id))
        {
            // 1 is "newly opened" (the client's badge and its report); above 1 is opened and seen.
            c.Me.Role.LimitDic[id] = 2;
        }
        return true;
    }

    private static object GetNewCard(Call c)
    {
        RoleState me = c.Me;
        GetNewCardType type = c.Req<GetNewCardType>();
        Refused.If(type is not (GetNewCardType.Coin or GetNewCardType.Coin10 or GetNewCardType.ProbDiamond or GetNewCardType.ProbDiamond10), "抽卡方式无效");
        int count = type is GetNewCardType.Coin10 or GetNewCardType.ProbDiamond10 ? 10 : 1;
        CheckBag(me, count);
        RoleGetCardRecordConfig record = me.CardRecord;
        long now = GameState.Now.Ticks;
        if (GameState.Day(record.LastGetCoinCardTick) < GameState.Today())
        {
            record.CurFreeDailyCoinCount = 0;
        }
        if (type == GetNewCardType.Coin && now >= record.LastGetCoinCardTick + TimeSpan.FromMinutes(record.GetCoinCardFreeMin).Ticks
            && record.CurFreeDailyCoinCount < record.MaxFreeDailyCoinCount)
        {
            record.CurFreeDailyCoinCount++;
            record.LastGetCoinCardTick = now;
        }
        else if (type == GetNewCardType.ProbDiamond && now >= record.LastGetProbDiamodCardTick + TimeSpan.FromHours(record.GetProbDiamondCardFreeHour).Ticks)
        {
            record.LastGetProbDiamodCardTick = now;
        }
        else
        {
            c.S.Spend(me, type is GetNewCardType.ProbDiamond or GetNewCardType.ProbDiamond10, Price(c, type));
        }
        List<HeroSimpleConfig> heros = new();
        for (int i = 0; i < count; i++)
        {
            CardsConfig card = c.S.Cards[Random.Shared.Next(c.S.Cards.Count)];
            heros.Add(c.S.NewHero(card, card.InitQuality));
        }
        record.CurLuckNum += count;
        return Drawn(me, heros, record.CurLuckNum);
    }

    private static object GetGodCardReward(Call c)
    {
        RoleState me = c.Me;
        Refused.If(!me.Role.LimitDic.ContainsKey(LimitIdEum.GodCard), "神将抽卡尚未开启");
        List<CardsConfig> gods = c.S.Data.GodCards.Select(g => c.S.Card(g.CardName)).Where(card => card != null).ToList();
        Refused.If(gods.Count == 0, "没有神将");
        CheckBag(me, 1);
        c.S.Spend(me, true, Price(c, GetNewCardType.GodCard));
        CardsConfig god = gods[Random.Shared.Next(gods.Count)];
        return Drawn(me, new List<HeroSimpleConfig> { c.S.NewHero(god, god.MaxQuality) }, me.CardRecord.CurLuckNum);
    }

    private static int Price(Call c, GetNewCardType type) =>
        c.S.Prices.TryGetValue(type, out int price) ? price : throw new Refused("没有价格: " + type);

    private static void CheckBag(RoleState me, int count)
    {
        Refused.If(me.Role.Bag.Count + count > me.Info.MaxBag, "背包已满");
    }

    private static RewardConfig Drawn(RoleState me, List<HeroSimpleConfig> heros, int luck)
    {
        me.Role.Bag.AddRange(heros);
        string message = string.Join(";", heros.GroupBy(h => h.Name).Select(g => g.Key + "," + g.Count()));
        return new RewardConfig { roleInfo = me.Info, Heros = heros, Message = message, CurLuckNum = luck };
    }

    private static object ShopItems(Call c)
    {
        ShopItemListConfig shop = new ShopItemListConfig { _id = c.Me.Role._id, ShopItemList = new() };
        foreach (ShopItemType type in Enum.GetValues<ShopItemType>())
        {
            List<string> ids = c.S.Data.ShopItems.GetValueOrDefault(type) ?? new List<string>();
            shop.ShopItemList[type] = ids.ToDictionary(id => id, id => new ShopItemConfig { _id = id });
        }
        return shop;
    }

    private static object BuyShopItem(Call c)
    {
        RoleState me = c.Me;
        string id = c.Req<BuyData>().BuyShopItemType;
        ShopConfig item = c.S.Shop.Find(s => s._id == id) ?? throw new Refused("没有这件商品");
        BuyTimesRecord times = Enum.TryParse(id, out BuyShopItemType type) ? me.Info.BuyTimesRecordsDic.GetValueOrDefault(type) : null;
        Refused.If(times != null && times.CurrentTime >= times.MaxTime, "今日购买次数已用完");
        c.S.Spend(me, true, item.currPrice);
        if (times != null)
        {
            times.CurrentTime++;
        }
        return c.S.Grant(me, item.effect + "," + item.effectValue);
    }

    /// <summary>The arena's opponents: the five other named roles with a head card nearest the caller's rank, keyed by rank.</summary>
    private static object JjcRoles(Call c)
    {
        int rank = c.Me.Role.jjcRank;
        return c.S.Roles.Values.Where(r => r != c.Me && r.Role.Nick != null && HeadCard(r) != null)
            .OrderBy(r => Math.Abs(r.Role.jjcRank - rank)).ThenBy(r => r.Role.jjcRank).Take(5)
            .ToDictionary(r => r.Role.jjcRank, r => new JjcRole
            {
                Nick = r.Role.Nick, jjcRank = r.Role.jjcRank, headCard = HeadCard(r), TalentLevel = r.Info.TalentLevel,
            });
    }

    private static HeroSimpleConfig HeadCard(RoleState r) => r.Role.Bag.Find(h => h._id == r.Info.HeadCardId);

    /// <summary>The invasion as the role sees it: it ends at 22:00 of the server's day (China time).</summary>
    private static NanManCallBackConfig NanMan(RoleState me, string zhenId) => new NanManCallBackConfig
    {
        _id = me.Role._id,
        NanManEndTick = GameState.Today().AddHours(22 - 8).Ticks,
        NanManZhenId = zhenId,
        Reward = new RewardConfig { roleInfo = me.Info },
    };

    /// <summary>Spends a march token on the section, while the event runs; its foe is the section's formation.</summary>
    private static object NanManAttack(Call c)
    {
        RoleState me = c.Me;
        int section = c.Req<int>();
        Refused.If(me.Role.NoticeTypeList[(int)Sollavio.Util.NoticeTypeEnum.NanManIcon] != 1, "本轮活动已结束");
        ZhenConfig zhen = c.S.Data.NanManZhens.ElementAtOrDefault(section) ?? throw new Refused("没有这支南蛮队伍");
        BuyTimesRecord tokens = me.Info.BuyTimesRecordsDic[BuyShopItemType.XingJunLing];
        Refused.If(tokens.CurrentTime >= tokens.MaxTime, "行军令不足");
        tokens.CurrentTime++;
        return NanMan(me, zhen._id);
    }

    /// <summary>A VIP gift: from its VIP level on, once, for its price in diamonds.</summary>
    private static object BuyVipGift(Call c)
    {
        RoleState me = c.Me;
        VIPGiftConfig gift = c.S.VipGifts.Find(g => g._id == c.Req<string>()) ?? throw new Refused("没有这个礼包");
        int level = int.Parse(gift._id);
        Refused.If(me.Info.VIP < level, "VIP等级不足");
        Refused.If(me.Info.VipGitList.ElementAtOrDefault(level), "已购买");
        c.S.Spend(me, true, gift.Price);
        while (me.Info.VipGitList.Count <= level)
        {
            me.Info.VipGitList.Add(false);
        }
        me.Info.VipGitList[level] = true;
        return c.S.Grant(me, gift.Rewards);
    }

    /// <summary>The activity rows with the role's state: 1 taken, 2 can be taken, 0 not reached.</summary>
    private static List<ActivityConfig> Activities(Call c)
    {
        RoleState me = c.Me;
        List<ActivityConfig> rows = c.S.Data.Activities.Select(GameState.Copy).ToList();
        foreach (ActivityConfig row in rows)
        {
            row.IsRewardCanGet = me.Taken.Contains(TakenKey(row)) ? 1 : Reached(me, row) ? 2 : 0;
        }
        return rows;
    }

    /// <summary>Stamina rows are taken once per window a day, the rest once.</summary>
    private static string TakenKey(ActivityConfig row) => row.Type == 3 ? row._id + "@" + GameState.Today().ToString("yyyyMMdd") : row._id;

    private static bool Reached(RoleState me, ActivityConfig row)
    {
        string condition = row.GetForStr ?? "";
        int needed = int.TryParse(Regex.Match(condition, @"\d+").Value, out int n) ? n : 0;
        string[] window = (row.GetTime ?? "").Split('-');
        TimeSpan now = GameState.Now.AddHours(8).TimeOfDay;
        return row.Type == 7 ? me.ChargeRecord.IsCharge
            : row.Type == 3 ? window.Length == 2 && TimeSpan.TryParse(window[0], out TimeSpan from) && TimeSpan.TryParse(window[1], out TimeSpan to) && from <= now && now <= to
            : condition.StartsWith("等级") ? me.Info.Level >= needed
            : condition.StartsWith("累计充值数") ? me.Info.TotalCharge / 10 >= needed
            : condition.StartsWith("单笔充值") && me.Info.SingleRechargeMoney >= needed;
    }

    private static object ActivityReward(Call c)
    {
        string id = c.Req<string>();
        ActivityConfig row = Activities(c).Find(a => a._id == id) ?? throw new Refused("活动不存在");
        Refused.If(row.IsRewardCanGet != 2, row.IsRewardCanGet == 1 ? "奖励已领取" : "未达到领取条件");
        c.Me.Taken.Add(TakenKey(row));
        if (row.Type == 7)
        {
            c.Me.ChargeRecord.IsGainFirstChargeReward = true;
        }
        return c.S.Grant(c.Me, row.Rewards);
    }

    private static object SevenReward(Call c)
    {
        SevenRewardData asked = c.Req<SevenRewardData>();
        SevenActivity task = c.S.Data.Seven.Find(d => d.CreateDay == asked.Day)?.ActivityList?.Find(t => t.Index == asked.Index)
            ?? throw new Refused("没有这个任务");
        TaskSimpleConfig record = c.Me.Role.SevenTask.GetTaskByIndex(asked.Index) ?? throw new Refused("没有这个任务");
        Refused.If(record.IsFinish is TaskTypeEnuem.NoFinish or TaskTypeEnuem.Rewarded, record.IsFinish == TaskTypeEnuem.Rewarded ? "奖励已领取" : "任务未完成");
        record.IsFinish = TaskTypeEnuem.Rewarded;
        return c.S.Grant(c.Me, task.rewardStr);
    }

    /// <summary>The role's famous-generals activity: its row, and the day's claims of the targets by Id (1 claimed, 0 not).</summary>
    private static object DurationActivity(Call c)
    {
        DurationActivityConfig row = c.S.Data.Duration;
        int day = c.S.DurationDay();
        int Claimed(int id) => c.Me.Taken.Contains(day + "," + id) ? 1 : 0;
        return new RoleDurationActivity
        {
            _id = c.Me.Role._id, OpenTime = row.OpenTime, DurationDay = row.DurationDay,
            DurationActivityList = new List<DurationActivityConfig> { row },
            GetStartReward = new Dictionary<int, GetStartReward> { [day] = new GetStartReward { RewardOne = Claimed(1), RewardTwo = Claimed(2) } },
        };
    }

    /// <summary>A target "day,id": on that day of the activity while it runs, once, when the day's paid top-ups reach it.</summary>
    private static object DurationReward(Call c)
    {
        string key = c.Req<string>();
        string[] parts = key.Split(',');
        TargetReward target = c.S.Data.Duration.TargetReward.Find(t => parts.Length == 2 && parts[1] == t.Id.ToString()) ?? throw new Refused("没有这个奖励");
        Refused.If(c.Me.Role.NoticeTypeList[(int)Sollavio.Util.NoticeTypeEnum.DurationAct] != 1 || parts[0] != c.S.DurationDay().ToString(), "不在领取时间内");
        Refused.If(c.Me.Info.StartSevenDiamond < target.Target, "未达到要求");
        Refused.If(!c.Me.Taken.Add(key), "奖励已领取");
        return c.S.Grant(c.Me, target.Reward);
    }

    private static int WishStage(Call c) => c.Me.Taken.Count(t => t.StartsWith("wish:"));

    private static object WishReward(Call c)
    {
        int stage = WishStage(c);
        Refused.If(c.Req<string>() != stage.ToString() || stage >= c.S.Data.Wishes.Count, "没有可领取的奖励");
        c.Me.Taken.Add("wish:" + stage);
        return c.S.Grant(c.Me, c.S.Data.Wishes[stage]);
    }

    private static HeroSimpleConfig Hero(RoleState me, string id) =>
        me.Role.Bag.Find(h => h._id == id) ?? throw new Refused("卡牌不存在");

    /// <summary>Takes a card out of the bag, the team and its equipment.</summary>
    private static void RemoveCard(RoleState me, HeroSimpleConfig hero)
    {
        me.Role.Bag.Remove(hero);
        foreach (int position in me.Role.DefaultZhen.Heros.Where(p => p.Value == hero._id).Select(p => p.Key).ToList())
        {
            me.Role.DefaultZhen.Heros.Remove(position);
        }
        foreach (EquipmentBag bag in me.Role.AllEquipment.Where(e => hero.UseEquipment.ContainsValue(e.Id)))
        {
            bag.IsUse = false;
        }
    }

    private static object UpgradeCard(Call c)
    {
        RoleState me = c.Me;
        UseCards1 use = c.Req<UseCards1>();
        HeroSimpleConfig main = Hero(me, use.MajorCard);
        List<HeroSimpleConfig> materials = (use.MaterialCards ?? new List<string>()).Distinct().Select(id => Hero(me, id)).ToList();
        Refused.If(materials.Count == 0 || materials.Contains(main) || materials.Any(m => m.Locked || m._id == me.Info.HeadCardId), "材料卡牌无效");
        int exp = materials.Sum(m => Quality(c, m).MaterialExp + m.Exp);
        c.S.Spend(me, false, use.Type == 0 ? 2 * exp : use.Type == 1 ? 4 * exp : 0);
        materials.ForEach(m => RemoveCard(me, m));
        main.Exp += use.Type == 2 ? (int)(1.5 * exp) : exp;
        int maxLevel = Quality(c, main).MaxLv;
        while (main.Level < maxLevel)
        {
            List<int> levelExp = c.S.LevelExp.Find(l => l.Level == main.Level)?.Exp;
            int needed = levelExp?.ElementAtOrDefault(main.Quality - 1) ?? 0;
            if (needed <= 0 || main.Exp < needed)
            {
                break;
            }
            main.Exp -= needed;
            main.Level++;
        }
        return new RewardConfig { roleInfo = me.Info, Heros = new List<HeroSimpleConfig> { main } };
    }

    private static CardsQualityDataConfig Quality(Call c, HeroSimpleConfig hero)
    {
        string cardId = c.S.Card(hero.Name)?.CardId;
        return c.S.Qualities.Find(q => q.CardId == cardId && q.Quality == hero.Quality) ?? throw new Refused("卡牌数据缺失: " + hero.Name);
    }

    private static object CallbackCard(Call c)
    {
        HeroSimpleConfig hero = Hero(c.Me, c.Req<string>());
        Refused.If(hero._id == c.Me.Info.HeadCardId || hero.Locked, "头像卡牌和收藏的卡牌不可回收");
        RemoveCard(c.Me, hero);
        return new RewardConfig { roleInfo = c.Me.Info, HeroCard = hero };
    }

    /// <summary>A card from its fragments: the number the table says, its own first, all-purpose ones for the rest.</summary>
    private static object CompoundCard(Call c)
    {
        RoleState me = c.Me;
        string name = c.Req<string>();
        FragmentConfig row = c.S.Fragments.Find(f => f.Name == name) ?? throw new Refused("没有这种碎片");
        CardsConfig card = c.S.Card(name) ?? throw new Refused("没有这张卡牌");
        FragmentSimpleConfig own = me.Role.Fragments.Find(f => f.Name == name);
        FragmentSimpleConfig all = me.Role.Fragments.Find(f => f.Name == "万能碎片");
        int ownCount = own?.Count ?? 0;
        Refused.If(ownCount + (all?.Count ?? 0) < row.CombineCount, "碎片不足");
        CheckBag(me, 1);
        int used = Math.Min(ownCount, row.CombineCount);
        if (used > 0) own.Count -= used;
        if (used < row.CombineCount) all.Count -= row.CombineCount - used;
        HeroSimpleConfig hero = c.S.NewHero(card, card.InitQuality);
        me.Role.Bag.Add(hero);
        return new RewardConfig { roleInfo = me.Info, Heros = new List<HeroSimpleConfig> { hero } };
    }

    private static EquipmentBag Item(RoleState me, string id) =>
        me.Role.AllEquipment.Find(e => e.Id == id) ?? throw new Refused("装备不存在");

    private static EquipmentConfig ItemConfig(Call c, EquipmentBag bag) =>
        c.S.Equipment.Find(e => e.Name == bag.Name) ?? throw new Refused("装备数据缺失: " + bag.Name);

    private static object ChangeEquipment(Call c)
    {
        RoleState me = c.Me;
        EquipmentChangeS change = c.Req<EquipmentChangeS>();
        HeroSimpleConfig hero = Hero(me, change.HeroId);
        EquipmentChangeSBack back = new EquipmentChangeSBack { OldEquipment = new(), NewEquipment = new(), UseEquipment = new() };
        foreach (string id in change.EquipmentIds ?? new List<string>())
        {
            EquipmentBag bag = Item(me, id);
            EquipmentType slot = ItemConfig(c, bag).Type;
            foreach (HeroSimpleConfig other in me.Role.Bag.Where(h => h.UseEquipment.GetValueOrDefault(slot) == id))
            {
                other.UseEquipment.Remove(slot);
            }
            if (hero.UseEquipment.TryGetValue(slot, out string oldId) && oldId != id)
            {
                EquipmentBag old = Item(me, oldId);
                old.IsUse = false;
                back.OldEquipment.Add(old);
            }
            bag.IsUse = true;
            hero.UseEquipment[slot] = id;
            back.NewEquipment.Add(bag);
        }
        foreach (KeyValuePair<EquipmentType, string> worn in hero.UseEquipment)
        {
            back.UseEquipment[worn.Key] = Item(me, worn.Value);
        }
        return back;
    }

    private static object EvolveEquipment(Call c)
    {
        RoleState me = c.Me;
        EquipmentEvolution evolve = c.Req<EquipmentEvolution>();
        EquipmentBag item = Item(me, evolve.EquipmentId);
        List<EquipmentBag> materials = (evolve.EquipmentIds ?? new List<string>()).Distinct().Select(id => Item(me, id)).ToList();
        Refused.If(materials.Count == 0 || materials.Contains(item) || materials.Any(m => m.IsUse), "材料装备无效");
        materials.ForEach(m => me.Role.AllEquipment.Remove(m));
        item.EvolutionValue += materials.Sum(m => m.EvolutionValue != 0 ? m.EvolutionValue : ItemConfig(c, m).EvolutionValue);
        EquipmentConfig config = ItemConfig(c, item);
        while (item.EvolutionLevel < Math.Min(config.EvolutionLimit, config.EvolutionStars.Count)
               && item.EvolutionValue >= config.EvolutionStars[item.EvolutionLevel].EvolutionNeedVaule)
        {
            item.EvolutionStar = config.EvolutionStars[item.EvolutionLevel];
            item.EvolutionLevel++;
        }
        return item;
    }
}
