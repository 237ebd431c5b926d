/// <summary>
/// Mediator of the system settings screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class SystemMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "SystemMediator";

    public SystemMediator() : base(MEDIATOR_NAME)
    {
    }
}
