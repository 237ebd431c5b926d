/// <summary>
/// Mediator of the arena (OPEN_CHALLENGE). ChallengeBtn starts a fight against the opponent of an
/// arena slot; the record list writes the player's rank through view. Its opening comes with the
/// screens that nothing opens yet.
/// </summary>
public class ChallengeMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "ChallengeMediator";
    public static ChallengeMediator Instance;
    public ChallengeView view;

    public ChallengeMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }

    /// <summary>
    /// Opens the line-up screen for an arena fight against the role, as a revenge from the record
    /// does; an empty slot (null) does nothing.
    /// </summary>
    public void ChallengeBtn(JjcRole role)
    {
        if (role == null)
        {
            return;
        }
        Global.ChallengeRole = role;
        GameManager.GAMEMODE = GameManager.GameMODE.EXPERIENCE;
        SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;
        SendNotification(PureMVCConst.OPEN_EMBATTLE);
    }
}
