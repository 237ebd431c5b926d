using UnityEngine;

// Stands in for the battle simulation: the battle's mode and the calls other code makes on it.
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

    /// <summary>The mode of the next battle.</summary>
    public static GameMODE GAMEMODE;
    public bool SkillCanUse;

    /// <summary>Starts the opening battle once its dialog is over.</summary>
    public void SetupShowGame()
    {
    }

    /// <summary>A strong enemy appeared (a server reply names it).</summary>
    public void BossAppearMs(string enemyId)
    {
    }
}
