using UnityEngine;

/// <summary>
/// Paths of the game's resources, relative to the save path of ResManager.
/// </summary>
public static class Config
{
    public const string ServerListXml = "Res/Xml/ServerList.xml";

    public static string GetMusicPath(string name)
    {
        return "Res/Music/" + name;
    }

    public static string GetSoundPath(string name)
    {
        return "Res/Sound/" + name;
    }

    /// <summary>The bundle of a chapter's battle scene, e.g. chapter 2 gives "Res/Scene/Scene2.assetbundle".</summary>
    public static string GetScenePath(int chapter)
    {
        return "Res/Scene/Scene" + chapter + ".assetbundle";
    }

    /// <summary>The stage prefab inside a scene bundle, e.g. stage 3 gives "Stage3".</summary>
    public static string GetScenePrefab(int stage)
    {
        return "Stage" + stage;
    }

    /// <summary>
    /// Whether the card is the hero the player chose first when the role was made; the choice is
    /// kept under "sourcHero" by the hero selection of the login screen.
    /// </summary>
    public static bool GetIsFirstCardName(string name)
    {
        return PlayerPrefs.HasKey("sourcHero") && PlayerPrefs.GetString("sourcHero") == name;
    }
}
