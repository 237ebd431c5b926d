/// <summary>
/// Mediator of the ranking screen (OPEN_Rank). Its view comes with the screens that nothing opens
/// yet.
/// </summary>
public class RankMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "RankMediator";

    public RankMediator() : base(MEDIATOR_NAME)
    {
    }
}
