/// <summary>
/// Mediator of the fund activity screen (OPEN_FUND_VIEW). Its view comes with the screens that
/// nothing opens yet.
/// </summary>
public class FundActivitiesMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "FundActivitiesMediator";

    public FundActivitiesMediator() : base(MEDIATOR_NAME)
    {
    }
}
