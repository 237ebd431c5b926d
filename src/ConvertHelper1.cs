/*
 * Converts objects to and from protobuf bytes or Base64 text with protobuf-net, and builds the
 * request envelope for server exchanges. SerializeToDataBytes serializes the payload first and
 * places those bytes as the body of an ExchangeData, beside a header holding the method, the
 * current role id and the login number. It then serializes the whole envelope, which
 * ExchangeHelper sends as the POST body and later reads back with DeserializeFromBytes.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using ProtoBuf;
using BestHTTP;
using System.Diagnostics;
using UnityEngine;



/// <summary>
/// Protobuf格式序列化和反序列化
/// </summary>
public class ConvertHelper1
{

    public static Action<string> errorCallBack = null;

    public static byte[] SerializeToDataBytes(ExchangeMethod method, object obj)
    {
        // The payload is serialized on its own before the envelope, so the body field holds a
        // nested protobuf message that the receiver must decode in a second step.
        ExchangeData data = new ExchangeData
        {
            header = new DataHeader
            {
                method = method,
                roleId = Global.CurrentRole != null ? Global.CurrentRole._id : string.Empty,
                LoginNum = UIDataManager.Instance.LoginNum
            },
            body = SerializeToBytes(obj)
        };


        UnityEngine.Debug.Log("登录随机数:" + UIDataManager.Instance.LoginNum);


        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize(ms, data);
            return ms.ToArray();
        }
    }


    /// <summary>
    /// 对象序列化为Base64
    /// </summary>
    public static string SerializeToBase64(object obj)
    {
        byte[] encBytes;
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize(ms, obj);
            encBytes = ms.ToArray();
        }
        return Convert.ToBase64String(encBytes);
    }

    /// <summary>
    /// 对象序列化为Byte
    /// </summary>
    public static byte[] SerializeToBytes(object obj)
    {
        byte[] encBytes;
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize(ms, obj);
            encBytes = ms.ToArray();
        }
        return encBytes;
    }

    /// <summary>
    /// Base64反序列化为对象
    /// </summary>
    public static T DeserializeFromBase64String<T>(string base64Str)
    {
        // Double quotes are stripped before decoding, so a JSON-quoted value such as "AAEC"
        // decodes the same as AAEC; any other non-Base64 character still makes
        // Convert.FromBase64String throw.
        byte[] encBytes = Convert.FromBase64String(base64Str.Replace("\"", string.Empty));
        T result;
        using (MemoryStream ms = new MemoryStream(encBytes))
        {
            result = Serializer.Deserialize<T>(ms);
        }
        return result;
    }

    /// <summary>
    /// Byte反序列化为对象
    /// </summary>
    public static T DeserializeFromBytes<T>(byte[] bytes)
    {
        T result;
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            result = Serializer.Deserialize<T>(ms);
        }
        return result;
    }

    /// <summary>
    /// Forwards to ExchangeBase.ExchangeData with a fixed DataExchange endpoint path, so every call
    /// made through here reaches the same server endpoint and is queued by its method.
    /// </summary>
    public static void ExchangeData<T, TU>(MonoBehaviour carrier, ExchangeMethod method, T sendData, Action<TU> action, Action<string> error = null)
    {
        ExchangeBase.ExchangeData<T, TU>(method, "api/user2/DataExchange/", sendData, action, error);
    }

}
