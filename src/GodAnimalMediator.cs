/// <summary>
/// Mediator of the god beast screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class GodAnimalMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "GodAnimalMediator";

    public GodAnimalMediator() : base(MEDIATOR_NAME)
    {
    }
}
