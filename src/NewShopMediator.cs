/// <summary>
/// Mediator of the shop screen (UPDATE_NEWSHOP). Its view comes with the screens that nothing opens
/// yet.
/// </summary>
public class NewShopMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NewShopMediator";

    public NewShopMediator() : base(MEDIATOR_NAME)
    {
    }
}
