/// <summary>
/// Mediator of the stamina purchase screen (OPEN_BUYTILI_VIEW). Its view comes with the screens
/// that nothing opens yet.
/// </summary>
public class BuyTiliMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "BuyTiliMediator";

    public BuyTiliMediator() : base(MEDIATOR_NAME)
    {
    }
}
