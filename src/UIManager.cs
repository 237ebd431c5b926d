using System.Collections.Generic;

/// <summary>
/// Keeps the open screens by layer: a screen opened on a layer covers the one open there, which
/// it reopens on Close when it records it; the main UI is shown and hidden apart.
/// </summary>
public class UIManager
{
    public enum Layer
    {
        MainUI = 0,
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
    }

    private static UIManager instance;
    private readonly List<BaseMediator> displays = new List<BaseMediator>();
    private BaseMediator mainUI;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    public void RegisterMainUI(BaseMediator mediator)
    {
        mainUI = mediator;
    }

    public void ShowMainUI(bool isShow)
    {
        if (mainUI == null)
        {
            return;
        }
        if (isShow)
        {
            PureMVC.Patterns.Facade.Instance.SendNotification("OPEN_MAIN_UI");
        }
        else
        {
            mainUI.Hide();
        }
    }

    public void RegisterDisplay(BaseMediator mediator)
    {
        if (mediator.uiLayer == Layer.MainUI || displays.Contains(mediator))
        {
            return;
        }
        BaseMediator covered = displays.FindLast(m => m.uiLayer == mediator.uiLayer);
        if (covered != null)
        {
            covered.Hide();
            if (mediator.recordLastView)
            {
                mediator.lastMediator = covered;
            }
        }
        displays.Add(mediator);
    }

    public void UnRegisterDisplay(BaseMediator mediator)
    {
        displays.Remove(mediator);
    }

    /// <summary>Closes every open screen, each keeping the screen it covered (by which SceneControl
    /// reopens the chapter map after a stage fight); with closeMainUI the main UI and its main menu too.</summary>
    public void UnRegisterAllDisplay(bool closeMainUI)
    {
        foreach (BaseMediator mediator in displays.ToArray())
        {
            mediator.Hide();
        }
        displays.Clear();
        if (closeMainUI && mainUI != null)
        {
            mainUI.Hide();
            MainMenuMediator.Instance.Hide();
        }
    }
}
