/// <summary>
/// Mediator of the player information screen. Its view comes with the screens that nothing opens
/// yet.
/// </summary>
public class PlayerInfoMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "PlayerInfoMediator";

    public PlayerInfoMediator() : base(MEDIATOR_NAME)
    {
    }
}
