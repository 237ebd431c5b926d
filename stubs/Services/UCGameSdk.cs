// Stands in for the UC game SDK (UCGameSdk, UCConfig): records calls; login answers success for the sign-in user, a payment answers not paid.
using System.Collections.Generic;
using UnityEngine;

public static class UCConfig
{
    public static bool debugMode = false;
    public static int logLevel = 2;
    public static int cpid = 0;
    public static int gameid = 0;
    public static int serverid = 0;
    public static string servername = "";
    public static bool enablePayHistory = true;
    public static bool enableLogout = true;
    public static int orientation = 0;
    public static int loginUISwitch = 0;
}

/// <summary>Answers go, as the native bridge sends them, by SendMessage on the next frame to the
/// game's "Main" object (the one that carries the SDK control): a login to LoginCallBack2(sid), a
/// paid payment to KKKPayCallBack(orderId). An unpaid payment has no receiver in the game and is
/// only recorded.</summary>
public static class UCGameSdk
{
    private const string CallbackObject = "Main";

    /// <summary>Every call made to the SDK, in order.</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>For tests only: whether a payment is paid. Nothing else sets it; default not paid.</summary>
    public static bool TestPaySucceeds = false;

    private static void Record(string call) { SignIn.Record(Calls, call); }

    private static void Answer(string method, string message)
    {
        EngineHost.Post(() =>
        {
            var target = GameObject.Find(CallbackObject);
            if (target == null) { Debug.LogError("UCGameSdk: no object " + CallbackObject + " for " + method); return; }
            target.SendMessage(method, message);
        });
    }

    public static void setLogLevel(int level) { Record("setLogLevel(" + level + ")"); }
    public static void setOrientation(int orientation) { Record("setOrientation(" + orientation + ")"); }
    public static void setLoginUISwitch(int loginUISwitch) { Record("setLoginUISwitch(" + loginUISwitch + ")"); }

    public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
    {
        Record("initSDK(" + string.Join(",", debugMode, logLevel, cpId, gameId, serverId, serverName, enablePayHistory, enableLogout) + ")");
    }

    /// <summary>Signs in the user of the GAME_SIGNIN_USER setting; the session id is the account name.</summary>
    public static void login(bool enableGameAccount, string gameUserName)
    {
        Record("login(" + enableGameAccount + "," + gameUserName + ")");
        Answer("LoginCallBack2", SignIn.Account);
    }

    public static void exitSDK() { Record("exitSDK()"); }

    public static void submitExtendData(string type, string data) { Record("submitExtendData(" + type + "," + data + ")"); }

    public static void notifyZone(string zoneName, string roleId, string roleName) { Record("notifyZone(" + zoneName + "," + roleId + "," + roleName + ")"); }

    public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo, string notifyUrl)
    {
        Record("pay(" + string.Join(",", allowContinuousPay, amount, serverId, roleId, roleName, grade, customInfo, notifyUrl) + ")");
        if (TestPaySucceeds) Answer("KKKPayCallBack", "uc-order-" + Calls.Count);
    }
}
