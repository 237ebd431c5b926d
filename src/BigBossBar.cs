using UnityEngine;

/// <summary>
/// The loading screen of a scene change into a boss battle.
/// </summary>
public class BigBossBar : Progress
{
    private static BigBossBar instance;

    public BigBossBar(GameObject go) : base(go)
    {
    }

    public static BigBossBar Instance
    {
        get
        {
            if (instance == null || instance.cachedGO == null)
            {
                instance = new BigBossBar(UITool.FindUIGameObject("BigBossBar", UITool.PanelType.Top));
                instance.Show(false);
            }
            return instance;
        }
    }
}
