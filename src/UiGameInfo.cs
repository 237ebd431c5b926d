// Stands in for the battle simulation's game state: 5 while an arena revenge request is pending.
public class UiGameInfo
{
    public static int GAME_STATE;
}
