/// <summary>
/// Mediator of the card spirit screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class NoteLingMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NoteLingMediator";

    public NoteLingMediator() : base(MEDIATOR_NAME)
    {
    }
}
