/*
 * Wraps the game's server calls as static methods that all end in ConvertHelper1.ExchangeData,
 * with the request type and the answer type as its two type arguments and Mono as the object the
 * exchange runs on. Three calls (LoginByDevice, MakeNick, GetSevenAcitivtyReward) first pack their
 * separate arguments into a request class from Cmds1Data. The others pass their one argument, a
 * ready-made request object, or string.Empty unchanged. The answer reaches the caller through
 * callback, typed as the second type argument, and failures go through error, which every call
 * lets the caller leave as null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 服务器接口: each call is one exchange with its own ExchangeMethod. A call that sends nothing sends
/// an empty string; the role travels in the header.
/// </summary>
public class Cmds1
{
    /// <summary>
    /// 运行协程的对象
    /// </summary>
    public static MonoBehaviour Mono
    {
        // Read afresh on every access instead of being stored, so each exchange runs on whatever
        // object GameStart.Instance holds at the moment of the call.
        get { return GameStart.Instance; }
    }

    #region 登录
    /// <summary>
    /// 设备账号登陆
    /// </summary>
    public static void LoginByDevice(string userName, string password, int platId, Action<User> callback, Action<string> error = null)
    {
        // The three arguments become the fields of one LoginData message (fields 1 to 3), so their
        // order in the signature does not matter to the server, only the field they land in.
        LoginData data = new LoginData { UserName = userName, Password = password, PlatId = platId };
        // The answer type here is User, not Role; the role is fetched afterwards with its own
        // exchange, GetRoleInfo.
        ConvertHelper1.ExchangeData<LoginData, User>(Mono, ExchangeMethod.LoginByDevice, data, callback, error);
    }

    /// <summary>
    /// The user id string is the whole request body; the answer is typed as Role.
    /// </summary>
    public static void GetRoleInfo(string userId, Action<Role> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<string, Role>(Mono, ExchangeMethod.GetRoleInfo, userId, callback, error);
    }

    /// <summary>
    /// 创建角色名字, sex "1" 男 "0" 女; answers the nick
    /// </summary>
    public static void MakeNick(string nick, string sex, Action<string> callback, Action<string> error = null)
    {
        // Sex is sent as text, so the caller passes the strings "1" or "0", not numbers; passing
        // another string is not checked here.
        NickData data = new NickData { Nick = nick, Sex = sex };
        ConvertHelper1.ExchangeData<NickData, string>(Mono, ExchangeMethod.MakeNick, data, callback, error);
    }

    /// <summary>
    /// The UserCode object is sent exactly as the caller filled it; the answer is only a bool.
    /// </summary>
    public static void UseLoginActivationCode(UserCode code, Action<bool> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<UserCode, bool>(Mono, ExchangeMethod.UseLoginActivationCode, code, callback, error);
    }

    /// <summary>
    /// Takes no input, so the request body is string.Empty; the answer is the list of cards offered
    /// for the first pick.
    /// </summary>
    public static void GetFirstGetNewCardList(Action<List<FirstGetNewCardConfig>> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<string, List<FirstGetNewCardConfig>>(Mono, ExchangeMethod.GetFirstGetNewCardList, string.Empty, callback, error);
    }

    /// <summary>
    /// 选择初始卡牌; answers the new role
    /// </summary>
    public static void SelectInitCard(int index, Action<Role> callback, Action<string> error = null)
    {
        // The chosen index is sent as a bare int, with no wrapping message.
        ConvertHelper1.ExchangeData<int, Role>(Mono, ExchangeMethod.SelectInitCard, index, callback, error);
    }

    /// <summary>
    /// 保存新手引导步骤; answers the step saved
    /// </summary>
    public static void SetTutorialStep(int step, Action<int> callback, Action<string> error = null)
    {
        // The step travels as a bare int and the server answers an int of the same kind.
        ConvertHelper1.ExchangeData<int, int>(Mono, ExchangeMethod.SetTutorialStep, step, callback, error);
    }

    /// <summary>
    /// 登录随机数; answers the number later headers carry
    /// </summary>
    public static void HandleGetLoginNum(int num, Action<int> callback, Action<string> error = null)
    {
        // Both request and answer are bare ints on the same ExchangeMethod.
        ConvertHelper1.ExchangeData<int, int>(Mono, ExchangeMethod.HandleGetLoginNum, num, callback, error);
    }

    /// <summary>
    /// 上报错误日志
    /// </summary>
    public static void HandleErrorLog(string log, Action<bool> callback, Action<string> error = null)
    {
        // The log text is the whole request; the answer is a bool.
        ConvertHelper1.ExchangeData<string, bool>(Mono, ExchangeMethod.HandleErrorLog, log, callback, error);
    }
    #endregion

    #region 角色
    /// <summary>
    /// 重新获取角色数据, as a reward holding the current RoleInfo
    /// </summary>
    public static void GetNewRole(Action<RewardConfig> callback, Action<string> error = null)
    {
        // Answers a RewardConfig, whereas GetNewRoleInfo below answers the RoleInfo directly.
        ConvertHelper1.ExchangeData<string, RewardConfig>(Mono, ExchangeMethod.GetNewRole, string.Empty, callback, error);
    }

    /// <summary>
    /// Same empty request as GetNewRole but a different ExchangeMethod and answer type.
    /// </summary>
    public static void GetNewRoleInfo(Action<RoleInfo> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<string, RoleInfo>(Mono, ExchangeMethod.GetNewRoleInfo, string.Empty, callback, error);
    }

    /// <summary>
    /// The answer is a dictionary keyed by LimitIdEum, one int per limit.
    /// </summary>
    public static void GetLimitDic(Action<Dictionary<LimitIdEum, int>> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<string, Dictionary<LimitIdEum, int>>(Mono, ExchangeMethod.GetLimitDic, string.Empty, callback, error);
    }

    /// <summary>
    /// 功能开启已提示
    /// </summary>
    public static void SetLimitOpen(LimitIdEum id, Action<bool> callback = null, Action<string> error = null)
    {
        // The only call here whose callback defaults to null as well, so callers can send it
        // without waiting for the bool answer.
        ConvertHelper1.ExchangeData<LimitIdEum, bool>(Mono, ExchangeMethod.SetLimitOpen, id, callback, error);
    }

    /// <summary>
    /// 邮件列表
    /// </summary>
    public static void GetNoticeList(Action<List<NoticeConfig>> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<string, List<NoticeConfig>>(Mono, ExchangeMethod.GetNoticeList, string.Empty, callback, error);
    }

    /// <summary>
    /// 好友邀请
    /// </summary>
    public static void SendInvite(string roleId, Action<bool> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<string, bool>(Mono, ExchangeMethod.SendInvite, roleId, callback, error);
    }
    #endregion

    #region 关卡
    /// <summary>
    /// 掉落翻倍的关卡类型
    /// </summary>
    public static void GetMoreRewardInfo(Action<Dictionary<DropMoreType, bool>> callback, Action<string> error = null)
    {
        // Answers one bool per DropMoreType.
        ConvertHelper1.ExchangeData<string, Dictionary<DropMoreType, bool>>(Mono, ExchangeMethod.GetMoreRewardInfo, string.Empty, callback, error);
    }

    /// <summary>
    /// Empty request, bool answer.
    /// </summary>
    public static void IsShowWeekendDouble(Action<bool> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<string, bool>(Mono, ExchangeMethod.IsShowWeekendDouble, string.Empty, callback, error);
    }

    /// <summary>
    /// 关卡通关星级, keyed by chapter id * 100 + stage
    /// </summary>
    public static void GetMapStarList(Action<Dictionary<int, int>> callback, Action<string> error = null)
    {
        // A key carries both numbers, e.g. chapter 3, stage 5 gives 3 * 100 + 5 = 305; the value
        // is the star count for that stage.
        ConvertHelper1.ExchangeData<string, Dictionary<int, int>>(Mono, ExchangeMethod.GetMapStarList, string.Empty, callback, error);
    }

    /// <summary>
    /// 已领取星级奖励的章节
    /// </summary>
    public static void GetRoleStarRewRec(Action<List<int>> callback, Action<string> error = null)
    {
        // Answers a plain list of int ids.
        ConvertHelper1.ExchangeData<string, List<int>>(Mono, ExchangeMethod.GetRoleStarRewRec, string.Empty, callback, error);
    }
    #endregion

    #region 商店
    /// <summary>
    /// 抽卡记录
    /// </summary>
    public static void GetRoleGetCardRec(Action<RoleGetCardRecordConfig> callback, Action<string> error = null)
    {
        // Empty request; the whole record comes back as one RoleGetCardRecordConfig.
        ConvertHelper1.ExchangeData<string, RoleGetCardRecordConfig>(Mono, ExchangeMethod.GetRoleGetCardRec, string.Empty, callback, error);
    }

    /// <summary>
    /// 抽卡
    /// </summary>
    public static void GetNewCard(GetNewCardType type, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The GetNewCardType value is sent as is; the drawn rewards come back as a RewardConfig.
        ConvertHelper1.ExchangeData<GetNewCardType, RewardConfig>(Mono, ExchangeMethod.GetNewCard, type, callback, error);
    }

    /// <summary>
    /// 神将列表
    /// </summary>
    public static void HandleGetGodCardList(Action<List<GodCardList>> callback, Action<string> error = null)
    {
        // Empty request; answers a list of GodCardList.
        ConvertHelper1.ExchangeData<string, List<GodCardList>>(Mono, ExchangeMethod.HandleGetGodCardList, string.Empty, callback, error);
    }

    /// <summary>
    /// 神将抽卡
    /// </summary>
    public static void HandleGetGodCardReward(GetNewCardType type, Action<RewardConfig> callback, Action<string> error = null)
    {
        // Takes the same GetNewCardType as GetNewCard but goes through its own ExchangeMethod, so
        // the two draws are told apart by method, not by type.
        ConvertHelper1.ExchangeData<GetNewCardType, RewardConfig>(Mono, ExchangeMethod.HandleGetGodCardReward, type, callback, error);
    }

    /// <summary>
    /// Empty request; answers a list of RuleConfig.
    /// </summary>
    public static void HandleGetRuleList(Action<List<RuleConfig>> callback, Action<string> error = null)
    {
        ConvertHelper1.ExchangeData<string, List<RuleConfig>>(Mono, ExchangeMethod.HandleGetRuleList, string.Empty, callback, error);
    }

    /// <summary>
    /// 定时刷新商店
    /// </summary>
    public static void UpdateShopItemListByTime(Action<ShopItemListConfig> callback, Action<string> error = null)
    {
        // Takes no input; the refreshed shop comes back as one ShopItemListConfig.
        ConvertHelper1.ExchangeData<string, ShopItemListConfig>(Mono, ExchangeMethod.UpdateShopItemListByTime, string.Empty, callback, error);
    }

    public static void BuyShopItem(BuyData data, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The BuyData object carries the ShopConfig id in its one field; the purchase result comes
        // back as a RewardConfig.
        ConvertHelper1.ExchangeData<BuyData, RewardConfig>(Mono, ExchangeMethod.BuyShopItem, data, callback, error);
    }
    #endregion

    #region 南蛮入侵
    /// <summary>
    /// 南蛮队伍 (the invaders' formations)
    /// </summary>
    public static void GetNanManZhenList(Action<List<ZhenConfig>> callback, Action<string> error = null)
    {
        // Empty request; answers a list of ZhenConfig.
        ConvertHelper1.ExchangeData<string, List<ZhenConfig>>(Mono, ExchangeMethod.GetNanManZhenList, string.Empty, callback, error);
    }

    /// <summary>
    /// 南蛮入侵活动信息
    /// </summary>
    public static void GetNanManInfo(Action<NanManCallBackConfig> callback, Action<string> error = null)
    {
        // Empty request; answers one NanManCallBackConfig, the same answer type NanManAttack uses.
        ConvertHelper1.ExchangeData<string, NanManCallBackConfig>(Mono, ExchangeMethod.GetNanManInfo, string.Empty, callback, error);
    }

    /// <summary>
    /// 出征: spends a march token on the section (0 to 2) and answers the foe met there, with the
    /// role info in Reward.
    /// </summary>
    public static void NanManAttack(int section, Action<NanManCallBackConfig> callback, Action<string> error = null)
    {
        // The section travels as a bare int; no range check is made here, so a value outside 0 to
        // 2 reaches the server unchanged.
        ConvertHelper1.ExchangeData<int, NanManCallBackConfig>(Mono, ExchangeMethod.NanManAttack, section, callback, error);
    }
    #endregion

    #region 充值
    /// <summary>
    /// 充值 (no SDK): the server grants the ChargeConfig pack
    /// </summary>
    public static void Charge(string chargeId, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The charge id string is the whole request.
        ConvertHelper1.ExchangeData<string, RewardConfig>(Mono, ExchangeMethod.Charge, chargeId, callback, error);
    }

    public static void GetRoleChargeRec(Action<RoleChargeRecordConfig> callback, Action<string> error = null)
    {
        // Empty request; answers the role's whole RoleChargeRecordConfig.
        ConvertHelper1.ExchangeData<string, RoleChargeRecordConfig>(Mono, ExchangeMethod.GetRoleChargeRec, string.Empty, callback, error);
    }

    /// <summary>
    /// 是否显示活动公告
    /// </summary>
    public static void IsResetChargeIconShow(Action<bool> callback, Action<string> error = null)
    {
        // Empty request, bool answer.
        ConvertHelper1.ExchangeData<string, bool>(Mono, ExchangeMethod.IsResetChargeIconShow, string.Empty, callback, error);
    }

    /// <summary>
    /// 购买VIP特权礼包: the gift of this id (a VIP level) for diamonds, once, from that VIP level on
    /// </summary>
    public static void BuyVipGift(string giftId, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The gift id is sent as a string, not as an int VIP level.
        ConvertHelper1.ExchangeData<string, RewardConfig>(Mono, ExchangeMethod.BuyVipGift, giftId, callback, error);
    }
    #endregion

    #region 活动
    public static void GetActivityList(Action<List<ActivityConfig>> callback, Action<string> error = null)
    {
        // Empty request; answers a list of ActivityConfig.
        ConvertHelper1.ExchangeData<string, List<ActivityConfig>>(Mono, ExchangeMethod.GetActivityList, string.Empty, callback, error);
    }

    /// <summary>
    /// 领取活动奖励
    /// </summary>
    public static void AcitivtyReward(string activityId, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The activity id string is the whole request.
        ConvertHelper1.ExchangeData<string, RewardConfig>(Mono, ExchangeMethod.AcitivtyReward, activityId, callback, error);
    }

    public static void GetSevenActiveList(Action<List<SevenActivityListConfig>> callback, Action<string> error = null)
    {
        // Empty request; answers a list of SevenActivityListConfig.
        ConvertHelper1.ExchangeData<string, List<SevenActivityListConfig>>(Mono, ExchangeMethod.GetSevenActiveList, string.Empty, callback, error);
    }

    public static void GetSevenAcitivtyReward(int day, int index, Action<RewardConfig> callback, Action<string> error = null)
    {
        // Day and index become fields 1 and 2 of one SevenRewardData message.
        SevenRewardData data = new SevenRewardData { Day = day, Index = index };
        ConvertHelper1.ExchangeData<SevenRewardData, RewardConfig>(Mono, ExchangeMethod.GetSevenAcitivtyReward, data, callback, error);
    }

    /// <summary>
    /// 名将来袭: the role's activity, its targets and the day's claims
    /// </summary>
    public static void GetRoleDurationActivity(Action<RoleDurationActivity> callback, Action<string> error = null)
    {
        // Empty request; answers one RoleDurationActivity.
        ConvertHelper1.ExchangeData<string, RoleDurationActivity>(Mono, ExchangeMethod.GetRoleDurationActivity, string.Empty, callback, error);
    }

    /// <summary>
    /// 名将来袭奖励, key "day,id"
    /// </summary>
    public static void GetDurationActReward(string key, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The caller builds the key, e.g. day 2 and id 7 give "2,7"; the string is sent unparsed.
        ConvertHelper1.ExchangeData<string, RewardConfig>(Mono, ExchangeMethod.GetDurationActReward, key, callback, error);
    }

    /// <summary>
    /// 许愿树
    /// </summary>
    public static void GetWishConfig(Action<WishConfig> callback, Action<string> error = null)
    {
        // Empty request; answers one WishConfig.
        ConvertHelper1.ExchangeData<string, WishConfig>(Mono, ExchangeMethod.GetWishConfig, string.Empty, callback, error);
    }

    public static void GetWishReward(string wishId, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The wish id string is the whole request.
        ConvertHelper1.ExchangeData<string, RewardConfig>(Mono, ExchangeMethod.GetWishReward, wishId, callback, error);
    }

    /// <summary>
    /// 节日任务
    /// </summary>
    public static void HandleGetRoleHolidayTask(Action<List<RoleHolidayTask>> callback, Action<string> error = null)
    {
        // Empty request; answers a list of RoleHolidayTask.
        ConvertHelper1.ExchangeData<string, List<RoleHolidayTask>>(Mono, ExchangeMethod.HandleGetRoleHolidayTask, string.Empty, callback, error);
    }
    #endregion

    #region 卡牌和装备
    public static void UpgradeCard(UseCards1 cards, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The UseCards1 object carries the upgrade type, the main card id and the list of material
        // card ids in one message.
        ConvertHelper1.ExchangeData<UseCards1, RewardConfig>(Mono, ExchangeMethod.UpgradeCard, cards, callback, error);
    }

    /// <summary>
    /// 回收卡牌
    /// </summary>
    public static void HandleCallbackCards(string cardId, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The card id string is the whole request.
        ConvertHelper1.ExchangeData<string, RewardConfig>(Mono, ExchangeMethod.HandleCallbackCards, cardId, callback, error);
    }

    public static void EquipmentChangeS(EquipmentChangeS data, Action<EquipmentChangeSBack> callback, Action<string> error = null)
    {
        // The request and answer types are the two Cmds1Data classes that this method's name and
        // its answer's name refer to.
        ConvertHelper1.ExchangeData<EquipmentChangeS, EquipmentChangeSBack>(Mono, ExchangeMethod.EquipmentChangeS, data, callback, error);
    }

    /// <summary>
    /// 碎片合成卡牌: the card of the fragments' name
    /// </summary>
    public static void CompoundCard(string name, Action<RewardConfig> callback, Action<string> error = null)
    {
        // The name string is the whole request.
        ConvertHelper1.ExchangeData<string, RewardConfig>(Mono, ExchangeMethod.CompoundCard, name, callback, error);
    }

    /// <summary>
    /// 装备进化; answers the evolved equipment
    /// </summary>
    public static void HandleEquipmentEvolution(EquipmentEvolution data, Action<EquipmentBag> callback, Action<string> error = null)
    {
        // The answer is the evolved item as an EquipmentBag, not a RewardConfig.
        ConvertHelper1.ExchangeData<EquipmentEvolution, EquipmentBag>(Mono, ExchangeMethod.HandleEquipmentEvolution, data, callback, error);
    }
    #endregion

    #region 竞技场
    /// <summary>
    /// 挑战冷却时间
    /// </summary>
    public static void HandleGetPvpFightCDById(Action<PvpFightCDConfig> callback, Action<string> error = null)
    {
        // Empty request; answers one PvpFightCDConfig.
        ConvertHelper1.ExchangeData<string, PvpFightCDConfig>(Mono, ExchangeMethod.HandleGetPvpFightCDById, string.Empty, callback, error);
    }

    /// <summary>
    /// 战报和当前排名
    /// </summary>
    public static void Revenge(Action<RevengeBack> callback, Action<string> error = null)
    {
        // Empty request; answers one RevengeBack.
        ConvertHelper1.ExchangeData<string, RevengeBack>(Mono, ExchangeMethod.Revenge, string.Empty, callback, error);
    }

    /// <summary>
    /// 竞技场对手: the five roles nearest the player's rank, keyed by their rank
    /// </summary>
    public static void GetJjcRoles(Action<Dictionary<int, JjcRole>> callback, Action<string> error = null)
    {
        // The dictionary key is the opponent's rank, so the entries can be read in rank order by
        // sorting the keys.
        ConvertHelper1.ExchangeData<string, Dictionary<int, JjcRole>>(Mono, ExchangeMethod.GetJjcRoles, string.Empty, callback, error);
    }
    #endregion
}
