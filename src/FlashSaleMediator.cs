/// <summary>
/// Mediator of the flash sale screen (OPEN_FLASHSALE). Its view comes with the screens that nothing
/// opens yet.
/// </summary>
public class FlashSaleMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "FlashSaleMediator";

    public FlashSaleMediator() : base(MEDIATOR_NAME)
    {
    }
}
