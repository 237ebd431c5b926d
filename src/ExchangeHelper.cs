/*
 * Runs one protobuf POST exchange for request type T and response type TU and turns the outcome
 * into an ExchangeResult that ExchangeBase acts on. Send builds the URL from Global.ServerSource
 * and the path and wraps sendData in the envelope from ConvertHelper1. It polls the BestHTTP
 * request until it reaches a terminal state, then maps status and header to Done, Error or
 * ConnectError with an errorText. On success it decodes the body as TU, updates notice badges,
 * server time and guide data from the header, and invokes the action. Each branch ends by calling
 * CheckExchangeDict.
 */
using System;
using System.Collections;
using System.Reflection;
using BestHTTP;
using Newtonsoft.Json;
using ProtoBuf;
using UnityEngine;
using Sollavio.Util;
using System.Collections.Generic;

/// <summary>
/// 泛型辅助类
/// </summary>
/// <typeparam name="T">接口请求类型泛型</typeparam>
/// <typeparam name="TU">接口返回类型泛型</typeparam>
public class ExchangeHelper<T, TU> : ExchangeBase
{
    private const string ConnectError = "";

    #region 变量
    public T sendData;
    public Action<TU> action;
    /// <summary>
    /// Text describing transport outcomes; it is cleared at the start of each Send and kept on the
    /// instance, separate from errorText.
    /// </summary>
    public string status;
    #endregion
    /// <summary>
    /// Counts calls to Send on this instance, raised together with tryTimes.
    /// </summary>
    public int Count = 0;
    /// <summary>
    /// state is not assigned here, so a new exchange holds the enum's default value until Send sets
    /// one.
    /// </summary>
    public ExchangeHelper(ExchangeMethod method, string path, T sendData, Action<TU> action, Action<string> error)
    {
        this.method = method;
        this.path = path;
        this.sendData = sendData;
        this.action = action;
        this.error = error;
    }
    #region 接口方法

    public override IEnumerator Send()
    {
        // Raised before any failure path, so NeedAgain counts this attempt even when the device
        // turns out to be offline.
        tryTimes++;
        Count++;
        // The path is appended after a slash, so the DataExchange path from ConvertHelper1 becomes
        // ServerSource followed by /api/user2/DataExchange/.
        var URL = Global.ServerSource + "/" + path;
        var request = new HTTPRequest(new Uri(URL), HTTPMethods.Post);

        status = string.Empty;
        // The body is the serialized envelope, not sendData itself, so method, role id and login
        // number travel with every call.
        request.RawData = ConvertHelper1.SerializeToDataBytes(method, sendData);
        request.AddHeader("Content-Type", "application/x-protobuf");
        // Checked after the request is built but before it is sent; offline is reported as
        // ConnectError without network use, and CheckExchangeDict is called here because yield
        // break skips the call at the end.
        if (Application.internetReachability==NetworkReachability.NotReachable)
        {
            state = ExchangeResult.ConnectError;
            errorText = string.Empty;
            CheckExchangeDict();
            yield break;
        }
        request.Send();

        // BestHTTP states at or beyond Finished are terminal, so this polls every 0.1 seconds
        // until the request completes, fails, is aborted or times out, holding its method's slot
        // throughout.
        while (request.State < HTTPRequestStates.Finished)
        {
            yield return new WaitForSeconds(0.1f);
        }
        switch (request.State)
        {
            case HTTPRequestStates.Finished:
                // 503 and 406 are let in beside successful statuses so each can carry its own
                // error text instead of the generic empty one.
                if (request.Response.IsSuccess || request.Response.StatusCode == 503 || request.Response.StatusCode == 406)
                {

                    var response = request.Response;
                    // Both count as ConnectError, so ExchangeBase may retry them while tries
                    // remain; 503 gets a fixed maintenance message and 406 the response's reason
                    // phrase.
                    if (response.StatusCode == 503)
                    {
                        state = ExchangeResult.ConnectError;
                        errorText = "服务器正在维护中。。。";
                        break;
                    }
                    else if (response.StatusCode == 406)
                    {
                        state = ExchangeResult.ConnectError;
                        errorText = request.Response.Message;
                        break;
                    }else if (response.StatusCode == 200)
                    {
                        if (response.Data != null && response.Data.Length > 0)
                        {
                            // The reply uses the same envelope type as the request: a header plus
                            // a body holding a nested protobuf message.
                            var resultExchangeData = ConvertHelper1.DeserializeFromBytes<ExchangeData>(response.Data);


                            // The header's method works as an error flag: when it is Error, the
                            // body is a serialized string with the server's message instead of a
                            // TU.
                            if (resultExchangeData.header.method == ExchangeMethod.Error)
                            {
                                state = ExchangeResult.Error;
                                // This text later reaches both the global and the per-request
                                // handlers through ErrorCallBack.
                                errorText = ConvertHelper1.DeserializeFromBytes<string>(resultExchangeData.body);
                            
                            
                            }
                            else
                            {
                                state = ExchangeResult.Done;
                                // Done is set before decoding and the side effects below, and
                                // ExchangeBase reads it when CheckExchangeDict runs at the end of
                                // Send.
                                var resultConfig = ConvertHelper1.DeserializeFromBytes<TU>(resultExchangeData.body);
                                if (resultExchangeData.header.noticeTypeList != null)
                                {
                                    // Each list index is read as a NoticeTypeEnum value and each
                                    // entry as a flag: 0 clears that badge, anything else sets it.
                                    // For example, [0, 2] clears the badge for enum value 0 and
                                    // sets the one for value 1; an index matching no case is
                                    // ignored.
                                    for (int i = 0; i < resultExchangeData.header.noticeTypeList.Count; i++)
                                    {
                                        bool ishasNews = resultExchangeData.header.noticeTypeList[i].Equals(0) ? false : true;
                                        NoticeTypeEnum type = (NoticeTypeEnum)i;
                                        switch (type)
                                        {
                                            // Mail also asks the mail mediator, when one exists,
                                            // to refresh before its badge is updated.
                                            case NoticeTypeEnum.Mail:
                                                if (MailMediator.Instance != null)
                                                {
                                                    MailMediator.Instance.refresh = true;
                                                }
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.Mail, ishasNews);
                                                break;
                                            case NoticeTypeEnum.Active:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.Active, ishasNews);
                                                break;
                                            case NoticeTypeEnum.CheckOut:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.CheckOut, ishasNews);
                                                break;
                                            case NoticeTypeEnum.Enemy:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.Enemy, ishasNews);
                                                break;
                                            case NoticeTypeEnum.Friend:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.Friend, ishasNews);
                                                break;
                                            case NoticeTypeEnum.Revenge:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.Revenge, ishasNews);
                                                break;
                                            case NoticeTypeEnum.Task:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.Task, ishasNews);
                                                break;
                                            case NoticeTypeEnum.HasEnemy:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.HasEnemy, ishasNews);
                                                break;
                                            case NoticeTypeEnum.NanManIcon:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.NanManIcon, ishasNews);
                                                break;
                                            case NoticeTypeEnum.GradeTask:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.GradeTask, ishasNews);
                                                break;
                                            case NoticeTypeEnum.TotalChargeTask:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.TotalChargeTask, ishasNews);
                                                break;
                                            case NoticeTypeEnum.SingleChargeTask:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.SingleChargeTask, ishasNews);
                                                break;
                                            case NoticeTypeEnum.ManualTask:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.ManualTask, ishasNews);
                                                break;
                                            case NoticeTypeEnum.SevenTask:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.SevenTask, ishasNews);
                                                break;
                                            case NoticeTypeEnum.FirstCharge:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.FirstCharge, ishasNews);
                                                break;
                                            case NoticeTypeEnum.WishTree:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.WishTree, ishasNews);
                                                break;
                                            case NoticeTypeEnum.StartSeven:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.StartSeven, ishasNews);
                                                break;
                                            case NoticeTypeEnum.FlashSales:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.FlashSales, ishasNews);
                                                break;
                                            case NoticeTypeEnum.ShowSevenTask:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.ShowSevenTask, ishasNews);
                                                break;
                                            case NoticeTypeEnum.DurationAct:
                                                MainSceneManager.SetHasNews((int)NoticeTypeEnum.DurationAct,ishasNews);
                                                break;
                                        }
                                    }
                                }
                                // The action runs before the server time, enemy and guide fields
                                // below are applied, so code inside it still sees the previous
                                // values.
                                if (null != action)
                                {
                                    action(resultConfig);
                                }
                                // Zero means the header carried no time; otherwise server and
                                // local UTC ticks are stored together so both describe the same
                                // moment.
                                if (resultExchangeData.header.severTicks != 0)
                                {
                                    UIDataManager.Instance.serverTicks = resultExchangeData.header.severTicks;
                                    UIDataManager.Instance.localTicks = DateTime.UtcNow.Ticks;
                                }
                                // Forwarded only when a game manager exists, so an enemy id
                                // arriving while there is none is dropped.
                                if (!string.IsNullOrEmpty(resultExchangeData.header.enemyid) && DataSource.GameManager != null)
                                {
                                    DataSource.GameManager.BossAppearMs(resultExchangeData.header.enemyid);
                                }

                                if (resultExchangeData.header.LimitDic != null)
                                {
                                    // Each key and its value from LimitDic are passed to
                                    // SetNewGuide in dictionary order.
                                    foreach (var key in resultExchangeData.header.LimitDic.Keys)
                                    {
                                        MainSceneManager.SetNewGuide(key, resultExchangeData.header.LimitDic[key]);
                                    }
                                }
                            }

                        }



                    }else if(response.Data!=null &&response.Data.Length>0){
                         // Other success statuses with a body are still decoded, but only an Error
                         // header changes state here.
                         var resultExchangeData = ConvertHelper1.DeserializeFromBytes<ExchangeData>(response.Data);
                            
                        if (resultExchangeData.header.method == ExchangeMethod.Error)
                        {
                            state = ExchangeResult.Error;
                            errorText = ConvertHelper1.DeserializeFromBytes<string>(resultExchangeData.body);
                        }
                    }else{ 
                        // A success status other than 200 that arrives without a body is treated
                        // as a connection error.
                        state = ExchangeResult.ConnectError;
                        errorText = string.Empty; 
                    }
                }
                else
                {
                    // Any other status outside IsSuccess becomes a generic ConnectError with empty
                    // text, which ExchangeBase may retry.
                    state = ExchangeResult.ConnectError;
                    errorText = string.Empty;
                }

                break;

            // Transport errors record the exception message and stack trace in status and send the
            // URL to Cmds1.HandleErrorLog with an empty completion callback.
            case HTTPRequestStates.Error:
                state = ExchangeResult.ConnectError;
                errorText = string.Empty;
                status = "Request Finished with Error! " + (request.Exception != null ? (request.Exception.Message + "\n" + request.Exception.StackTrace) : "No Exception");
                //方便定位exchangeError
                Cmds1.HandleErrorLog(URL + " :Request Finished with Error!", (result) => { });

                break;

            // Aborted only logs a warning and does not change state.
            case HTTPRequestStates.Aborted:
                status = "Request Aborted!";
                Debug.LogWarning(status);
                break;

            // Connection and processing timeouts are both ConnectError and may be retried through
            // NeedAgain; they differ only in status and log text.
            case HTTPRequestStates.ConnectionTimedOut:
                status = "Connection Timed Out!";
                state = ExchangeResult.ConnectError;
                errorText = string.Empty;
                Cmds1.HandleErrorLog(URL + " :onnection Timed Out!", (result) => { });

                break;

            case HTTPRequestStates.TimedOut:
                status = "Processing the request Timed Out!";
                state = ExchangeResult.ConnectError;
                errorText = string.Empty;
                Cmds1.HandleErrorLog(URL + " :Processing the request Timed Out!!", (result) => { });

                break;
        }
        // Returns control to the queue so this result is acted on and the method's next request
        // can start.
        CheckExchangeDict();
    }
    #endregion
    #region 压力测试
    /// <summary>
    /// 压力测试
    /// </summary>
    private void Logout(Type resultType,object resultConfig,ExchangeMethod method)
    {

        // Reflects over the public fields of resultType: int, float, double and string fields are
        // skipped, and every other field value is protobuf-serialized and its byte size logged
        // with the method and field name.
        FieldInfo[] fieldInfos = resultType.GetFields();

        foreach (var fieldInfo in fieldInfos)
        {
            switch (fieldInfo.FieldType.ToString())
            {
                case "System.Int32":
                case "System.Single":
                case "System.Double":
                case "System.String":
                    continue;

            }
            var info = ConvertHelper1.SerializeToBytes(fieldInfo.GetValue(resultConfig));
            if (info.Length > 0)
            {
                Log.Garnevik(string.Format("methor:{0}  size:{1}  fieldtype:{2}",method,info.Length,fieldInfo.Name));
            }
        }

        // Only generic types that implement IEnumerable, such as List<T>, are descended into, each
        // element by its own runtime type; arrays are not generic types, so their elements are not
        // visited.
        if (resultType.IsGenericType)
        {
            var argTypes = resultType.GetGenericArguments();
            //泛型或者数组，
            if (Array.IndexOf(resultType.GetInterfaces(), typeof(IEnumerable)) > -1)
            {
                var gettypes = resultConfig as IEnumerable;
                foreach (var item in gettypes)
                {
                    Logout(item.GetType(), item,method);
                }
            }
        }
    
    }
    #endregion
}
