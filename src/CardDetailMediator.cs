/// <summary>
/// Mediator of the card detail screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class CardDetailMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "CardDetailMediator";

    public CardDetailMediator() : base(MEDIATOR_NAME)
    {
    }
}
