/// <summary>
/// Mediator of the dungeon screen (OPEN_DUP); HeartChek destroys it when the day changes so it
/// reloads. Its view comes with the screens that nothing opens yet.
/// </summary>
public class DupMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "DupMediator";
    public static DupMediator Instance;

    public DupMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }
}
