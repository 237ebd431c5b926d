/// <summary>
/// Mediator of the guild icon setting screen. Its view comes with the screens that nothing opens
/// yet.
/// </summary>
public class GuildIconSettingMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "GuildIconSettingMediator";

    public GuildIconSettingMediator() : base(MEDIATOR_NAME)
    {
    }
}
