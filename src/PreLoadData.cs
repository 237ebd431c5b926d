using System.Collections.Generic;

/// <summary>
/// Loads what the main scene needs once the role is in: which features are unlocked. Features
/// unlock with the role's level, so CheckSystemOpen loads them again after the level rose.
/// </summary>
public class PreLoadData
{
    private static PreLoadData instance;
    /// <summary>The role level of the last load.</summary>
    private int checkedLevel;

    public static PreLoadData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PreLoadData();
            }
            return instance;
        }
    }

    /// <summary>Loads the unlock states when the main scene is entered after login.</summary>
    public void Init()
    {
        LoadLimits();
    }

    /// <summary>Loads the unlock states again if the role's level rose since the last load.</summary>
    public void CheckSystemOpen()
    {
        if (UIDataManager.Instance.role == null || UIDataManager.Instance.role.RoleInfo.Level <= checkedLevel)
        {
            return;
        }
        LoadLimits();
    }

    private void LoadLimits()
    {
        checkedLevel = UIDataManager.Instance.role.RoleInfo.Level;
        Cmds1.GetLimitDic(data =>
        {
            foreach (KeyValuePair<LimitIdEum, int> limit in data)
            {
                MainSceneManager.SetNewGuide(limit.Key, limit.Value);
            }
        });
    }
}
