/// <summary>
/// Mediator of the card attribute screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class CardAttributeMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "CardAttributeMediator";

    public CardAttributeMediator() : base(MEDIATOR_NAME)
    {
    }
}
