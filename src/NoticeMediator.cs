/// <summary>
/// Mediator of the notice screen (OPEN_NOTICE). Its view comes with the screens that nothing opens
/// yet.
/// </summary>
public class NoticeMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NoticeMediator";

    public NoticeMediator() : base(MEDIATOR_NAME)
    {
    }
}
