/// <summary>
/// Mediator of the lucky wheel screen (OPEN_BIGWHEEL_VIEW). Its view comes with the screens that
/// nothing opens yet.
/// </summary>
public class BigWheelMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "BigWheelMediator";

    public BigWheelMediator() : base(MEDIATOR_NAME)
    {
    }
}
