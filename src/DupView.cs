using UnityEngine;

/// <summary>
/// The dungeon screen; Tab names the part it opens on (OPEN_DUP's body).
/// </summary>
public class DupView : BasePanel
{
    public enum Tab
    {
        /// <summary>The time-limited dungeons.</summary>
        TimeLimitDup,
        /// <summary>The tower.</summary>
        PataDup,
        /// <summary>The tower's floor rewards.</summary>
        DupPrize,
    }

    public DupView(GameObject go) : base(go)
    {
    }
}
