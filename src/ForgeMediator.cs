/// <summary>
/// Mediator of the forge screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class ForgeMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "ForgeMediator";

    public ForgeMediator() : base(MEDIATOR_NAME)
    {
    }
}
