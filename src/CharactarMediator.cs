/// <summary>
/// Mediator of the character screen (OPEN_CHARACTAR). Its view comes with the screens that nothing
/// opens yet.
/// </summary>
public class CharactarMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "CharactarMediator";

    public CharactarMediator() : base(MEDIATOR_NAME)
    {
    }
}
