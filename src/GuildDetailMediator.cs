/// <summary>
/// Mediator of the guild detail screen. Its view comes with the screens that nothing opens yet.
/// </summary>
public class GuildDetailMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "GuildDetailMediator";

    public GuildDetailMediator() : base(MEDIATOR_NAME)
    {
    }
}
