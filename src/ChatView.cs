using UnityEngine;

/// <summary>
/// The chat screen; Tab names its channels, each with its own room and message list.
/// </summary>
public class ChatView : BasePanel
{
    public enum Tab
    {
        world,
        guild,
    }

    public ChatView(GameObject go) : base(go)
    {
    }
}
