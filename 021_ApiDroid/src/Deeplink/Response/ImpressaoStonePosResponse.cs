/*
 * Holds the one value, DEEPLINK_RETURN, read back after a print.
 */
namespace ApiDroid.Deeplink.Response
{
    public class ImpressaoStonePosResponse
    {
        public string DEEPLINK_RETURN { get; set; }
    }
}
