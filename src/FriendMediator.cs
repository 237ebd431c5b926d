/// <summary>
/// Mediator of the friend screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class FriendMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "FriendMediator";

    public FriendMediator() : base(MEDIATOR_NAME)
    {
    }
}
