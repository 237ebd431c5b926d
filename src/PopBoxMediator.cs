/// <summary>
/// Mediator of the pop-up box that shows what a player received. Its view comes with the screens
/// that nothing opens yet.
/// </summary>
public class PopBoxMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "PopBoxMediator";

    public PopBoxMediator() : base(MEDIATOR_NAME)
    {
    }
}
