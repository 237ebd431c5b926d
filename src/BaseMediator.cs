using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// Mediator of one screen: Init builds its GameObject and view the first time it opens; Open and
/// CloseView show and hide it on its UIManager layer; Close returns to the screen it covered.
/// </summary>
public class BaseMediator : Mediator
{
    public const string MEDIATOR_NAME = "BaseMediator";

    protected UIManager.Layer _uiLayer = UIManager.Layer.First;
    protected GameObject go;
    protected BaseView baseView;
    /// <summary>Whether the screen this one covers is reopened when this one closes.</summary>
    protected bool recordLast = true;
    protected bool playUIAnimation = true;
    /// <summary>Whether the screen is shown; flagging a hidden screen open shows it again.</summary>
    public bool isOpen
    {
        get { return open; }
        set
        {
            if (value && !open)
            {
                OpenView();
            }
            open = value;
        }
    }
    private bool open;
    /// <summary>The screen this one covered, reopened on Close.</summary>
    public BaseMediator lastMediator;

    public BaseMediator(string mediatorName) : base(mediatorName)
    {
    }

    public UIManager.Layer uiLayer
    {
        get { return _uiLayer; }
    }

    public bool recordLastView
    {
        get { return recordLast; }
    }

    protected virtual void Init()
    {
        AddEvent();
    }

    protected virtual void AddEvent()
    {
    }

    protected void OpenView()
    {
        if (go == null)
        {
            Init();
        }
        Open();
    }

    protected virtual void Open()
    {
        open = true;
        UIManager.Instance.RegisterDisplay(this);
        if (baseView != null)
        {
            baseView.Show(true);
        }
    }

    protected void CloseView()
    {
        if (!isOpen && go == null)
        {
            return;
        }
        isOpen = false;
        if (baseView != null)
        {
            baseView.Show(false);
        }
        UIManager.Instance.UnRegisterDisplay(this);
    }

    /// <summary>Hides the screen, as CloseView does, from outside the mediator.</summary>
    public void Hide()
    {
        CloseView();
    }

    public virtual void Close()
    {
        CloseView();
        BaseMediator last = lastMediator;
        lastMediator = null;
        if (last != null && !last.isOpen)
        {
            last.OpenView();
        }
    }

    public virtual void Destory()
    {
        CloseView();
        if (go != null)
        {
            Object.Destroy(go);
        }
        go = null;
        baseView = null;
        lastMediator = null;
    }

    public virtual void Update()
    {
        if (baseView != null)
        {
            baseView.Update();
        }
    }
}
