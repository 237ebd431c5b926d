// Stands in for the anysdk plugin (AnySDK, AnyInit, AnySDKUser, AnySDKIAP, AnySDKUtil): records calls; login answers success for the sign-in user, a payment answers not paid.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace anysdk
{
    public enum UserActionResultCode
    {
        kInitSuccess = 0, kInitFail = 1, kLoginSuccess = 2, kLoginNetworkError = 3, kLoginNoNeed = 4, kLoginFail = 5,
        kLoginCancel = 6, kLogoutSuccess = 7, kLogoutFail = 8, kPlatformEnter = 9, kPlatformBack = 10, kPausePage = 11,
        kExitPage = 12, kAntiAddictionQuery = 13, kRealNameRegister = 14, kAccountSwitchSuccess = 15, kAccountSwitchFail = 16,
    }

    public enum PayResultCode
    {
        kPaySuccess = 0, kPayFail = 1, kPayCancel = 2, kPayTimeOut = 3, kPayProductionInfoIncomplete = 4, kPayPaying = 7,
    }

    public enum ToolBarPlace
    {
        kToolBarTopLeft = 1, kToolBarTopRight = 2, kToolBarMidLeft = 3, kToolBarMidRight = 4, kToolBarBottomLeft = 5, kToolBarBottomRight = 6,
    }

    public class AnySDKParam
    {
        public AnySDKParam(int value) { Value = value.ToString(); }
        public AnySDKParam(string value) { Value = value; }
        internal string Value { get; private set; }
    }

    public static class AnySDKUtil
    {
        /// <summary>Reads a callback message, a JSON object such as {"code":"2","msg":"..."}.</summary>
        public static Dictionary<string, string> stringToDictionary(string message)
        {
            var dict = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(message)) return dict;
            try
            {
                foreach (var p in JObject.Parse(message).Properties())
                    dict[p.Name] = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None);
            }
            catch (JsonException) { }
            return dict;
        }

        internal static string Message(int code, string msg)
        {
            return JsonConvert.SerializeObject(new Dictionary<string, string> { { "code", code.ToString() }, { "msg", msg } });
        }
    }

    /// <summary>A listener set by (script, method name); answers arrive by SendMessage on its object on the next frame.</summary>
    internal sealed class Listener
    {
        private MonoBehaviour target;
        private string method;

        public void Set(string owner, MonoBehaviour gameObject, string functionName)
        {
            AnySDK.Record(owner + ".setListener(" + functionName + ")");
            target = gameObject;
            method = functionName;
        }

        public void Answer(int code, string msg)
        {
            string message = AnySDKUtil.Message(code, msg);
            EngineHost.Post(() =>
            {
                if (target != null && method != null) target.SendMessage(method, message);
            });
        }
    }

    public class AnySDK
    {
        /// <summary>Every call made to the plugin, in order.</summary>
        public static readonly List<string> Calls = new List<string>();
        private static AnySDK instance;

        public static AnySDK getInstance() { return instance ?? (instance = new AnySDK()); }

        internal static void Record(string call) { SignIn.Record(Calls, call); }

        /// <summary>A numeric channel id that none of the game's channel rules names.</summary>
        public string getChannelId() { Record("AnySDK.getChannelId()"); return "999999"; }

        public void release() { Record("AnySDK.release()"); }
    }

    /// <summary>Initializes the plugin once; the user listener then hears kInitSuccess.</summary>
    public class AnyInit
    {
        private static AnyInit instance;

        public static AnyInit getInstance()
        {
            if (instance == null)
            {
                instance = new AnyInit();
                AnySDK.Record("AnyInit.init()");
                AnySDKUser.getInstance().listener.Answer((int)UserActionResultCode.kInitSuccess, "init success");
            }
            return instance;
        }
    }

    public class AnySDKUser
    {
        private static AnySDKUser instance;
        internal readonly Listener listener = new Listener();
        private string userId = "";

        public static AnySDKUser getInstance() { return instance ?? (instance = new AnySDKUser()); }

        public void setListener(MonoBehaviour gameObject, string functionName) { listener.Set("AnySDKUser", gameObject, functionName); }

        /// <summary>Signs in the user of the GAME_SIGNIN_USER setting and answers kLoginSuccess.</summary>
        public void login()
        {
            AnySDK.Record("AnySDKUser.login()");
            userId = SignIn.Account;
            listener.Answer((int)UserActionResultCode.kLoginSuccess, "login success");
        }

        /// <summary>The signed-in account (the setting's name); empty before a login.</summary>
        public string getUserID() { return userId; }

        /// <summary>No channel functions (exit, showToolBar, ...) exist here.</summary>
        public bool isFunctionSupported(string functionName)
        {
            AnySDK.Record("AnySDKUser.isFunctionSupported(" + functionName + ")");
            return false;
        }

        public void callFuncWithParam(string functionName, params AnySDKParam[] param)
        {
            AnySDK.Record("AnySDKUser.callFuncWithParam(" + functionName + string.Concat((param ?? new AnySDKParam[0]).Select(p => "," + p.Value)) + ")");
        }

        public void callFuncWithParam(string functionName, List<AnySDKParam> param)
        {
            callFuncWithParam(functionName, param == null ? null : param.ToArray());
        }
    }

    public class AnySDKIAP
    {
        /// <summary>For tests only: the answer to a payment. Nothing else sets it; default not paid.</summary>
        public static PayResultCode TestPayResult = PayResultCode.kPayFail;
        private static AnySDKIAP instance;

        private readonly Listener listener = new Listener();

        public static AnySDKIAP getInstance() { return instance ?? (instance = new AnySDKIAP()); }

        public void setListener(MonoBehaviour gameObject, string functionName) { listener.Set("AnySDKIAP", gameObject, functionName); }

        public void payForProduct(Dictionary<string, string> info) { payForProduct(info, null); }

        public void payForProduct(Dictionary<string, string> info, string pluginId)
        {
            AnySDK.Record("AnySDKIAP.payForProduct(" + JsonConvert.SerializeObject(info) + ")");
            var result = TestPayResult;
            listener.Answer((int)result, result == PayResultCode.kPaySuccess ? "pay success" : "pay fail");
        }

        public void resetPayState() { AnySDK.Record("AnySDKIAP.resetPayState()"); }
    }
}
