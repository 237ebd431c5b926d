/// <summary>
/// Mediator of the main menu: the bar of screen buttons that a full-screen view like the battle
/// map pushes aside (through view) while it is open. Its opening comes with the screens that
/// nothing opens yet.
/// </summary>
public class MainMenuMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "MainMenuMediator";
    public static MainMenuMediator Instance;
    public MainMenuView view;

    public MainMenuMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }
}
