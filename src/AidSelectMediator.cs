/// <summary>
/// Mediator of the helper choice before a battle. Its view comes with the screens that nothing
/// opens yet.
/// </summary>
public class AidSelectMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "AidSelectMediator";

    public AidSelectMediator() : base(MEDIATOR_NAME)
    {
    }
}
