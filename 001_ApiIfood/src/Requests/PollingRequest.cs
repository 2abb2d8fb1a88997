namespace ApiIfood.Requests
{
    /// <summary>
    /// The polling takes no parameters: the token of the store being synced selects its events.
    /// </summary>
    public class PollingRequest
    {
    }
}
