/// <summary>
/// The notification names that the battle screens use, under the facade's name; each equals the
/// PureMVCConst name that the other files send.
/// </summary>
public static class ApplicationFacade
{
    public const string OPEN_BATTLE = PureMVCConst.OPEN_BATTLE;
    public const string CLOSE_BATTLE = PureMVCConst.CLOSE_BATTLE;
    public const string UPDATE_BATTLE_LEVEL_STAR = PureMVCConst.UPDATE_BATTLE_LEVEL_STAR;
    public const string UPDATE_ROLE_INFO = PureMVCConst.UPDATE_ROLE_INFO;
    public const string ADD_STRENGTH_GUILD = PureMVCConst.ADD_STRENGTH_GUILD;
    public const string ADD_BATTILE_GUILD = PureMVCConst.ADD_BATTILE_GUILD;
    public const string ADD_EVOlE_GUILD = PureMVCConst.ADD_EVOlE_GUILD;
    public const string ADD_FIGHT_GUILD = PureMVCConst.ADD_FIGHT_GUILD;
    public const string ADD_START_GUILD = PureMVCConst.ADD_START_GUILD;
    public const string ADD_HARDDUP_GUILD = PureMVCConst.ADD_HARDDUP_GUILD;
    public const string ADD_EQUIMENT_GUILD = PureMVCConst.ADD_EQUIMENT_GUILD;
}
