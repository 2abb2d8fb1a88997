namespace ConstantManager.Requests.Ws
{
    /// <summary>
    /// What every UriTemplate of the waiter-app service carries: the device token and the app
    /// version, as {token} and {droidVersion}.
    /// </summary>
    public class WsRequestConstantBase
    {
        public const string TokenParameter = "token";
        public const string DroidVersionParameter = "droidVersion";
    }
}
