/*
 * Instance gives one shared scene-change loading screen, built from the top panel's ProgressBar
 * object on first use and hidden until shown.
 */
using UnityEngine;

/// <summary>
/// The loading screen of scene changes.
/// </summary>
public class ProgressBar : Progress
{
    private static ProgressBar instance;

    public ProgressBar(GameObject go) : base(go)
    {
    }

    public static ProgressBar Instance
    {
        get
        {
            // A destroyed screen object makes a new instance from a fresh lookup.
            if (instance == null || instance.cachedGO == null)
            {
                instance = new ProgressBar(UITool.FindUIGameObject("ProgressBar", UITool.PanelType.Top));
                instance.Show(false);
            }
            return instance;
        }
    }
}
