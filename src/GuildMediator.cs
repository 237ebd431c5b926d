/// <summary>
/// Mediator of the guild screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class GuildMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "GuildMediator";

    public GuildMediator() : base(MEDIATOR_NAME)
    {
    }
}
