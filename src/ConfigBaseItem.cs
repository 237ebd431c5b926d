using ProtoBuf;

/// <summary>
/// 配置表基类
/// </summary>
[ProtoContract]
[ProtoInclude(100, typeof(SkillConfig))]
[ProtoInclude(102, typeof(ZhenConfig))]
[ProtoInclude(103, typeof(AssistSkillConfig))]
[ProtoInclude(104, typeof(ShopConfig))]
[ProtoInclude(106, typeof(ChargeConfig))]
[ProtoInclude(107, typeof(FragmentConfig))]
[ProtoInclude(108, typeof(TaskTableConfig))]
[ProtoInclude(109, typeof(NoticeConfig))]
[ProtoInclude(111, typeof(NpcDialogConfig))]
[ProtoInclude(112, typeof(StrongEnimyCreateConfig))]
[ProtoInclude(113, typeof(ActivityConfig))]
[ProtoInclude(114, typeof(VIPConfig))]
[ProtoInclude(115, typeof(ShopItemConfig))]
[ProtoInclude(116, typeof(ShopItemListConfig))]
[ProtoInclude(117, typeof(SociatyConfig))]
[ProtoInclude(118, typeof(SociatyMemberConfig))]
[ProtoInclude(119, typeof(LimitConfig))]
[ProtoInclude(121, typeof(HeroSimpleConfig))]
[ProtoInclude(122, typeof(LiLianCardInfoConfig))]
[ProtoInclude(123, typeof(TalentConfig))]
[ProtoInclude(125, typeof(VIPGiftConfig))]
[ProtoInclude(126, typeof(RoleLevelConfig))]
[ProtoInclude(127, typeof(SociatyDrawCoinConfig))]
[ProtoInclude(128, typeof(SociatyDonationConfig))]
[ProtoInclude(129, typeof(SociatyScienceConfig))]
[ProtoInclude(130, typeof(ZhuLingStoneConfig))]
[ProtoInclude(131, typeof(SevenActivityListConfig))]
[ProtoInclude(132, typeof(TaskSimpleConfig))]
[ProtoInclude(133, typeof(EnemyConfig))]
[ProtoInclude(134, typeof(CardsConfig))]
[ProtoInclude(135, typeof(CardsAbuteValueConfig))]
[ProtoInclude(136, typeof(EquipmentConfig))]
[ProtoInclude(137, typeof(DailyLoginRewardsConfig))]
[ProtoInclude(138, typeof(ZhuLingStoneUpgradeConfig))]
[ProtoInclude(139, typeof(PublicNoticeConfig))]
[ProtoInclude(140, typeof(HolidayListConfig))]
[ProtoInclude(141, typeof(FlashSale))]
[ProtoInclude(142, typeof(FiefScienceConfig))]
[ProtoInclude(143, typeof(WishConfig))]
[ProtoInclude(144, typeof(FundConfig))]

[ProtoInclude(145, typeof(RoleFundConfig))]
[ProtoInclude(146, typeof(StartSevenConfig))]
[ProtoInclude(147, typeof(RoleStartSeven))]

[ProtoInclude(148, typeof(PvpFightCDConfig))]

[ProtoInclude(149, typeof(GodCardList))]
[ProtoInclude(150, typeof(RuleConfig))]
[ProtoInclude(151, typeof(DurationActivityConfig))]
[ProtoInclude(152, typeof(RoleDurationActivity))]
public class ConfigBaseItem
{
    /// <summary>
    /// 编号
    /// </summary>
    [ProtoMember(1)]
    public string _id { get; set; }
}
