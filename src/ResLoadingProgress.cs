/*
 * Lazily builds one shared loading screen for the resource update check from the Top panel's
 * "ResLoadingProgress" object, starting it hidden.
 */
using UnityEngine;

/// <summary>
/// The loading screen of the resource update check.
/// </summary>
public class ResLoadingProgress : Progress
{
    private static ResLoadingProgress instance;

    public ResLoadingProgress(GameObject go) : base(go)
    {
    }

    public static ResLoadingProgress Instance
    {
        get
        {
            // A destroyed GameObject also triggers a rebuild, so an instance whose screen is gone
            // is not returned.
            if (instance == null || instance.cachedGO == null)
            {
                instance = new ResLoadingProgress(UITool.FindUIGameObject("ResLoadingProgress", UITool.PanelType.Top));
                instance.Show(false);
            }
            return instance;
        }
    }
}
