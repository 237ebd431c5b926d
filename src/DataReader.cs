using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using Newtonsoft.Json;
using SampleClassLibrary;
using UnityEngine;

/// <summary>
/// 配置表: the game's tables, read through ResManager from "Res/Config/&lt;Table&gt;.json" (each a JSON
/// list of rows), and the records of the role that screens keep here.
/// </summary>
public static class DataReader
{
    /// <summary>
    /// The tables have been read (ReadDataByVersion).
    /// </summary>
    public static bool hasRead;

    /// <summary>
    /// 抽卡价格, by way of drawing
    /// </summary>
    public static Dictionary<GetNewCardType, GetNewCardPriceConfig> cardPricesConfig;

    /// <summary>
    /// 卡牌表, by name
    /// </summary>
    public static Dictionary<string, CardsConfig> heroBaseConfigNameDic;

    /// <summary>
    /// 卡牌品阶数据
    /// </summary>
    public static List<CardsQualityDataConfig> cardsQualityDataConfig;

    /// <summary>
    /// 卡牌等级经验 (read when first needed, ReadLevelData)
    /// </summary>
    public static List<LevelDataConfig> levelDataConfig;

    /// <summary>
    /// 章节星级奖励
    /// </summary>
    public static List<StarPasssConfig> StarPasssConfigs;

    /// <summary>
    /// 功能开启限制
    /// </summary>
    public static List<LimitConfig> limitConfig;

    public static List<VIPConfig> vipConfig;

    /// <summary>
    /// VIP特权礼包, one per VIP level
    /// </summary>
    public static List<VIPGiftConfig> vipGiftConfig;

    /// <summary>
    /// 充值表: the packs of the recharge list
    /// </summary>
    public static List<ChargeConfig> chargeConfig;

    public static List<ShopConfig> shopConfig;

    public static List<EquipmentConfig> equipmentConfig;

    /// <summary>
    /// The lists GetAllEquipByQuality and GetAllEquipByType give, made once per table read.
    /// </summary>
    private static readonly Dictionary<int, List<EquipmentConfig>> equipByQuality = new Dictionary<int, List<EquipmentConfig>>();
    private static readonly Dictionary<EquipmentType, List<EquipmentConfig>> equipByType = new Dictionary<EquipmentType, List<EquipmentConfig>>();

    public static List<FragmentConfig> fragmentConfig;

    /// <summary>
    /// 节日活动 (the first one drives the single-recharge button)
    /// </summary>
    public static List<HolidayListConfig> holidayListConfig;

    /// <summary>
    /// 转盘 (the first entry's dates show the wheel button)
    /// </summary>
    public static TurntableBack tTurntableBacks;

    /// <summary>
    /// 抽卡界面展示的卡牌
    /// </summary>
    public static ShowCardConfig showCardConfig;

    /// <summary>
    /// 所有卡牌 as battle cards (made with the card table)
    /// </summary>
    public static List<CardData> baseCards;

    /// <summary>
    /// 系统规则 (fetched once by the screens; the name is the game's)
    /// </summary>
    public static List<RuleConfig> RoleList;

    /// <summary>
    /// 角色的充值记录 (fetched once by the main screen)
    /// </summary>
    public static RoleChargeRecordConfig RoleChargeRecConfig;

    /// <summary>
    /// 角色的名将来袭活动
    /// </summary>
    public static RoleDurationActivity RoleDurationActivity;

    /// <summary>
    /// Reads every table but the level table, then sets hasRead and calls back. It runs as a
    /// coroutine.
    /// </summary>
    public static IEnumerator ReadDataByVersion(Action callBack = null)
    {
        int reading = 0;
        Action done = delegate { reading--; };
        reading++;
        Read<GetNewCardPriceConfig>("CardPrices", delegate(List<GetNewCardPriceConfig> rows)
        {
            cardPricesConfig = new Dictionary<GetNewCardType, GetNewCardPriceConfig>();
            foreach (GetNewCardPriceConfig row in rows)
            {
                cardPricesConfig[row.Type] = row;
            }
            done();
        });
        reading++;
        Read<CardsConfig>("Cards", delegate(List<CardsConfig> rows)
        {
            heroBaseConfigNameDic = new Dictionary<string, CardsConfig>();
            baseCards = new List<CardData>();
            foreach (CardsConfig row in rows)
            {
                heroBaseConfigNameDic[row.Name] = row;
                baseCards.Add(new CardData(row));
            }
            done();
        });
        reading++;
        Read<CardsQualityDataConfig>("CardsQualityData", delegate(List<CardsQualityDataConfig> rows) { cardsQualityDataConfig = rows; done(); });
        reading++;
        Read<StarPasssConfig>("StarPass", delegate(List<StarPasssConfig> rows) { StarPasssConfigs = rows; done(); });
        reading++;
        Read<LimitConfig>("Limit", delegate(List<LimitConfig> rows) { limitConfig = rows; done(); });
        reading++;
        Read<VIPConfig>("Vip", delegate(List<VIPConfig> rows) { vipConfig = rows; done(); });
        reading++;
        Read<VIPGiftConfig>("VIPGift", delegate(List<VIPGiftConfig> rows) { vipGiftConfig = rows; done(); });
        reading++;
        Read<ChargeConfig>("Charge", delegate(List<ChargeConfig> rows) { chargeConfig = rows; done(); });
        reading++;
        Read<ShopConfig>("Shop", delegate(List<ShopConfig> rows) { shopConfig = rows; done(); });
        reading++;
        Read<EquipmentConfig>("Equipment", delegate(List<EquipmentConfig> rows)
        {
            equipmentConfig = rows;
            equipByQuality.Clear();
            equipByType.Clear();
            done();
        });
        reading++;
        Read<FragmentConfig>("Fragment", delegate(List<FragmentConfig> rows) { fragmentConfig = rows; done(); });
        reading++;
        Read<HolidayListConfig>("Holiday", delegate(List<HolidayListConfig> rows) { holidayListConfig = rows; done(); });
        reading++;
        Read<TurntableConfig>("Turntable", delegate(List<TurntableConfig> rows)
        {
            // With no wheel the list is null, which is what the main screen checks for.
            tTurntableBacks = new TurntableBack();
            tTurntableBacks.TurntableList = rows.Count > 0 ? rows : null;
            done();
        });
        reading++;
        Read<ShowCardConfig>("ShowCard", delegate(List<ShowCardConfig> rows) { showCardConfig = rows.Count > 0 ? rows[0] : null; done(); });
        while (reading > 0)
        {
            yield return null;
        }
        hasRead = true;
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Reads the level table and calls back with it.
    /// </summary>
    public static void ReadLevelData(Action<List<LevelDataConfig>> callBack)
    {
        Read<LevelDataConfig>("LevelData", delegate(List<LevelDataConfig> rows)
        {
            levelDataConfig = rows;
            callBack(rows);
        });
    }

    /// <summary>
    /// Loads "Res/Config/{table}.json" and calls back with its rows (none when it cannot be read).
    /// </summary>
    private static void Read<T>(string table, Action<List<T>> callBack)
    {
        ResManager.Instance.GetRes("Res/Config/" + table + ".json", delegate(ResLoader loader)
        {
            if (loader.loadError)
            {
                Debug.LogError("DataReader: table " + table + " not read");
                callBack(new List<T>());
                return;
            }
            callBack(JsonConvert.DeserializeObject<List<T>>(loader.www.text));
        }, false);
    }

    /// <summary>
    /// The row of the card at this quality.
    /// </summary>
    public static CardsQualityDataConfig GetCardsQualityData(string cardId, int quality)
    {
        return cardsQualityDataConfig.Find(a => a.CardId == cardId && a.Quality == quality);
    }

    /// <summary>
    /// The equipment of this name.
    /// </summary>
    public static EquipmentConfig GetEquipByName(string name)
    {
        return equipmentConfig.Find(a => a.Name == name);
    }

    /// <summary>
    /// The equipment of this quality, in table order (the same list on every call, so a caller's
    /// sorting stays), each with the role's items of it in bagList and their number in count.
    /// </summary>
    public static List<EquipmentConfig> GetAllEquipByQuality(int quality)
    {
        List<EquipmentConfig> list;
        if (!equipByQuality.TryGetValue(quality, out list))
        {
            list = equipmentConfig.FindAll(a => a.EquipmentQuality == quality);
            equipByQuality[quality] = list;
        }
        CountOwned(list);
        return list;
    }

    /// <summary>
    /// The equipment for this slot (the same list on every call), each with the role's items of it
    /// in bagList and their number in count.
    /// </summary>
    public static List<EquipmentConfig> GetAllEquipByType(EquipmentType type)
    {
        List<EquipmentConfig> list;
        if (!equipByType.TryGetValue(type, out list))
        {
            list = equipmentConfig.FindAll(a => a.Type == type);
            equipByType[type] = list;
        }
        CountOwned(list);
        return list;
    }

    private static void CountOwned(List<EquipmentConfig> list)
    {
        foreach (EquipmentConfig config in list)
        {
            config.bagList = UIDataManager.Instance.role.AllEquipment.FindAll(a => a.Name == config.Name);
            config.count = config.bagList.Count;
        }
    }

    /// <summary>
    /// The shop entry of this id (a BuyShopItemType name).
    /// </summary>
    public static ShopConfig GetShopConfig(string id)
    {
        return shopConfig.Find(a => a._id == id);
    }

    /// <summary>
    /// What this VIP level adds, or null when the table has no row for it or is not read yet:
    /// RoleInfo asks while a role is read or written, which happens before the tables are read
    /// (and where they are never read), and then counts no bonus.
    /// </summary>
    public static VIPConfig GetVipConfig(int vip)
    {
        if (vipConfig == null)
        {
            return null;
        }
        return vipConfig.Find(a => a._id == vip.ToString());
    }
}
