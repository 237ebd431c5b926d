// Stands in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAVirtualCurrency): records calls, sends nothing.
using System.Collections.Generic;
using System.Linq;

namespace Sphere
{
    public enum AccountType { ANONYMOUS = 0, REGISTERED = 1 }

    public static class TalkingDataGA
    {
        /// <summary>Every call made to the SDK, in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        internal static void Record(string call) { SignIn.Record(Calls, call); }

        public static void OnStart(string appId, string channelId) { Record("OnStart(" + appId + "," + channelId + ")"); }
        public static void OnEnd() { Record("OnEnd()"); }

        public static void OnEvent(string actionId, Dictionary<string, object> parameters)
        {
            string values = parameters == null ? "" : string.Join(",", parameters.Select(p => p.Key + "=" + p.Value));
            Record("OnEvent(" + actionId + ",{" + values + "})");
        }
    }

    public class TDGAAccount
    {
        private readonly string accountId;
        private TDGAAccount(string accountId) { this.accountId = accountId; }

        public static TDGAAccount SetAccount(string accountId)
        {
            TalkingDataGA.Record("SetAccount(" + accountId + ")");
            return new TDGAAccount(accountId);
        }

        public void SetAccountType(AccountType type) { TalkingDataGA.Record("SetAccountType(" + accountId + "," + type + ")"); }
        public void SetLevel(int level) { TalkingDataGA.Record("SetLevel(" + accountId + "," + level + ")"); }
        public void SetGameServer(string gameServer) { TalkingDataGA.Record("SetGameServer(" + accountId + "," + gameServer + ")"); }
    }

    public static class TDGAMission
    {
        public static void OnBegin(string missionId) { TalkingDataGA.Record("TDGAMission.OnBegin(" + missionId + ")"); }
        public static void OnCompleted(string missionId) { TalkingDataGA.Record("TDGAMission.OnCompleted(" + missionId + ")"); }
        public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("TDGAMission.OnFailed(" + missionId + "," + cause + ")"); }
    }

    public static class TDGAVirtualCurrency
    {
        public static void OnReward(double currencyAmount, string reason) { TalkingDataGA.Record("TDGAVirtualCurrency.OnReward(" + currencyAmount + "," + reason + ")"); }
    }
}
