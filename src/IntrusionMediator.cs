using System.Collections.Generic;

/// <summary>
/// Mediator of the invasion event (OPEN_INTRUSION). zhengconfigs holds the invaders' formations,
/// from which the event view draws the foe it reveals. Its opening comes with the screens that
/// nothing opens yet.
/// </summary>
public class IntrusionMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "IntrusionMediator";
    public static IntrusionMediator Instance;
    /// <summary>The invaders' formations.</summary>
    public List<ZhenConfig> zhengconfigs;

    public IntrusionMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }
}
