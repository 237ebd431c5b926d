/// <summary>
/// Mediator of the activity notice screen (OPEN_ACTIVITYNOTICE). Its view comes with the screens
/// that nothing opens yet.
/// </summary>
public class ActivityNoticeMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "ActivityNoticeMediator";

    public ActivityNoticeMediator() : base(MEDIATOR_NAME)
    {
    }
}
