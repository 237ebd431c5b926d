// Stands in for BestHTTP (replacement): HTTPRequest over HttpClient, honouring http_proxy; results land on the frame loop.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// Only six verbs exist in this stub; BestHTTP's HTTPMethods also has others, such as Merge and
    /// Options.
    /// </summary>
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

    /// <summary>BestHTTP's order: a request is done once its state is Finished or later.</summary>
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    /// <summary>
    /// This stub has no Abort method, so a request never reaches Aborted; BestHTTP's HTTPRequest
    /// has Abort, which ends a request in that state.
    /// </summary>
    public sealed class HTTPRequest
    {
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);
        private static readonly object clientLock = new object();
        private static HttpClient client;
        private static string clientProxy;

        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; private set; }
        public byte[] RawData { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        public void AddHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

        /// <summary>Sends off the frame loop; State, Response and the callback follow on a later frame.</summary>
        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            var http = Client();
            Task.Run(() => Run(http));
            return this;
        }

        private async Task Run(HttpClient http)
        {
            EngineHost.Post(() => { if (State == HTTPRequestStates.Queued) State = HTTPRequestStates.Processing; });
            using (var timeout = new CancellationTokenSource(Timeout))
            {
                HTTPResponse response = null;
                HTTPRequestStates state;
                Exception error = null;
                try
                {
                    using (var message = BuildMessage())
                    using (var answer = await http.SendAsync(message, timeout.Token).ConfigureAwait(false))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync(timeout.Token).ConfigureAwait(false);
                        response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase ?? "", data);
                        state = HTTPRequestStates.Finished;
                    }
                }
                catch (Exception e)
                {
                    error = e;
                    if (timeout.IsCancellationRequested) state = HTTPRequestStates.TimedOut;
                    else if (e is OperationCanceledException || e is TimeoutException || e.InnerException is TimeoutException) state = HTTPRequestStates.ConnectionTimedOut;
                    else state = HTTPRequestStates.Error;
                }
                EngineHost.Post(() =>
                {
                    Response = response;
                    Exception = error;
                    State = state;
                    Callback?.Invoke(this, response);
                });
            }
        }

        private HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            if (RawData != null) message.Content = new ByteArrayContent(RawData);
            foreach (var h in headers)
            {
                if (message.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                if (message.Content == null) message.Content = new ByteArrayContent(new byte[0]);
                message.Content.Headers.Remove(h.Key);
                message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return message;
        }

        /// <summary>The client for the current http_proxy setting; a new one when the setting changed.</summary>
        private static HttpClient Client()
        {
            string proxy = EngineHost.Setting("http_proxy", EngineHost.Setting("HTTP_PROXY", ""));
            lock (clientLock)
            {
                if (client == null || clientProxy != proxy)
                {
                    // This handler neither keeps nor sends cookies, whereas BestHTTP handles
                    // cookies by default.
                    var handler = new SocketsHttpHandler { ConnectTimeout = ConnectTimeout, UseCookies = false };
                    if (proxy.Length > 0)
                    {
                        handler.Proxy = new HttpOnlyProxy(new Uri(proxy.Contains("://") ? proxy : "http://" + proxy));
                        handler.UseProxy = true;
                    }
                    else handler.UseProxy = false;
                    client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
                    clientProxy = proxy;
                }
                return client;
            }
        }

        /// <summary>http_proxy applies to http URLs only.</summary>
        private sealed class HttpOnlyProxy : IWebProxy
        {
            private readonly Uri proxy;
            public HttpOnlyProxy(Uri proxy) { this.proxy = proxy; }
            public ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) { return proxy; }
            public bool IsBypassed(Uri host) { return host.Scheme != Uri.UriSchemeHttp; }
        }
    }

    public sealed class HTTPResponse
    {
        private string text;

        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }
        public bool IsSuccess { get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; } }
        public string DataAsText { get { return Data == null ? null : text ?? (text = Encoding.UTF8.GetString(Data)); } }
    }
}
