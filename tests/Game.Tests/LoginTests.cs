/*
 * Drives the program's start and sign-in through its UI. Each fact hands a private static body to
 * Isolated.Run, which loads the assemblies afresh, so every body begins with new static state, and
 * only a file passed in can carry anything from one run to the next. A body builds a GameRun and
 * waits on screen text or flags with RunUntil. It clicks and types by scene path through
 * EngineHost and shapes the server's answers through ServerHost. Whether entry completed is read
 * from the role in UIDataManager, which stays null until then.
 */
using GameServer;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

/// <summary>The start, the server list and the sign-in through the platform; the account and registration tabs.</summary>
public class LoginTests
{
    private const string Login = "UIRoot/Center/LoginPanel(Clone)/Tab/";
    /// <summary>
    /// The start tab's server label: the bodies poll it both to know the login screen is up and to
    /// see which server is chosen.
    /// </summary>
    private const string ServerLabel = Login + "LoginStart/Btn/Server/Label";
    private const string GameEnter = Login + "LoginStart/Btn/GameEnter";

    /// <summary>
    /// Two isolated runs share only the temporary prefs file. The first picks the second server,
    /// enters and copies its prefs out. The second starts from that copy and must show the same
    /// server, which proves the choice was stored in prefs rather than kept in static state.
    /// </summary>
    [Fact]
    public void StartOpensLoginWithRecommendedServerThenTheLastChosen()
    {
        string prefs = Path.GetTempFileName();
        Isolated.Run(typeof(LoginTests), nameof(ChooseSecondServerAndEnter), prefs);
        Isolated.Run(typeof(LoginTests), nameof(StartShowsServer), prefs, "二区");
        File.Delete(prefs);
    }

    private static void ChooseSecondServerAndEnter(string prefs)
    {
        using var game = new GameRun();
        // "一区" is what a fresh start with no prefs shows, before anything is chosen.
        game.RunUntil(() => GameRun.Text(ServerLabel) == "一区");
        EngineHost.Click(Login + "LoginStart/Btn/Server");
        game.Run(0.1f);
        // Item1 is the list's second entry, expected to turn the label into "二区".
        EngineHost.Click(Login + "ServerList/ClipView/Item1");
        game.RunUntil(() => GameRun.Text(ServerLabel) == "二区");
        // Activating player1 lets the enter button reach a role instead of stopping at the
        // activation screen, as EnterWithoutActivationBody shows when this step is left out.
        ServerHost.Activate("player1");
        EngineHost.Click(GameEnter);
        game.RunUntil(() => UIDataManager.Instance.role != null);
        // Copied only once the role exists, so the file holds what the completed entry saved.
        File.Copy(game.PrefsFile, prefs, true);
    }

    private static void StartShowsServer(string prefs, string server)
    {
        // prefsFrom seeds the new run with the first run's prefs file.
        using var game = new GameRun(prefsFrom: prefs);
        game.RunUntil(() => GameRun.Text(ServerLabel) == server);
    }

    [Fact]
    public void EnterWithoutActivationShowsTheActivationCodeScreen() => Isolated.Run(typeof(LoginTests), nameof(EnterWithoutActivationBody));

    private static void EnterWithoutActivationBody()
    {
        using var game = new GameRun();
        game.RunUntil(() => GameRun.Text(ServerLabel) == "一区");
        // During maintenance (503) and on a refusal (406) the sign-in shows why.
        ServerHost.SetExchangeStatus(503);
        EngineHost.Click(GameEnter);
        // With 503 the sign-in ends on this fixed maintenance message floated at the top.
        game.RunUntil(() => GameRun.Text("UIRoot/Top/FloatMsg") == "服务器正在维护中。。。");
        // With 406 the text the server sends is floated exactly as given.
        ServerHost.SetExchangeStatus(406, "Update the client");
        // Waits past the half second a button needs before it takes another click.
        game.Run(0.6f);
        EngineHost.Click(GameEnter);
        game.RunUntil(() => GameRun.Text("UIRoot/Top/FloatMsg") == "Update the client");
        // With status 0 the exchange goes through, and since player1 was never activated in this
        // run, entry stops at the activation screen.
        ServerHost.SetExchangeStatus(0);
        game.Run(0.6f);
        EngineHost.Click(GameEnter);
        game.RunUntil(() => GameRun.Shown(Login + "ActivationCode"));
        Assert.Null(UIDataManager.Instance.role);
    }

    private const string FloatMsg = "UIRoot/Top/FloatMsg";
    private const string Account = Login + "AccountLogin/";
    private const string Form = Login + "RegisterVietnam/Grid/";

    /// <summary>
    /// Reads an input field's current text, used to see what a tab was prefilled with.
    /// </summary>
    private static string Value(string path) => EngineHost.Find(path).GetComponent<UIInput>().value;

    /// <summary>Starts the program and opens the login screen on this tab.</summary>
    private static GameRun OpenTab(LoginView.Tab tab)
    {
        var game = new GameRun();
        game.RunUntil(() => GameRun.Text(ServerLabel) == "一区");
        // Sent only after the server label shows, so the login panel exists when its tab is
        // switched; the caller owns the returned run and disposes it.
        Facade.Instance.SendNotification("OPEN_LOGIN", tab);
        return game;
    }

    [Fact]
    public void TheAccountTabAsksForAccountAndPasswordAndALoginGoesOnToActivation() => Isolated.Run(typeof(LoginTests), nameof(AccountBody));

    private static void AccountBody()
    {
        using var game = OpenTab(LoginView.Tab.AccountLogin);
        EngineHost.Click(Account + "Btn/Login");
        // Checked straight after the click with no frames run, so the empty-account message is
        // floated at once.
        Assert.Equal("请输入账号", GameRun.Text(FloatMsg));
        EngineHost.Type(Account + "Account/Input", "player2");
        // The register button wants both fields, so with only the account typed it floats a
        // different message from Login's.
        EngineHost.Click(Account + "Btn/Register");
        Assert.Equal("请输入账号和密码!", GameRun.Text(FloatMsg));
        EngineHost.Type(Account + "Password/Input", "secret");
        // Waits out the click gap before Login is pressed again.
        game.Run(0.6f);
        EngineHost.Click(Account + "Btn/Login");
        // player2 is not activated, so a good login ends on the activation screen with the account
        // tab hidden.
        game.RunUntil(() => GameRun.Shown(Login + "ActivationCode"));
        Assert.False(GameRun.Shown(Account));
    }

    [Fact]
    public void AnAccountThatEntersIsRememberedWithoutItsPassword() => Isolated.Run(typeof(LoginTests), nameof(RememberBody));

    private static void RememberBody()
    {
        using var game = OpenTab(LoginView.Tab.AccountLogin);
        // Activated so this login reaches a role and writes the prefs.
        ServerHost.Activate("player2");
        EngineHost.Type(Account + "Account/Input", "player2");
        EngineHost.Type(Account + "Password/Input", "secret");
        EngineHost.Click(Account + "Btn/Login");
        game.RunUntil(() => UIDataManager.Instance.role != null);
        // The whole prefs file is searched, so the password must appear nowhere in it.
        Assert.DoesNotContain("secret", File.ReadAllText(game.PrefsFile));
        Facade.Instance.SendNotification("OPEN_LOGIN", LoginView.Tab.AccountLogin);
        // Reopening the tab refills the remembered account but leaves the password empty.
        Assert.Equal(("player2", ""), (Value(Account + "Account/Input"), Value(Account + "Password/Input")));
    }

    [Fact]
    public void TheRegistrationTabChecksItsFieldsAndARegisteredAccountFillsTheAccountTabOnce() => Isolated.Run(typeof(LoginTests), nameof(RegisterBody));

    private static void RegisterBody()
    {
        using var game = OpenTab(LoginView.Tab.RegisterVietnam);
        EngineHost.Type(Form + "Account/Input", "player2");
        EngineHost.Type(Form + "Password/Input", "secret");
        EngineHost.Type(Form + "FullName/Input", "Nguyen Van A");
        // Account, password and full name without an email fail the completeness check.
        EngineHost.Click(Form + "Account/BtnRegister");
        Assert.Equal("用户信息不完整", GameRun.Text(FloatMsg));
        // This address is refused as malformed, while the one typed next is accepted.
        EngineHost.Type(Form + "Email/Input", "player2@mail");
        game.Run(0.6f);
        EngineHost.Click(Form + "Account/BtnRegister");
        Assert.Equal("邮箱格式错误", GameRun.Text(FloatMsg));
        EngineHost.Type(Form + "Email/Input", "player2@example.com");
        game.Run(0.6f);
        EngineHost.Click(Form + "Account/BtnRegister");
        // Only a form that passes all three checks gets the success message.
        game.RunUntil(() => GameRun.Text(FloatMsg) == "注册成功");
        Assert.False(GameRun.Shown(Login + "RegisterVietnam"));
        // The closed registration hands both the new name and its password to the account tab.
        Assert.Equal(("player2", "secret"), (Value(Account + "Account/Input"), Value(Account + "Password/Input")));

        // The same name a second time is refused.
        Facade.Instance.SendNotification("OPEN_LOGIN", LoginView.Tab.RegisterVietnam);
        game.Run(0.6f);
        // No field is retyped, so the form passes its checks again and the refusal is for the name
        // already taken; the form stays open.
        EngineHost.Click(Form + "Account/BtnRegister");
        game.RunUntil(() => GameRun.Text(FloatMsg) == "注册失败!用户名已存在");
        Assert.True(GameRun.Shown(Login + "RegisterVietnam"));
    }
}

/// <summary>
/// Entry past sign-in: GameRun.Enter starts with a role the callback may shape, and each body
/// checks where that role's state leads.
/// </summary>
public class EnterTests
{
    private const string Login = "UIRoot/Center/LoginPanel(Clone)/Tab/";

    private static GameRun Enter(Action<Role> role = null) => GameRun.Enter(role);

    [Fact]
    public void NewPlayerNamesTheRoleThenTheOpeningBattleIsSetUp() => Isolated.Run(typeof(EnterTests), nameof(NewPlayerBody));

    private static void NewPlayerBody()
    {
        using var game = Enter();
        game.RunUntil(() => GameRun.Shown(Login + "RegisterName"));
        // Clearing the offered random name makes the empty-name check fire.
        EngineHost.Type(Login + "RegisterName/Name/Input", ""); // in place of the random name it offers
        EngineHost.Click(Login + "RegisterName/Btn/Login");
        Assert.Equal("请输入名称", GameRun.Text("UIRoot/Top/FloatMsg"));
        game.Run(0.6f);
        EngineHost.Type(Login + "RegisterName/Name/Input", "小明");
        EngineHost.Click(Login + "RegisterName/Btn/Login");
        // Naming a new role loads the Fight scene in SHOWGAME mode.
        game.RunUntil(() => Application.loadedLevelName == "Fight");
        Assert.Equal("小明", UIDataManager.Instance.role.Nick);
        Assert.Equal(GameManager.GameMODE.SHOWGAME, GameManager.GAMEMODE);
    }

    [Fact]
    public void TutorialStepTwoOpensTheFirstCardChoice() => Isolated.Run(typeof(EnterTests), nameof(FirstCardBody));

    private static void FirstCardBody()
    {
        // Tutorial step 2 leads to the Select tab on the login panel.
        using var game = Enter(role => { role.Nick = "小明"; role.RoleInfo.TutorialStep = 2; });
        game.RunUntil(() => GameRun.Shown(Login + "Select"));
    }

    [Fact]
    public void LaterTutorialStepsEnterTheMainScreen() => Isolated.Run(typeof(EnterTests), nameof(MainScreenBody));

    private static void MainScreenBody()
    {
        using var game = GameRun.EnterMain();
        Assert.Equal("MainScene", Application.loadedLevelName);

        // A request still waiting for its answer holds back no request of another method.
        Cmds1.GetLimitDic(limits => { });
        Cmds1.SetTutorialStep(21, step => { });
        int serverStep = 0;
        // Polls the server's copy of the role on the wall clock, not game time: up to 100 × 50 ms,
        // about five seconds, until it holds step 21.
        for (int i = 0; i < 100 && serverStep != 21; i++)
        {
            Thread.Sleep(50);
            ServerHost.EditRole("player1", role => serverStep = role.RoleInfo.TutorialStep);
        }
        Assert.Equal(21, serverStep);
    }
}

/// <summary>
/// The update check run in "lan" mode against server files the test edits.
/// </summary>
public class StartTests
{
    [Fact]
    public void OnLocalNetworkTheUpdateCheckFetchesChangedFilesBeforeLogin() => Isolated.Run(typeof(StartTests), nameof(UpdateBody));

    private static void UpdateBody()
    {
        const string list = "Res/Xml/ServerList.xml";
        string changed = null;
        // editServerData renames a server in the served list, then rewrites version.txt as the
        // file's lowercase hex MD5, two spaces and its path, so the listed hash matches the new
        // content.
        using var game = new GameRun("lan", editServerData: folder =>
        {
            string file = Path.Combine(folder, list);
            File.WriteAllText(file, File.ReadAllText(file).Replace("二区", "新二区"));
            changed = File.ReadAllText(file);
            string md5 = Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(file)));
            File.WriteAllText(Path.Combine(folder, "version.txt"), md5 + "  " + list + "\n");
        });
        // The local copy under ResControl must come to equal the edited list, and the login start
        // tab must then show.
        game.RunUntil(() => File.ReadAllText(Path.Combine(game.Folder, "ResControl", list)) == changed);
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/LoginPanel(Clone)/Tab/LoginStart"));
    }
}

/// <summary>
/// The activation code screen, reached by entering with an account that was never activated.
/// </summary>
public class ActivationTests
{
    private const string Code = "UIRoot/Center/LoginPanel(Clone)/Tab/ActivationCode/";

    [Fact]
    public void AnEmptyCodeIsAskedForAndARefusedCodeKeepsTheScreen() => Isolated.Run(typeof(ActivationTests), nameof(Body));

    private static void Body()
    {
        using var game = new GameRun();
        game.RunUntil(() => GameRun.Text("UIRoot/Center/LoginPanel(Clone)/Tab/LoginStart/Btn/Server/Label") == "一区");
        EngineHost.Click("UIRoot/Center/LoginPanel(Clone)/Tab/LoginStart/Btn/GameEnter");
        game.RunUntil(() => GameRun.Shown(Code));
        // An empty code is refused at once with a float message.
        EngineHost.Click(Code + "Btn/ActivationCodBtn");
        Assert.Equal("请输入激活码", GameRun.Text("UIRoot/Top/FloatMsg"));
        EngineHost.Type(Code + "Input_Description", "ABCD-1234");
        // A full second outlasts the click gap.
        game.Run(1f);
        EngineHost.Click(Code + "Btn/ActivationCodBtn");
        // A refused code comes back in a message box, not a float.
        game.RunUntil(() => GameRun.Text("UIRoot/Top/MsgBox/Content") == "激活码无效");
        Assert.True(GameRun.Shown(Code));
        Assert.Null(UIDataManager.Instance.role);
        // Also checks that isLogining is false after the refusal and that no role was loaded.
        Assert.False(LoginMediator.Instance.isLogining);
    }
}
