using System.Collections.Generic;

/// <summary>
/// The state of the main scene: which screens have news for the player (HasNews, keyed by
/// NoticeTypeEnum / NoviceGuideUIType value) and which features were newly unlocked, shown as red
/// dots on the main UI.
/// </summary>
public class MainSceneManager
{
    private static MainSceneManager instance;

    /// <summary>Whether the screen of the key has news; a key never reported is absent.</summary>
    public static Dictionary<int, bool> HasNews = new Dictionary<int, bool>();

    public static MainSceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MainSceneManager();
            }
            return instance;
        }
    }

    /// <summary>Records the news state of a screen, as a server reply reports it, and shows it.</summary>
    public static void SetHasNews(int index, bool isShow)
    {
        HasNews[index] = isShow;
        if (MainUIMediator.Instance != null)
        {
            MainUIMediator.Instance.ShowNewsTips(index, isShow);
        }
    }

    /// <summary>
    /// Records the unlock state of a feature, as a server reply reports it: a key in the role's
    /// LimitDic means unlocked, 1 newly unlocked. The main UI marks a new one. A reply that comes
    /// before the role is loaded only reaches the main UI.
    /// </summary>
    public static void SetNewGuide(LimitIdEum type, int isOpen)
    {
        Role role = UIDataManager.Instance.role;
        if (role != null)
        {
            role.LimitDic[type] = isOpen;
        }
        if (MainUIMediator.Instance != null)
        {
            MainUIMediator.Instance.ShowNewGuide(type, isOpen);
        }
    }

    /// <summary>Shows the news known so far on the main UI, when the main scene is entered.</summary>
    public void InitStart()
    {
        foreach (KeyValuePair<int, bool> news in HasNews)
        {
            MainUIMediator.Instance.ShowNewsTips(news.Key, news.Value);
        }
    }

    /// <summary>Closes the tip boxes of the main scene, before another screen opens.</summary>
    public void CloseAllTips()
    {
        TipsBoxView.Instance.Show(false);
    }
}
