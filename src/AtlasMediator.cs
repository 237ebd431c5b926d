/// <summary>
/// Mediator of the card atlas (OPEN_ATLAS_VIEW). A change of the card collection sets needFresh, so
/// the atlas is drawn again the next time it opens. Its view comes with the screens that nothing
/// opens yet.
/// </summary>
public class AtlasMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "AtlasMediator";
    public static AtlasMediator Instance;
    /// <summary>Whether the atlas has to be drawn again.</summary>
    public bool needFresh;

    public AtlasMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }
}
