using System.Diagnostics;
using UnityEngine;

/// <summary>
/// One run of the program as its user starts it: the server stand-in on a free loopback port with
/// http_proxy pointing at it, a copy of the data folder, a PlayerPrefs file, then GameHost.Start.
/// </summary>
public sealed class GameRun : IDisposable
{
    public static readonly string Root = FindRoot();
    public readonly string Folder;
    private readonly GameServer.ServerHost server;

    public GameRun(string reachability = "carrier", string signInUser = "10001:player1", string prefsFrom = null, Action<string> editServerData = null)
    {
        Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        CopyFolder(Path.Combine(Root, "ResControl"), Path.Combine(Folder, "ResControl"));
        if (prefsFrom != null) File.Copy(prefsFrom, Path.Combine(Folder, "prefs.txt"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Folder, "Assets"));
        Environment.SetEnvironmentVariable("GAME_PREFS_FILE", Path.Combine(Folder, "prefs.txt"));
        Environment.SetEnvironmentVariable("GAME_REACHABILITY", reachability);
        Environment.SetEnvironmentVariable("GAME_SIGNIN_USER", signInUser);
        string serverData = Path.Combine(Root, "ResControl");
        if (editServerData != null)
        {
            serverData = Path.Combine(Folder, "ServerData");
            CopyFolder(Path.Combine(Root, "ResControl"), serverData);
            editServerData(serverData);
        }
        server = GameServer.ServerHost.Start(0, serverData);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
        GameHost.Start();
    }

    public string PrefsFile => Path.Combine(Folder, "prefs.txt");

    public const string Login = "UIRoot/Center/LoginPanel(Clone)/Tab/";

    /// <summary>Starts the program and enters with the sign-in user, activated by the test, whose
    /// role the edit may change first (a role past the guide with a name unless it says otherwise).</summary>
    public static GameRun Enter(Action<Role> role = null)
    {
        var game = new GameRun();
        game.RunUntil(() => Text(Login + "LoginStart/Btn/Server/Label") == "一区");
        GameServer.ServerHost.Activate("player1");
        if (role != null) GameServer.ServerHost.EditRole("player1", role);
        EngineHost.Click(Login + "LoginStart/Btn/GameEnter");
        return game;
    }

    /// <summary>Enters as Enter does with a named role past the guide, and waits for the main screen.</summary>
    public static GameRun EnterMain(Action<Role> role = null)
    {
        var game = Enter(r =>
        {
            r.Nick = "小明";
            r.RoleInfo.TutorialStep = 20;
            role?.Invoke(r);
        });
        game.RunUntil(() => Shown("UIRoot/Center/MainUI") && !Shown("UIRoot/Top/ProgressBar"));
        return game;
    }

    /// <summary>Sets the server stand-in's clock to the hour of the coming weekday (today if it is that day), China time.</summary>
    public static void ChinaClock(DayOfWeek day, double hour)
    {
        DateTime china = DateTime.UtcNow.AddHours(8).Date;
        while (china.DayOfWeek != day) china = china.AddDays(1);
        GameServer.ServerHost.SetClock(china.AddHours(hour - 8));
    }

    /// <summary>Runs frames, in real time too (the HTTP calls are), until the condition holds.</summary>
    public void RunUntil(Func<bool> condition, double seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds) throw new TimeoutException("condition not met; screen:\n" + GameHost.Show(null));
            EngineHost.Frame(GameHost.FrameStep);
            Thread.Sleep(2);
        }
    }

    /// <summary>Runs frames for the given game time.</summary>
    public void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += GameHost.FrameStep) EngineHost.Frame(GameHost.FrameStep);
    }

    public static bool Shown(string path) => EngineHost.Find(path) != null;

    public static string Text(string path) => EngineHost.Find(path)?.GetComponent<UILabel>()?.text;

    /// <summary>The main screen's coin and diamonds, as "coin/diamonds".</summary>
    public static string Purse() => Text("UIRoot/Center/MainUI/Data/Coin/Label") + "/" + Text("UIRoot/Center/MainUI/Data/Gold/Label");

    public void Dispose()
    {
        server.Dispose();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }

    private static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    private static void CopyFolder(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}
