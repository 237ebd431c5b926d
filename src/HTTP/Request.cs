namespace HTTP
{
    /// <summary>
    /// 一次请求: method ("GET", otherwise POST), address and body.
    /// </summary>
    public class Request
    {
        public string method;
        public string uri;
        public byte[] bytes;

        public Request(string method, string uri) : this(method, uri, null) { }

        public Request(string method, string uri, byte[] bytes)
        {
            this.method = method;
            this.uri = uri;
            this.bytes = bytes;
        }
    }
}
