/// <summary>
/// Mediator of the task screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class TaskMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "TaskMediator";

    public TaskMediator() : base(MEDIATOR_NAME)
    {
    }
}
