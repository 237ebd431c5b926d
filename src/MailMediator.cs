/// <summary>
/// Mediator of the mail screen. A server reply that reports new mail sets refresh, so the list is
/// loaded again the next time the screen opens. Its view comes with the screens that nothing opens
/// yet.
/// </summary>
public class MailMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "MailMediator";
    public static MailMediator Instance;
    /// <summary>Whether the mail list has to be loaded again.</summary>
    public bool refresh;

    public MailMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }
}
