/// <summary>
/// Mediator of the daily login award screen (OPEN_LOGINAWARD); HeartChek destroys it when the day
/// changes so it reloads. Its view comes with the screens that nothing opens yet.
/// </summary>
public class LoginAwardMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "LoginAwardMediator";
    public static LoginAwardMediator Instance;

    public LoginAwardMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }
}
