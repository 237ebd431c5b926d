// Helper for the SDK stand-ins (anysdk, UC SDK, TalkingData): the signed-in user from the GAME_SIGNIN_USER setting, and the record of calls.
using System.Collections.Generic;
using UnityEngine;

internal static class SignIn
{
    /// <summary>GAME_SIGNIN_USER = "&lt;numeric id&gt;:&lt;name&gt;", else 10001:player1 (as the YiJie native stand-in reads it).</summary>
    public static void User(out string id, out string name)
    {
        string v = EngineHost.Setting("GAME_SIGNIN_USER", "");
        int colon = v.IndexOf(':');
        bool ok = colon > 0 && colon <= 18 && colon < v.Length - 1;
        for (int i = 0; ok && i < colon; i++) ok = v[i] >= '0' && v[i] <= '9';
        id = ok ? v.Substring(0, colon) : "10001";
        name = ok ? v.Substring(colon + 1) : "player1";
    }

    /// <summary>The account name that a sign-in answers with.</summary>
    public static string Account { get { User(out _, out var name); return name; } }

    public static void Record(List<string> calls, string call)
    {
        lock (calls) calls.Add(call);
    }
}
