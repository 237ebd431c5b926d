/*
 * Each fact passes the name of a private static body to Isolated.Run, which runs it for this
 * class. Most bodies set the server clock or role fields, enter the main screen, and step frames
 * with RunUntil or Run. They then click paths built from the shared path constants and read labels
 * or badge alphas back. Screen requests are caught by the Heard mediator, which is registered on
 * the PureMVC facade after entry. Analytics traffic is read from TalkingDataGA.Calls. The Names
 * list of Heard is cleared between clicks, so each assertion sees only what one click sent.
 */
using System.Diagnostics;
using System.Reflection;
using GameServer;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Sphere;
using UnityEngine;
using Xunit;
using Notice = Sollavio.Util.NoticeTypeEnum;

/// <summary>The main screen, its stamina and news tips, the heartbeat and the analytics calls.</summary>
public class MainScreenTests
{
    /// <summary>
    /// The paths are rooted at the main screen's UI. One and Two are its two button grids, and Coin
    /// and Strength are the labels whose text the bodies compare.
    /// </summary>
    private const string Main = "UIRoot/Center/MainUI/";
    private const string One = Main + "Btns_Right/UIgridOne/";
    private const string Two = Main + "Btns_Right/UIgridTwo/";
    private const string Coin = Main + "Data/Coin/Label";
    private const string Strength = Main + "Data/Strength/Label";
    /// <summary>
    /// Locked or closed features write their limit text to this top-layer label. LockedBody and
    /// OpenedBody read it, and GuideBody checks that it stays hidden.
    /// </summary>
    private const string FloatMsg = "UIRoot/Top/FloatMsg";

    /// <summary>
    /// These are the notification names Heard subscribes to. A name that is missing here is never
    /// recorded, so a click that sends it would look like a click that sent nothing.
    /// </summary>
    private static readonly string[] Screens =
    {
        "OPEN_ACTIVITYNOTICE", "OPEN_INTRUSION", "OPEN_LOGINAWARD", "OPEN_BUYGOLD_VIEW", "OPEN_VIP_VIEW", "OPEN_BUYTILI_VIEW", "Open_Boss",
        "OPEN_NEWACTIVITY", "OPEN_Rank", "OPEN_NOTICE_VIEW", "OPEN_SINGLE", "OPEN_LEVELACTIVITY", "OPEN_FUND_VIEW", "OPEN_DJACTIVITY",
        "OPEN_NGACTIVITY", "UPDATE_NEWSHOP", "OPEN_BIGWHEEL_VIEW",
    };

    /// <summary>
    /// Bodies are handed over by nameof, so Isolated.Run can find the private static method on this
    /// type by its name.
    /// </summary>
    private static void Run(string body) => Isolated.Run(typeof(MainScreenTests), body);

    /// <summary>The server's time (UTC) today, on the server's day (China time), at this clock time.</summary>
    private static DateTime ServerDayAt(int hour, int minute, int second) =>
        DateTime.UtcNow.AddHours(8).Date.Add(new TimeSpan(hour, minute, second)).AddHours(-8);

    /// <summary>Runs frames for this much real time, so answers the server would send come.</summary>
    private static void RunReal(GameRun game, double seconds)
    {
        // The predicate measures wall-clock time with a Stopwatch, not game time. For example,
        // RunReal(game, 2) keeps stepping frames until just over two real seconds have passed,
        // which leaves time for server answers to arrive.
        var clock = Stopwatch.StartNew();
        game.RunUntil(() => clock.Elapsed.TotalSeconds > seconds);
    }

    /// <summary>
    /// A button's tip badge is read as the alpha of its Sprite_tips child: 1 when shown and 0 when
    /// hidden.
    /// </summary>
    private static float Badge(string button) => EngineHost.Find(button + "/Sprite_tips").GetComponent<UISprite>().alpha;

    // 1. The main screen

    [Fact]
    public void MainScreenShowsPurseAndStaminaAndEachButtonAsksForItsScreen() => Run(nameof(MainScreenBody));

    /// <summary>
    /// The body enters with a set purse and notice flags and waits for the flag-gated buttons. It
    /// checks the three data labels, then clicks every mapped button and expects exactly its one
    /// notification.
    /// </summary>
    private static void MainScreenBody()
    {
        // The wheel (its table in the program's data, read once signed in) runs over the new year; today is in January.
        ServerHost.SetClock(new DateTime(2027, 1, 10, 2, 0, 0, DateTimeKind.Utc));
        using var game = GameRun.EnterMain(r =>
        {
            // The wheel's table sits in a config folder next to GAME_DATA_PATH. Its two date
            // strings are rewritten in place, so the set clock falls inside the wheel's span and
            // the BigWheel button can show.
            string wheel = Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_PATH"), "../ResControl/Res/Config/Turntable.json");
            File.WriteAllText(wheel, File.ReadAllText(wheel).Replace("2016/3/1", "2026/12/20").Replace("2016/3/7", "2027/1/20"));
            // These values are what the label assertion below expects on the Coin and Gold labels
            // ("1234" and "56").
            GameState.Coin(r.RoleInfo) = 1234;
            GameState.Diamond(r.RoleInfo) = 56;
            r.RoleInfo.Level = 10;
            // The two flags are set to 1 so that the flag-gated buttons appear. The wait below
            // needs FirstRecharge and ActivityNotice before any click is made.
            r.NoticeTypeList[(int)Notice.StartSeven] = 1;
            r.NoticeTypeList[(int)Notice.DurationAct] = 1;
        });
        game.RunUntil(() => GameRun.Shown(One + "FirstRecharge") && GameRun.Shown(Two + "ActivityNotice"));
        Assert.Equal(new[] { "1234", "56", "60/60" }, new[] { GameRun.Text(Coin), GameRun.Text(Main + "Data/Gold/Label"), GameRun.Text(Strength) });
        // Heard is registered only after the screen is up, so notifications sent while entering
        // are not recorded.
        var heard = Heard.Register(Screens);
        // Each button path maps to the one entry it must produce. A notification with a body is
        // recorded as name(body), so Qiri expects OPEN_NEWACTIVITY carrying FOUR. Recharge and
        // Gold both open the VIP view.
        var buttons = new Dictionary<string, string>
        {
            [One + "Recharge"] = "OPEN_VIP_VIEW", [One + "SignIn"] = "OPEN_LOGINAWARD", [One + "FirstRecharge"] = "OPEN_NEWACTIVITY",
            [One + "Notice"] = "OPEN_NOTICE_VIEW", [One + "Qiri"] = "OPEN_NEWACTIVITY(FOUR)", [One + "Level"] = "OPEN_LEVELACTIVITY",
            [Two + "Rank"] = "OPEN_Rank", [Two + "single"] = "OPEN_SINGLE", [Two + "fund"] = "OPEN_FUND_VIEW",
            [Two + "doubleJoe"] = "OPEN_DJACTIVITY", [Two + "generals"] = "OPEN_NGACTIVITY", [Two + "ActivityNotice"] = "OPEN_ACTIVITYNOTICE", [Two + "BigWheel"] = "OPEN_BIGWHEEL_VIEW",
            [Main + "Data/Coin"] = "OPEN_BUYGOLD_VIEW", [Main + "Data/Gold"] = "OPEN_VIP_VIEW", [Main + "Data/Strength"] = "OPEN_BUYTILI_VIEW",
        };
        foreach (var button in buttons)
        {
            // Names is cleared before every click, so a name left over from the previous button
            // cannot break the exact match for the next one.
            heard.Names.Clear();
            EngineHost.Click(button.Key);
            Assert.Equal(new[] { button.Value }, heard.Names);
        }
    }

    [Fact]
    public void TheTopUpRecordMissedOfflineIsAskedForWhenTheMainScreenComesBack() => Run(nameof(OfflineBody));

    /// <summary>
    /// Reachability is cut as the main screen appears, so the top-up record is not fetched and
    /// FirstRecharge stays hidden. The network is then restored and one stage is fought, so the
    /// main screen's return asks for the record again.
    /// </summary>
    private static void OfflineBody()
    {
        using var game = GameRun.Enter(r => { r.Nick = "小明"; r.RoleInfo.TutorialStep = 20; });
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/MainUI"));
        Environment.SetEnvironmentVariable("GAME_REACHABILITY", "none"); // as the main screen comes up
        // Twelve seconds of frames with no network, and FirstRecharge is still hidden, shows the
        // record did not arrive.
        game.Run(12);
        Assert.False(GameRun.Shown(One + "FirstRecharge"));
        // Carrier reachability counts as online again. It is set before the fight so that the
        // request made on return can be answered.
        Environment.SetEnvironmentVariable("GAME_REACHABILITY", "carrier");
        // back from a stage's fight, the main screen asks again
        EngineHost.Click("UIRoot/Center/MainMenu/TweenPos/Btn_Battle");
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/Battle/Level/ClipView/Panel/Chapter0/Section1"));
        EngineHost.Click("UIRoot/Center/Battle/Level/ClipView/Panel/Chapter0/Section1");
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/MapMessage"));
        EngineHost.Click("UIRoot/Center/MapMessage/Btn_Fight");
        // The two waits run in order: Fight loads first, then MainScene returns with FirstRecharge
        // shown, which proves the record was fetched this time.
        game.RunUntil(() => Application.loadedLevelName == "Fight");
        game.RunUntil(() => Application.loadedLevelName == "MainScene" && GameRun.Shown(One + "FirstRecharge"));
    }

    [Fact]
    public void LockedFeaturesShowTheirLimitTextAndOpenNothing() => Run(nameof(LockedBody));

    /// <summary>
    /// At the entry level both features are locked. Each click therefore writes its limit text to
    /// FloatMsg, and none of the listed notifications is sent.
    /// </summary>
    private static void LockedBody()
    {
        using var game = GameRun.EnterMain();
        var heard = Heard.Register(Screens);
        EngineHost.Click(One + "Boss");
        Assert.Equal("达到30级开启血战强敌", GameRun.Text(FloatMsg));
        EngineHost.Click(Two + "Intrusion");
        Assert.Equal("达到25级开启南蛮入侵", GameRun.Text(FloatMsg));
        Assert.Empty(heard.Names);
    }

    [Fact]
    public void WhileTheNewPlayerGuideRunsTheButtonsOpenNothing() => Run(nameof(GuideBody));

    private static void GuideBody()
    {
        // TutorialStep 5 keeps the new-player guide running. Clicks then neither notify nor write
        // FloatMsg, even on Boss, which LockedBody shows writing its limit text when the guide is
        // done.
        using var game = GameRun.EnterMain(r => r.RoleInfo.TutorialStep = 5);
        var heard = Heard.Register(Screens);
        EngineHost.Click(One + "Recharge");
        EngineHost.Click(One + "Boss");
        Assert.Empty(heard.Names);
        Assert.False(GameRun.Shown(FloatMsg));
    }

    [Fact]
    public void OpenedBossOpensAndTheInvasionAsksTheServerWhetherItRunsOnItsEvenings() => Run(nameof(OpenedBody));

    private static void OpenedBody()
    {
        // Wednesday at 21.5 means 21:30 in China time, an evening when the invasion is closed.
        GameRun.ChinaClock(DayOfWeek.Wednesday, 21.5);
        // Level 30 reaches both the boss limit and the invasion's limit of 25, so only the
        // schedule can stop the invasion.
        using var game = GameRun.EnterMain(r => r.RoleInfo.Level = 30);
        var heard = Heard.Register(Screens);
        EngineHost.Click(One + "Boss");
        Assert.Equal(new[] { "Open_Boss" }, heard.Names);
        heard.Names.Clear();
        // closed on a Wednesday evening and before 20:00 of a Saturday, open from 20:00
        foreach (double hour in new[] { 19.9, 20 })
        {
            EngineHost.Click(Two + "Intrusion");
            game.RunUntil(() => GameRun.Text(FloatMsg) == "活动将在每周二、四、六晚20点开启");
            Assert.Empty(heard.Names);
            GameRun.ChinaClock(DayOfWeek.Saturday, hour);
            // Three seconds of frames let the message clear and the button's click interval pass,
            // so the next click is not ignored.
            game.Run(3f); // past the message and the click interval
        }
        EngineHost.Click(Two + "Intrusion");
        // Opening depends on the server's answer, so the run waits until a name arrives rather
        // than asserting at once.
        game.RunUntil(() => heard.Names.Count > 0);
        Assert.Equal(new[] { "OPEN_INTRUSION" }, heard.Names);
        heard.Names.Clear();
        // The second click, half a second later, is asserted with no frames between the click and
        // the check.
        game.Run(0.5f);
        EngineHost.Click(Two + "Intrusion");
        Assert.Equal(new[] { "OPEN_INTRUSION" }, heard.Names);
    }

    [Fact]
    public void NewsTipsFollowTheServersNoticeFlags() => Run(nameof(NewsBody));

    private static void NewsBody()
    {
        GameRun.ChinaClock(DayOfWeek.Monday, 10); // no invasion runs: its button asks the server
        using var game = GameRun.EnterMain(r =>
        {
            r.RoleInfo.Level = 25;
            r.NoticeTypeList[(int)Notice.Active] = 1;
            r.NoticeTypeList[(int)Notice.GradeTask] = 1;
        });
        // The badges appear once the role's notice flags are applied. The run waits for SignIn
        // first, then checks Level.
        game.RunUntil(() => Badge(One + "SignIn") == 1);
        Assert.Equal(1, Badge(One + "Level"));
        // GradeTask is cleared on the server only. The client learns of it through the round trip
        // of the Intrusion click, so the Level badge drops to 0 while SignIn stays at 1.
        ServerHost.EditRole("player1", r => r.NoticeTypeList[(int)Notice.GradeTask] = 0);
        EngineHost.Click(Two + "Intrusion");
        game.RunUntil(() => Badge(One + "Level") == 0);
        Assert.Equal(1, Badge(One + "SignIn"));
    }

    [Fact]
    public void StaminaRestoresAPointEachFourMinutesOfServerTime() => Run(nameof(StaminaBody));

    private static void StaminaBody()
    {
        // The record time is now minus 7:54, with fatigue at 50. The first four-minute point fell
        // at now minus 3:54, so 51/60 shows at entry. The second point falls at now plus 0:06,
        // giving 52/60 about six seconds later.
        DateTime now = ServerDayAt(10, 0, 0);
        ServerHost.SetClock(now);
        using var game = GameRun.EnterMain(r =>
        {
            r.RoleInfo.Fatigue = 50;
            // RecordFatigueTime is stored as DateTime ticks.
            r.RoleInfo.RecordFatigueTime = now.AddMinutes(-8).AddSeconds(6).Ticks;
        });
        game.RunUntil(() => GameRun.Text(Strength) == "51/60");
        game.RunUntil(() => GameRun.Text(Strength) == "52/60");
        GameObject icon = EngineHost.Find(Main + "Data/Strength/tipsIcon");
        // The tips icon is pressed through UICamera.Notify. It is released after a second and
        // pressed again, so the tip text is rebuilt with the later remaining times.
        UICamera.Notify(icon, "OnPress", true);
        game.Run(1);
        UICamera.Notify(icon, "OnPress", false);
        UICamera.Notify(icon, "OnPress", true);
        // Once 52 is reached, the next point is due at record plus 12:00, about four minutes away.
        // Full, at 60, comes at record plus 40:00, about 32 minutes away. The pattern allows one
        // minute either way for the seconds that tick by.
        Assert.Matches("\n下点体力恢复:00:0[34]:\\d\\d\n恢复全部体力:00:3[12]:\\d\\d$", GameRun.Text("UIRoot/Center/TextTips/Label"));
    }

    [Fact]
    public void StaminaStopsAtTheMaximum() => Run(nameof(FullBody));

    private static void FullBody()
    {
        // Two hours at four minutes per point is 30 points, more than the 10 missing, so fatigue
        // caps at 60.
        using var game = GameRun.EnterMain(r =>
        {
            r.RoleInfo.Fatigue = 50;
            r.RoleInfo.RecordFatigueTime = DateTime.UtcNow.AddHours(-2).Ticks;
        });
        game.RunUntil(() => GameRun.Text(Strength) == "60/60");
        // Once stamina is full, the FatigueTimer on the label is disabled rather than left
        // counting.
        Assert.False(EngineHost.Find(Strength).GetComponent<FatigueTimer>().enabled);
        UICamera.Notify(EngineHost.Find(Main + "Data/Strength/tipsIcon"), "OnPress", true);
        Assert.EndsWith("\n体力已回满", GameRun.Text("UIRoot/Center/TextTips/Label"));
    }

    // 9. The heartbeat

    [Fact]
    public void WhenTheServersDayChangesTheHeartbeatReloadsTheRole() => Run(nameof(NewDayBody));

    private static void NewDayBody()
    {
        // The clock starts two seconds before midnight on the server's day, so the day turns over
        // just after entry.
        ServerHost.SetClock(ServerDayAt(23, 59, 58));
        using var game = GameRun.EnterMain();
        // 20000 is the coin value when the entry has no role callback. The server-side edit shows
        // only after the heartbeat sees the new day and reloads the role.
        Assert.Equal("20000", GameRun.Text(Coin));
        ServerHost.EditRole("player1", r => GameState.Coin(r.RoleInfo) = 4321);
        game.RunUntil(() => GameRun.Text(Coin) == "4321");
    }

    [Fact]
    public void AtAShopHourTheShopListsReloadOnce() => Run(nameof(ShopHourBody));

    private static void ShopHourBody()
    {
        // Four seconds before noon, so the heartbeat crosses that shop hour soon after entry.
        ServerHost.SetClock(ServerDayAt(11, 59, 56));
        using var game = GameRun.EnterMain();
        var heard = Heard.Register(Screens);
        game.RunUntil(() => heard.Names.Count > 0);
        Assert.NotNull(UIDataManager.Instance.NewShopItemConfigDictionary);
        // Two more real seconds pass after the first notification, so a repeated UPDATE_NEWSHOP
        // would be caught by the exact match.
        RunReal(game, 2);
        Assert.Equal(new[] { "UPDATE_NEWSHOP" }, heard.Names);
    }

    [Fact]
    public void WithinTheDayOffTheShopHoursTheHeartbeatSendsStatisticsEachHalfHourAndAsksNothing() => Run(nameof(QuietBody));

    private static void QuietBody()
    {
        ServerHost.SetClock(ServerDayAt(0, 30, 0)); // on a device in UTC still the day before
        using var game = GameRun.EnterMain();
        var heard = Heard.Register(Screens);
        ServerHost.EditRole("player1", r => GameState.Coin(r.RoleInfo) = 4321);
        // Only RoleUpdate events are counted among the recorded analytics calls.
        int Updates() => TalkingDataGA.Calls.Count(c => c.StartsWith("OnEvent(RoleUpdate,"));
        Assert.Equal(0, Updates());
        // Each 1800-second step adds exactly one RoleUpdate event, from zero to one to two.
        EngineHost.Run(1800, 1);
        Assert.Equal(1, Updates());
        EngineHost.Run(1800, 1);
        Assert.Equal(2, Updates());
        // The server-side coin edit never reaches the label and no notification is heard, because
        // in these hours the heartbeat asks the server nothing.
        RunReal(game, 1);
        Assert.Equal("20000", GameRun.Text(Coin));
        Assert.Empty(heard.Names);
    }

    // 10. Analytics (the statistics events, which carry plat_id, are not its calls)

    [Fact]
    public void EachAnalyticsCallReachesTheServiceAndTheFirstChapterLossOnce() => Run(nameof(AnalyticsBody));

    /// <summary>
    /// The body enters, makes every analytics call, and quits. It then compares the calls that lack
    /// plat_id against the expected sequence, in order.
    /// </summary>
    private static void AnalyticsBody()
    {
        using (GameRun.EnterMain())
        {
            CallEach();
            Application.Quit();
        }
        // The role id is read after the run, from the role that entry signed in with. The first
        // five expected entries come from entering itself.
        string role = UIDataManager.Instance.role._id;
        // The Chapter1Finish loss appears once, although CallEach records it twice. The final
        // OnEnd comes from Application.Quit.
        var expected = new[]
        {
            "OnStart(YOUR_TALKINGDATA_APP_ID,CHANNEL_ID)", "SetAccount(" + role + ")", "SetAccountType(" + role + ",ANONYMOUS)",
            "SetLevel(" + role + ",1)", "SetGameServer(" + role + ",一区)",
            "OnStart(YOUR_TALKINGDATA_APP_ID,CHANNEL_ID)", "OnEnd()", "SetAccount(a1)", "SetAccountType(a1,ANONYMOUS)", "SetLevel(a1,3)",
            "SetGameServer(a1,一区)", "SetLevel(a1,4)", "OnEvent(新手步骤,{step=5})", "OnEvent(战斗中触发强敌,{强敌Id=7,强敌血量=900,强敌名称=孟获})",
            "OnEvent(流失统计,{当前步骤=抽卡})", "OnEvent(流失统计,{当前步骤=第一关结束})", "TDGAMission.OnBegin(普-2_5)",
            "TDGAMission.OnCompleted(普-2_5)", "TDGAMission.OnFailed(普-2_5,挑战失败)", "OnEvent(普-失败-2-5,{玩家等级=9})",
            "TDGAMission.OnCompleted(限-1_2)", "TDGAMission.OnFailed(限-1_2,挑战失败)", "OnEvent(限时副本失败等级分布,{当前关卡=1-2,玩家等级=9})",
            "TDGAMission.OnBegin(挑战爬塔-3)", "TDGAMission.OnCompleted(挑战爬塔-3)", "OnEvent(爬塔副本胜利等级分布,{当前波数=3,玩家等级=9})",
            "TDGAMission.OnFailed(挑战爬塔-3,挑战失败)", "OnEvent(爬塔副本失败等级分布,{当前波数=3,玩家等级=9})", "TDGAMission.OnBegin(历-6)",
            "TDGAMission.OnCompleted(历-6)", "TDGAMission.OnFailed(历-6,挑战失败)", "TDGAMission.OnBegin(竞)", "TDGAMission.OnCompleted(竞)",
            "TDGAVirtualCurrency.OnReward(20,竞技场获得元宝)", "TDGAMission.OnFailed(竞,挑战失败)", "TDGAVirtualCurrency.OnReward(5,竞技场获得元宝)",
            "OnEnd()",
        };
        Assert.Equal(expected, TalkingDataGA.Calls.Where(c => !c.Contains("plat_id=")));
    }

    [Fact]
    public void SwitchedOffTheAnalyticsCallsReachNothing() => Run(nameof(SwitchedOffBody));

    private static void SwitchedOffBody()
    {
        // The private static flag nendRun is set to false by reflection before entry, which
        // switches the analytics calls off.
        typeof(TalkingDataFunc).GetField("nendRun", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        using (GameRun.EnterMain())
        {
            CallEach();
            Application.Quit();
        }
        // Every recorded call must carry plat_id, so only statistics events remain.
        Assert.All(TalkingDataGA.Calls, c => Assert.Contains("plat_id=", c));
    }

    /// <summary>Makes each analytics call once (the first chapter's loss twice), as the game's screens do.</summary>
    private static void CallEach()
    {
        // The order of calls matters, because AnalyticsBody compares the recorded sequence entry
        // by entry. For example, SimpleLevelBattleBegin(2, 5) becomes the mission label ending
        // "-2_5".
        TalkingDataFunc.StartRun();
        TalkingDataFunc.EndRun();
        TalkingDataFunc.InitAccount("a1", 3, "一区");
        TalkingDataFunc.SetAccountLevel(4);
        TalkingDataFunc.RecordGuide(5);
        TalkingDataFunc.RecordBoss(new StrongEnimyCreateConfig { CardID = "7", CurrHealth = 900, Name = "孟获" });
        TalkingDataFunc.RecordLoss(TalkingDataFunc.LossType.Store);
        TalkingDataFunc.RecordLoss(TalkingDataFunc.LossType.Chapter1Finish);
        TalkingDataFunc.RecordLoss(TalkingDataFunc.LossType.Chapter1Finish);
        TalkingDataFunc.SimpleLevelBattleBegin(2, 5); TalkingDataFunc.SimpleLevelBattleWin(2, 5); TalkingDataFunc.SimpleLevelBattleFail(2, 5, 9);
        TalkingDataFunc.LimitDupBattleWin(1, 2); TalkingDataFunc.LimitDupBattleFail(1, 2, 9);
        TalkingDataFunc.PataBattleBegin(3); TalkingDataFunc.PataBattleWin(3, 9); TalkingDataFunc.PataBattleFail(3, 9);
        TalkingDataFunc.ExperienceBattleBegin(6); TalkingDataFunc.ExperienceBattleWin(6); TalkingDataFunc.ExperienceBattleFail(6);
        TalkingDataFunc.ArenaBattleBegin(); TalkingDataFunc.ArenaBattleWin(20); TalkingDataFunc.ArenaBattleFail(5);
    }
}

/// <summary>Hears the named notifications, as the screens' mediators do.</summary>
public sealed class Heard : Mediator
{
    /// <summary>
    /// names is the interest list given to the facade. Names collects what arrived, in order of
    /// arrival.
    /// </summary>
    private readonly string[] names;
    public readonly List<string> Names = new List<string>();

    /// <summary>
    /// Every instance is registered under the same mediator name, "Heard".
    /// </summary>
    private Heard(string[] names) : base("Heard") { this.names = names; }

    public static Heard Register(params string[] names)
    {
        var heard = new Heard(names);
        Facade.Instance.RegisterMediator(heard);
        return heard;
    }

    public override IList<string> ListNotificationInterests() => names;

    /// <summary>
    /// A notification with a body is recorded as name(body), using the body's string form. Without
    /// a body, only the name is recorded.
    /// </summary>
    public override void HandleNotification(INotification notification) =>
        Names.Add(notification.Name + (notification.Body == null ? "" : "(" + notification.Body + ")"));
}
