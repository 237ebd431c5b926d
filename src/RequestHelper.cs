/*
 * Builds HTTP Request objects by joining a host and a path with a slash, with an optional POST
 * body.
 */
using HTTP;

/// <summary>
/// 设置访问服务器的地址 
/// </summary>
public class RequestHelper
{
    public static Request NewRequest(RequestType rt, string host, string path)
    {
        return new Request(
            rt == RequestType.GET ? "GET" : "POST",
            string.Format("{0}/" + path, host)
        );
    }
    public static Request NewPostRequest(string host, string path, byte[] data)
    {
        return new Request(
            "POST",
            string.Format("{0}/" + path, host),
            data
        );
    }
}
