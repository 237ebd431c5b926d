/// <summary>
/// Mediator of the Valentine activity screen. Its view comes with the screens that nothing opens
/// yet.
/// </summary>
public class NewValentMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NewValentMediator";

    public NewValentMediator() : base(MEDIATOR_NAME)
    {
    }
}
