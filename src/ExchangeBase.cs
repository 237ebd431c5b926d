/*
 * Queues server exchanges per ExchangeMethod and keeps one current exchange per method, starting
 * the next only after the current one has left Wait. ExchangeData adds a new ExchangeHelper to its
 * method's FIFO queue and calls CheckExchangeDict. That call reports errors or requeues retries,
 * then starts the next queued exchange as a coroutine on Carrier. Each Send calls
 * CheckExchangeDict again when it ends, which is what moves the queues forward; both dictionaries
 * are static and shared by every exchange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BestHTTP;
using Newtonsoft.Json;
using ProtoBuf;
using UnityEngine;
using Sollavio.Util;
public abstract class ExchangeBase
{
    public abstract IEnumerator Send();

    public static MonoBehaviour carrier = null;

    protected static Queue<ExchangeBase> exchangeQueue = new Queue<ExchangeBase>();

    /// <summary>
    /// Falls back to Cmds1.Mono when no carrier is set; Unity's null check also treats a destroyed
    /// MonoBehaviour as null, so a destroyed carrier is replaced on the next access.
    /// </summary>
    public static MonoBehaviour Carrier
    {
        get
        {
            if (carrier == null)
            {
                carrier = Cmds1.Mono;
            }
            return carrier;
        }
    }



    public ExchangeMethod method;

    /// <summary>
    /// With maxTryTimes 1, the first Send raises tryTimes to 1 and NeedAgain (1 &lt; 1) is false,
    /// so a connection error is reported at once unless a subclass raises the limit.
    /// </summary>
    protected int maxTryTimes = 1;
    protected int tryTimes = 0;

    protected string path;
    public Action<string> error;
    public ExchangeResult state;
    public static Action<string, ExchangeResult, ExchangeMethod> errorCallBack = null;

    protected static Dictionary<ExchangeMethod, Queue<ExchangeBase>> exchangeQueueDict = new Dictionary<ExchangeMethod, Queue<ExchangeBase>>();
    private static Dictionary<ExchangeMethod, ExchangeBase> currExchangeDict = new Dictionary<ExchangeMethod, ExchangeBase>();
    private static ExchangeBase currExchange;

    protected string errorText = null;

    public bool NeedAgain()
    {
        return tryTimes < maxTryTimes;
    }

    /// <summary>
    /// The global errorCallBack runs first, then the per-request handler; a request without a
    /// handler only writes a log line.
    /// </summary>
    public void ErrorCallBack()
    {
        if (null != errorCallBack)
        {
            errorCallBack(errorText, state, method);
        }
        if (null != error)
            error(errorText);
        else
        {
            Log.Fenmetro("完了出错了，你不处理？" + method);
        }
    }

    public static int exchangeQueueConut()
    {
        return exchangeQueue.Count;
    }

    public static void CheckExchangeDict()
    {
        foreach (var item in exchangeQueueDict)
        {
            if (currExchangeDict.ContainsKey(item.Key))
            {
                // A current exchange still in Wait skips the rest of the loop body, keeping later
                // requests of that method queued behind it; Error reports the failure, and Done or
                // any other state falls through.
                switch (currExchangeDict[item.Key].state)
                {
                    case ExchangeResult.Wait:
                        continue;
                    case ExchangeResult.Error:
                        currExchangeDict[item.Key].ErrorCallBack();
                        break;
                    case ExchangeResult.ConnectError:
                        if (currExchangeDict[item.Key].NeedAgain())
                        {
                            currExchangeDict[item.Key].state = ExchangeResult.Wait;
                            // Requeued at the back, behind same-method requests that arrived
                            // meanwhile; if none did, the code below dequeues it at once and sends
                            // it again.
                            exchangeQueueDict[item.Key].Enqueue(currExchangeDict[item.Key]);
                        }
                        else
                        {
                            currExchangeDict[item.Key].ErrorCallBack();
                        }
                        break;
                }
            }
            // The next queued exchange replaces the finished one as current; an empty queue
            // removes the entry, so a method with no current exchange starts its first queued
            // request immediately.
            if (exchangeQueueDict[item.Key].Count > 0)
            {
                currExchangeDict[item.Key] = exchangeQueueDict[item.Key].Dequeue();
                // Unity runs a coroutine up to its first yield inside StartCoroutine, so a Send
                // that ends early, as when offline, re-enters CheckExchangeDict before this call
                // returns.
                Carrier.StartCoroutine(currExchangeDict[item.Key].Send());
            }
            else
            {
                currExchangeDict.Remove(item.Key);
            }
        }
    }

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

    public static T DeserializeFromBase64String<T>(string base64Str)
    {
        byte[] encBytes = Convert.FromBase64String(base64Str.Replace("\"", string.Empty));
        T result;
        using (MemoryStream ms = new MemoryStream(encBytes))
        {
            result = Serializer.Deserialize<T>(ms);
        }
        return result;
    }

    public static void ExchangeData<T, TU>(ExchangeMethod method, string path, T sendData, Action<TU> action, Action<string> error = null)
    {
        if (!exchangeQueueDict.ContainsKey(method))
            exchangeQueueDict.Add(method, new Queue<ExchangeBase>());
        // Every call builds a fresh ExchangeHelper, so two identical requests are sent one after
        // the other rather than merged.
        exchangeQueueDict[method].Enqueue(new ExchangeHelper<T, TU>(method, path, sendData, action, error));
        CheckExchangeDict();
    }
}
