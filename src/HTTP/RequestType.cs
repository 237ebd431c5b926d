namespace HTTP
{
    /// <summary>
    /// Method of a request that RequestHelper makes: GET, or POST for any other.
    /// </summary>
    public enum RequestType
    {
        GET,
        POST
    }
}
