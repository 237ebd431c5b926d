/*
 * End-to-end tests of the activity panel's tabs, the level milestone panel and the chat; each
 * [Fact] hands the name of a private static body to Isolated.Run. A body starts the game through
 * GameRun, mostly with EnterMain, which some bodies give a callback that sets role fields first.
 * It then clicks UI objects by their hierarchy path through EngineHost, steps frames with RunUntil
 * until a label, a shown object or loaded data appears, and asserts on the role read from
 * UIDataManager, on label texts and on sprite alpha. The helpers build on each other: OpenTab
 * calls OpenPanel, and Claim waits for the floating message that a claim ends with.
 */
using GameServer;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

/// <summary>The activity panel, the level milestone rewards and the chat.</summary>
public class ActivityTests
{
    /// <summary>
    /// Hierarchy paths of the main screen's right-hand buttons, the activity panel and the floating
    /// message label; the helpers and bodies append child names to them.
    /// </summary>
    private const string Main = "UIRoot/Center/MainUI/Btns_Right/UIgridOne/";
    private const string Panel = "UIRoot/Center/NewActivity/";
    private const string FloatMsg = "UIRoot/Top/FloatMsg";

    /// <summary>
    /// The body is named with nameof, so renaming a body method also updates the [Fact] that runs
    /// it.
    /// </summary>
    private static void Run(string body) => Isolated.Run(typeof(ActivityTests), body);

    /// <summary>
    /// Info is read again on every use, so a RoleInfo object replaced by the game is seen at once;
    /// StaminaWindowBody counts such replacements by comparing references.
    /// </summary>
    private static RoleInfo Info => UIDataManager.Instance.role.RoleInfo;

    /// <summary>
    /// In these tests, alpha 1 marks a sprite as lit or shown and alpha 0 marks it as dimmed.
    /// </summary>
    private static float Alpha(string path) => EngineHost.Find(path).GetComponent<UISprite>().alpha;

    /// <summary>Clicks a claim button and waits for the message it ends with.</summary>
    private static void Claim(GameRun game, string button, string message)
    {
        EngineHost.Click(button);
        // RunUntil returns as soon as the label holds exactly this message, so a claim the game
        // turns down is told apart from one it grants by the message alone, for example "未到领取时间"
        // against "奖励领取成功".
        game.RunUntil(() => GameRun.Text(FloatMsg) == message);
        game.Run(2.5f);
    }

    /// <summary>Opens the panel from the main screen's first top-up button, on the first top-up tab.</summary>
    private static void OpenPanel(GameRun game)
    {
        // The first top-up button is shown only after the main screen is up, so clicking it any
        // earlier would find nothing to click.
        game.RunUntil(() => GameRun.Shown(Main + "FirstRecharge"));
        EngineHost.Click(Main + "FirstRecharge");
        // The panel counts as ready once the first top-up tab's first reward count reads "x100".
        game.RunUntil(() => GameRun.Text(Panel + "firstPunch/Rewards/Item1/Count") == "x100");
    }

    /// <summary>Opens the panel and shows a tab once its rows are in.</summary>
    private static void OpenTab(GameRun game, string tab, string shown)
    {
        OpenPanel(game);
        // The tab button's path is built from the tab name; for example, "level" gives
        // UIRoot/Center/NewActivity/Panel/item_level/Btn_level.
        EngineHost.Click(Panel + "Panel/item_" + tab + "/Btn_" + tab);
        game.RunUntil(() => GameRun.Shown(shown));
    }

    /// <summary>VipMediator as registered, noting what reaches it.</summary>
    private sealed class HeardVip : VipMediator
    {
        /// <summary>
        /// HandleNotification is overridden to record names only, so the notifications VipMediator
        /// listens for are captured instead of handled.
        /// </summary>
        public readonly List<string> Names = new List<string>();
        public override void HandleNotification(INotification notification) => Names.Add(notification.Name);
    }

    [Fact]
    public void FirstPurchaseTabOpensTheVipScreenBeforeAnyCharge() => Run(nameof(FirstPurchaseVipBody));

    private static void FirstPurchaseVipBody()
    {
        using var game = GameRun.EnterMain();
        var vip = new HeardVip();
        // View.RegisterMediator returns without registering when the name is already taken, so the
        // registered VipMediator is removed before the recording one is added.
        Facade.Instance.RemoveMediator(VipMediator.MEDIATOR_NAME);
        Facade.Instance.RegisterMediator(vip);
        OpenPanel(game);
        Assert.Equal(1, Alpha(Panel + "firstPunch/Button_firstPunch/Sprite"));
        EngineHost.Click(Panel + "firstPunch/Button_firstPunch");
        // Before any charge, the lit first-purchase button only asks for the VIP screen, and the
        // starting 300 diamonds stay untouched.
        Assert.Equal(new[] { PureMVCConst.OPEN_VIP_VIEW }, vip.Names);
        Assert.Equal(300, Info.Diamond);
    }

    [Fact]
    public void AfterAChargeTheFirstPurchaseGiftIsClaimedOnce() => Run(nameof(FirstPurchaseClaimBody));

    private static void FirstPurchaseClaimBody()
    {
        // The role is marked as paid before entering, so the first-purchase button starts dimmed
        // (alpha 0) and its gift can be claimed: 300 starting diamonds plus 60 plus 100 gives 460.
        using var game = GameRun.EnterMain(r => ServerHost.MarkPaid(r._id, "1"));
        OpenTab(game, "firstPunch", Panel + "firstPunch/Rewards/Item1");
        Assert.Equal(0, Alpha(Panel + "firstPunch/Button_firstPunch/Sprite"));
        Claim(game, Panel + "firstPunch/Button_firstPunch", "首充礼包领取成功");
        Assert.Equal(300 + 60 + 100, Info.Diamond);
        // Once the gift is claimed, both the claim button and the main screen's first top-up
        // button are hidden.
        Assert.False(GameRun.Shown(Panel + "firstPunch/Button_firstPunch"));
        Assert.False(GameRun.Shown(Main + "FirstRecharge"));
    }

    [Fact]
    public void LevelPacksAreClaimedFromTheirLevel() => Run(nameof(LevelPackBody));

    private static void LevelPackBody()
    {
        const string rows = Panel + "levelbg/ClipView/";
        // With the role at level 10, the level 5 pack is claimed in the level milestone panel
        // first; Level is a class constant declared further down.
        using var game = GameRun.EnterMain(r => r.RoleInfo.Level = 10);
        // The level 5 pack taken in the level panel is not offered again here.
        EngineHost.Click(Main + "Level");
        game.RunUntil(() => UIDataManager.Instance.activtyConfigList != null && GameRun.Shown(Level + "textureSprite6"));
        Claim(game, Level + "textureSprite1", "奖励领取成功");
        EngineHost.Click("UIRoot/Center/LevelActivity/Btn_Close");
        OpenTab(game, "level", rows + "Item5");
        // Rows 0 to 2 are the level 5, 10 and 20 packs; row 0 has no button because its pack was
        // already taken.
        Assert.Equal(new[] { "等级5", "等级10", "等级20" }, new[] { 0, 1, 2 }.Select(i => GameRun.Text(rows + "Item" + i + "/Label")));
        Assert.False(GameRun.Shown(rows + "Item0/Button"));
        Claim(game, rows + "Item1/Button", "奖励领取成功");
        // Coins: 20000 to start, plus 5000 from the level 5 pack, plus 10000 from the level 10
        // row, gives 35000; the refused level 20 row leaves that total unchanged.
        Assert.Equal(20000 + 5000 + 10000, Info.Coin);
        Assert.False(GameRun.Shown(rows + "Item1/Button"));
        Assert.Equal(1, Alpha(rows + "Item1/Sprite_yijing"));
        Claim(game, rows + "Item2/Button", "等级不够");
        Assert.Equal(20000 + 5000 + 10000, Info.Coin);
    }

    [Fact]
    public void SevenDayTasksAreClaimedOnTheirOwnDayOnly() => Run(nameof(SevenDayBody));

    private static void SevenDayBody()
    {
        const string qiri = Panel + "qiri/";
        // A role created one day before the game clock's now is on its second day, so the day 1
        // row shows as expired and has no button.
        using var game = GameRun.EnterMain(r => r.CreateDate = GameState.Now.AddDays(-1).Ticks);
        game.RunUntil(() => GameRun.Shown(Main + "FirstRecharge"));
        EngineHost.Click(Main + "Qiri");
        game.RunUntil(() => GameRun.Text(qiri + "ClipView/Item0/Label") == "第1天登录");
        Assert.EndsWith("(该活动已过期)[-]", GameRun.Text(qiri + "Detail/Label_time"));
        Assert.False(GameRun.Shown(qiri + "ClipView/Item0/Button"));
        EngineHost.Click(qiri + "Sprite/SpriteBtn2");
        Assert.Equal("第2天登录", GameRun.Text(qiri + "ClipView/Item0/Label"));
        Claim(game, qiri + "ClipView/Item0/Button", "奖励领取成功");
        // The day 2 claim adds 20 to the starting 300 diamonds; the purse reads coins/diamonds,
        // here "20000/320".
        Assert.Equal(320, Info.Diamond);
        Assert.Equal("20000/320", GameRun.Purse());
        EngineHost.Click(qiri + "Sprite/SpriteBtn3");
        // Day 3 is refused as not yet due, and the coins stay at 20000.
        Claim(game, qiri + "ClipView/Item0/Button", "未到领取时间");
        Assert.Equal(20000, Info.Coin);
    }

    /// <summary>Today at this hour and minute of the server's (China) time, in UTC.</summary>
    private static DateTime ServerTimeToday(int hour, int minute) => DateTime.UtcNow.AddHours(8).Date.AddHours(hour - 8).AddMinutes(minute);

    private const string Stamina = Panel + "tili/Sprite/Sprite/SpriteBg/";

    [Fact]
    public void StaminaIsClaimedOnceInItsWindow() => Run(nameof(StaminaWindowBody));

    private static void StaminaWindowBody()
    {
        // The server clock is set before entering the game, so the role is first loaded at 11:00
        // server time, at the start of the 11:00-13:00 window.
        ServerHost.SetClock(ServerTimeToday(11, 0));
        using var game = GameRun.EnterMain(r => r.RoleInfo.Fatigue = 10);
        OpenTab(game, "tili", Stamina + "Buttonbg");
        game.RunUntil(() => GameRun.Text(Stamina + "Label_time") == "11:00-13:00");
        // In the window's first minute the role is asked for once more, not again and again.
        RoleInfo seen = Info;
        int asked = 0;
        // The Stopwatch measures two seconds of wall-clock time, not game time, while frames run;
        // asked counts each new RoleInfo object seen in that span.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        game.RunUntil(() =>
        {
            if (Info != seen) { asked++; seen = Info; }
            return clock.Elapsed.TotalSeconds > 2;
        });
        Assert.True(asked <= 1, asked + " answers");
        Claim(game, Stamina + "Buttonbg", "体力领取成功");
        // The claim raises fatigue from 10 to 60, then hides the button and lights the claimed
        // mark.
        Assert.Equal(60, Info.Fatigue);
        Assert.False(GameRun.Shown(Stamina + "Buttonbg"));
        Assert.Equal(1, Alpha(Stamina + "Sprite_Linqu"));
    }

    [Fact]
    public void StaminaOutsideTheWindowsIsNotYetDue() => Run(nameof(StaminaOutsideBody));

    private static void StaminaOutsideBody()
    {
        // At 15:30 no window is open, so the label names the next window, 17:00-19:00, and a claim
        // is refused with fatigue left at 10.
        ServerHost.SetClock(ServerTimeToday(15, 30));
        using var game = GameRun.EnterMain(r => r.RoleInfo.Fatigue = 10);
        OpenTab(game, "tili", Stamina + "Buttonbg");
        game.RunUntil(() => GameRun.Text(Stamina + "Label_time") == "17:00-19:00");
        Claim(game, Stamina + "Buttonbg", "未到领取时间");
        Assert.Equal(10, Info.Fatigue);
    }

    [Fact]
    public void TopUpRowsCountTheTotalInTenthsAndTheLargestSingleTopUp() => Run(nameof(TopUpBody));

    private static void TopUpBody()
    {
        // With a total charge of 999 and a largest single top-up of 30, the first cumulative row
        // is refused, while the first single top-up row grants 30 diamonds (300 to 330).
        using var game = GameRun.EnterMain(r => { r.RoleInfo.TotalCharge = 999; r.RoleInfo.SingleRechargeMoney = 30; });
        OpenTab(game, "leiji", Panel + "leiji/ClipView/Item0/Button");
        Claim(game, Panel + "leiji/ClipView/Item0/Button", "未达到要求");
        EngineHost.Click(Panel + "Panel/item_single/Btn_single");
        Claim(game, Panel + "single/ClipView/Item0/Button", "奖励领取成功");
        Assert.Equal(330, Info.Diamond);
        Assert.False(GameRun.Shown(Panel + "single/ClipView/Item0/Button"));
        Assert.Equal(1, Alpha(Panel + "single/ClipView/Item0/Sprite_yijing"));
    }

    [Fact]
    public void WishTreeGivesItsStagesInTurn() => Run(nameof(WishTreeBody));

    private static void WishTreeBody()
    {
        const string tree = Panel + "wishTree/Sprite/Sprite/SpriteBg/";
        using var game = GameRun.EnterMain();
        OpenTab(game, "wishTree", tree + "Rewards/Item1");
        game.RunUntil(() => GameRun.Text(tree + "Rewards/Item1/Count") == "x10000");
        // Stage markers start dimmed; after the first stage the coins go from 20000 to 30000, the
        // named fragment count becomes 10, Point0 lights, Point1 stays dim and the second stage's
        // rewards appear.
        Assert.Equal(0, Alpha(tree + "Points/Point0"));
        // the Vietnamese backgrounds stay hidden in other languages
        Assert.False(GameRun.Shown(tree + "Buttonbg/BackgroundV") || GameRun.Shown(Panel + "Panel/item_wishTree/Btn_wishTree/BackgroundV"));
        Claim(game, tree + "Buttonbg", "领取成功");
        Assert.Equal(30000, Info.Coin);
        Assert.Equal(10, UIDataManager.Instance.role.Fragments.Single(f => f.Name == "刘备").Count); // 刘备碎片,10
        game.RunUntil(() => Alpha(tree + "Points/Point0") == 1);
        Assert.Equal(0, Alpha(tree + "Points/Point1"));
        Assert.True(GameRun.Shown(tree + "Rewards/Item2"));
    }

    // The level milestone panel.

    private const string Level = "UIRoot/Center/LevelActivity/SpriteCon/";

    [Fact]
    public void LevelMilestoneSlotsAreClaimedByRoleLevel() => Run(nameof(LevelMilestoneBody));

    private static void LevelMilestoneBody()
    {
        // The server lists the level 60 reward first: each slot still asks its own reward's level.
        using var game = new GameRun(editServerData: folder =>
        {
            // The single line containing "H007" is removed and put back just before the line
            // containing "H002"; Single throws unless exactly one line matches, and the index is
            // looked up after the removal.
            var rows = File.ReadAllLines(Path.Combine(folder, "Res/Server/Server.json")).ToList();
            string last = rows.Single(l => l.Contains("\"H007\""));
            rows.Remove(last);
            rows.Insert(rows.FindIndex(l => l.Contains("\"H002\"")), last);
            File.WriteAllLines(Path.Combine(folder, "Res/Server/Server.json"), rows);
        });
        // A custom GameRun is used here instead of EnterMain, so this body logs in by hand: it
        // waits for the server label, activates and edits the role, clicks enter, and waits until
        // the main UI is up and the progress bar is gone.
        game.RunUntil(() => GameRun.Text(GameRun.Login + "LoginStart/Btn/Server/Label") == "一区");
        ServerHost.Activate("player1");
        ServerHost.EditRole("player1", r => { r.Nick = "小明"; r.RoleInfo.TutorialStep = 20; r.RoleInfo.Level = 10; });
        EngineHost.Click(GameRun.Login + "LoginStart/Btn/GameEnter");
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/MainUI") && !GameRun.Shown("UIRoot/Top/ProgressBar"));
        EngineHost.Click(Main + "Level");
        game.RunUntil(() => UIDataManager.Instance.activtyConfigList != null && GameRun.Shown(Level + "textureSprite6"));
        Assert.Equal(0, Alpha(Level + "Sprite2"));
        // Opening the panel leaves Panel_bg hidden; claims are made through the slot buttons
        // themselves.
        Assert.False(GameRun.Shown("UIRoot/Center/LevelActivity/Panel_bg")); // opens on its button
        Claim(game, Level + "textureSprite2", "奖励领取成功");
        Assert.Equal(1, Alpha(Level + "Sprite2"));
        // Slot 2 adds 50 to the starting 300 diamonds; the purse shows 30000 coins in this run, so
        // it reads "30000/350".
        Assert.Equal(300 + 50, Info.Diamond);
        Assert.Equal("30000/350", GameRun.Purse());
        // Slot 3's level is above the role's level 10, so it is refused, its sprite stays dimmed
        // and the diamonds stay at 350.
        Claim(game, Level + "textureSprite3", "达到指定的等级后可领取");
        Assert.Equal(0, Alpha(Level + "Sprite3"));
        Assert.Equal(300 + 50, Info.Diamond);
    }

    // The chat, opened by the main menu's chat button.

    private const string Chat = "UIRoot/Center/ChatView/Sprite_Bg/";

    private static GameRun OpenChat()
    {
        // The GameRun is returned still open, and the caller's using statement disposes of it.
        var game = GameRun.EnterMain();
        EngineHost.Click("UIRoot/Center/MainMenu/TweenPos/Btn_Chat");
        // The cast throws if the registered mediator is not a ChatMediator; if none is registered,
        // the wait below fails on the null.
        var chat = (ChatMediator)Facade.Instance.RetrieveMediator(ChatMediator.MEDIATOR_NAME);
        // Messages are sent only once the chat connection reports GetMessage, so sending any
        // earlier could be lost.
        game.RunUntil(() => chat.view.chatServer.GetMessage);
        return game;
    }

    private static void Say(GameRun game, string text)
    {
        EngineHost.Type(Chat + "Input", text);
        EngineHost.Click(Chat + "Btn_Send");
        game.Run(1f);
    }

    /// <summary>Sends a text and shows the other channel before it comes back; the shown rows stay where they are.</summary>
    private static void SayAndLeave(GameRun game, string text, string tab)
    {
        EngineHost.Type(Chat + "Input", text);
        EngineHost.Click(Chat + "Btn_Send");
        // The other channel's tab is clicked right after sending, before the sent line can come
        // back, and the list position recorded then must survive the reply.
        EngineHost.Click(Chat + tab);
        Vector3 shown = EngineHost.Find(Chat + "Panel").transform.localPosition;
        game.Run(1f);
        Assert.Equal(shown, EngineHost.Find(Chat + "Panel").transform.localPosition);
    }

    /// <summary>Where the newest shown row stands in the chat's window: its place in the list plus the list's scroll.</summary>
    private static float Newest() => EngineHost.Find(Chat + "Panel").transform.localPosition.y
        + EngineHost.Find(Chat + "Panel/ItemRoot").transform.Cast<Transform>().Last(t => t.gameObject.activeSelf).localPosition.y;

    /// <summary>The texts of the shown message rows, top to bottom.</summary>
    private static List<string> Rows() => EngineHost.Find(Chat + "Panel/ItemRoot").transform.Cast<Transform>()
        .Where(t => t.gameObject.activeSelf).Select(t => t.Find("ContentLab").GetComponent<UILabel>().text).ToList();

    [Fact]
    public void ASentTextAppearsOnceInTheWorldChannelWithBannedWordsMasked() => Run(nameof(WorldChatBody));

    private static void WorldChatBody()
    {
        using var game = OpenChat();
        Say(game, "大家好");
        // A row reads as nickname, colon, text.
        Assert.Equal(new[] { "小明:大家好" }, Rows());
        // The input field is emptied once the text is sent.
        Assert.Equal("", EngineHost.Find(Chat + "Input").GetComponent<UIInput>().value);
        // the word filter masks banned words before the line goes out
        Say(game, "找GM和客服");
        Assert.Equal(new[] { "小明:大家好", "小明:找**和**" }, Rows());
        // past six rows the list scrolls by a row for each new one: the newest stays in place
        for (int i = 3; i <= 7; i++) Say(game, "第" + i);
        float newest = Newest();
        for (int i = 8; i <= 10; i++) Say(game, "第" + i);
        Assert.Equal(newest, Newest(), 3);
    }

    [Fact]
    public void EachChannelShowsItsOwnMessages() => Run(nameof(ChannelsBody));

    private static void ChannelsBody()
    {
        using var game = OpenChat();
        // The world line goes out while the guild channel is shown, so the guild channel stays
        // empty and the line appears only after switching back to world.
        SayAndLeave(game, "世界", "Btn_Guild"); // the first row of the channel left
        Assert.Empty(Rows());
        Say(game, "公会");
        Assert.Equal(new[] { "小明:公会" }, Rows());
        EngineHost.Click(Chat + "Btn_World");
        Assert.Equal(new[] { "小明:世界" }, Rows());
        for (int i = 2; i <= 7; i++) // the seventh passes the six rows that fit
        {
            EngineHost.Click(Chat + "Btn_Guild");
            SayAndLeave(game, "公会" + i, "Btn_World");
        }
        // Six more guild lines, each sent while leaving for the world channel, add nothing to the
        // world rows.
        Assert.Equal(new[] { "小明:世界" }, Rows());
    }
}
