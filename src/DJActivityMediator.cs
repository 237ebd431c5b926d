/// <summary>
/// Mediator of the double egg activity screen (OPEN_DJACTIVITY). Its view comes with the screens
/// that nothing opens yet.
/// </summary>
public class DJActivityMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "DJActivityMediator";

    public DJActivityMediator() : base(MEDIATOR_NAME)
    {
    }
}
