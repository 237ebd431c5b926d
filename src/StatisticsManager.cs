using System.Collections.Generic;
using Sphere;
using UnityEngine;

/// <summary>
/// Reports the player's way through the game to the analytics service: sign-in, the role, gold and
/// coin spent, the screens and scenes entered. Each event carries the platform, the user, the server
/// and the device; the role's events carry the role too.
/// </summary>
public class StatisticsManager
{
    public static readonly StatisticsManager Instance = new StatisticsManager();

    /// <summary>The MonoBehaviour that runs the coroutines of the services.</summary>
    public static MonoBehaviour carrier;

    /// <summary>The sign-in platform.</summary>
    public int Plat_Id;
    /// <summary>The user id of the sign-in platform.</summary>
    public string UserId = string.Empty;
    public string serverId = string.Empty;
    /// <summary>The name of the hero chosen when the role was made.</summary>
    public string role_type = string.Empty;
    /// <summary>Ticks of the time the role was made.</summary>
    public string create_time = string.Empty;

    /// <summary>Gold (diamonds) left before a spending, and the kind of the spending.</summary>
    public int remain_Gold;
    public int GoldType;
    /// <summary>Coins left before a spending, and the kind of the spending.</summary>
    public int remain_Coin;
    public int CoinType;

    /// <summary>The device: model, IMEI, network, operator, and its hash id.</summary>
    public string model = string.Empty;
    public string IMEI = string.Empty;
    public string net = string.Empty;
    public string operators = string.Empty;
    public string utma = string.Empty;

    public void AccountLogin()
    {
        Send("AccountLogin", new Dictionary<string, object>());
    }

    /// <summary>A new role got its name.</summary>
    public void AddUser()
    {
        Send("AddUser", RoleValues());
    }

    /// <summary>The account was activated with a code.</summary>
    public void LogActive()
    {
        Send("LogActive", new Dictionary<string, object>());
    }

    public void PlayerLogin()
    {
        Send("PlayerLogin", RoleValues());
    }

    public void LevelUpdate()
    {
        Send("LevelUpdate", RoleValues());
    }

    /// <summary>The role's state, sent every half hour of play.</summary>
    public void RoelUpate()
    {
        Send("RoleUpdate", RoleValues());
    }

    public void LogUserGold()
    {
        Dictionary<string, object> values = RoleValues();
        values["remain_gold"] = remain_Gold;
        values["gold_type"] = GoldType;
        Send("LogUserGold", values);
    }

    public void LogUserCoin()
    {
        Dictionary<string, object> values = RoleValues();
        values["remain_coin"] = remain_Coin;
        values["coin_type"] = CoinType;
        Send("LogUserCoin", values);
    }

    public void FinishCreate()
    {
        Send("FinishCreate", new Dictionary<string, object>());
    }

    public void FinishCreateRoleType()
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        values["role_type"] = role_type;
        Send("FinishCreateRoleType", values);
    }

    public void EnterUserInterface()
    {
        Send("EnterUserInterface", new Dictionary<string, object>());
    }

    public void EnterRoleTypeInterface()
    {
        Send("EnterRoleTypeInterface", new Dictionary<string, object>());
    }

    public void IntoGameLoading()
    {
        Send("IntoGameLoading", new Dictionary<string, object>());
    }

    public void IntoGame()
    {
        Send("IntoGame", new Dictionary<string, object>());
    }

    public void IntoFightLoading()
    {
        Send("IntoFightLoading", new Dictionary<string, object>());
    }

    public void IntoFight()
    {
        Send("IntoFight", new Dictionary<string, object>());
    }

    private Dictionary<string, object> RoleValues()
    {
        Role role = UIDataManager.Instance.role;
        Dictionary<string, object> values = new Dictionary<string, object>();
        values["role_id"] = role._id;
        values["nick"] = role.Nick;
        values["level"] = role.RoleInfo.Level;
        values["create_time"] = create_time;
        return values;
    }

    private void Send(string eventName, Dictionary<string, object> values)
    {
        values["plat_id"] = Plat_Id;
        values["user_id"] = UserId;
        values["server_id"] = serverId;
        values["model"] = model;
        values["imei"] = IMEI;
        values["net"] = net;
        values["operators"] = operators;
        values["utma"] = utma;
        TalkingDataGA.OnEvent(eventName, values);
    }
}
