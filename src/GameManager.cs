using UnityEngine;

// Stands in for the battle simulation: the battle's mode, the calls other code makes on it, and a battle that is ready at once and ends after BattleTime.
public class GameManager : MonoBehaviour
{
    public enum GameMODE
    {
        /// <summary>A stage battle.</summary>
        NORMAL,
        /// <summary>The opening battle of a new player.</summary>
        SHOWGAME,
        EXPERIENCE,
        INTRUSION,
    }

    /// <summary>The seconds a battle lasts.</summary>
    public const float BattleTime = 3f;

    /// <summary>The mode of the next battle.</summary>
    public static GameMODE GAMEMODE;
    public bool SkillCanUse;

    void Awake()
    {
        DataSource.GameManager = this;
    }

    /// <summary>
    /// The battle is ready: the fight scene's loading ends. The opening battle begins with the
    /// guide's cutscene and dialog (which call SetupShowGame); any other battle is fought at once.
    /// </summary>
    void Start()
    {
        SceneControl.Instance.SceneFightReady();
        if (GAMEMODE == GameMODE.SHOWGAME)
        {
            GuideMananger.Instance.Creat_DialogBox();
        }
        else
        {
            Invoke("EndBattle", BattleTime);
        }
    }

    /// <summary>Starts the opening battle once its dialog is over; its end plays the guide's second cutscene.</summary>
    public void SetupShowGame()
    {
        Invoke("EndShowGame", BattleTime);
    }

    /// <summary>A strong enemy appeared (a server reply names it).</summary>
    public void BossAppearMs(string enemyId)
    {
    }

    private void EndShowGame()
    {
        GuideMananger.Instance.Go_DialogBox2();
    }

    /// <summary>The battle is over: back to the UI level, which reopens the screen the battle came from.</summary>
    private void EndBattle()
    {
        SceneControl.Instance.LoadUILevel(null);
    }
}
