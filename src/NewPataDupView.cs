using UnityEngine;

/// <summary>
/// The tower dungeon view. Its data and scroll state are kept across openings in statics, which
/// HeartChek resets when the day changes.
/// </summary>
public class NewPataDupView : BasePanel
{
    /// <summary>
    /// The tower's data from the server; null makes the next opening load it again. Its shape
    /// comes with the view itself.
    /// </summary>
    public static object pataAllData;
    /// <summary>Whether the next opening scrolls to the player's current floor.</summary>
    public static bool MoveToIndex = true;

    public NewPataDupView(GameObject go) : base(go)
    {
    }
}
