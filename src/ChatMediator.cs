/// <summary>
/// Mediator of the chat screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class ChatMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "ChatMediator";

    public ChatMediator() : base(MEDIATOR_NAME)
    {
    }
}
