using UnityEngine;

/// <summary>
/// The prize of an experience battle, shown over the screen when its box has opened; a click on it
/// closes it.
/// </summary>
public class NewExperiencePrizeView : BaseView
{
    private static NewExperiencePrizeView instance;

    public NewExperiencePrizeView(GameObject go) : base(go)
    {
    }

    public static NewExperiencePrizeView Instace
    {
        get
        {
            if (instance == null || instance.cachedGO == null)
            {
                instance = new NewExperiencePrizeView(UITool.FindUIGameObject("NewExperiencePrizeView", UITool.PanelType.Top));
                instance.Show(false);
            }
            return instance;
        }
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(cachedGO).onClick = OnClose;
    }

    private void OnClose(GameObject source)
    {
        Show(false);
    }
}
