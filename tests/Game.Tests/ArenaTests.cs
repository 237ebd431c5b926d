/*
 * Drives the arena screen end to end through the game client and ServerHost. Each fact runs a
 * private static body through Isolated.Run. OpenArena enters the main scene with the player at
 * rank 7 and six rivals, then opens the arena. Its two callbacks let a body change the role and
 * the player's arena state before the screen is opened. The bodies click UI paths and check
 * labels, client data and the replies that follow. They cover the main view and a challenge round
 * trip, refused challenges and bought attempts, the daily buy limit, and the fight records.
 */
using Data.Scripts.Net;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The arena (opened by its main menu button).</summary>
public class ArenaTests
{
    /// <summary>
    /// Paths of scene objects for GameRun.Shown, GameRun.Text and EngineHost.Click. The first four
    /// are built on Arena, so moving the arena's root only changes that one.
    /// </summary>
    private const string Arena = "UIRoot/Center/Challenge/";
    private const string Main = Arena + "Center/MainView/";
    private const string Info = Main + "MyRoleInfo/";
    private const string Records = Arena + "Center/Record/ClipView/";
    private const string FloatMsg = "UIRoot/Top/FloatMsg";
    private const string Box = "UIRoot/Top/MsgBox/";

    /// <summary>
    /// Read through the mediator's singleton on each use, so it follows the view the arena opened
    /// last.
    /// </summary>
    private static ChallengeView View => ChallengeMediator.Instance.view;

    private static Role Me => UIDataManager.Instance.role;

    /// <summary>
    /// A level 5, quality 3 card with the given id; the name has a default, so most callers pass
    /// only an id.
    /// </summary>
    private static HeroSimpleConfig Card(string id, string name = "关羽") => new HeroSimpleConfig { _id = id, Name = name, Level = 5, Quality = 3 };

    /// <summary>Another player's role in the server: named, at the rank, with a head card.</summary>
    private static void Rival(string name, int rank) => ServerHost.EditRole(name, r =>
    {
        r.Nick = name;
        r.jjcRank = rank;
        // The head card is put in the rival's bag as well as named in HeadCardId, so the id points
        // at a card the role owns.
        r.Bag.Add(Card(name + "-h"));
        r.RoleInfo.HeadCardId = name + "-h";
    });

    /// <summary>Enters at rank 7 with the role's edit and six rivals ranked 1 to 6, and opens the arena
    /// from the main menu once its opponents and cooldown are shown.</summary>
    private static GameRun OpenArena(Action<Role> role = null, Action<RoleState> arena = null)
    {
        // The rank is set before the caller's edit runs, so a body can still override it.
        var game = GameRun.EnterMain(r => { r.jjcRank = 7; role?.Invoke(r); });
        // Six rivals for five slots: from rank 7 the nearest are ranks 6 down to 2, which leaves
        // rank 1 out.
        for (int rank = 1; rank <= 6; rank++) Rival("rival" + rank, rank);
        // The arena state is edited only when a body passes a callback; RefusedBody and
        // RecordsBody both do.
        if (arena != null) ServerHost.EditArena("player1", arena);
        EngineHost.Click("UIRoot/Center/MainMenu/TweenPos/Btn_Arena");
        // Showing the screen is not enough, because the fifth slot and the cooldown configuration
        // fill in later and bodies read both.
        game.RunUntil(() => GameRun.Shown(Arena) && View.ChallengeRoles[4].role != null && View.pvpFightCDConfig != null);
        return game;
    }

    /// <summary>
    /// Label 0 of a slot holds the opponent's name and label 1 its rank text, for example "rival2"
    /// and "排名:2" in ArenaBody.
    /// </summary>
    private static string Slot(int i, int label) => View.ChallengeRoles[i].Labels[label].text;

    /// <summary>Challenges the first slot (the template the others are cloned from): the best-ranked opponent.</summary>
    private static void Challenge() => EngineHost.Click(Main + "Challenge/Role/Button_Challenge");

    /// <summary>
    /// Writes the used count of today's attempts, and the screen shows five minus it. So 2 gives
    /// the 3 / 5 ArenaBody checks, and 5 gives 0 / 5.
    /// </summary>
    private static void Attempts(Role r, int used) => r.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.JJCNum].CurrentTime = used;

    /// <summary>A cooldown begun this many minutes ago, in China time as the client counts it.</summary>
    private static long FoughtAgo(double minutes) => GameState.Now.AddHours(8).AddMinutes(-minutes).Ticks;

    /// <summary>
    /// Each fact only names its body; Isolated.Run calls the private static method of that name on
    /// this class.
    /// </summary>
    [Fact]
    public void TheArenaShowsRankAttemptsDefenceAndFiveOpponentsAndAChallengeFightsAndComesBack() => Isolated.Run(typeof(ArenaTests), nameof(ArenaBody));

    private static void ArenaBody()
    {
        using var game = OpenArena(r =>
        {
            Attempts(r, 2);
            r.Bag.AddRange(new[] { Card("a"), Card("b", "张飞"), Card("c", "刘备") });
            r.DefaultZhen.Heros[0] = "a";
            r.DefaultZhen.Heros[1] = "b";
        });
        Assert.False(GameRun.Shown(Arena + "Center/Rule") || GameRun.Shown(Arena + "Center/Record")); // each opens on its button
        Assert.Equal("7", GameRun.Text(Info + "Ranking/Label_Ranking"));
        // Green digits while attempts remain; RefusedBody sees the count in red at zero.
        Assert.Equal("[32CD32]3[-] / 5", GameRun.Text(Info + "Chance/Label_Time"));
        // No cooldown was set, so the countdown label stays empty.
        Assert.Equal("", GameRun.Text(Info + "Chance/Label_ChallengeTime"));
        // the defence row: the two cards of the line-up and their summed fight value
        double fight = UIDataManager.Instance.Bag.Where(h => h._id is "a" or "b").Sum(h => h.HeroFightNum());
        // The sum is taken from the client's own bag, and card c is owned but not in the line-up,
        // so it is left out.
        Assert.True(fight > 0);
        Assert.Equal(fight.ToString(), GameRun.Text(Info + "Fight/Label_Ranking"));
        Assert.Equal("战斗力:[aaff00]" + fight + "[-]", GameRun.Text(Main + "Defend/FightLabel"));
        // Only the icons of the two-card line-up show, so the third stays hidden.
        Assert.True(GameRun.Shown(Main + "Defend/Cards/Icon1") && !GameRun.Shown(Main + "Defend/Cards/Icon2"));
        // the five roles nearest rank 7, best first: rank 1 is the sixth nearest
        Assert.Equal(new[] { "rival2", "rival3", "rival4", "rival5", "rival6" }, Enumerable.Range(0, 5).Select(i => Slot(i, 0)));
        // Slot 0 is the one Challenge clicks, so rival2 is the opponent of the fight below.
        Assert.Equal("排名:2", Slot(0, 1));
        // the icon shows the opponent's details
        EngineHost.Click(Main + "Challenge/Role/Icon");
        Assert.Equal("rival2", GameRun.Text("UIRoot/Top/RoleDetailView/Label_Name"));
        // Clicking the detail view itself closes it before the next step.
        EngineHost.Click("UIRoot/Top/RoleDetailView");

        // setting the defence has no board of its own: it starts no fight
        EngineHost.Click(Main + "Defend/Button_SetCards");
        // A second of game time would be enough to start loading a fight; the scene is still the
        // main one, and the board is not in defence mode.
        game.Run(1);
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.False(UiEmbattle.IsDefence);

        Challenge();
        // The challenged role is recorded at the click, before the fight scene loads.
        Assert.Equal("rival2", Global.ChallengeRole.Nick);
        game.RunUntil(() => Application.loadedLevelName == "Fight");
        Assert.Equal(SceneControl.BattleType.Challenge, SceneControl.Instance.battleType);
        // The return counts only once the arena shows again in the main scene and the progress bar
        // is gone. The opponents then reload, so the test waits for the fifth slot again before
        // reading it.
        game.RunUntil(() => Application.loadedLevelName == "MainScene" && GameRun.Shown(Arena) && !GameRun.Shown("UIRoot/Top/ProgressBar"));
        game.RunUntil(() => View.ChallengeRoles[4].role != null);
        Assert.Equal("rival6", Slot(4, 0));

        // Closing hides the whole arena root.
        EngineHost.Click(Arena + "Btn_Close");
        Assert.False(GameRun.Shown(Arena));
    }

    [Fact]
    public void WithoutAttemptsOrDuringTheCooldownAChallengeIsRefusedAndBoughtAttemptsCount() => Isolated.Run(typeof(ArenaTests), nameof(RefusedBody));

    private static void RefusedBody()
    {
        // All five attempts are used and a fight ended one minute ago, giving the two reasons a
        // challenge is refused, checked one after the other.
        using var game = OpenArena(r => Attempts(r, 5), a => a.JjcFightTick = FoughtAgo(1));
        Assert.Equal("[ff0000]0[-] / 5", GameRun.Text(Info + "Chance/Label_Time"));
        Assert.Matches(@"^00:0[89]:\d\d$", GameRun.Text(Info + "Chance/Label_ChallengeTime"));
        Challenge();
        Assert.Equal("挑战次数不足", GameRun.Text(FloatMsg));
        // No challenge role was recorded, so no fight follows.
        Assert.Null(Global.ChallengeRole);

        EngineHost.Click(Info + "Btns/Button_buychance");
        // The box offers 5 attempts for 20 diamonds; the player starts with 300, so 280 remain
        // after buying.
        Assert.Equal("确定花费 [ff0000]20 [-]元宝购买 [00ff00]5[-]个 挑战次数?", GameRun.Text(Box + "Content"));
        EngineHost.Click(Box + "Btn_Ok");
        game.RunUntil(() => GameRun.Text(FloatMsg) == "购买成功");
        Assert.Equal(280, Me.RoleInfo.Diamond);
        // Purse reads coins/diamonds.
        Assert.Equal("20000/280", GameRun.Purse());
        Assert.Equal(5, Me.RoleInfo.LeftJJCNum);
        // The purchase counts in the separate BuyJJCNum record, which BuyLimitBody uses for the
        // day limit.
        Assert.Equal(1, Me.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.BuyJJCNum].CurrentTime);
        // the refresh button shows the attempts again with the opponents
        EngineHost.Click(Info + "Btns/Button_refresh");
        // The bought attempts show only once the refresh button reloads the screen.
        Assert.Equal("[32CD32]5[-] / 5", GameRun.Text(Info + "Chance/Label_Time"));

        Challenge();
        // With attempts back, the one-minute-old cooldown is now what refuses the challenge.
        Assert.Equal("挑战冷却中", GameRun.Text(FloatMsg));
        game.Run(1);
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.Null(Global.ChallengeRole);
    }

    /// <summary>
    /// Opens the purchase box and confirms it, then runs a second of game time, so the reply or
    /// refusal is in before the caller reads the message.
    /// </summary>
    private static void Buy(GameRun game)
    {
        EngineHost.Click(Info + "Btns/Button_buychance");
        EngineHost.Click(Box + "Btn_Ok");
        game.Run(1); // the box takes one click in half a second
    }

    [Fact]
    public void BuyingAttemptsStopsAtTheDayLimitBeforeLookingAtTheDiamonds() => Isolated.Run(typeof(ArenaTests), nameof(BuyLimitBody));

    private static void BuyLimitBody()
    {
        // 10 diamonds is less than the 20 a purchase costs, so either refusal can be reached and
        // only the buy record decides which one comes.
        using var game = OpenArena(r =>
        {
            GameState.Diamond(r.RoleInfo) = 10;
            r.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.BuyJJCNum].CurrentTime = 3;
        });
        Buy(game);
        // With the record at 3 the limit message comes, not the diamond one, so the limit is
        // checked first.
        Assert.Equal("亲，购买次数不足，提高VIP等级，可获得更多购买次数！", GameRun.Text(FloatMsg));
        // Below that limit the diamond check is reached and refuses.
        Me.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.BuyJJCNum].CurrentTime = 2;
        Buy(game);
        Assert.Equal("元宝不足来一发", GameRun.Text(FloatMsg));
        game.Run(1);
        // Neither refusal changed the attempts or the diamonds.
        Assert.Equal(5, Me.RoleInfo.LeftJJCNum);
        Assert.Equal(10, Me.RoleInfo.Diamond);
    }

    [Fact]
    public void TheRecordsTellWinsAndLossesFromThePlayersSideAndBringTheCurrentRank() => Isolated.Run(typeof(ArenaTests), nameof(RecordsBody));

    private static void RecordsBody()
    {
        // One fixed UTC instant for all four records; the expected text formats it in local time,
        // as the client does.
        DateTime when = new DateTime(2024, 3, 5, 6, 7, 8, DateTimeKind.Utc);
        using var game = OpenArena(arena: a =>
        {
            // Records whose FromPlayerId is the player's id are the player's own challenges; the
            // others are challenges against the player.
            string me = a.Role._id;
            JjcLogConfig Log(string from, string nick, string to, int win) => new JjcLogConfig
            {
                FromPlayerId = from, Nick = nick, HeadCard = Card("x"), ToNick = to, ToHeadCard = Card("y", "张飞"), winNum = win, InsertDate = when,
            };
            a.JjcLogs.Add(Log(me, "小明", "rival3", 1));
            a.JjcLogs.Add(Log(me, "小明", "rival2", 0));
            // winNum counts from the challenger's side. 1 on the player's own challenge is a win,
            // and 0 on a rival's challenge is also a win for the player.
            a.JjcLogs.Add(Log("other", "rival9", "小明", 0));
            a.JjcLogs.Add(Log("other", "rival8", "小明", 1));
            // The rank changes only on the server, from the 7 OpenArena set, so the 12 shown later
            // comes from the records reply.
            a.Role.jjcRank = 12;
        });
        EngineHost.Click(Info + "Btns/Button_Record");
        // The fourth record, Item3, is the last one to appear.
        game.RunUntil(() => GameRun.Shown(Records + "Item3"));
        string time = when.ToLocalTime().ToString("MM/dd HH:mm:ss");
        string Tip(int i) => GameRun.Text(Records + "Item" + i + "/Label_Tip0");
        string Icon(int i) => EngineHost.Find(Records + "Item" + i + "/WinIcon").GetComponent<UISprite>().spriteName;
        Assert.Equal($"你在 {time} 挑战了 rival3,你胜利了", Tip(0));
        Assert.Equal($"你在 {time} 挑战了 rival2,你失败了", Tip(1));
        Assert.Equal($"rival9 在 {time} 挑战你, 你胜利了", Tip(2));
        Assert.Equal($"rival8 在 {time} 挑战你, 你失败了", Tip(3));
        Assert.Equal(new[] { "win", "lose", "win", "lose" }, Enumerable.Range(0, 4).Select(Icon));
        // the reply's rank replaces the one shown, digit by digit
        Assert.Equal(12, Me.jjcRank);
        Assert.Equal("12", GameRun.Text(Info + "Ranking/Label_Ranking"));
        UISprite Digit(int i) => EngineHost.Find(Info + "Ranking/Numbers/Sprite" + i).GetComponent<UISprite>();
        // Twelve takes two digit sprites, so the third is hidden with alpha 0.
        Assert.Equal(("1", "2", 0f), (Digit(0).spriteName, Digit(1).spriteName, Digit(2).alpha));

        EngineHost.Click(Arena + "Center/Record/Button_Close");
        // Closing the panel hides the record list.
        Assert.False(GameRun.Shown(Records));
    }
}
