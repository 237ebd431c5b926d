/// <summary>
/// Mediator of the famous generals activity screen (OPEN_NGACTIVITY). Its view comes with the
/// screens that nothing opens yet.
/// </summary>
public class NewGeneralsMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NewGeneralsMediator";

    public NewGeneralsMediator() : base(MEDIATOR_NAME)
    {
    }
}
