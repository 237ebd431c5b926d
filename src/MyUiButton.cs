/*
 * Button component for the embattle view. Start reads the tutorial step, finds the parent
 * UiEmbattle and shows the guide object only when the step is 3, and OnDisable resets HasCommit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class MyUiButton : MonoBehaviour
{
    public GameObject guide;

    public enum ButtonType
    {
        Commit,
        Details,
        ChangeMode,
    }

    public CardItem CurrentCard;
    public int CurrentMode = 0;
    public GameObject CurrentOb;
    public bool HasCommit;
    private UiEmbattle _uiEmbattle;

    public UILabel MyLabel;

    public int step; 

    public ButtonType MyButtonType = ButtonType.Commit;


    void Start()
    {
        // Requires UIDataManager.Instance.role to be set when Start runs.
        step = UIDataManager.Instance.role.RoleInfo.TutorialStep;
        _uiEmbattle = NGUITools.FindInParents<UiEmbattle>(transform.parent);      
        if(step != 3)
        {
            return;
        }
        guide.SetActive(true);
    }

    /// <summary>
    /// Collects the card ids of every hero in every enemy wave, then each player team card id, in
    /// that order, keeping duplicates.
    /// </summary>
    private List<string> GetResMs()
    {
        var ids = new List<string>();
        foreach (HeroWaveConfig heroWaveConfig in DataSource.CurrentEnemyZhen.Waves)
        {
            ids.AddRange(heroWaveConfig.Heros.Select(heroInfo => heroInfo.Value._id));
        }
        foreach (BattleConfig battleconfig in DataSource.CurrentPlyaerTeam)
        {
            string cardId = battleconfig.hero.CardId;
            ids.Add(cardId);
        }
        return ids;
    }

    void OnDisable()
    {
        HasCommit = false;
    }
}
