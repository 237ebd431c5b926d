using UnityEngine;

/// <summary>
/// The damage ranking of the invasion event, a part of its view.
/// </summary>
public class IntrusionRankView : BaseView
{
    public IntrusionRankView(GameObject go) : base(go)
    {
    }
}
