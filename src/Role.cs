using System;
using System.Collections.Generic;
using ProtoBuf;
using SampleClassLibrary.SharedData;
using UnityEngine;
/// <summary>
/// 玩家角色信息
/// </summary>

[ProtoContract]
public class Role
{
    /// <summary>
    /// 角色ID
    /// </summary>
    [ProtoMember(1)]
    public string _id;

    /// <summary>
    /// 用户拥有者的id
    /// </summary>
    [ProtoMember(2)]
    public string OwnerId;

    /// <summary>
    /// 角色名字
    /// </summary>
    private string _nick;
    /// <summary>
    /// 角色名字
    /// </summary>
    [ProtoMember(3)]
    public string Nick
    {
        // protobuf-net reads this getter when serializing, so a role with no real name is written
        // out as "未命名" rather than null.
        get
        {
            // Null, empty and whitespace-only names all fall back to the placeholder. The setter
            // still stores the raw value unchanged.
            if (string.IsNullOrEmpty(_nick) || string.IsNullOrEmpty(_nick.Trim()))
            {
                return "未命名";
            }
            return _nick;
        }
        set
        {
            _nick = value;
        }
    }

    /// <summary>
    /// 角色手上的卡片兵
    /// </summary>
    [ProtoMember(4)]
    public List<HeroSimpleConfig> Bag;

    /// <summary>
    /// 主要数据信息 可以通过信息中心来更改
    /// </summary>
    [ProtoMember(5)]
    public RoleInfo RoleInfo;

    /// <summary>
    /// 角色碎片
    /// </summary>
    [ProtoMember(6)]
    public List<FragmentSimpleConfig> Fragments;

    /// <summary>
    /// 角色阵法防守信息
    /// </summary>
    [ProtoMember(7)]
    public FiefWaveConfig DefaultZhen;

    /// <summary>
    /// 角色当前任务
    /// </summary>
    [ProtoMember(8)]
    public RoleTaskConfig CurrTasks;

    /// <summary>
    /// 打限时笔记的次数
    /// </summary>
    [ProtoMember(11)]
    public Dictionary<LimitIdEum, int> LimitDic = new Dictionary<LimitIdEum, int>();

    /// <summary>
    /// 推送通知
    /// </summary>
    [ProtoMember(10)]
    public List<Int32> NoticeTypeList;   //推送通知类型

    /// <summary>
    /// 角色性别
    /// </summary>
    [ProtoMember(15)]
    public bool Sex { get; set; }

    /// <summary>
    /// 领取玩家竞技场奖励的时间
    /// </summary>
    [ProtoMember(12)]
    public long LastGetJjcRewardTime;

    /// <summary>
    /// 玩家领取奖励的时间集合
    /// Key：奖励类型，解释：#explain
    /// value ：Int32型，Ticks值
    /// </summary>
    [ProtoMember(13)]
    public Dictionary<string, int> AllRewardList;

    /// <summary>
    ///诸灵石（附魔）
    /// </summary>
    [ProtoMember(16)]
    public List<ZhuLingStoneConfig> ZhuLingStone;
    /// <summary>
    /// 竞技场积分
    /// </summary>
    [ProtoMember(17)]
    public int jjcScore { get; set; }

    /// <summary>
    /// 竞技场排名
    /// </summary>
    [ProtoMember(18)]
    public int jjcRank { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    [ProtoMember(20)]
    public long CreateDate { get; set; }

    /// <summary>
    /// 七天活动
    /// </summary>
    [ProtoMember(21)]
    public  RoleSevenTask SevenTask;

    /// <summary>
    /// 节日操作列表
    /// </summary>
    public List<RoleHolidayTask> HolidayTask { get; set; }
  
    /// <summary>
    /// 装备列表
    /// </summary>
    [ProtoMember(22)]
    public List<EquipmentBag> AllEquipment;

    /// <summary>
    /// 装备碎片列表
    /// </summary>
    [ProtoMember(23)]
    public List<EquipmentFragment> AllEquipmentFragment;

    /// <summary>
    /// 每日登陆次数
    /// </summary>
    [ProtoMember(24)]
    public int LoginNum;

    /// <summary>
    /// 心愿单好感度
    /// </summary>
    [ProtoMember(25)]
    public int WishNum { get; set; }
    /// <summary>
    /// Clears the link from each of the hero's equipment items back to the hero. IsUse and the
    /// hero's UseEquipment map are left as they are. A null UseEquipment is skipped, but a null
    /// Hero throws.
    /// </summary>
    public void BackEquipment(HeroConfig Hero)
    {
        if (Hero.UseEquipment != null)
        {
            foreach (EquipmentBag equipment in Hero.UseEquipment.Values)
            {
                // UserCard has no ProtoMember, so this change stays on the client and is never
                // serialized.
                equipment.UserCard = null; 
            }
        }
    }

    /// <summary>
    /// This field has no ProtoMember, so it is never sent or received and lives only on the client.
    /// </summary>
    public int relation;

    /// <summary>
    /// 玩家是否购买基金：
    /// false 未购买
    /// true 已购买
    /// </summary>
    [ProtoMember(26)]
    public bool IsBuyFund { get; set; }
}
/// <summary>
/// 系统碎片配置
/// </summary>
[ProtoContract]
public class EquipmentFragment
{
    /// <summary>
    /// 碎片名称
    /// </summary>
    [ProtoMember(1)]
    public string Name;

    /// <summary>
    /// 碎片数量
    /// </summary>
    [ProtoMember(2)]
    public int Count;
}
/// <summary>
/// 系统装备
/// </summary>
[ProtoContract]
public class EquipmentBag
{ 
    /// <summary>
    /// 装备ID
    /// </summary>
    [ProtoMember(1)]
    public string Id;

    /// <summary>
    /// 装备名称
    /// </summary>
    [ProtoMember(2)]
    public string Name;

    /// <summary>
    /// 是否使用
    /// </summary>
    [ProtoMember(3)]
    public bool IsUse;

    /// <summary>
    /// 穿戴卡牌
    /// </summary>
    public HeroConfig UserCard;

    /// <summary>
    /// ///进化点数
    /// </summary>
    [ProtoMember(4)]
    public int EvolutionValue { get; set; }

    /// <summary>
    /// 进化等级
    /// </summary>
    [ProtoMember(5)]
    public int EvolutionLevel { get; set; }

    /// <summary>
    /// 装备的进化星级
    /// </summary>
    [ProtoMember(6)]
    public EvolutionStar EvolutionStar { get; set; }

    /// <summary>
    /// 获得装备附带属性加成
    /// </summary>
    /// <returns></returns>
    public AddEffectConfig GetAddEffect()
    {
        AddEffectConfig addeffect = new AddEffectConfig();

        var AddeffectType= addeffect.GetType();

        return GetEquipmentConfig().GetAddEffect();
    }

    /// <summary>
    /// 获得装备配置
    /// </summary>
    /// <returns></returns>
    public EquipmentConfig GetEquipmentConfig()
    {
        // The lookup goes by Name, not Id, so items with the same name resolve to the same config.
        return DataReader.GetEquipByName(Name);
    }
    public  object Clone()
    { 
      // This is a shallow copy: the clone shares the same UserCard HeroConfig reference as the
      // original.
      return  this.MemberwiseClone();
    }
}
