// Stands in for YiJie's (1sdk) Unity types SFJSONObject and SFOnlineUser; the native sign-in side is stubs/YiJieHelper.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>A JSON object: get returns a string for a value, an SFJSONObject for a nested object,
/// a list for an array and null when the key is absent or null.</summary>
public class SFJSONObject
{
    private readonly JObject json;

    public SFJSONObject() { json = new JObject(); }
    public SFJSONObject(string text) { json = JObject.Parse(text); }
    private SFJSONObject(JObject json) { this.json = json; }

    public object get(string key)
    {
        return Convert(json[key]);
    }

    private static object Convert(JToken token)
    {
        if (token == null || token.Type == JTokenType.Null) return null;
        if (token is JObject o) return new SFJSONObject(o);
        if (token is JArray a) return a.Select(Convert).ToList();
        if (token.Type == JTokenType.String) return (string)token;
        return token.ToString(Formatting.None);
    }

    public void put(string key, object value)
    {
        json[key] = value is SFJSONObject o ? o.json : value == null ? JValue.CreateNull() : JToken.FromObject(value);
    }

    public override string ToString() { return json.ToString(Formatting.None); }
}

public class SFOnlineUser
{
    private readonly string channelId, channelUserId, token, productCode;

    public SFOnlineUser(long id, string channelId, string channelUserId, string userName, string token, string productCode)
    {
        this.channelId = channelId;
        this.channelUserId = channelUserId;
        this.token = token;
        this.productCode = productCode;
    }

    public string getChannelId() { return channelId; }
    public string getChannelUserId() { return channelUserId; }
    public string getToken() { return token; }
    public string getProductCode() { return productCode; }
}
