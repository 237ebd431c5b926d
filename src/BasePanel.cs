using UnityEngine;

/// <summary>
/// The view of a whole screen, opened and closed by its mediator.
/// </summary>
public class BasePanel : BaseView
{
    public BasePanel(GameObject go) : base(go)
    {
    }
}
