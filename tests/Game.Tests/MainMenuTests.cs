/*
 * Checks the main screen after entry: the menu bar's buttons and folding, the invasion event's
 * tokens, foe reveal and token purchase, and the shop's goods, purchases, restock hours and
 * tooltip. Every fact runs its body through Run, so each body starts the program afresh via
 * Isolated.Run. A body enters the main scene through GameRun.EnterMain, shaping the role through a
 * callback or setting the server's clock first where it needs to. Notifications are caught with
 * Heard. Money is read both from RoleInfo and from the on-screen purse, shown as coins/diamonds.
 */
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;
using Notice = Sollavio.Util.NoticeTypeEnum;

/// <summary>The main menu, the invasion event and the shop.</summary>
public class MainMenuTests
{
    private const string Bar = "UIRoot/Center/MainMenu/TweenPos";
    private const string Menu = Bar + "/";
    private const string Intrusion = "UIRoot/Center/Intrusion/";
    private const string Tokens = Intrusion + "Content/Xingjunling/";
    private const string Foe = Intrusion + "AgainstRole/";
    private const string Shop = "UIRoot/Center/Shop/";
    private const string MsgBox = "UIRoot/Top/MsgBox/";
    private const string FloatMsg = "UIRoot/Top/FloatMsg";

    /// <summary>
    /// Every fact in this class goes through here, so each body gets fresh static state.
    /// </summary>
    private static void Run(string body) => Isolated.Run(typeof(MainMenuTests), body);

    /// <summary>
    /// Valid only once a role has been loaded.
    /// </summary>
    private static RoleInfo Info => UIDataManager.Instance.role.RoleInfo;

    private static int Width(string path) => EngineHost.Find(path).GetComponent<UISprite>().width;

    // The main menu

    [Fact]
    public void EachMenuButtonAsksForTheScreenNoOtherButtonReaches() => Run(nameof(MenuBody));

    private static void MenuBody()
    {
        using var game = GameRun.EnterMain();
        string[] screens = { "OPEN_BATTLE", "OPEN_CHALLENGE", "OPEN_CHARACTAR", "OPEN_EquipBag", "OPEN_EquipRefine", "OPEN_EquipRefineMain", "OPEN_NEWSHOP", "OPEN_STORE", "OPEN_CHAT" };
        // Registered before any click, so every screen notification is caught.
        var heard = Heard.Register(screens);
        // ScreenButtons is clicked in its own order, and Assert.Equal compares sequences, so each
        // button must raise exactly one of these notifications, in the order listed.
        foreach (string button in MainMenuView.ScreenButtons) EngineHost.Click(Menu + button);
        // The character button's notification is expected with "(Bag)" added to its name.
        Assert.Equal(screens.Select(s => s == "OPEN_CHARACTAR" ? s + "(Bag)" : s), heard.Names);
    }

    /// <summary>The bar's place, its layer and its storage button: "-" 31x11 while out, "+" 37x37 while pushed aside.</summary>
    private static void AssertBar(bool shown)
    {
        // showStorage, the view's own flag, must agree with the bar's position, its panel depth
        // and the storage sprite.
        MainMenuView view = MainMenuMediator.Instance.view;
        Assert.Equal(shown, view.showStorage);
        Assert.Equal(shown ? -160f : 900f, EngineHost.Find(Bar).transform.localPosition.x);
        Assert.Equal(shown ? 1 : 12, view.cachedGO.GetComponent<UIPanel>().depth);
        Assert.Equal(shown ? ("-", 31, 11) : ("+", 37, 37), (view.btnStorageSprite.spriteName, view.btnStorageSprite.width, view.btnStorageSprite.height));
    }

    [Fact]
    public void TheStorageButtonFoldsAndUnfoldsTheBarAsTheChapterSelectDoes() => Run(nameof(FoldBody));

    private static void FoldBody()
    {
        using var game = GameRun.EnterMain();
        EngineHost.Click(Menu + "Btn_Storage");
        // The 0.6 s wait lets the bar's move finish before its position is read.
        game.Run(0.6f);
        AssertBar(false);
        EngineHost.Click(Menu + "Btn_Storage");
        game.Run(0.6f);
        AssertBar(true);

        // Opening the chapter select folds the bar without the storage button, and closing it
        // unfolds the bar again.
        EngineHost.Click(Menu + "Btn_Battle");
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/Battle/Btn_Close"));
        game.Run(0.6f);
        AssertBar(false);
        EngineHost.Click("UIRoot/Center/Battle/Btn_Close");
        game.Run(0.6f);
        AssertBar(true);
    }

    // The invasion

    /// <summary>Enters with the invasion open to the role (level 25) and 关羽 in the team, and opens it
    /// from the main screen's button while the server's clock stands at 21:00 of a Tuesday, China time.</summary>
    private static GameRun OpenIntrusion(Action<Role> role = null)
    {
        // The clock is set before the program starts.
        GameRun.ChinaClock(DayOfWeek.Tuesday, 21);
        var game = GameRun.EnterMain(r =>
        {
            r.RoleInfo.Level = 25;
            r.Bag.Add(new HeroSimpleConfig { _id = "h1", Name = "关羽", Level = 10, Quality = 3 });
            r.DefaultZhen.Heros[1] = "h1";
            // The caller's changes run last, so they can override these.
            role?.Invoke(r);
        });
        EngineHost.Click("UIRoot/Center/MainUI/Btns_Right/UIgridTwo/Intrusion");
        // Also waits for the loading cover to close before anything is read.
        game.RunUntil(() => GameRun.Shown(Intrusion + "Content") && !GameRun.Shown("UIRoot/Top/Loading"));
        return game;
    }

    [Fact]
    public void TheInvasionCountsDownAndAnAttackSpendsATokenRevealsTheFoeAndOpensTheLineUp() => Run(nameof(InvasionBody));

    private static void InvasionBody()
    {
        using var game = OpenIntrusion();
        // At 21:00 the countdown reads 00:59 and 40 to 59 seconds, so the event ends about an hour
        // after this clock; the colour tags are part of the label.
        Assert.Matches(@"^活动倒计时: \[32CD32\]00:59:[45]\d\[-\]$", GameRun.Text(Intrusion + "Content/Time/Value"));
        Assert.Equal("行军令: [32CD32]10/10[-]", GameRun.Text(Tokens + "Value"));
        // The slider width follows the tokens left: 320 at 10 of 10, and 320 × 9 / 10 = 288 after
        // one attack.
        Assert.Equal(320, Width(Tokens + "Spritesliderx/slider"));
        Assert.Equal("总战斗力: [32CD32]495[-]", GameRun.Text(Intrusion + "Content/Fight/Value"));
        Assert.False(GameRun.Shown(Foe));

        // Registered before the attack, so the line-up request that follows the reveal is caught.
        var heard = Heard.Register("OPEN_EMBATTLE");
        EngineHost.Click(Intrusion + "Content/Sections/item2");
        game.RunUntil(() => GameRun.Shown(Foe));
        Assert.Equal("行军令: [32CD32]9/10[-]", GameRun.Text(Tokens + "Value"));
        Assert.Equal(288, Width(Tokens + "Spritesliderx/slider"));
        Assert.Equal("", GameRun.Text(Foe + "Namelab")); // the portraits shuffle first
        game.RunUntil(() => GameRun.Text(Foe + "Namelab") != "");
        Assert.Equal("遭遇[32CD32] 南蛮主力[-]", GameRun.Text(Foe + "Namelab"));
        Assert.Equal("敌方战斗力: 1130", GameRun.Text(Foe + "Fightlab"));
        // The line-up is not asked for as soon as the foe shows, only some time later.
        Assert.Empty(heard.Names);
        game.RunUntil(() => heard.Names.Count > 0);
        // Section item2 sets the enemy formation nanman2 and puts both the game and the scene in
        // INTRUSION mode.
        Assert.Equal("nanman2", DataSource.CurrentEnemyZhen._id);
        Assert.Equal(GameManager.GameMODE.INTRUSION, GameManager.GAMEMODE);
        Assert.Equal(SceneControl.BattleType.INTRUSION, SceneControl.Instance.battleType);
    }

    [Fact]
    public void WithoutTokensNoAttackGoesOutAndBoughtTokensLetItGo() => Run(nameof(NoTokensBody));

    private static void NoTokensBody()
    {
        // A record of 10 leaves 0 of the 10 tokens.
        using var game = OpenIntrusion(r => r.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.XingJunLing].CurrentTime = 10);
        Assert.Equal("行军令: [32CD32]0/10[-]", GameRun.Text(Tokens + "Value"));
        EngineHost.Click(Intrusion + "Content/Sections/item1");
        // Refused at once; half a second later the foe panel is still hidden.
        Assert.Equal("行军令不足", GameRun.Text(FloatMsg));
        game.Run(0.5f);
        Assert.False(GameRun.Shown(Foe));

        EngineHost.Click(Tokens + "Btn_Add");
        // The price is 20 diamonds for 5 tokens.
        Assert.Equal("确定花费 [ff0000]20 [-]元宝购买 [00ff00]5[-]个 行军令?", GameRun.Text(MsgBox + "Content"));
        EngineHost.Click(MsgBox + "Btn_Ok");
        // Bought tokens raise both the count and the ceiling: 0/10 becomes 5/15.
        game.RunUntil(() => GameRun.Text(Tokens + "Value") == "行军令: [32CD32]5/15[-]");
        // 20 diamonds spent leave 280; the purse shows coins first, then diamonds.
        Assert.Equal(280, Info.Diamond);
        Assert.Equal("20000/280", GameRun.Purse());
        EngineHost.Click(Intrusion + "Content/Sections/item1");
        game.RunUntil(() => GameRun.Shown(Foe));
        Assert.Equal("行军令: [32CD32]4/15[-]", GameRun.Text(Tokens + "Value"));
    }

    // The shop

    private static GameRun OpenShop(Action<Role> role = null)
    {
        var game = GameRun.EnterMain(role);
        EngineHost.Click(Menu + "Btn_Shop");
        // Item1's price of 200 showing means the goods have arrived.
        game.RunUntil(() => GameRun.Text(Shop + "Grid/Item1/Cost_num") == "200");
        return game;
    }

    /// <summary>
    /// Turns the label's hours : minutes : seconds into seconds. For example, 1 : 02 : 03 gives
    /// 3600 + 120 + 3 = 3723. A label in any other form fails the test.
    /// </summary>
    private static int Countdown()
    {
        Match m = Regex.Match(GameRun.Text(Shop + "Lefttime"), @"^距离自动刷新还有:(\d+) : (\d+) : (\d+)$");
        Assert.True(m.Success);
        return int.Parse(m.Groups[1].Value) * 3600 + int.Parse(m.Groups[2].Value) * 60 + int.Parse(m.Groups[3].Value);
    }

    [Fact]
    public void TheShopListsItsGoodsAtTheirPricesCountsDownAndABoughtGoodShowsSold() => Run(nameof(ShopBody));

    private static void ShopBody()
    {
        // 240 diamonds cover Item1 at 200 and leave 40, less than Item0's 50.
        using var game = OpenShop(r => GameState.Diamond(r.RoleInfo) = 240);
        Assert.Equal("50", GameRun.Text(Shop + "Grid/Item0/Cost_num"));
        Assert.Equal("gold", EngineHost.Find(Shop + "Grid/Item1/Cost").GetComponent<UISprite>().spriteName);
        Assert.False(GameRun.Shown(Shop + "Grid/Item1/Item_selloff_btn"));
        // Just over a second apart, the countdown must drop by exactly one.
        game.Run(1.05f);
        int left = Countdown();
        game.Run(1.05f);
        Assert.Equal(left - 1, Countdown());

        EngineHost.Click(Shop + "Grid/Item1/Item_buy_btn");
        Assert.Equal("确定花费 [ff0000]200 [-]元宝购买 [00ff00]1[-]个 关羽?", GameRun.Text(MsgBox + "Content"));
        EngineHost.Click(MsgBox + "Btn_Ok");
        game.RunUntil(() => GameRun.Shown(Shop + "Grid/Item1/Item_selloff_btn"));
        Assert.False(GameRun.Shown(Shop + "Grid/Item1/Item_buy_btn"));
        Assert.Equal("购买成功", GameRun.Text(FloatMsg));
        // 240 − 200 = 40 diamonds, shown the same in RoleInfo and in the purse.
        Assert.Equal(40, Info.Diamond);
        Assert.Equal("20000/40", GameRun.Purse());
        Assert.Equal("关羽", UIDataManager.Instance.role.Bag.Single().Name);

        game.Run(0.5f); // a button takes a second click only half a second after the first
        EngineHost.Click(Shop + "Grid/Item0/Item_buy_btn");
        EngineHost.Click(MsgBox + "Btn_Ok");
        // The shortfall is floated at once; coins stay at 20000 and Item0 stays for sale.
        Assert.Equal("元宝不足", GameRun.Text(FloatMsg));
        game.Run(1);
        Assert.Equal(20000, Info.Coin);
        Assert.True(GameRun.Shown(Shop + "Grid/Item0/Item_buy_btn"));
    }

    /// <summary>
    /// Distinct folds the four labels together, so a one-element result means all four agree.
    /// </summary>
    private static string[] RestockLabels() =>
        new[] { "Gold_ReflashLabel", "Lilian_ReflashLabel", "Win_ReflashLabel", "Friend_Label" }.Select(l => GameRun.Text(Shop + l)).Distinct().ToArray();

    [Fact]
    public void TheRestockLabelsTellTheNextRestockHourOfTheServersClock() => Run(nameof(RestockLabelsBody));

    private static void RestockLabelsBody()
    {
        // The server's clock at 10:30 of the device's day: the next restock is at 12.
        ServerHost.SetClock(DateTime.Today.AddHours(10.5).ToUniversalTime());
        using var game = OpenShop();
        Assert.Equal(new[] { "12点" }, RestockLabels());
        // A little over a second later the same labels read "12 pm" in English instead of "12点".
        Localization.language = "English";
        game.Run(1.05f);
        Assert.Equal(new[] { "12 pm" }, RestockLabels());

        // Past the last restock of the day (21) the next is tomorrow's 9; any answer carries the new clock.
        ServerHost.SetClock(DateTime.Today.AddHours(21.5).ToUniversalTime());
        // The purchase is made to get an answer from the server carrying the 21:30 clock.
        EngineHost.Click(Shop + "Grid/Item0/Item_buy_btn");
        EngineHost.Click(MsgBox + "Btn_Ok");
        game.RunUntil(() => GameRun.Shown(Shop + "Grid/Item0/Item_selloff_btn"));
        game.Run(1.05f);
        Assert.Equal(new[] { "9 am" }, RestockLabels());
    }

    [Fact]
    public void AtARestockTheOpenShopDrawsItsGoodsAnew() => Run(nameof(RestockBody));

    private static void RestockBody()
    {
        // UtcNow + 8 h gives the date at UTC+8; that date's midnight plus 4 h is 12:00 at UTC+8
        // written in UTC, less 10 s. For date D this sets D 03:59:50 UTC, which is 11:59:50 at
        // UTC+8, so a 12:00 restock falls ten seconds into the run.
        ServerHost.SetClock(DateTime.UtcNow.AddHours(8).Date.AddHours(12 - 8).AddSeconds(-10));
        using var game = OpenShop();
        // Item0 is bought first so the restock shows by turning it back from sold to for sale at
        // 50.
        EngineHost.Click(Shop + "Grid/Item0/Item_buy_btn");
        EngineHost.Click(MsgBox + "Btn_Ok");
        game.RunUntil(() => GameRun.Shown(Shop + "Grid/Item0/Item_selloff_btn"));
        game.RunUntil(() => GameRun.Shown(Shop + "Grid/Item0/Item_buy_btn") && GameRun.Text(Shop + "Grid/Item0/Cost_num") == "50");
    }

    /// <summary>
    /// Tells the tooltip's state: (1, 1, 0) while open, zero once shrunk.
    /// </summary>
    private static Vector3 TipScale => EngineHost.Find(Shop + "ShowtipsObj").transform.localScale;

    [Fact]
    public void TheTooltipTellsATappedGoodAndShrinksAfterFiveSecondsOrOnATapElsewhere() => Run(nameof(TooltipBody));

    private static void TooltipBody()
    {
        using var game = OpenShop();
        Assert.False(GameRun.Shown(Shop + "ShowtipsObj"));
        EngineHost.Click(Shop + "Grid/Item0");
        game.Run(0.2f);
        // Item0's tooltip gives its amount 30000, its name and its price 50.
        Assert.Equal(new[] { "30000", "金币", "50" }, new[] { "ImagenumLabel", "ImagenameLabel", "ImagecostLabel" }.Select(l => GameRun.Text(Shop + l)));
        Assert.Equal(new Vector3(1, 1, 0), TipScale);
        // 5.6 s covers the five seconds the tooltip stays open, plus the time to shrink.
        game.Run(5.6f);
        Assert.Equal(Vector3.zero, TipScale);

        EngineHost.Click(Shop + "Grid/Item1");
        game.Run(0.2f);
        Assert.Equal("关羽", GameRun.Text(Shop + "ImagenameLabel"));
        Assert.Equal(new Vector3(1, 1, 0), TipScale);
        // A tap on the countdown label, away from the goods, shrinks the tooltip early.
        EngineHost.Click(Shop + "Lefttime");
        game.Run(0.6f);
        Assert.Equal(Vector3.zero, TipScale);
    }
}
