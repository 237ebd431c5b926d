/*
 * Defines protobuf-net data contracts for player records and game tables: charges, gacha timers,
 * notices, turntables, holiday tasks, fief battles, invasions, shops, funds, opening targets,
 * rules and equipment evolution. Nearly all members are plain serialized fields or properties, and
 * each wire tag comes from its ProtoMember number, not from declaration order. Only three classes
 * hold logic: charge recording, a bounds-checked task lookup, and a lazily cached head-card
 * lookup. Several constructors allocate their collections, so a fresh instance has empty rather
 * than null lists and dictionaries; the others leave their collections null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

/// <summary>
/// Per-role purchase state: ChargeRecordDic is keyed by the charge item's _id and holds one
/// ChargeRecordConfig per item, with its BuyCounts and RewardCounts, plus two role-wide flags.
/// </summary>
[ProtoContract]
public class RoleChargeRecordConfig : ConfigBaseItem
{
    //总冲传
    [ProtoMember(1)]
    public Dictionary<string, ChargeRecordConfig> ChargeRecordDic = new Dictionary<string, ChargeRecordConfig>();

    //是否已经充值过
    [ProtoMember(2)]
    public bool IsCharge;

    //判断玩家是否领取首冲奖励
    [ProtoMember(3)]
    public bool IsGainFirstChargeReward;
    /// <summary>
    /// Empty because ChargeRecordDic is already created by its field initializer.
    /// </summary>
    public RoleChargeRecordConfig()
    {

    }

    /// <summary>
    /// 添加玩家冲值记录
    /// </summary>
    /// <param name="chargeitem"></param>
    public void AddChargeRec(ChargeConfig chargeitem)
    {
        //月卡购买判断
        if (chargeitem.Name.Contains("月卡") && ChargeRecordDic.ContainsKey(chargeitem._id) && ChargeRecordDic[chargeitem._id].RewardCounts > 0)
        {
            // Monthly-card guard: an item whose Name contains "月卡" is refused while its existing
            // record still has RewardCounts above zero. The method returns before BuyCounts
            // changes, so a refused purchase leaves no trace. chargeitem and its Name must be
            // non-null, since Name.Contains runs first.
            UITool.ShowFloatMsg(Localization.Get("尊敬的玩家，您的月卡还在有效期内哦~暂时不能再次购买月卡"), 2f);
            return;
        }
        // First purchase of this _id creates the record. Later purchases update the record already
        // in the dictionary.
        if (!ChargeRecordDic.ContainsKey(chargeitem._id))
        {
            // BuyCounts starts at 1 so that the IsFirstGift test below counts this purchase.
            var chargeconfg = new ChargeRecordConfig { BuyCounts = 1};
            // IsFirstGift of -1 grants GiftCount on every purchase. Any other value grants it once
            // BuyCounts reaches that number. Example: IsFirstGift = 2 gives no reward on the first
            // buy (2 <= 1 is false); values of 0 or 1 reward the first buy.
            if (chargeitem.IsFirstGift == -1 || chargeitem.IsFirstGift <= chargeconfg.BuyCounts)
            {
                // RewardCounts is assigned, not added, so a new purchase resets it to GiftCount
                // instead of stacking on what remains.
                chargeconfg.RewardCounts = chargeitem.GiftCount;
            }
            // Add cannot meet a duplicate key here, because this branch runs only when ContainsKey
            // returned false.
            ChargeRecordDic.Add(chargeitem._id, chargeconfg);
        }
        else
        {
            // The count is raised before the comparison, so the test sees the total including this
            // purchase. Example: IsFirstGift = 2 with one earlier buy gives BuyCounts 2, and 2 <=
            // 2 sets RewardCounts.
            ChargeRecordDic[chargeitem._id].BuyCounts++;
            if (chargeitem.IsFirstGift == -1 || chargeitem.IsFirstGift <= ChargeRecordDic[chargeitem._id].BuyCounts)
            {
                // Overwrites any RewardCounts left from earlier purchases with the item's full
                // GiftCount.
                ChargeRecordDic[chargeitem._id].RewardCounts = chargeitem.GiftCount;
            }
               
        }
    }

}

/// <summary>
/// 角色扭蛋记录表
/// </summary>
[ProtoContract]
public class RoleGetCardRecordConfig : ConfigBaseItem
{
    /// <summary>
    /// 最近免费领钻石卡时间
    /// </summary>
    [ProtoMember(1)]
    public long LastGetDiamondCardTick;

    /// <summary>
    /// 最近免费概率领钻石卡时间
    /// </summary>
    [ProtoMember(2)]
    public long LastGetProbDiamodCardTick;
    /// <summary>
    /// 最近免费领金币卡时间
    /// </summary>
    [ProtoMember(3)]
    public long LastGetCoinCardTick;

    /// <summary>
    /// 累计抽卡次数
    /// </summary>
    [ProtoMember(4)]
    public int CurLuckNum;

    /// <summary>
    /// 多少小时可以领取一次免费class2钻石扭蛋
    /// </summary>
    [ProtoMember(11)]
    public int GetDiamondCardFreeHour;
    /// <summary>
    /// 多少小时一次免费 class3钻石扭蛋
    /// </summary>
    [ProtoMember(12)]
    public int GetProbDiamondCardFreeHour;
    /// <summary>
    /// 每日免费领金币扭蛋的抽取分钟数
    /// </summary>
    [ProtoMember(13)]
    public int GetCoinCardFreeMin;
    
    /// <summary>
    /// Undocumented here; serialized under tag 15 alongside the current count under tag 16.
    /// </summary>
    [ProtoMember(15)]
    public int MaxFreeDailyCoinCount;
    [ProtoMember(16)]
    public int CurFreeDailyCoinCount;

    /// <summary>
    /// Every field is a value type, so nothing needs allocating.
    /// </summary>
    public RoleGetCardRecordConfig()
    {
    }
}

/// <summary>
/// 公告表
/// </summary>
[ProtoContract]
public class PublicNoticeConfig : ConfigBaseItem
{
    /// <summary>
    /// Empty; all three properties are strings and start as null.
    /// </summary>
    public PublicNoticeConfig()
    {

    }

    /// <summary>
    /// 公告名字
    /// </summary>
    [ProtoMember(2)]
    public string Title { get; set; }

    /// <summary>
    /// 公告类型
    /// </summary>
    [ProtoMember(3)]
    public string CoinName { get; set; }

    /// <summary>
    /// 公告内容
    /// </summary>
    [ProtoMember(4)]
    public string Content { get; set; }
}

/// <summary>
/// 转盘配置表
/// </summary>
[ProtoContract]
public class TurntableConfig : ConfigBaseItem
{
    public TurntableConfig()
    {

    }
    /// <summary>
    /// Undocumented properties. OpenTime and EndTime are kept as strings, so any parsing or time
    /// comparison falls to the code that reads them. IsShow and style are ints, not booleans or
    /// enums.
    /// </summary>
    [ProtoMember(2)]
    public string Name { get; set; }
    [ProtoMember(3)]
    public int Chance { get; set; }
    [ProtoMember(4)]
    public string ItemDesc { get; set; }
    [ProtoMember(5)]
    public string OpenTime { get; set; }
    [ProtoMember(6)]
    public string EndTime { get; set; }
    [ProtoMember(7)]
    public int IsShow { get; set; }
    [ProtoMember(8)]
    public int style { get; set; }

}

/// <summary>
/// 玩家转盘表
/// </summary>
[ProtoContract]
public class TurntableUserConfig : ConfigBaseItem
{
    /// <summary>
    /// 玩家昵称
    /// </summary>
    [ProtoMember(2)]
    public string RoleName { get; set; }

    /// <summary>
    /// 转盘名
    /// </summary>
    [ProtoMember(3)]
    public string TurntableName { get; set; }

    public TurntableUserConfig()
    {
    }
}

/// <summary>
/// Pairs a list of turntable entries with a single Price. It does not derive from ConfigBaseItem,
/// so its tags start at 1.
/// </summary>
[ProtoContract]
public class TurntableBack
{
    public TurntableBack()
    {
        // Allocated here, so a new response starts with an empty list instead of null.
        TurntableList = new List<TurntableConfig>();
    }

    /// <summary>
    /// 转盘信息
    /// </summary>
    [ProtoMember(1)]
    public List<TurntableConfig> TurntableList { get; set; }

    /// <summary>
    /// 消耗
    /// </summary>
    [ProtoMember(2)]
    public int Price { get; set; }
}
/// <summary>
/// 现金流水
/// </summary>
[ProtoContract]
public class XMPayConfig : ConfigBaseItem
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    [ProtoMember(2)]
    public string RoleId;

    /// <summary>
    /// 消费
    /// </summary>
    [ProtoMember(3)]
    public int Money;

    /// <summary>
    /// 支付时间
    /// </summary>
    [ProtoMember(4)]
    public string PayTime;

    /// <summary>
    /// 是否已使用
    /// </summary>
    [ProtoMember(5)]
    public bool IsUse;
}
/// <summary>
/// 战斗回调
/// </summary>
[ProtoContract]
public class FightCallBackConfig
{
    /// <summary>
    /// 玩家属性
    /// </summary>
    [ProtoMember(2)]
    public RoleInfo RoleInfo;

    /// <summary>
    /// 掉落说明
    /// </summary>
    [ProtoMember(3)]
    public String DropMessage;
}

#region 活动攻略
/// <summary>
/// 活动表
/// </summary>
[ProtoContract]
public class HolidayListConfig : ConfigBaseItem
{

    /// <summary>
    /// 节假日
    /// </summary>
    [ProtoMember(2)]
    public string Name { get; set; }

    /// <summary>
    /// 活动描述
    /// </summary>
    [ProtoMember(3)]
    public string Desc { get; set; }

    /// <summary>
    /// 开始时间
    /// </summary>
    [ProtoMember(4)]
    public string OpenTime { get; set; }

    /// <summary>
    /// 结束时间
    /// </summary>
    [ProtoMember(5)]
    public string EndTime { get; set; }

    /// <summary>
    /// 活动列表
    /// </summary>
    [ProtoMember(6)]
    public List<HolidayTask> ActivityList = new List<HolidayTask>();


}

/// <summary>
/// 节假日任务
/// </summary>
[ProtoContract]
public class HolidayTask
{
    /// <summary>
    /// 第几个任务
    /// </summary>
    [ProtoMember(2)]
    public int Index;
    /// <summary>
    /// 任务表题
    /// </summary>
    [ProtoMember(3)]
    public string Title;

    /// <summary>
    /// 完成任务前提条件
    /// </summary>
    [ProtoMember(4)]
    public string Premisest;

    /// <summary>
    /// 任务奖励列表
    /// </summary>
    [ProtoMember(5)]
    public string rewardStr;

}

/// <summary>
/// A role's progress for one holiday: a task list plus the HolidayId it belongs to. The constructor
/// does not create HolidayTaskList, so it may be null.
/// </summary>
[ProtoContract]
public class RoleHolidayTask
{
    /// <summary>
    /// 任务列表
    /// </summary>
    [ProtoMember(1)]
    public List<TaskSimpleConfig> HolidayTaskList;
    [ProtoMember(2)]
    public int HolidayId;
    public RoleHolidayTask()
    {
    }

    /// <summary>
    /// Looks up by zero-based position in HolidayTaskList, not by HolidayTask.Index. It returns
    /// null when the list is null or the index is outside 0..Count-1. Example: with three tasks,
    /// index 2 returns the last one, and 3 or -1 return null.
    /// </summary>
    public TaskSimpleConfig GetTaskByIndex(int index)
    {
        if (HolidayTaskList != null && index >= 0 && index < HolidayTaskList.Count)
        {
            return HolidayTaskList[index];
        }
        return null;
    }
}
#endregion
/// <summary>
/// 血战众敌CD
/// </summary>
[ProtoContract]
public class StrongEnemyCDConfig : ConfigBaseItem
{
    /// <summary>
    /// 上次使用CD的时间
    /// </summary>
    [ProtoMember(2)]
    public long LastRefurbishTick;

    /// <summary>
    /// CD时间（分钟）
    /// </summary>
    [ProtoMember(3)]
    public int CDminute;

    /// <summary>
    /// CD次数
    /// </summary>
    [ProtoMember(4)]
    public int Count;

    /// <summary>
    /// 刷新CD一次的价格
    /// </summary>
    [ProtoMember(5)]
    public int CDPrice;
}

#region 领地战

/// <summary>
/// 领地战战斗报告ConfigLog
/// </summary>
[ProtoContract]
public class FiefCountyLogConfig : ConfigBaseItem
{
    //攻击方PlayId
    [ProtoMember(2)]
    public string AttackID;

    //防守方PlayId
    [ProtoMember(3)]
    public string DefendID;

    //第几次攻击
    [ProtoMember(4)]
    public int winNum;

    //第几天攻击
    [ProtoMember(5)]
    public int Num;

    //领地收获
    [ProtoMember(6)]
    public Dictionary<FiefHarvestType, int> FiefHarvest;

    //创建时间
    [ProtoMember(7)]
    public DateTime CreateTime;

    //用户信息
    [ProtoMember(8)]
    public FiefRoleInfo AttackPlay;

    //用户信息
    [ProtoMember(9)]
    public FiefRoleInfo DefendPlay;

    /// <summary>
    /// Allocates the harvest dictionary and both player snapshots, so callers can fill AttackPlay
    /// and DefendPlay on a new log without null checks.
    /// </summary>
    public FiefCountyLogConfig()
    {
        FiefHarvest = new Dictionary<FiefHarvestType, int>();
        AttackPlay = new FiefRoleInfo();
        DefendPlay = new FiefRoleInfo();
    }
}

/// <summary>
/// A snapshot of one fief battle participant: name, default formation, hero bag, power, level and
/// the bag id of the head card.
/// </summary>
[ProtoContract]
public class FiefRoleInfo
{
    //角色名
    [ProtoMember(1)]
    public string Name;

    //默认阵
    [ProtoMember(2)]
    public FiefWaveConfig DefaultZhen;

    //背包
    [ProtoMember(3)]
    public List<HeroSimpleConfig> Bag;

    //战力
    [ProtoMember(4)]
    public double CombatEffectiveness;

    //角色头像
    [ProtoMember(5)]
    public string HeadCardId;

    //角色等级
    [ProtoMember(6)]
    public int Level;

    /// <summary>
    /// Has no ProtoMember, so it is not serialized. It only caches the result of GetHeadCard within
    /// this instance.
    /// </summary>
    private HeroConfig HeadCard;


    /// <summary>
    /// Bag must stay non-null, because GetHeadCard calls Find on it.
    /// </summary>
    public FiefRoleInfo()
    {
        DefaultZhen = new FiefWaveConfig();
        Bag = new List<HeroSimpleConfig>();
    }

    /// <summary>
    /// On the first call it finds the Bag entry whose _id equals HeadCardId, converts it with
    /// GetHeroConfigFromSimple(false, 1) and caches the result. When no entry matches, it returns
    /// null and searches again on the next call. Once it is cached, later changes to HeadCardId or
    /// Bag are not reflected.
    /// </summary>
    public HeroConfig GetHeadCard()
    {
        if (HeadCard == null)
        {
            HeroSimpleConfig needheroInfo = Bag.Find(hero => hero._id == HeadCardId);
            if (needheroInfo != null)
            {
                HeadCard = needheroInfo.GetHeroConfigFromSimple(false, 1);
                return HeadCard;
            }

        }
        return HeadCard;
    }
}
#endregion

#region 南蛮入侵
/// <summary>
/// 南蛮入侵走回调
/// </summary>
[ProtoContract]
public class NanManCallBackConfig : ConfigBaseItem
{
    /// <summary>
    /// 距离结束
    /// </summary>
    [ProtoMember(2)]
    public long NanManEndTick;

    /// <summary>
    /// 总功勋
    /// </summary>
    [ProtoMember(3)]
    public int AllFeats;

    /// <summary>
    /// 南蛮队伍ID
    /// </summary>
    [ProtoMember(4)]
    public string NanManZhenId;

    /// <summary>
    /// 南蛮士气
    /// </summary>
    [ProtoMember(5)]
    public int Shas;

    /// <summary>
    /// 勇猛果敢伤害
    /// </summary>
    [ProtoMember(6)]
    public double AllFightNum;

    /// <summary>
    /// 玩家累计功勋
    /// </summary>
    [ProtoMember(7)]
    public int mFeats;

    /// <summary>
    /// 玩家剩余功勋
    /// </summary>
    [ProtoMember(8)]
    public int FeatsRank;

    /// <summary>
    /// 功勋排行榜
    /// </summary>
    [ProtoMember(10)]
    public List<NanManRoleConfig> NanManRakeList;

    /// <summary>
    /// 获得的奖励
    /// </summary>
    [ProtoMember(11)]
    public RewardConfig Reward;

    /// <summary>
    /// Creates the ranking list; Reward and the string fields stay null until assigned.
    /// </summary>
    public NanManCallBackConfig()
    {
        NanManRakeList = new List<NanManRoleConfig>();
    }
}

/// <summary>
/// 南蛮入侵角色表
/// </summary>
[ProtoContract]
public class NanManRoleConfig : ConfigBaseItem
{
    /// <summary>
    /// 昵称
    /// </summary>
    [ProtoMember(2)]
    public string Nick;

    /// <summary>
    /// 累计功勋
    /// </summary>
    [ProtoMember(4)]
    public int mFeats;

    /// <summary>
    /// 剩余功勋
    /// </summary>
    [ProtoMember(3)]
    public int FeatsRank;

}

#endregion

/// <summary>
/// 限时抢购（特殊商店/神秘商店）
/// </summary>
[ProtoContract]
public class FlashSale : ConfigBaseItem
{
    /// <summary>
    /// Empty; the time fields are strings that start as null.
    /// </summary>
    public FlashSale()
    {

    }

    /// <summary>
    /// 商品名字
    /// </summary>
    [ProtoMember(2)]
    public string Name { get; set; }

    /// <summary>
    /// 商品数量
    /// </summary>
    [ProtoMember(3)]
    public int Num { get; set; }

    /// <summary>
    /// 商品福利
    /// </summary>
    [ProtoMember(4)]
    public string RewardName { get; set; }

    /// <summary>
    /// 原始价格
    /// </summary>
    [ProtoMember(5)]
    public int RawPrice { get; set; }

    /// <summary>
    /// 打折价格
    /// </summary>
    [ProtoMember(6)]
    public int DicPrice { get; set; }

    /// <summary>
    /// 精准库存
    /// </summary>
    [ProtoMember(7)]
    public int StockNum { get; set; }

    /// <summary>
    /// 库存范围
    /// </summary>
    [ProtoMember(8)]
    public int StockRan { get; set; }

    /// <summary>
    /// 开始时间
    /// </summary>
    [ProtoMember(9)]
    public string OpenTime { get; set; }

    /// <summary>
    /// 结束时间
    /// </summary>
    [ProtoMember(10)]
    public string EndTime { get; set; }
}
/// <summary>
/// Carries a hero id and a double FightNum. It has no base class, so tags start at 2 with nothing
/// under 1.
/// </summary>
[ProtoContract]
public class CheckDnfConfig
{

    [ProtoMember(2)]
    public string HeroId;
    [ProtoMember(3)]
    public double FightNum;
}

#region 领地科技
/// <summary>
/// One fief technology level. The requirements are doubles, while the income, time and city attack
/// and defend bonuses are ints.
/// </summary>
[ProtoContract]
public class FiefScienceConfig : ConfigBaseItem
{
    /// <summary>
    /// Empty; no collections to allocate.
    /// </summary>
    public FiefScienceConfig()
    {

    }
    /// <summary>
    /// 科技名字
    /// </summary>
    [ProtoMember(2)]
    public string ScienceName { get; set; }
    /// <summary>
    /// 开启需要战力
    /// </summary>
    [ProtoMember(3)]
    public double FightNum { get; set; }
    /// <summary>
    /// 下一级需要的战力
    /// </summary>
    [ProtoMember(4)]
    public double NextFightNum { get; set; }
    /// <summary>
    /// 开放领地数量
    /// </summary>
    [ProtoMember(5)]
    public int FiefOpen { get; set; }
    /// <summary>
    /// 收获增加比例
    /// </summary>
    [ProtoMember(6)]
    public int Income { get; set; }
    /// <summary>
    /// 收获增加时间
    /// </summary>
    [ProtoMember(7)]
    public int IncomeByTime { get; set; }
    /// <summary>
    /// 城池攻击
    /// </summary>
    [ProtoMember(8)]
    public int AddAttack { get; set; }
    /// <summary>
    /// 城池防守
    /// </summary>
    [ProtoMember(9)]
    public int AddDefend { get; set; }
}


#endregion

#region 武将宝箱
/// <summary>
/// Rewards is a single string; any parsing into items happens elsewhere.
/// </summary>
[ProtoContract]
public class WishConfig : ConfigBaseItem
{
    /// <summary>
    /// Empty; Rewards starts as null.
    /// </summary>
    public WishConfig()
    {

    }
    /// <summary>
    /// 奖品
    /// </summary>
    [ProtoMember(2)]
    public string Rewards { get; set; }
}

#endregion

#region 作战基金
/// <summary>
/// A fund tier entry; both the level and the reward are strings.
/// </summary>
[ProtoContract]
public class FundConfig : ConfigBaseItem
{
    /// <summary>
    /// Empty; both strings start as null.
    /// </summary>
    public FundConfig()
    {

    }
    /// <summary>
    /// 基金等级
    /// </summary>
    [ProtoMember(2)]
    public string RewardLevel { get; set; }
    /// <summary>
    ///  基金奖励
    /// </summary>
    [ProtoMember(3)]
    public string Reward { get; set; }
}

/// <summary>
/// A role's fund view: the tier list plus a map of string keys to bool flags. Nothing in this class
/// ties those keys to FundList entries.
/// </summary>
[ProtoContract]
public class RoleFundConfig : ConfigBaseItem
{
    /// <summary>
    /// 作战基金列表
    /// </summary>
    [ProtoMember(2)]
    public List<FundConfig> FundList { get; set; }

    /// <summary>
    /// A public field, not a property, so it is serialized the same way but cannot take a setter.
    /// </summary>
    [ProtoMember(3)]
    public Dictionary<string, bool> IsGetFundList;

    /// <summary>
    /// Both collections are created here, so a fresh instance has empty ones.
    /// </summary>
    public RoleFundConfig()
    {
        FundList = new List<FundConfig>();
        IsGetFundList = new Dictionary<string, bool>();
    }
}
#endregion
#region 七日目标
/// <summary>
/// One opening-day target group: the day number it applies to and its list of target rewards.
/// </summary>
[ProtoContract]
public class StartSevenConfig : ConfigBaseItem
{
    /// <summary>
    /// The constructor fills the list through the property, so a new instance holds an empty
    /// TargetReward list.
    /// </summary>
    public StartSevenConfig()
    {
        this.TargetReward = new List<TargetReward>();
    }
    [ProtoMember(2)]
    public int StartDay { get; set; }
    [ProtoMember(3)]
    public List<TargetReward> TargetReward { get; set; }
}
/// <summary>
/// A single target with an int Id, an int Target threshold and a string Reward. It is shared by
/// StartSevenConfig and DurationActivityConfig.
/// </summary>
[ProtoContract]
public class TargetReward
{
    /// <summary>
    /// Empty; all members are value types except Reward, which starts as null.
    /// </summary>
    public TargetReward()
    {

    }
    [ProtoMember(1)]
    public int Id { get; set; }
    [ProtoMember(2)]
    public int Target { get; set; }
    [ProtoMember(3)]
    public string Reward { get; set; }
}

/// <summary>
/// A role's opening-target state: the day number, the target groups and the claims keyed by int.
/// </summary>
[ProtoContract]
public class RoleStartSeven : ConfigBaseItem
{
    /// <summary>
    /// 开服时间
    /// </summary>
    [ProtoMember(2)]
    public int StartDay;
    /// <summary>
    /// 开服目标
    /// </summary>
    [ProtoMember(3)]
    public List<StartSevenConfig> StartSevenList;
    /// <summary>
    /// 领取奖励
    /// </summary>
    [ProtoMember(4)]
    public Dictionary<int, GetStartReward> GetStartReward;
    /// <summary>
    /// Creates both collections so that a new instance can be filled without null checks.
    /// </summary>
    public RoleStartSeven()
    {
        StartSevenList = new List<StartSevenConfig>();
        this.GetStartReward = new Dictionary<int, GetStartReward>();
    }
}
/// <summary>
/// Two int fields recorded per claim entry; they are also used as the dictionary value in
/// RoleDurationActivity.
/// </summary>
[ProtoContract]
public class GetStartReward
{
    /// <summary>
    /// Empty; both ints default to zero.
    /// </summary>
    public GetStartReward()
    {

    }
    [ProtoMember(1)]
    public int RewardOne { get; set; }
    [ProtoMember(2)]
    public int RewardTwo { get; set; }
}
/// <summary>
/// 消除CD回调
/// </summary>
[ProtoContract]
public class PvpFightCDConfig : ConfigBaseItem
{
    /// <summary>
    /// 上次使用CD的时间
    /// </summary>
    [ProtoMember(2)]
    public long LastRefurbishTick;

    /// <summary>
    /// CD时间（分钟）
    /// </summary>
    [ProtoMember(3)]
    public int CDminute;

    /// <summary>
    /// CD次数
    /// </summary>
    [ProtoMember(4)]
    public int Count;

    /// <summary>
    /// 刷新CD一次的价格
    /// </summary>
    [ProtoMember(5)]
    public int CDPrice;
}


#endregion

#region 神将卡
/// <summary>
/// 神将卡
/// </summary>
[ProtoContract]
public class GodCardList : ConfigBaseItem
{
    /// <summary>
    /// 神将卡Id
    /// </summary>
    [ProtoMember(2)]
    public string CardId;
    /// <summary>
    /// 神将卡名字
    /// </summary>
    [ProtoMember(3)]
    public string CardName;
    /// <summary>
    /// 神将卡类型
    /// </summary>
    [ProtoMember(4)]
    public string CardType;
    /// <summary>
    /// 神将卡时效（小时）
    /// </summary>
    [ProtoMember(5)]
    public int Duration;
    /// <summary>
    /// Empty; Duration defaults to zero and the strings to null.
    /// </summary>
    public GodCardList()
    {
    }
}
#endregion
#region 系统规则
/// <summary>
/// 规则表
/// </summary>
[ProtoContract]
public class RuleConfig : ConfigBaseItem
{
    /// <summary>
    /// Undocumented; a string serialized under tag 2 next to the rule name and content.
    /// </summary>
    [ProtoMember(2)]
    public string SysName;
    /// <summary>
    /// 规则名称
    /// </summary>
    [ProtoMember(3)]
    public string RuleName;
    /// <summary>
    /// 系统规则
    /// </summary>
    [ProtoMember(4)]
    public string RuleContent;
    /// <summary>
    /// Empty; all three strings start as null.
    /// </summary>
    public RuleConfig()
    { 
    }
}
#endregion

#region 开放活动
/// <summary>
/// Same shape as StartSevenConfig, except the start is an OpenTime string plus a DurationDay count
/// instead of an int StartDay.
/// </summary>
[ProtoContract]
public class DurationActivityConfig : ConfigBaseItem
{
    /// <summary>
    /// Allocates TargetReward, so a new instance has an empty list.
    /// </summary>
    public DurationActivityConfig()
    {
        this.TargetReward = new List<TargetReward>();
    }
    [ProtoMember(2)]
    public string OpenTime { get; set; }
    [ProtoMember(3)]
    public int DurationDay { get; set; }
    [ProtoMember(4)]
    public List<TargetReward> TargetReward { get; set; }
}

/// <summary>
/// A role's view of one timed activity. It reuses GetStartReward for its claims, keyed by int like
/// RoleStartSeven.
/// </summary>
[ProtoContract]
public class RoleDurationActivity : ConfigBaseItem
{
    /// <summary>
    /// 活动开始时间
    /// </summary>
    [ProtoMember(2)]
    public string OpenTime;
    /// <summary>
    /// 策划配置天数
    /// </summary>
    [ProtoMember(3)]
    public int DurationDay;
    /// <summary>
    /// 活动目标列表
    /// </summary>
    [ProtoMember(4)]
    public List<DurationActivityConfig> DurationActivityList;
    /// <summary>
    /// 领取奖励
    /// </summary>
    [ProtoMember(5)]
    public Dictionary<int, GetStartReward> GetStartReward;
    /// <summary>
    /// Both collections are created here; OpenTime stays null until assigned.
    /// </summary>
    public RoleDurationActivity()
    {
        DurationActivityList = new List<DurationActivityConfig>();
        this.GetStartReward = new Dictionary<int, GetStartReward>();
    }
} 
#endregion

#region 装备进化
/// <summary>
/// Links one EquipmentId to a list of other ids. Its constructor leaves EquipmentIds null, so
/// readers must check before iterating.
/// </summary>
[ProtoContract]
public class EquipmentEvolution
{
    [ProtoMember(1)]
    public string EquipmentId;
    [ProtoMember(2)]
    public List<string> EquipmentIds;
    public EquipmentEvolution()
    {
    }
}
/// <summary>
/// The requirement field keeps its spelling EvolutionNeedVaule, and it sits beside a list of
/// EffectAdd entries.
/// </summary>
[ProtoContract]
public class EvolutionStar
{
    [ProtoMember(1)]
    public int EvolutionNeedVaule;
    [ProtoMember(2)]
    public List<EffectAdd> EffectAddList;
    /// <summary>
    /// Allocates EffectAddList, so a new instance has an empty list, unlike EquipmentEvolution.
    /// </summary>
    public EvolutionStar()
    {
        EffectAddList = new List<EffectAdd>();
    }
}
#endregion
