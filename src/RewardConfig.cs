using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 奖励: what a server call gives the role (UIDataManager.AddRewardData puts it into the role).
/// </summary>
[ProtoContract]
public class RewardConfig
{
    /// <summary>
    /// 角色信息 after the reward (金币, 元宝, 体力, 经验 are in it)
    /// </summary>
    [ProtoMember(1)]
    public RoleInfo roleInfo;

    /// <summary>
    /// 得到 (or, for an upgrade, changed) 的卡牌
    /// </summary>
    [ProtoMember(2)]
    public List<HeroSimpleConfig> Heros;

    /// <summary>
    /// 得到的卡牌碎片
    /// </summary>
    [ProtoMember(3)]
    public List<FragmentSimpleConfig> Fragments;

    /// <summary>
    /// 得到的装备
    /// </summary>
    [ProtoMember(4)]
    public List<EquipmentBag> Equipments;

    /// <summary>
    /// 得到的装备碎片
    /// </summary>
    [ProtoMember(5)]
    public List<EquipmentFragment> EquipmentFragments;

    /// <summary>
    /// 展示给玩家的内容, in the form UIDataManager.GetRewardFromString reads
    /// </summary>
    [ProtoMember(6)]
    public string Message;

    /// <summary>
    /// 累计抽卡次数 (after a draw)
    /// </summary>
    [ProtoMember(7)]
    public int CurLuckNum;

    /// <summary>
    /// 回收的卡牌 (Cmds1.HandleCallbackCards)
    /// </summary>
    [ProtoMember(8)]
    public HeroSimpleConfig HeroCard;
}
