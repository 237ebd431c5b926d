/*
 * Shows the player's arena challenge log as a single-column scroll list and handles the revenge
 * path from a log row. Show(true) hides the list behind a loading indicator and requests the log
 * with Cmds1.Revenge. Its callback refills the list with ChallengeRecordItem rows and copies the
 * returned rank into the role data and the main arena panel. AgainBtnDelegate and AgainCallback
 * share UiGameInfo.GAME_STATE, using the value 5 as a busy flag.
 */
using System.Linq;
using Data.Scripts.Net;
using PureMVC.Patterns;
using UnityEngine;

public class ChallengeRecordView : BaseView
{
    GameObject closeBtn;
    ClipView clipView;
    private bool Init = true;

    public ChallengeRecordView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Button_Close").gameObject;
        MouseClickEvent.Get(closeBtn).onClick = ClickCloseBtn;
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        // Rows stack one per line, 130 units apart vertically.
        clipView.Padding = new Vector2(0, 130);
        clipView.MaxPerLine = 1;
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        ChallengeRecordItem ret = new ChallengeRecordItem(itemGO, itemVO);
        ret.toggleValue = false;
        return ret;
    }

    void ClickCloseBtn(GameObject itemGO)
    {
        Show(false);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            Init = false;
            UITool.ShowLoading(true, true, string.Empty);
            // The list stays hidden until the reply arrives, so no stale rows show while loading.
            clipView.Show(false);
            Cmds1.Revenge((list) =>
            {
                UITool.ShowLoading(false, true, string.Empty);
                clipView.Show(true);
                clipView.ResetAllItem<JjcLogConfig>(list.JjcLogLists);
                UIDataManager.Instance.role.jjcRank = list.rank;
                ChallengeMediator.Instance.view.SetMyRankingUiLabel(list.rank.ToString());
            });
        }
    }

    //再次挑战
    public void AgainBtnDelegate(JjcLogConfig jjcSaveConfig)
    {
        // A second tap while GAME_STATE is 5 only logs and returns; otherwise the flag is set to
        // 5.
        if (UiGameInfo.GAME_STATE == 5)
        {
            Debug.Log("正在连接服务器!");
            return;
        }

        UiGameInfo.GAME_STATE = 5;
        Debug.Log("向 " + jjcSaveConfig + "发起复仇!");
    }

    void AgainCallback(JjcRole role)
    {
        // The busy flag is cleared before the null check, so a null role does not leave it at 5.
        if (UiGameInfo.GAME_STATE == 5)
            UiGameInfo.GAME_STATE = 0;

        if (role == null)
        {
            Debug.Log("get role from id. role is null!");
            return;
        }

        Global.ChallengeRole = role;
        GameManager.GAMEMODE = GameManager.GameMODE.EXPERIENCE;
        Show(false);
        SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;
        Facade.Instance.SendNotification("OPEN_EMBATTLE");
    }

}
