/// <summary>
/// Loads a group of resource files through ResManager and reports the share loaded on a progress
/// screen.
/// </summary>
public class ResTool
{
    /// <param name="loadAll">Whether every file of the group loaded without error.</param>
    public delegate void OnGroupResLoaded(bool loadAll);

    public static void GetGroupRes(string[] paths, string text, OnGroupResLoaded callBack, Progress progress)
    {
        if (progress != null && !string.IsNullOrEmpty(text))
        {
            progress.SetText(text);
        }
        if (paths.Length == 0)
        {
            callBack(true);
            return;
        }
        int done = 0;
        int loaded = 0;
        foreach (string path in paths)
        {
            ResManager.Instance.GetRes(path, delegate(ResLoader loader)
            {
                done++;
                if (!loader.loadError)
                {
                    loaded++;
                }
                if (progress != null)
                {
                    progress.Update((float)done / paths.Length);
                }
                if (done == paths.Length && callBack != null)
                {
                    callBack(loaded == paths.Length);
                }
            });
        }
    }
}
