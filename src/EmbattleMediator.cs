/// <summary>
/// Mediator of the battle line-up screen (OPEN_EMBATTLE). Its view comes with the screens that
/// nothing opens yet.
/// </summary>
public class EmbattleMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "EmbattleMediator";

    public EmbattleMediator() : base(MEDIATOR_NAME)
    {
    }
}
