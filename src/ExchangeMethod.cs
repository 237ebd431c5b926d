/// <summary>
/// 交换的方法名称: one member per server call of Cmds1, named after it. Travels in DataHeader.method.
/// </summary>
public enum ExchangeMethod
{
    /// <summary>
    /// Only the server answers with it; the body is then the error message
    /// </summary>
    Error,

    // 登录
    LoginByDevice,
    GetRoleInfo,
    MakeNick,
    UseLoginActivationCode,
    GetFirstGetNewCardList,
    SelectInitCard,
    SetTutorialStep,
    HandleGetLoginNum,
    HandleErrorLog,

    // 角色
    GetNewRole,
    GetNewRoleInfo,
    GetLimitDic,
    SetLimitOpen,
    GetNoticeList,
    SendInvite,

    // 关卡
    GetMoreRewardInfo,
    IsShowWeekendDouble,
    GetMapStarList,
    GetRoleStarRewRec,

    // 商店
    GetRoleGetCardRec,
    GetNewCard,
    HandleGetGodCardList,
    HandleGetGodCardReward,
    HandleGetRuleList,
    UpdateShopItemListByTime,
    BuyShopItem,

    // 充值
    Charge,
    GetRoleChargeRec,
    IsResetChargeIconShow,
    BuyVipGift,

    // 活动
    GetActivityList,
    AcitivtyReward,
    GetSevenActiveList,
    GetSevenAcitivtyReward,
    GetRoleDurationActivity,
    GetDurationActReward,
    GetWishConfig,
    GetWishReward,
    HandleGetRoleHolidayTask,

    // 卡牌和装备
    UpgradeCard,
    HandleCallbackCards,
    EquipmentChangeS,
    HandleEquipmentEvolution,
    CompoundCard,

    // 竞技场
    HandleGetPvpFightCDById,
    Revenge,
    GetJjcRoles,

    // 南蛮入侵
    GetNanManZhenList,
    GetNanManInfo,
    NanManAttack,
}
