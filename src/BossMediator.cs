/// <summary>
/// Mediator of the strong enemy screen (Open_Boss). Its view comes with the screens that nothing
/// opens yet.
/// </summary>
public class BossMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "BossMediator";

    public BossMediator() : base(MEDIATOR_NAME)
    {
    }
}
