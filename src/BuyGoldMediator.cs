/// <summary>
/// Mediator of the coin purchase screen (OPEN_BUYGOLD_VIEW). Its view comes with the screens that
/// nothing opens yet.
/// </summary>
public class BuyGoldMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "BuyGoldMediator";

    public BuyGoldMediator() : base(MEDIATOR_NAME)
    {
    }
}
