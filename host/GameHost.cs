// The start: does the engine's part for GameStart (the scene's root object "Main" with its inspector
// fields set and the word filter the scene holds; the prefabs' hidden objects and chapter layout;
// the fight scene's objects; frames in real time)
// and stands in for the screen and touch with commands read from standard input: click PATH,
// type PATH TEXT, show [PATH], wait SECONDS, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

public static class GameHost
{
    public const float FrameStep = 1f / 30f;

    /// <summary>Objects that the scene data keeps hidden in their prefabs (the prefab first, then
    /// the objects' paths): the code only ever shows them, on a button or by the role's data.</summary>
    private static readonly string[][] StartHidden =
    {
        new[] { "UI/Challenge", "Center/Rule", "Center/Record" },
        new[] { "UI/Store", "GoldJiang", "GoldJiang/Rule" },
        new[] { "UI/LevelActivity", "Panel_bg" },
        new[] { "UI/NewActivity", "Panel/item_jihuoma", "Panel/item_wishTree/Btn_wishTree/BackgroundV", "wishTree/Sprite/Sprite/SpriteBg/Buttonbg/BackgroundV" },
        new[] { "UI/NewEquipRefine", "RefiningEquipment/RightFrame/StrengthenExplosion" },
    };

    /// <summary>Builds the start scene as Unity loads it and wakes GameStart; the tests call it too.</summary>
    public static GameStart Start()
    {
        GameObject main = new GameObject("Main");
        main.SetActive(false);
        main.AddComponent<AudioSource>();
        main.AddComponent<Filter>().txt = Resources.Load<TextAsset>("Res/Xml/filter");
        GameObject uiRoot = new GameObject("UIRoot");
        uiRoot.AddComponent<UIRoot>();
        uiRoot.AddComponent<AudioSource>();
        GameStart gameStart = main.AddComponent<GameStart>();
        gameStart.UiRoot = uiRoot;
        gameStart.LoginPrefabNormal = GameObject.CreateAsset("LoginPanel");
        foreach (string[] hidden in StartHidden)
        {
            Transform prefab = ((GameObject)Resources.Load(hidden[0])).transform;
            for (int i = 1; i < hidden.Length; i++) prefab.Find(hidden[i]).gameObject.SetActive(false);
        }
        // The chapter select's eighteen chapters stand side by side, 990 apart, in their prefab.
        Transform chapters = ((GameObject)Resources.Load("UI/Battle")).transform.Find("Level/ClipView/Panel");
        for (int i = 0; i < 18; i++) chapters.Find("Chapter" + i).localPosition = new Vector3(990 * i, 0, 0);
        main.SetActive(true);
        EngineHost.Scenes["Fight"] = BuildFightScene;
        GameObject dialogBox = (GameObject)Resources.Load("DialogBox");
        DialogBox box = dialogBox.GetComponent<DialogBox>();
        box.SkeletonAnimations = new System.Collections.Generic.List<SkeletonAnimation>();
        for (int i = 0; i < 4; i++) box.SkeletonAnimations.Add(dialogBox.transform.Find("Clip" + i).GetComponent<SkeletonAnimation>());
        return gameStart;
    }

    /// <summary>The fight scene's own objects: the battle and the guide (the DialogBox prefab that the
    /// guide shows lists its four cutscene clips, as Start sets them).</summary>
    private static void BuildFightScene()
    {
        new GameObject("_GameManager").AddComponent<GameManager>();
        new GameObject("GuideMananger").AddComponent<GuideMananger>();
    }

    public static int Main(string[] args)
    {
        Start();
        var commands = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.Add("quit");
        }) { IsBackground = true };
        reader.Start();

        var clock = Stopwatch.StartNew();
        double waitUntil = 0;
        while (!EngineHost.QuitRequested)
        {
            EngineHost.Frame(FrameStep);
            if (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out var command))
            {
                waitUntil = Run(command, clock.Elapsed.TotalSeconds);
            }
            Thread.Sleep((int)(FrameStep * 1000));
        }
        return 0;
    }

    /// <summary>Runs one command; returns the time until which the next one waits.</summary>
    private static double Run(string command, double now)
    {
        string[] parts = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return now;
        try
        {
            switch (parts[0])
            {
                case "click": EngineHost.Click(parts[1]); break;
                case "type": EngineHost.Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
                case "show": Console.Write(Show(parts.Length > 1 ? parts[1] : null)); break;
                case "wait": return now + double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("commands: click PATH, type PATH TEXT, show [PATH], wait SECONDS, quit"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("! " + e.Message);
        }
        Console.Out.Flush();
        return now;
    }

    /// <summary>The active objects under the path (every root without one), with their labels' texts
    /// and inputs' values, one a line, indented by depth.</summary>
    public static string Show(string path)
    {
        var text = new StringBuilder();
        if (path == null)
        {
            foreach (GameObject root in EngineHost.Roots) Describe(root.transform, root.name, 0, text);
        }
        else
        {
            GameObject go = EngineHost.Find(path);
            if (go == null) return "! no active object at " + path + "\n";
            Describe(go.transform, path.Trim('/'), 0, text);
        }
        return text.ToString();
    }

    private static void Describe(Transform t, string path, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeSelf) return;
        text.Append(' ', depth * 2).Append(path);
        UILabel[] labels = t.gameObject.GetComponents<UILabel>();
        UILabel label = labels.Length > 0 ? labels[0] : null;
        if (label != null && !string.IsNullOrEmpty(label.text)) text.Append("  \"").Append(label.text).Append('"');
        UIInput[] inputs = t.gameObject.GetComponents<UIInput>();
        UIInput input = inputs.Length > 0 ? inputs[0] : null;
        if (input != null) text.Append("  [").Append(input.value).Append(']');
        text.Append('\n');
        foreach (Transform child in t) Describe(child, path + "/" + child.name, depth + 1, text);
    }
}
