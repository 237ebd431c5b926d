/// <summary>
/// Mediator of the fragment compound screen. Its view comes with the screens that nothing opens
/// yet.
/// </summary>
public class CompoundMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "CompoundMediator";

    public CompoundMediator() : base(MEDIATOR_NAME)
    {
    }
}
