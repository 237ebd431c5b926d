using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the battle line-up screen (OPEN_EMBATTLE). The line-up board is not in the files, so
/// the fight that SceneControl.battleType names (an arena challenge, an invasion attack) starts at
/// once with the role's line-up; the arena's defence (UiEmbattle.IsDefence) is that same line-up, so
/// setting it starts nothing.
/// </summary>
public class EmbattleMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "EmbattleMediator";

    public EmbattleMediator() : base(MEDIATOR_NAME)
    {
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_EMBATTLE);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        if (UiEmbattle.IsDefence)
        {
            UiEmbattle.IsDefence = false;
            return;
        }
        // Not a stage of the map: the fight scene's default stage.
        SceneControl.Instance.LoadFightLevel(0, 0);
    }
}
