/// <summary>
/// Mediator of the national war screen (OPEN_NATIONAL_VIEW). Its view comes with the screens that
/// nothing opens yet.
/// </summary>
public class NationalWarMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NationalWarMediator";

    public NationalWarMediator() : base(MEDIATOR_NAME)
    {
    }
}
