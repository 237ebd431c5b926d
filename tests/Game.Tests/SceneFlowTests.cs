/*
 * Drives the game through its scene changes, each in an isolated run. Each [Fact] passes the name
 * of a private static body to Isolated.Run. The body enters a game, clicks UI objects by their
 * hierarchy paths, and advances frames with RunUntil until a condition holds, then asserts. The
 * path constants build on one another (Battle, then Level, then Chapter), so a stage is addressed
 * as Chapter plus a chapter index plus "/SectionK". Star results are written on the server through
 * ServerHost.EditStars, keyed by stage id, before the chapter select is opened.
 */
using GameServer;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

/// <summary>The scene flow (the UI and fight levels, the battle stand-in and the way back) and the chapter select.</summary>
public class SceneFlowTests
{
    private const string Login = "UIRoot/Center/LoginPanel(Clone)/Tab/";
    private const string ProgressBar = "UIRoot/Top/ProgressBar";
    private const string Battle = "UIRoot/Center/Battle/";
    private const string Level = Battle + "Level/";
    /// <summary>
    /// Chapter indexes count from 0 in the clip view. In ChapterSelectBody, chapter 2 sits at
    /// Chapter + "1", and its third stage is named "2-3".
    /// </summary>
    private const string Chapter = Level + "ClipView/Panel/Chapter";
    private const string MapMessage = "UIRoot/Center/MapMessage/";

    /// <summary>
    /// The null-conditional makes a missing title object give null, so a caller's
    /// string.IsNullOrEmpty check treats a missing title and an empty sprite name alike.
    /// </summary>
    private static string Title() => EngineHost.Find(Level + "Title/Title")?.GetComponent<UISprite>().spriteName;

    /// <summary>
    /// Unlike Title there is no null check, so this throws if the reward sprite is absent. It is
    /// only called after the chapter select has opened.
    /// </summary>
    private static string RewardSprite() => EngineHost.Find(Level + "ModeBtn/Reword/RewardSprite").GetComponent<UISprite>().spriteName;

    /// <summary>Opens the chapter select as the main menu's button does and waits until it has centred on a chapter.</summary>
    private static void OpenChapterSelect(GameRun game)
    {
        EngineHost.Click("UIRoot/Center/MainMenu/TweenPos/Btn_Battle");
        // A non-empty title sprite name is the sign that the select has settled on a chapter.
        game.RunUntil(() => !string.IsNullOrEmpty(Title()));
    }

    private static void Stars(Dictionary<int, int> won, int chapterId, params int[] stages)
    {
        // Stage ids are chapterId * 100 + stage number, with stages counted from 1. Stars(won, 2,
        // 3, 3, 3) writes won[201], won[202] and won[203] as 3 stars each. An existing key is
        // overwritten.
        for (int i = 0; i < stages.Length; i++) won[chapterId * 100 + i + 1] = stages[i];
    }

    private static void FightStage(GameRun game, string section)
    {
        EngineHost.Click(section);
        // Clicking a stage section brings up the MapMessage panel, whose fight button starts the
        // load.
        game.RunUntil(() => GameRun.Shown(MapMessage));
        EngineHost.Click(MapMessage + "Btn_Fight");
        // Returns as soon as the level name turns to "Fight", while the progress bar may still be
        // up; StageBattleBody asserts on it at exactly this point.
        game.RunUntil(() => Application.loadedLevelName == "Fight");
    }

    private static void WaitForMainScene(GameRun game) =>
        game.RunUntil(() => Application.loadedLevelName == "MainScene" && GameRun.Shown("UIRoot/Center/MainUI") && !GameRun.Shown(ProgressBar));

    [Fact]
    public void TheOpeningBattleLoadsItsChapterAndIsReadyWhenTheCutsceneBegins() => Isolated.Run(typeof(SceneFlowTests), nameof(OpeningBattleBody));

    private static void OpeningBattleBody()
    {
        // Enter starts at the login screen; the other bodies use EnterMain and start in the main
        // scene.
        using var game = GameRun.Enter();
        game.RunUntil(() => GameRun.Shown(Login + "RegisterName"));
        EngineHost.Type(Login + "RegisterName/Name/Input", "小明");
        EngineHost.Click(Login + "RegisterName/Btn/Login");
        // The dialog box under GuideMananger is the point at which the chapter values are
        // compared.
        game.RunUntil(() => GameRun.Shown("GuideMananger/DialogBox(Clone)"));
        Assert.Equal(SetShowGame.Chapter, FrontScenceCr.Chapter);
        Assert.Same(DataSource.GameManager, GameObject.Find("_GameManager").GetComponent<GameManager>());
        game.RunUntil(() => !GameRun.Shown(ProgressBar));
        Assert.Equal(1f, AudioTool.musicVolume);
        game.RunUntil(() => GameRun.Text("UIRoot/Top/DialogView/Message") == "哼！就你们这群战力5的渣也想阻我成魔神!");
    }

    [Fact]
    public void AStageBattleLoadsBehindTheProgressBarAndEndsBackInTheMainScene() => Isolated.Run(typeof(SceneFlowTests), nameof(StageBattleBody));

    private static void StageBattleBody()
    {
        using var game = GameRun.EnterMain();
        OpenChapterSelect(game);
        FightStage(game, Chapter + "0/Section1");
        // Right after the Fight level loads, the progress bar still shows its loading label, and
        // every main-scene panel is hidden.
        Assert.True(GameRun.Shown(ProgressBar));
        Assert.Equal("正在努力加载场景文件...", GameRun.Text(ProgressBar + "/Label"));
        Assert.False(GameRun.Shown(Battle) || GameRun.Shown(MapMessage) || GameRun.Shown("UIRoot/Center/MainUI") || GameRun.Shown("UIRoot/Center/MainMenu"));
        Assert.True(GameRun.Shown("Stage(Clone)"));
        game.RunUntil(() => !GameRun.Shown(ProgressBar));
        // The third argument compares to 3 decimal places. The music plays at 0.8 in the fight and
        // at 1 again after the return.
        Assert.Equal(0.8f, AudioTool.musicVolume, 3);
        Assert.Equal("Fight", Application.loadedLevelName);
        // No input is given during the fight; the run simply waits for the main scene to come
        // back.
        WaitForMainScene(game);
        Assert.Equal(1f, AudioTool.musicVolume);
        // The chapter map comes back with the main menu, the stage's information does not.
        Assert.True(GameRun.Shown(Battle) && GameRun.Shown("UIRoot/Center/MainMenu"));
        Assert.False(GameRun.Shown(MapMessage));
    }

    [Fact]
    public void AfterABattleTheScreenItsTypeNamesOpensOrElseTheMainMenu() => Isolated.Run(typeof(SceneFlowTests), nameof(ReturnBody));

    private static void ReturnBody()
    {
        using var game = GameRun.EnterMain();
        // Heard records, in order, the names of the listed notifications as they are sent.
        Heard heard = Heard.Register("OPEN_CHALLENGE", "OPEN_MAIN_MENU", "OPEN_STORE");

        // As the arena's line-up starts its battle.
        SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;
        SceneControl.Instance.LoadFightLevel(1, 1);
        game.RunUntil(() => Application.loadedLevelName == "Fight");
        WaitForMainScene(game);
        game.RunUntil(() => heard.Names.Count > 0);
        // Exactly one name arrives, OPEN_CHALLENGE, rather than the main-menu one.
        Assert.Equal(new[] { "OPEN_CHALLENGE" }, heard.Names);

        // The invasion's screen reopens only while its news is on.
        heard.Names.Clear();
        SceneControl.Instance.battleType = SceneControl.BattleType.INTRUSION;
        SceneControl.Instance.LoadFightLevel(1, 1);
        game.RunUntil(() => Application.loadedLevelName == "Fight");
        game.RunUntil(() => GameRun.Text("UIRoot/Top/FloatMsg") == "本轮活动已结束，请2分钟后前往邮箱领取奖励！");
        // Checked once the float message shows, so this proves that no open notification was sent
        // up to that point.
        Assert.Empty(heard.Names);

        // Leaving a battle for the store, as the battle's end screen does, comes back to the main menu.
        SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;
        SceneControl.Instance.LoadFightLevel(1, 1);
        // Also waits for the progress bar to go, so that BackToPlace acts on a fully loaded fight.
        game.RunUntil(() => Application.loadedLevelName == "Fight" && !GameRun.Shown(ProgressBar));
        // BackToPlace is put on a fresh object named "Win" and ToChouQU is called directly. The
        // notification heard is OPEN_MAIN_MENU, not OPEN_STORE, even though battleType is still
        // Challenge.
        new GameObject("Win").AddComponent<BackToPlace>().ToChouQU();
        WaitForMainScene(game);
        game.RunUntil(() => heard.Names.Count > 0);
        Assert.Equal(new[] { "OPEN_MAIN_MENU" }, heard.Names);
    }

    [Fact]
    public void TheChapterSelectShowsProgressAndStarsAndAStageEnteredStartsItsFight() => Isolated.Run(typeof(SceneFlowTests), nameof(ChapterSelectBody));

    private static void ChapterSelectBody()
    {
        // The role's progress is stage 3 of chapter 2, so chapter 2 opens stages 1 to 3 plus stage
        // 4, the next one.
        using var game = GameRun.EnterMain(r => { r.RoleInfo.LastChapter = 2; r.RoleInfo.LastStage = 3; });
        ServerHost.EditStars("player1", (won, taken) => Stars(won, 2, 3, 3, 3));
        OpenChapterSelect(game);
        Assert.Equal("第2章-董卓讨伐", Title());
        // The first number is the chapter's stars summed: 3 + 3 + 3 = 9.
        Assert.Equal("9/9", GameRun.Text(Level + "ModeBtn/Reword/StarAmount"));
        Assert.Equal("1_0004_gold2", RewardSprite());
        Assert.True(GameRun.Shown(Chapter + "0/Section8"));
        Assert.True(GameRun.Shown(Chapter + "1/Section4") && GameRun.Shown(Chapter + "1/Tips"));
        Assert.False(GameRun.Shown(Chapter + "1/Section5") || GameRun.Shown(Chapter + "2"));
        Assert.Equal("2-3", GameRun.Text(Chapter + "1/Section3/Name"));
        // A star sprite has alpha 1 when won and 0 otherwise: stage 203 holds 3 stars, stage 204
        // none.
        Assert.Equal(1f, EngineHost.Find(Chapter + "1/Section3/Star3").GetComponent<UISprite>().alpha);
        Assert.Equal(0f, EngineHost.Find(Chapter + "1/Section4/Star1").GetComponent<UISprite>().alpha);

        FightStage(game, Chapter + "1/Section4");
        Assert.Equal(2, FrontScenceCr.Chapter);
        // Entering a stage from the chapter select sets the Level battle type and the normal game
        // mode.
        Assert.Equal(SceneControl.BattleType.Level, SceneControl.Instance.battleType);
        Assert.Equal(GameManager.GameMODE.NORMAL, GameManager.GAMEMODE);
    }

    [Fact]
    public void AFullChapterOpensTheNextAndTheStarRewardTellsItIsClaimed() => Isolated.Run(typeof(SceneFlowTests), nameof(StarRewardBody));

    private static void StarRewardBody()
    {
        using var game = GameRun.EnterMain(r => { r.RoleInfo.LastChapter = 1; r.RoleInfo.LastStage = 8; });
        // Chapter 1 gets stars on 8 stages (101 to 108). taken.Add(1) marks chapter 1's star
        // reward as taken, which shows later as Claimed.
        ServerHost.EditStars("player1", (won, taken) => { Stars(won, 1, 2, 3, 1, 2, 3, 1, 2, 3); taken.Add(1); });
        OpenChapterSelect(game);
        Assert.Equal("第2章-董卓讨伐", Title());
        Assert.True(GameRun.Shown(Chapter + "1/Section1"));
        // With stage 8 of chapter 1 as the last, the select opens on chapter 2 with only its first
        // stage, and with no right arrow.
        Assert.False(GameRun.Shown(Chapter + "1/Section2") || GameRun.Shown(Level + "Title/BtnShow/Btn_Right"));
        Assert.Equal("0/9", GameRun.Text(Level + "ModeBtn/Reword/StarAmount"));
        Assert.Equal("1_0001_gold1", RewardSprite());
        Assert.False(GameRun.Shown(Level + "ModeBtn/HardBtn"));

        EngineHost.Click(Level + "Title/BtnShow/Btn_Left");
        game.RunUntil(() => Title() == "第1章-初到乱世");
        // 2 + 3 + 1 + 2 + 3 + 1 + 2 + 3 = 17 stars for chapter 1, shown over the same 9 as in
        // ChapterSelectBody.
        Assert.Equal("17/9", GameRun.Text(Level + "ModeBtn/Reword/StarAmount"));
        Assert.Equal("1_0002_gold3", RewardSprite());
        Assert.True(GameRun.Shown(Level + "Title/BtnShow/Btn_Right"));
        // The reward sprite opens the PassReward panel, which repeats the progress and shows the
        // reward as claimed.
        EngineHost.Click(Level + "ModeBtn/Reword/RewardSprite");
        Assert.Equal("17/9", GameRun.Text(Level + "PassReward/Progress"));
        Assert.True(GameRun.Shown(Level + "PassReward/Claimed"));
        Assert.Equal("x5000", GameRun.Text(Level + "PassReward/Rewards/Item1/Count"));
    }

    [Fact]
    public void HardModeShowsTheHardProgressAndStarsAndFightsTheHardChapter() => Isolated.Run(typeof(SceneFlowTests), nameof(HardModeBody));

    private static void HardModeBody()
    {
        // Hard chapters are numbered from 51 here: HardLastChapter 51 is shown under chapter 1's
        // title, and the fight it starts records chapter 51.
        using var game = GameRun.EnterMain(r => { r.RoleInfo.LastChapter = 18; r.RoleInfo.LastStage = 1; r.RoleInfo.HardLastChapter = 51; r.RoleInfo.HardLastStage = 2; });
        // Stars(won, 51, 2) writes won[5101] = 2, which is the first hard stage.
        ServerHost.EditStars("player1", (won, taken) => { Stars(won, 1, 3, 3, 3); Stars(won, 51, 2); });
        OpenChapterSelect(game);
        // The last chapter opens its cleared stages and the next one, as the others do.
        Assert.True(GameRun.Shown(Chapter + "17/Section2") && GameRun.Shown(Chapter + "17/Tips"));
        Assert.False(GameRun.Shown(Chapter + "17/Section3"));
        EngineHost.Click(Level + "ModeBtn/HardBtn");
        game.RunUntil(() => Title() == "第1章-初到乱世");
        // Hard mode swaps the title background: JYBG is shown and PTBG is hidden.
        Assert.True(GameRun.Shown(Level + "Title/JYBG") && !GameRun.Shown(Level + "Title/PTBG"));
        Assert.True(GameRun.Shown(Chapter + "0/Section3"));
        Assert.False(GameRun.Shown(Chapter + "0/Section4") || GameRun.Shown(Chapter + "1"));
        Assert.Equal(1f, EngineHost.Find(Chapter + "0/Section1/Star2").GetComponent<UISprite>().alpha);
        Assert.Equal(0f, EngineHost.Find(Chapter + "0/Section1/Star3").GetComponent<UISprite>().alpha);
        // Only the hard chapter's stars count (2). Normal chapter 1's 9 stars are not added.
        Assert.Equal("2/9", GameRun.Text(Level + "ModeBtn/Reword/StarAmount"));

        FightStage(game, Chapter + "0/Section3");
        Assert.Equal(51, FrontScenceCr.Chapter);
    }
}
