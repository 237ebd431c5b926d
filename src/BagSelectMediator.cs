/// <summary>
/// Mediator of the card bag picker that other screens open to choose cards; Type says what the
/// cards are chosen for. Its view comes with the screens that nothing opens yet.
/// </summary>
public class BagSelectMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "BagSelectMediator";

    /// <summary>What the picked cards are for.</summary>
    public enum Type
    {
        /// <summary>Material cards that a card upgrade consumes.</summary>
        BagUpgradeMaterial,
    }

    public BagSelectMediator() : base(MEDIATOR_NAME)
    {
    }
}
