/*
 * Tests the platform bridges by putting one on the Main object, driving its native callbacks
 * through SendMessage, and reading the calls that the SDK classes record. The same file covers the
 * word filter, the device and package callbacks, and the card export. Start brings a game to the
 * login screen with the chosen bridge, and WaitMain waits for a settled main screen. Calls joins
 * the three call logs into one string, and Errors gathers error logs from a threaded callback.
 * Failure paths point http_proxy at a closed local port so the server's check fails, then restore
 * the proxy before retrying.
 */
using anysdk;
using DordeFen;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The platform SDK bridges, the word filter, the card export.</summary>
public class PlatformTests
{
    private const string Login = "UIRoot/Center/LoginPanel(Clone)/Tab/";
    private const string GameEnter = Login + "LoginStart/Btn/GameEnter";

    /// <summary>Does the engine's part for a build that picks this bridge instead of the YiJie one: on
    /// "Main", set as GameStart's sdkControl and initialized as GameStart does; then waits for the login
    /// screen, with the sign-in user's role activated and past the guide by the test.</summary>
    private static GameRun Start(Type bridge)
    {
        // The YiJie bridge on Main is destroyed, so only the given bridge answers callbacks sent
        // to Main.
        var game = new GameRun();
        GameObject main = GameObject.Find("Main");
        UnityEngine.Object.Destroy(main.GetComponent<YiJie3899SDKControl>());
        // A null bridge leaves sdkControl null, and the ?. then skips SDKInit. OlderUcBody relies
        // on this to add its own bridge.
        GameStart.Instance.sdkControl = bridge == null ? null : (BaseSDK)main.AddComponent(bridge);
        GameStart.Instance.sdkControl?.SDKInit();
        // The login screen counts as ready once its server label shows the server name.
        game.RunUntil(() => GameRun.Text(Login + "LoginStart/Btn/Server/Label") == "一区");
        // The player is activated and set past the guide while the login screen is up, before
        // sign-in.
        ServerHost.Activate("player1");
        ServerHost.EditRole("player1", r => { r.Nick = "小明"; r.RoleInfo.TutorialStep = 20; });
        return game;
    }

    /// <summary>Waits for the main screen, settled: its purchase records loaded and no loading shown.</summary>
    private static void WaitMain(GameRun game) => game.RunUntil(() => GameRun.Shown("UIRoot/Center/MainUI") && !GameRun.Shown("UIRoot/Top/ProgressBar")
        && DataReader.RoleChargeRecConfig != null && !GameRun.Shown("UIRoot/Top/Loading"));

    /// <summary>
    /// The three logs are joined into one string, so a record fragment can match a call in any of
    /// them.
    /// </summary>
    private static string Calls() => string.Join("\n", AnySDK.Calls.Concat(UCGameSdk.Calls).Concat(AndroidJavaObject.Calls));

    private static List<string> Errors(List<string> logs = null)
    {
        var errors = new List<string>();
        // Texts are added under a lock on errors, because the callback runs on other threads.
        // Readers lock it too, as BridgeBody does.
        Application.RegisterLogCallbackThreaded((text, stack, type) => { lock (errors) { logs?.Add(text); if (type is LogType.Error or LogType.Exception) errors.Add(text); } });
        return errors;
    }

    [Fact]
    public void AnySdkBridgeSignsInFromTheLoginScreenAPurchaseIsNotPaidAndItsCallbacksLogOutAndQuit() => Isolated.Run(typeof(PlatformTests), nameof(AnySdkBody));

    private static void AnySdkBody()
    {
        using var game = Start(typeof(AnySDKControl));
        Assert.Contains("AnySDKUser.isFunctionSupported(getAnnouncementInfo)", AnySDK.Calls);
        EngineHost.Click(GameEnter);
        WaitMain(game);
        Assert.Equal("player1", StatisticsManager.Instance.UserId);
        int diamonds = UIDataManager.Instance.role.RoleInfo.Diamond;
        // With the default pay result, the purchase goes out as payForProduct at price 6. Loading
        // clears and no diamonds are granted.
        GameStart.Instance.sdkControl.KkkBuyItem(6, "1", "60", "60元宝", "1");
        Assert.True(GameRun.Shown("UIRoot/Top/Loading"));
        game.RunUntil(() => !GameRun.Shown("UIRoot/Top/Loading"));
        Assert.Contains(AnySDK.Calls, c => c.StartsWith("AnySDKIAP.payForProduct(") && c.Contains("\"Product_Price\":\"6\""));
        Assert.Equal(diamonds, UIDataManager.Instance.role.RoleInfo.Diamond);
        // With a paid result, 21 seconds of frames still end the Loading wait.
        AnySDKIAP.TestPayResult = PayResultCode.kPaySuccess;
        GameStart.Instance.sdkControl.KkkBuyItem(6, "1", "60", "60元宝", "1");
        game.Run(21f);
        Assert.False(GameRun.Shown("UIRoot/Top/Loading"));
        // Code 7 returns to LoginStart and clears hasKKKLoginBack. Code 5 starts a fresh login,
        // which is why two login() calls are counted.
        GameObject.Find("Main").SendMessage("UserExternalCall", "{\"code\":\"7\",\"msg\":\"logout\"}");
        game.RunUntil(() => GameRun.Shown(Login + "LoginStart"));
        Assert.False(DataSource.hasKKKLoginBack);
        GameObject.Find("Main").SendMessage("UserExternalCall", "{\"code\":\"5\",\"msg\":\"SESSION_INVALID\"}");
        game.RunUntil(() => DataSource.hasKKKLoginBack);
        Assert.Equal(2, AnySDK.Calls.Count(c => c == "AnySDKUser.login()"));
        // LogoutFromGame shows a confirmation box, and its Ok button requests quit.
        GameStart.Instance.sdkControl.LogoutFromGame();
        Assert.Equal("确定退出游戏？", GameRun.Text("UIRoot/Top/MsgBox/Content"));
        EngineHost.Click("UIRoot/Top/MsgBox/Btn_Ok");
        Assert.True(EngineHost.QuitRequested);
    }

    /// <summary>Each bridge signs in as its native side answers (by name on "Main"; UC's stand-in
    /// answers itself), through the server's check, to the main screen; a check that fails on the
    /// network logs its failure and leaves the login to start again; a purchase goes to the
    /// platform and grants nothing (Overseas: a paid answer whose diamonds never come ends its wait).</summary>
    [Theory]
    [InlineData("UCSDKControl", null, null, 1001, "initSDK(|login(False,)|pay(False,6,|exitSDK()", null)]
    [InlineData("HaiMaSDKControl", "onLoginSuccess", "10001$|.player1$|.token-1", 1, null, "登录失败")]
    [InlineData("KaiYouSDKControl", "LoginCallBack", "{\"uid\":\"player1\",\"timestamp\":\"1\",\"sign\":\"s\"}", 1002, null, "开游验证失败")]
    [InlineData("LiuLianSDKControl", "LiuLianLoginSuccess", "{\"sid\":\"player1\"}", 1202, "currentActivity.doLogin()|currentActivity.LoginFinish()|currentActivity.pay(6,", "LiuLianLoginError")]
    [InlineData("VIVOSDKControl", "LoginCallBack", "openid=x&access_token=player1", 1003, "GameSdk.kkkBuyItem(|\"transNo\":\"vivo-|\"productDes\":\"60\"", "获取Id失败")]
    [InlineData("ZhuoDongSDKControl", "LoginCallBack", "gameuid=player1&session=s", 1004, "GameSdk.quasaliaBuyItem(", "登陆验证失败")]
    [InlineData("OverseasSDKControl", "LoginCallBack", "uid=player1&token=t", 200002, "MainActivity.Login()|AnySDKIAP.payForProduct(", null)]
    public void BridgeSignsInThroughItsCallbackAndAPurchaseGrantsNothing(string bridge, string callback, string message, int platId, string records, string failed) =>
        Isolated.Run(typeof(PlatformTests), nameof(BridgeBody), bridge, callback, message, platId, records, failed);

    /// <summary>
    /// When failed is set, the body first sends the callback with the proxy broken and waits for
    /// the failure log. It checks that no exception was logged and clicks Enter again. Then it
    /// signs in, checks the user and platform id, and buys and logs out. It waits for every record
    /// fragment and checks that diamonds are unchanged.
    /// </summary>
    private static void BridgeBody(string bridge, string callback, string message, int platId, string records, string failed)
    {
        var logs = new List<string>();
        var errors = Errors(logs);
        using var game = Start(typeof(GameStart).Assembly.GetType(bridge));
        EngineHost.Click(GameEnter);
        // One second of frames lets the Enter click reach the bridge's login before any callback
        // arrives.
        game.Run(1f);
        if (failed != null)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
            GameObject.Find("Main").SendMessage(callback, message);
            game.RunUntil(() => { lock (errors) return logs.Any(l => l.Contains(failed)); });
            Environment.SetEnvironmentVariable("http_proxy", proxy);
            Assert.False(DataSource.hasKKKLoginBack);
            Assert.DoesNotContain(errors, e => e.Contains("Exception"));
            EngineHost.Click(GameEnter);
            // For ZhuoDong, clicking Enter after the failure opens its login view again, so two
            // log lines end with that text.
            if (bridge == "ZhuoDongSDKControl") Assert.Equal(2, logs.Count(l => l.EndsWith("调用卓动登陆界面")));
            // Errors from the failed try are dropped, so they cannot fail the later Assert.Empty.
            errors.Clear();
        }
        // The UC row has no callback: its sign-in answer comes without a SendMessage.
        if (callback != null) GameObject.Find("Main").SendMessage(callback, message);
        game.RunUntil(() => DataSource.hasKKKLoginBack);
        // The Overseas bridge needs a second Enter click after its login comes back.
        if (bridge == "OverseasSDKControl") EngineHost.Click(GameEnter);
        WaitMain(game);
        // The platform id comes from each row, for example 1001 for UCSDKControl and 200002 for
        // OverseasSDKControl.
        Assert.Equal(("player1", platId), (StatisticsManager.Instance.UserId, StatisticsManager.Instance.Plat_Id));
        if (records == null) return;
        int diamonds = UIDataManager.Instance.role.RoleInfo.Diamond;
        GameStart.Instance.sdkControl.KkkBuyItem(6, "1", "60", "60元宝", "1");
        GameStart.Instance.sdkControl.LogoutFromGame();
        // records is split on '|', and every fragment must appear somewhere in Calls(). The VIVO
        // row, for instance, needs three fragments.
        game.RunUntil(() => records.Split('|').All(Calls().Contains));
        game.Run(3f);
        Assert.Equal(diamonds, UIDataManager.Instance.role.RoleInfo.Diamond);
        Assert.Empty(errors);
        if (bridge != "OverseasSDKControl") return;
        // After 12 seconds a paid answer arrives with no diamonds behind it. 13 more seconds must
        // still end the Loading wait.
        game.Run(12f);
        GameObject.Find("Main").SendMessage("IAPExternalCall", "{\"code\":\"0\",\"msg\":\"pay success\"}");
        game.Run(13f);
        Assert.False(GameRun.Shown("UIRoot/Top/Loading"));
    }

    [Fact]
    public void OlderUcBridgeChecksASessionThenSignsInThroughTheUcStandIn() => Isolated.Run(typeof(PlatformTests), nameof(OlderUcBody));

    private static void OlderUcBody()
    {
        // No bridge is set by Start. SDKControl is added and initialized by hand afterwards.
        using var game = Start(null);
        var sdk = GameObject.Find("Main").AddComponent<SDKControl>();
        sdk.SDKInit();
        string proxy = Environment.GetEnvironmentVariable("http_proxy");
        // With the proxy broken, the session check started by LoginCallBack2 fails and falls back
        // to login. The proxy is restored once that login is recorded.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
        GameObject.Find("Main").SendMessage("LoginCallBack2", "player1");
        game.RunUntil(() => UCGameSdk.Calls.Contains("login(False,)"));
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        game.RunUntil(() => DataSource.hasKKKLoginBack);
        EngineHost.Click(GameEnter);
        GameObject.Find("Main").SendMessage("KKKCheckSession", "userid=player1&session=");
        WaitMain(game);
        // By the time the main screen settles, exactly one init and two logins are recorded.
        Assert.Equal(new[] { "initSDK(False,2,0,0,0,,True,True)", "login(False,)", "login(False,)" }, UCGameSdk.Calls.Where(c => c.StartsWith("initSDK") || c.StartsWith("login")));
        Assert.Equal(1001, StatisticsManager.Instance.Plat_Id);
    }

    [Fact]
    public void WanPuBridgeHasNoUserCallbackAndTriesAnUnpaidPurchaseOnceMore() => Isolated.Run(typeof(PlatformTests), nameof(WanPuBody));

    private static void WanPuBody()
    {
        // The WanPu bridge is added to a running main screen. Its UserExternalCall message finds
        // no receiver, and that error is logged.
        using var game = GameRun.EnterMain();
        WaitMain(game);
        var errors = Errors();
        var wanPu = GameObject.Find("Main").AddComponent<WanPuSDKControl>();
        game.Run(0.2f);
        Assert.Contains("SendMessage UserExternalCall has no receiver!", errors);
        int diamonds = UIDataManager.Instance.role.RoleInfo.Diamond;
        wanPu.QuasaliaBuyItem(6, "1", "60", "60元宝", "1");
        game.Run(3f);
        // A single purchase call produces two payForProduct calls within three seconds, because
        // the unpaid try is made once more.
        Assert.Equal(2, AnySDK.Calls.Count(c => c.StartsWith("AnySDKIAP.payForProduct(")));
        game.RunUntil(() => !GameRun.Shown("UIRoot/Top/Loading"));
        Assert.Equal(diamonds, UIDataManager.Instance.role.RoleInfo.Diamond);
    }

    [Fact]
    public void NativeCallbacksByNameSetVersionCheckDeviceInfoPackageAndExit() => Isolated.Run(typeof(PlatformTests), nameof(CallbacksBody));

    private static void CallbacksBody()
    {
        using var game = new GameRun();
        game.Run(0.2f);
        GameObject main = GameObject.Find("Main");
        // "1" sets NeedCheckVersion to true and "true" sets it to false.
        main.SendMessage("VersionCallback", "1");
        Assert.True(GameStart.Instance.sdkControl.NeedCheckVersion);
        main.SendMessage("VersionCallback", "true");
        Assert.False(GameStart.Instance.sdkControl.NeedCheckVersion);
        main.SendMessage("MobileMsgHandler", "{\"Mtype\":\"M1\",\"IMEi\":\"860001\",\"NetType\":\"wifi\",\"operators\":\"op\",\"Mac\":\"aa:bb\"}");
        // utma is expected as the MD5 of IMEI, then model, then Mac, concatenated. Both sides are
        // compared in lower-case hex.
        string md5 = Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("860001M1aa:bb")));
        Assert.Equal(("860001", "M1", "wifi", md5), (StatisticsManager.Instance.IMEI, StatisticsManager.Instance.model, StatisticsManager.Instance.net, StatisticsManager.Instance.utma.ToLowerInvariant()));
        main.SendMessage("PackName", "com.example.pack");
        Assert.Equal("com.example.pack", ChatServer.PackName);
        // The exit callback shows the message box, and its Ok button requests quit.
        main.SendMessage("KKKShowExitGameWindow", "");
        EngineHost.Click("UIRoot/Top/MsgBox/Btn_Ok");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void TheStartLoadsTheBannedWordsAndTheFilterMasksThem() => Isolated.Run(typeof(PlatformTests), nameof(FilterBody));

    private static void FilterBody()
    {
        using var game = new GameRun();
        // Filtering is tested only after the banned-word list has loaded at start.
        game.RunUntil(() => KeywordsFilterClass.WordArray != null);
        // Each banned character becomes one '*', so a two-character word gives "**". Matching is
        // case-sensitive here: the trailing lower-case gm stays. FilterForBool returns true only
        // for text with no banned word.
        Assert.Equal("找**和**，读****，gm", TextFilter.FilterForStr("找GM和客服，读系统公告，gm"));
        Assert.Equal("********", TextFilter.FilterForStr("管理员admin"));
        Assert.True(TextFilter.FilterForBool("你好"));
        Assert.False(TextFilter.FilterForBool("我是admin"));
    }

    [Fact]
    public void CardExportGoListsItsCardsThenNeedsTheDesktopFolderItNames() => Isolated.Run(typeof(PlatformTests), nameof(ExportBody));

    private static void ExportBody()
    {
        var logs = new List<string>();
        Application.RegisterLogCallbackThreaded((text, stack, type) => logs.Add(text));
        // The Test component receives Go through SendMessage. Its first log line is the card
        // count, 67. The export then targets a fixed desktop folder, so it is expected to log a
        // DirectoryNotFoundException that names that folder.
        new GameObject("Export").AddComponent<Test>().SendMessage("Go");
        Assert.Equal("67", logs[0]);
        Assert.Contains(logs, l => l.StartsWith("DirectoryNotFoundException") && l.Contains(@"C:\Users\TelriRex\Desktop\Heros\"));
    }
}
