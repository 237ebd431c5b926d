/*
 * Static helpers that report game events to TalkingData analytics. Every reporting method returns
 * at once when nendRun is false, so one flag switches all tracking off. Level results are reported
 * as missions whose names join a mode prefix with the chapter and stage, and some results also
 * send an event carrying the player's level. InitAccount sets up the account once, and
 * SetAccountLevel updates its level afterwards. Onboarding drop-off goes through RecordLoss, which
 * names each step from a text table kept in the same order as LossType.
 */
using UnityEngine;
using Sphere;
using System.Collections.Generic;

public class TalkingDataFunc
{
    //新手流程枚举
    public enum LossType
    {
        /// <summary>
        /// The integer value of each member indexes LossDes, so a new member needs a matching text
        /// at the same position.
        /// </summary>
        Talk1,
        Talk2,
        FirstFight,
        Store,
        Embattle,
        Chapter1Finish
    }

    //游戏账户
    public static TDGAAccount account;

    //游戏停测试开关
    static bool nendRun = true;
    static string chargeOrderId;

    //新手流失描述名称
    static string[] LossDes = new string[] { "剧情1", "剧情2", "初战", "抽卡", "上阵", "第一关结束" };

    /// <summary>
    /// Opens the analytics session, which EndRun closes.
    /// </summary>
    public static void StartRun()
    {
        if (!nendRun)
            return;
        string appId = "YOUR_TALKINGDATA_APP_ID";
        string channelID = "CHANNEL_ID";
        TalkingDataGA.OnStart(appId, channelID);
        UnityEngine.Debug.Log("talkingdata 开始初始化:" + appId);
    }

    //游戏结束
    public static void EndRun()
    {
        if (!nendRun)
            return;
        TalkingDataGA.OnEnd();
    }

    //用户账户记录
    public static void InitAccount(string ID, int Level, string Server)
    {
        if (!nendRun)
            return;
        // SetAccount comes first because the type, level and server are set on the account it
        // returns. The type is always anonymous.
        account = TDGAAccount.SetAccount(ID);
        account.SetAccountType(AccountType.ANONYMOUS);
        account.SetLevel(Level);
        account.SetGameServer(Server);
    }

    //设置用户等级
    public static void SetAccountLevel(int Level)
    {
        if (!nendRun)
            return;
        // account stays null until InitAccount runs, so the level is not updated before then.
        if (account != null)
        {
            account.SetLevel(Level);
        }
    }

    //记录新手步骤
    public static void RecordGuide(int step)
    {
        if (!nendRun)
            return;

        Dictionary<string, object> map =
        new Dictionary<string, object>();
        map.Add("step", step);
        TalkingDataGA.OnEvent("新手步骤", map);
    }

    //记录充值请求
    public static void RequestCharge(string iapId, int money, int gold)
    {
    }

    //记录充值成功
    public static void RecordCharge()
    {
    }

    //遇到强敌
    public static void RecordBoss(StrongEnimyCreateConfig boss)
    {
        if (!nendRun)
            return;
        Dictionary<string, object> map =
        new Dictionary<string, object>();
        map.Add("强敌Id", boss.CardID);
        map.Add("强敌血量", boss.CurrHealth);
        map.Add("强敌名称", boss.Name);
        TalkingDataGA.OnEvent("战斗中触发强敌", map);
    }

    //记录流失
    public static void RecordLoss(LossType type)
    {
        if (!nendRun)
            return;
        //记录初始第一次进入设置
        if (type == LossType.Chapter1Finish)
        {
            // Chapter1Finish is sent once per role. The first call stores 1 under the role id plus
            // "Chapter1Finish", and later calls find it and return before reporting. Every other
            // step reports on each call.
            if (PlayerPrefs.GetInt(UIDataManager.Instance.role._id + type.ToString(), 0) == 0)
            {
                PlayerPrefs.SetInt(UIDataManager.Instance.role._id + type.ToString(), 1);
            }
            else
            {
                return;
            }
        }

        Dictionary<string, object> map =
        new Dictionary<string, object>();

        // The cast picks the matching text, so FirstFight is 2 and maps to 初战.
        map.Add("当前步骤", LossDes[(int)type]);

        TalkingDataGA.OnEvent("流失统计", map);
        // The first chapter's flag is read back by the role-prefixed key written above.
        Log.Cly("type................................:" + LossDes[(int)type] + " " + PlayerPrefs.GetInt((type == LossType.Chapter1Finish ? UIDataManager.Instance.role._id : "") + type.ToString()));
    }

    //记录普通关开始
    public static void SimpleLevelBattleBegin(int chapter, int stage)
    {
        if (!nendRun)
            return;
        // Mission names join the prefix, chapter and stage, so chapter 3, stage 5 gives "普-3_5".
        // The win and fail calls build the same name to close this mission.
        TDGAMission.OnBegin("普-" + chapter + "_" + stage);
    }
    //记录普通关成功
    public static void SimpleLevelBattleWin(int chapter, int stage)
    {
        if (!nendRun)
            return;
        TDGAMission.OnCompleted("普-" + chapter + "_" + stage);
    }
    //记录普通关失败
    public static void SimpleLevelBattleFail(int chapter, int stage,int roleLevel)
    {
        if (!nendRun)
            return;
        TDGAMission.OnFailed("普-" + chapter + "_" + stage, "挑战失败");
        Dictionary<string, object> map =
        new Dictionary<string, object>();
        map.Add("玩家等级",roleLevel);
        // The failure event name also carries the stage, giving "普-失败-3-5" for the same example,
        // so each stage counts as its own event.
        TalkingDataGA.OnEvent("普-失败-" + chapter + "-" + stage, map);
    }

    //记录限时副本成功
    public static void LimitDupBattleWin(int chapter, int stage)
    {
        if (!nendRun)
            return;
        TDGAMission.OnCompleted("限-" + chapter + "_" + stage);
    }
    //记录限时副本失败
    public static void LimitDupBattleFail(int chapter, int stage, int roleLevel)
    {
        if (!nendRun)
            return;
        TDGAMission.OnFailed("限-" + chapter + "_" + stage, "挑战失败");
        Dictionary<string, object> map =
        new Dictionary<string, object>();
        map.Add("当前关卡", chapter + "-" + stage);
        map.Add("玩家等级", roleLevel);

        TalkingDataGA.OnEvent("限时副本失败等级分布", map);
    }

    //记录爬塔副本开始
    public static void PataBattleBegin(int stage)
    {
        if (!nendRun)
            return;
        TDGAMission.OnBegin("挑战爬塔-" + stage);
    }
    //记录爬塔副本胜利
    public static void PataBattleWin(int stage, int roleLevel)
    {
        if (!nendRun)
            return;
        // Tower missions use the stage alone, so stage 4 gives "挑战爬塔-4", the same name the start
        // and fail calls build.
        TDGAMission.OnCompleted("挑战爬塔-" + stage);
        Dictionary<string, object> map =
        new Dictionary<string, object>();
        map.Add("当前波数", stage);
        map.Add("玩家等级", roleLevel);
        TalkingDataGA.OnEvent("爬塔副本胜利等级分布", map);
    }
    //记录爬塔副本失败
    public static void PataBattleFail(int stage, int roleLevel)
    {
        if (!nendRun)
            return;
        TDGAMission.OnFailed("挑战爬塔-" + stage, "挑战失败");
        Dictionary<string, object> map =
        new Dictionary<string, object>();
        map.Add("当前波数", stage);
        map.Add("玩家等级", roleLevel);
        TalkingDataGA.OnEvent("爬塔副本失败等级分布", map);
    }

    //记录历练副本开始
    public static void ExperienceBattleBegin(int stage)
    {
        if (!nendRun)
            return;
        TDGAMission.OnBegin("历-" + stage);
    }
    //记录历练副本胜利
    public static void ExperienceBattleWin(int stage)
    {
        if (!nendRun)
            return;
        TDGAMission.OnCompleted("历-" + stage);
    }
    //记录历练副本失败
    public static void ExperienceBattleFail(int stage)
    {
        if (!nendRun)
            return;
        TDGAMission.OnFailed("历-" + stage, "挑战失败");
    }

    //记录竞技场开始
    public static void ArenaBattleBegin()
    {
        if (!nendRun)
            return;
        TDGAMission.OnBegin("竞");
    }
    //记录竞技场胜利
    public static void ArenaBattleWin(int gold)
    {
        if (!nendRun)
            return;
        TDGAMission.OnCompleted("竞");
        // A win reports the gold as a reward under the same reason text as a loss.
        TDGAVirtualCurrency.OnReward(gold, "竞技场获得元宝");
    }
    //记录竞技场失败
    public static void ArenaBattleFail(int gold)
    {
        if (!nendRun)
            return;
        TDGAMission.OnFailed("竞", "挑战失败");
        TDGAVirtualCurrency.OnReward(gold, "竞技场获得元宝");
    }
}
