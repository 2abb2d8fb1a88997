/*
 * Carries a ticket text to print. Only PRINTABLE_CONTENT varies; the feedback-screen flag and the
 * return scheme are fixed read-only values.
 */
namespace ApiDroid.Deeplink.Request
{
    public class ImpressaoStonePosRequest
    {
        public bool SHOW_FEEDBACK_SCREEN { get => true; }
        public string SCHEME_RETURN { get => "melletiagourmetdroid"; }
        public string PRINTABLE_CONTENT { get; set; }

        public ImpressaoStonePosRequest(string conteudoTicket)
        {
            PRINTABLE_CONTENT = conteudoTicket;
        }
    }
}
