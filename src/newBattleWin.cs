// Stands in for the battle simulation's win screen: 1 after a win that returns to the main scene.
public class newBattleWin
{
    public static int newBattleWinLab;
}
