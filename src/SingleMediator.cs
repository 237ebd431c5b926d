/// <summary>
/// Mediator of the singles' day activity screen (OPEN_SINGLE). Its view comes with the screens that
/// nothing opens yet.
/// </summary>
public class SingleMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "SingleMediator";

    public SingleMediator() : base(MEDIATOR_NAME)
    {
    }
}
