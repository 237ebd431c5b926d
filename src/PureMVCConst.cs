/// <summary>
/// Notification names sent through the facade. Each value is the name itself, so a file that sends
/// the name as a string literal and a mediator that lists the constant meet.
/// </summary>
public class PureMVCConst
{
    // Login and the main scene
    public const string OPEN_LOGIN = "OPEN_LOGIN";
    /// <summary>
    /// Like each name here, changing only the value, or only the literal a sender uses, leaves
    /// senders and listeners apart, since the facade matches names as exact strings.
    /// </summary>
    public const string CLOSE_LOGIN = "CLOSE_LOGIN";
    public const string SHOWSELECT = "SHOWSELECT";
    public const string INITSEVERLIST = "INITSEVERLIST";
    public const string OPEN_MAIN_UI = "OPEN_MAIN_UI";
    public const string OPEN_MAIN_MENU = "OPEN_MAIN_MENU";
    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";
    public const string UPDATE_ROLE_ICON = "UPDATE_ROLE_ICON";
    public const string OPEN_ANOTICE_VIEW = "OPEN_ANOTICE_VIEW";
    public const string CLOSE_ANOTICE_VIEW = "CLOSE_ANOTICE_VIEW";
    public const string OPEN_NOTICE = "OPEN_NOTICE";
    public const string OPEN_NOTICE_VIEW = "OPEN_NOTICE_VIEW";
    public const string OPEN_ACTIVITYNOTICE = "OPEN_ACTIVITYNOTICE";
    public const string OPEN_CHAT = "OPEN_CHAT";

    // Store, shops and charges
    public const string OPEN_STORE = "OPEN_STORE";
    public const string OPEN_NEWSHOP = "OPEN_NEWSHOP";
    public const string UPDATE_NEWSHOP = "UPDATE_NEWSHOP";
    public const string OPEN_VIP_VIEW = "OPEN_VIP_VIEW";
    public const string REFRESH_CHARGE = "REFRESH_CHARGE";
    public const string OPEN_BUYGOLD_VIEW = "OPEN_BUYGOLD_VIEW";
    public const string OPEN_BUYTILI_VIEW = "OPEN_BUYTILI_VIEW";

    // Activities
    public const string OPEN_NEWACTIVITY = "OPEN_NEWACTIVITY";
    /// <summary>
    /// UPDATA_NEWACTIVITY and UPDATA_ACTIVITY keep the UPDATA spelling in both name and value, so a
    /// sender that writes UPDATE instead reaches no mediator.
    /// </summary>
    public const string UPDATA_NEWACTIVITY = "UPDATA_NEWACTIVITY";
    public const string UPDATA_ACTIVITY = "UPDATA_ACTIVITY";
    public const string OPEN_LEVELACTIVITY = "OPEN_LEVELACTIVITY";
    public const string CLOSE_LEVELACTIVITY = "CLOSE_LEVELACTIVITY";
    public const string OPEN_LOGINAWARD = "OPEN_LOGINAWARD";
    public const string OPEN_SINGLE = "OPEN_SINGLE";
    public const string SHOW_SINGLE = "SHOW_SINGLE";
    public const string OPEN_FLASHSALE = "OPEN_FLASHSALE";
    public const string OPEN_FUND_VIEW = "OPEN_FUND_VIEW";
    public const string OPEN_DJACTIVITY = "OPEN_DJACTIVITY";
    /// <summary>
    /// NewGeneralsMediator listens for this: each send shows the loading mark, asks the server for
    /// the role's activity, stores it in DataReader.RoleDurationActivity, then opens the screen
    /// with the targets of the activity's first row.
    /// </summary>
    public const string OPEN_NGACTIVITY = "OPEN_NGACTIVITY";
    public const string OPEN_BIGWHEEL_VIEW = "OPEN_BIGWHEEL_VIEW";
    public const string OPEN_Rank = "OPEN_Rank";
    public const string OPEN_ArenaRank = "OPEN_ArenaRank";

    // Cards and equipment
    public const string OPEN_CHARACTAR = "OPEN_CHARACTAR";
    public const string OPEN_ATLAS_VIEW = "OPEN_ATLAS_VIEW";
    public const string OPEN_CARD_ATTRIBUTE = "OPEN_CARD_ATTRIBUTE";
    public const string OPEN_Equip = "OPEN_Equip";
    public const string OPEN_EquipBag = "OPEN_EquipBag";
    public const string UPDATE_EquipBag = "UPDATE_EquipBag";
    public const string OPEN_EquipRefine = "OPEN_EquipRefine";
    public const string CLOSE_EquipRefine = "CLOSE_EquipRefine";
    public const string SELECT_EquipRefine = "SELECT_EquipRefine";
    /// <summary>The older refine screen (EquipRefineMediator), whose main choice leads to refining or decomposing.</summary>
    public const string OPEN_EquipRefineMain = "OPEN_EquipRefineMain";
    public const string SELECT_EquipRefineMain = "SELECT_EquipRefineMain";
    public const string OPEN_BAG_MULTI_SELECT = "OPEN_BAG_MULTI_SELECT";

    // Battles
    public const string OPEN_BATTLE = "OPEN_BATTLE";
    public const string CLOSE_BATTLE = "CLOSE_BATTLE";
    public const string UPDATE_BATTLE_LEVEL_STAR = "UPDATE_BATTLE_LEVEL_STAR";
    public const string OPEN_MAP_MESSAGE = "OPEN_MAP_MESSAGE";
    public const string OPEN_EMBATTLE = "OPEN_EMBATTLE";
    public const string OPEN_DUP = "OPEN_DUP";
    public const string OPEN_CHALLENGE = "OPEN_CHALLENGE";
    public const string REFRESH_CHALLENGE = "REFRESH_CHALLENGE";
    /// <summary>
    /// NewExperienceMediator's comment names this one; the EXPERICENCE spelling is part of the
    /// value and must stay in any literal that sends it.
    /// </summary>
    public const string OPEN_EXPERICENCE_VIEW = "OPEN_EXPERICENCE_VIEW";
    public const string OPEN_NATIONAL_VIEW = "OPEN_NATIONAL_VIEW";
    public const string OPEN_INTRUSION = "OPEN_INTRUSION";
    public const string Open_Boss = "Open_Boss";

    // New-player guide: each asks the screen it names to place the guide marker of the current step
    public const string ADD_ZHAOMU_GUILD = "ADD_ZHAOMU_GUILD";
    public const string ADD_BATTILE_GUILD = "ADD_BATTILE_GUILD";
    public const string ADD_FIGHT_GUILD = "ADD_FIGHT_GUILD";
    /// <summary>
    /// ADD_START_GUILD is the one mapped to group GuideNum.SAM in groupNotifications, so screens of
    /// that group must listen for this name.
    /// </summary>
    public const string ADD_START_GUILD = "ADD_START_GUILD";
    public const string ADD_STRENGTH_GUILD = "ADD_STRENGTH_GUILD";
    public const string ADD_EVOlE_GUILD = "ADD_EVOlE_GUILD";
    public const string ADD_HARDDUP_GUILD = "ADD_HARDDUP_GUILD";
    /// <summary>
    /// A new guide group needs its name here and an entry in NewGuildManager.groupNotifications, or
    /// Announce sends nothing for its steps and no screen is told to place the marker.
    /// </summary>
    public const string ADD_EQUIMENT_GUILD = "ADD_EQUIMENT_GUILD";
}
