/// <summary>
/// Mediator of the stage information shown before a stage battle; the screen it covered is reopened
/// after the battle. Its view comes with the screens that nothing opens yet.
/// </summary>
public class MapMessageMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "MapMessageMediator";
    public static MapMessageMediator Instance;

    public MapMessageMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }
}
