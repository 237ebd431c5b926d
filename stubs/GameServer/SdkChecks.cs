// Stands in for the game server's platform sign-in checks and orders (the /api/sdk/ calls of the platform bridges): no platform is asked; a session or token is the account it names.
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer;

public static class SdkChecks
{
    /// <summary>The platform numbers this server gives the platforms whose checks answer one.</summary>
    private const int Uc = 1001, KaiYou = 1002, Vivo = 1003, ZhuoDong = 1004;

    private static int orders;

    /// <summary>The answer to one check (its path and query string), or null when the path is none of them.</summary>
    public static string Answer(string path, string queryString)
    {
        var query = HttpUtility.ParseQueryString(queryString ?? "");
        string Q(string key) => query[key] ?? "";
        switch (path.TrimEnd('/').ToLowerInvariant())
        {
            case "/api/sdk/ucloginchecksid":
                return Q("sid") == ""
                    ? Json(new { state = new { code = 0 } })
                    : Json(new { state = new { code = 1 }, data = new { accountId = Q("sid"), PlatId = Uc } });
            case "/api/user2/checksession":
                return Json(new { errcode = query.Count > 0 && query.AllKeys.All(k => Q(k) != "") ? 200 : 401 });
            case "/api/sdk/handlehaimaloginchecksid":
                JsonNode haima = JsonNode.Parse(Q("json"));
                return (string)haima?["token"] is { Length: > 0 } ? Json(new { uid = (string)haima["uid"] }) : Json(new { error = "token" });
            case "/api/sdk/handlekaiyoucheckloginsession":
                return Q("uid") != "" && Q("timestamp") != "" && Q("sign") != "" ? Json(KaiYou.ToString()) : "";
            case "/api/sdk/handleliulianloginchecksid":
                return Json(new { userid = Q("sid") });
            case "/api/sdk/handleliuliangetroleinfo":
                return Json(new { code = JsonNode.Parse(Q("json"))?["roleId"] == null ? 1 : 0 });
            case "/api/sdk/handlevivologin":
                return Q("access_token") == "" ? Json(new { stat = "4001" }) : Json(new { uid = Q("access_token"), PlatId = Vivo });
            case "/api/sdk/handlevivotrade":
                return Q("orderAmount") == "" ? Json(new { respCode = "400" })
                    : Json(new { respCode = "200", orderNumber = "vivo-" + Interlocked.Increment(ref orders), accessKey = Convert.ToHexString(Guid.NewGuid().ToByteArray()) });
            case "/api/sdk/handlezuodongcheckloginsession":
                return Json(Q("session") == "" ? new { state = new { code = 1 }, PlatId = 0 } : new { state = new { code = 0 }, PlatId = ZhuoDong });
            default:
                return null;
        }
    }

    private static string Json(object value) => JsonSerializer.Serialize(value);
}
