/*
 * Holds a player's role state as a protobuf contract: currencies, fatigue, experience, progress,
 * VIP level and purchase counters for each type. The Coin, Diamond and Exp setters copy each new
 * value into UIDataManager.Instance. Coin and Diamond also play a pickup sound when the amount
 * grows. protobuf-net assigns properties through their setters, so deserializing a RoleInfo also
 * runs these side effects. MaxFatigue, Leadership and MaxFriend store a base value and add the
 * bonus from DataReader.GetVipConfig(VIP) on every read. The Left and Max counters read
 * BuyTimesRecordsDic, which must hold an entry for the BuyShopItemType they ask for.
 */
using ProtoBuf;
using System.Collections.Generic;

/// <summary>
/// 角色信息 SharedData 的 RoleInfo
/// </summary>
[ProtoContract]
public class RoleInfo
{
    /// <summary>
    /// 金币
    /// </summary>
    [ProtoMember(1)]
    public int Coin
    {
        get { return _coin; }
        set
        { 
              #region 声音

              if (UIDataManager.Instance.Coin != 0 && UIDataManager.Instance.Coin < value)
              {
                  AudioTool.PlaySound("GetItemSound.mp3");
              }

              #endregion

              // The backing field and the UI cache receive the same value, which keeps
              // UIDataManager in step with this object.
              _coin = value;
              UIDataManager.Instance.Coin = value;

        }
    }
    /// <summary>
    /// Backing store for Coin, assigned only in the setter above, so the UI cache stays in sync.
    /// </summary>
    private int _coin;

    /// <summary>
    /// 钻石
    /// </summary>
    [ProtoMember(2)]
    public int Diamond
    {
        get { return _diamond; }
        set
        { 

            #region 声音

            if (UIDataManager.Instance.Diamond != 0 && UIDataManager.Instance.Diamond < value)
            {
                AudioTool.PlaySound("GetItemSound.mp3");
            }

            #endregion

            _diamond = value;
            UIDataManager.Instance.Diamond = _diamond; 
        }

    }
    private int _diamond;

    /// <summary>
    /// 体力
    /// </summary>
    [ProtoMember(3)]
    public int Fatigue { get; set; }

    /// <summary>
    /// 最大体力
    /// </summary>
    [ProtoMember(4)]
    public int MaxFatigue
    {
        get
        {
            int up = 0;
            // The VIP bonus is added on each read and never stored. With _MaxFatigue 100 and
            // InproveMaxFatigue 20 the getter returns 120. A VIP level without a config adds 0.
            if (DataReader.GetVipConfig(this.VIP) != null)
            { 
               up = DataReader.GetVipConfig(this.VIP).InproveMaxFatigue;
            }
            return  _MaxFatigue + up; 
        }
        set 
            {
                // The setter stores only the base, so assigning the getter's result back makes the
                // bonus the new base: 120 is stored and then read as 140.
                _MaxFatigue = value;
            }
    }
    private int _MaxFatigue;
  

    /// <summary>
    /// 经验
    /// </summary>
    [ProtoMember(5)]
    public double Exp
    {
        get { return _exp; }
        set
        {
            #region 声音

            if (UIDataManager.Instance.Exp != 0 && UIDataManager.Instance.Exp < value)
            {
            }

            #endregion

            // Exp is copied into UIDataManager.Instance.Exp like Coin and Diamond, but no sound is
            // played for it.
            _exp = value;
            UIDataManager.Instance.Exp = _exp;
        }
    }
    private double _exp;

    /// <summary>
    /// 每级需要经验
    /// </summary>
    [ProtoMember(6)]
    public double LvExp { get; set; }

    /// <summary>
    /// 等级
    /// </summary>
    [ProtoMember(7)]
    public int Level { get; set; }

    /// <summary>
    /// 背包卡牌位置数
    /// </summary>
    [ProtoMember(8)]
    public int MaxBag { get; set; }

    /// <summary>
    /// 战役进度
    /// </summary>
    [ProtoMember(9)]
    public int LastChapter { get; set; }

    /// <summary>
    /// 关卡进度
    /// </summary>
    [ProtoMember(10)]
    public int LastStage
    {
        get;
        set;
    }

    /// <summary>
    /// 贡献点数
    /// </summary>
    [ProtoMember(11)]
    public int Point { get; set; }

    /// <summary>
    /// 用于显示的头卡牌
    /// </summary>
    [ProtoMember(12)]
    public string HeadCardId
    {
        get;
        set;
    }

    /// <summary>
    /// 新手引导步骤
    /// </summary>
    [ProtoMember(13)]
    public int TutorialStep
    {
        get;
        set;
    }

    /// <summary>
    /// 演武堂统率
    /// </summary>
    [ProtoMember(14)]
    public int Leadership
    {
        get
        {
            // Returns the base plus AddLeadership from the config of the current VIP level, or the
            // base alone when no config exists. Raising VIP changes the result without touching
            // _Leadership.
            if (DataReader.GetVipConfig(this.VIP) != null)
            {
                return _Leadership + DataReader.GetVipConfig(this.VIP).AddLeadership;
            }
            else
            {
                return _Leadership;
            }
        }
        set
        {
            _Leadership = value;
        }
    }
    private int _Leadership;

    /// <summary>
    /// 体力记录时间
    /// </summary>
    [ProtoMember(15)]
    public long RecordFatigueTime { get; set; }

    /// <summary>
    /// 强化中，可以锻造卡牌的强化积分
    /// </summary>
    [ProtoMember(16)]
    public int SP { get; set; }

    /// <summary>
    /// VIP信息
    /// </summary>
    [ProtoMember(17)]
    public int VIP { get; set; }

    /// <summary>
    /// 玩家vip的总经验
    /// 提交游戏充值金额
    /// </summary>
    [ProtoMember(18)]
    public int TotalVIPExp { get; set; }

    /// <summary>
    /// 玩家vip领取记录
    /// </summary>
    [ProtoMember(31)]
    public List<bool> VipGitList;

    /// <summary>
    /// 上次签到时间
    /// </summary>
    [ProtoMember(20)]
    public long LastSiginTimeSpam { get; set; }

    /// <summary>
    /// 摇人最大半数
    /// </summary>
    [ProtoMember(21)]
    public int MaxFriend
    {
        get 
        {
            int friendValue = 0;
            // Same pattern as MaxFatigue: a _MaxFriend of 30 and MaxFriends of 10 for this VIP
            // level give 40.
            if (DataReader.GetVipConfig(this.VIP) != null)
            {
                friendValue = DataReader.GetVipConfig(this.VIP).MaxFriends;
            }
            return _MaxFriend + friendValue; 
        }
        set
        {
            _MaxFriend = value;
        }
    }
    private int _MaxFriend;

    /// <summary>
    /// 当前历练点数
    /// </summary>
    [ProtoMember(22)]
    public int Lilian { get; set; }

    /// <summary>
    /// 
    /// 竞技场经验池
    /// </summary>
    [ProtoMember(23)]
    public int WinCount { get; set; }

    /// <summary>
    /// 角色当前所在的服务器ID
    /// </summary>
    [ProtoMember(29)]
    public int ServerNum { get; set; }

    /// <summary>
    /// 困难模式当前最新的战役编号
    /// </summary>
    [ProtoMember(32)]
    public int HardLastChapter { get; set; }

    /// <summary>
    /// 困难模式当前最新关卡编号
    /// </summary>
    [ProtoMember(33)]
    public int HardLastStage { get; set; }

    /// <summary>
    /// 角色可以通过的最高的塔的层数
    /// </summary>
    [ProtoMember(34)]
    public int MaxFloorNum { get; set; }

    /// <summary>
    /// 阵法战斗时间记录
    /// </summary>
    [ProtoMember(36)]
    public Dictionary<ZhenType, long> FightZhenTiks = new Dictionary<ZhenType, long>();

    /// <summary>
    /// 次数购买记录
    /// Key：购买类型，e.g: BuyShopItemType.JJCNum
    /// value：已购买次数（已购买次数置0表示不可以购买）
    /// </summary>
    [ProtoMember(40)]
    public Dictionary<BuyShopItemType, BuyTimesRecord> BuyTimesRecordsDic;

    /// <summary>
    /// 竞技场最高名次
    /// </summary>
    [ProtoMember(37)]
    public int MaxPosition { get; set; }

    /// <summary>
    /// 历史最高历练点数记录
    /// </summary>
    [ProtoMember(38)]
    public int MaxLiLian { get; set; }

    /// <summary>
    /// 祭祀材料
    /// </summary>
    [ProtoMember(41)]
    public int AnimalMaterial;

    #region 工会相关
    /// <summary>
    /// 工会贡献的卡牌Id
    /// </summary>
    [ProtoMember(42)]
    public List<string> SociatyDonationIdList = new List<string>();

    /// <summary>
    /// 充值总额 单位/元
    /// </summary>
    [ProtoMember(43)]
    public int TotalCharge { get; set; }


    /// <summary>
    /// 新手副本到了终点，剧情记录
    /// </summary>
    [ProtoMember(44)]
    public Dictionary<string, string> SaveNewBiGuide { get; set; }

    /// <summary>
    /// 天赋等级
    /// </summary>
    [ProtoMember(45)]
    public int TalentLevel { get; set; }

    /// <summary>
    /// 工会名称：
    /// 0 为无公会
    /// </summary>
    [ProtoMember(47)]
    public string SociatyName { get; set; }

    /// <summary>
    /// 玩家历史累计消费钻石值
    /// </summary>
    [ProtoMember(48)]
    public int ConsumeDiamond { get; set; }

    /// <summary>
    /// 25888连抽
    /// </summary>
    [ProtoMember(49)]
    public int ConsumeDiamondCount { get; set; }

    /// <summary>
    /// 玩家单笔充值金额（按充值档位）
    /// </summary>
    [ProtoMember(50)]
    public int SingleRechargeMoney { get; set; }

    /// <summary>
    /// 玩家历史总钻石消费
    /// </summary>
    [ProtoMember(51)]
    public int TotalUseDiamond { get; set; }

    /// <summary>
    /// 功勋
    /// </summary>
    [ProtoMember(52)]
    public int Feats { get; set; }

    /// <summary>
    /// 玩家在勾陈的获得灭神的数量
    /// </summary>
    [ProtoMember(53)]
    public int Shas { get; set; }

    /// <summary>
    /// 玩家购买的 固定充值金额
    /// </summary>
    [ProtoMember(54)]
    public int StartSevenDiamond { get; set; }

    #endregion

    /// <summary>
    /// Shallow copy. BuyTimesRecordsDic, VipGitList, FightZhenTiks, SociatyDonationIdList and
    /// SaveNewBiGuide stay shared with the original, so changing them through the copy changes
    /// both. MemberwiseClone copies fields directly, so no setter runs and UIDataManager is not
    /// touched.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
    /// <summary>
    /// 剩余竞技场挑战次数（>0可以挑战，<=0不可以挑战）
    /// </summary>
    public int LeftJJCNum
    {
        get
        {
            // The remaining attempts are MaxTime minus CurrentTime: MaxTime 5 and CurrentTime 3
            // give 2. The indexer throws KeyNotFoundException when there is no JJCNum entry, and a
            // null BuyTimesRecordsDic throws NullReferenceException.
            return this.BuyTimesRecordsDic[BuyShopItemType.JJCNum].MaxTime - this.BuyTimesRecordsDic[BuyShopItemType.JJCNum].CurrentTime;
        }
    }

    /// <summary>
    /// 最大可以购买体力次数（0表示没有可购买次数）
    /// </summary>
    public int MaxBuyFatigueNum
    {
        get
        {
            // Reads only the MaxTime of the BuyFatigue record and needs that key just as the other
            // counters do.
            return this.BuyTimesRecordsDic[BuyShopItemType.BuyFatigue].MaxTime;
        }
    }

    /// <summary>
    /// 剩余体力购买次数（0表示没有购买机会）
    /// </summary>
    public int LeftBuyFatigueNum
    {
        get
        {
            // MaxTime 3 and CurrentTime 1 leave 2 fatigue purchases. The result goes negative if
            // CurrentTime exceeds MaxTime.
            return this.BuyTimesRecordsDic[BuyShopItemType.BuyFatigue].MaxTime-this.BuyTimesRecordsDic[BuyShopItemType.BuyFatigue].CurrentTime;
        }
    }

    /// <summary>
    /// 最大可以购买金钱次数（0表示没有可购买次数）
    /// </summary>
    public int MaxBuyMoneyNum
    {
        get
        {
            // Cap of the BuyCoin record, against which LeftBuyMoneyNum counts down.
            return this.BuyTimesRecordsDic[BuyShopItemType.BuyCoin].MaxTime;
        }
    }

    /// <summary>
    /// 剩余金钱购买次数（0表示没有购买机会）
    /// </summary>
    public int LeftBuyMoneyNum
    {
        get
        {
            // Same subtraction as for fatigue, applied to the BuyCoin record.
            return this.BuyTimesRecordsDic[BuyShopItemType.BuyCoin].MaxTime - this.BuyTimesRecordsDic[BuyShopItemType.BuyCoin].CurrentTime;
        }
    }

    /// <summary>
    /// 刷新历练点数剩余次数
    /// 1 可以刷新
    /// 0 不可以刷新
    /// </summary>
    public int LeftDateTime
    {
        get
        {
            // Uses the ShaoDanNum record: with MaxTime 1 this gives 1 before the refresh is used
            // and 0 after.
            return this.BuyTimesRecordsDic[BuyShopItemType.ShaoDanNum].MaxTime - this.BuyTimesRecordsDic[BuyShopItemType.ShaoDanNum].CurrentTime;
        }
    }
    public int MaxLeftDateTime
    {
        get
        {
            // Cap of the ShaoDanNum record, the total from which LeftDateTime counts down.
            return this.BuyTimesRecordsDic[BuyShopItemType.ShaoDanNum].MaxTime;
        }
    }
}
/// <summary>
/// 玩家的购买次数记录
/// </summary>
[ProtoContract]
public class BuyTimesRecord
{
    /// <summary>
    /// 购买次数
    /// </summary>
    [ProtoMember(1)]
    public int CurrentTime;
    /// <summary>
    /// 最大购买次数
    /// </summary>
    [ProtoMember(2)]
    public int MaxTime;
}
