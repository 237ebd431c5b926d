using UnityEngine;

namespace HTTP
{
    /// <summary>
    /// 一次请求: method ("GET", otherwise POST), address and body. Send starts it over WWW, which also
    /// reads the file:// addresses that PathConfig.AddFilePro makes; poll isDone, then read text, data
    /// or exception.
    /// </summary>
    public class Request
    {
        public string method;
        public string uri;
        public byte[] bytes;

        private WWW www;

        public Request(string method, string uri) : this(method, uri, null) { }

        public Request(string method, string uri, byte[] bytes)
        {
            this.method = method;
            this.uri = uri;
            this.bytes = bytes;
        }

        public void Send()
        {
            www = method == "GET" ? new WWW(uri) : new WWW(uri, bytes ?? new byte[0]);
        }

        public bool isDone
        {
            get { return www != null && www.isDone; }
        }

        public string text
        {
            get { return www.text; }
        }

        public byte[] data
        {
            get { return www.bytes; }
        }

        /// <summary>
        /// The failure of a finished request, or null.
        /// </summary>
        public HTTPException exception
        {
            get { return isDone && !string.IsNullOrEmpty(www.error) ? new HTTPException(www.error) : null; }
        }
    }
}
