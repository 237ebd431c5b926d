/// <summary>
/// Mediator of the experience battle screen (OPEN_EXPERICENCE_VIEW). Its view comes with the
/// screens that nothing opens yet.
/// </summary>
public class NewExperienceMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NewExperienceMediator";

    public NewExperienceMediator() : base(MEDIATOR_NAME)
    {
    }
}
