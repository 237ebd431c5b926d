/// <summary>
/// State of one exchange with the server
/// </summary>
public enum ExchangeResult
{
    /// <summary>
    /// Queued or sent, no answer yet
    /// </summary>
    Wait,

    /// <summary>
    /// Answered; the callback has run
    /// </summary>
    Done,

    /// <summary>
    /// The server answered ExchangeMethod.Error
    /// </summary>
    Error,

    /// <summary>
    /// No answer (no network, time-out, maintenance); the exchange may be sent again
    /// </summary>
    ConnectError,
}
