using UnityEngine;

/// <summary>
/// The character screen; Tab names the part it opens on (OPEN_CHARACTAR's body).
/// </summary>
public class CharactarView : BasePanel
{
    public enum Tab
    {
        /// <summary>The card bag.</summary>
        Bag,
    }

    public CharactarView(GameObject go) : base(go)
    {
    }
}
