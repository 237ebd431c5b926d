/// <summary>
/// Mediator of the announcement shown on the main scene (OPEN_ANOTICE_VIEW). FirstShow asks for it
/// once per login. Its view comes with the screens that nothing opens yet.
/// </summary>
public class AnnouncementMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "AnnouncementMediator";
    public static AnnouncementMediator Instance;
    private bool shown;

    public AnnouncementMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the announcement the first time the main scene is entered after login; later calls do
    /// nothing. A new login registers a new mediator, which shows it again.
    /// </summary>
    public void FirstShow()
    {
        if (shown)
        {
            return;
        }
        shown = true;
        SendNotification(PureMVCConst.OPEN_ANOTICE_VIEW);
    }
}
