/*
 * Asks for a reprint of the transaction whose id is stored in ATK. The feedback flag, the return
 * scheme and the customer type MERCHANT are fixed values.
 */
namespace ApiDroid.Deeplink.Request
{
    public class ReimpressaoStonePosRequest
    {
        public string ATK { get; set; }
        public bool SHOW_FEEDBACK_SCREEN { get => true; }
        public string SCHEME_RETURN { get => "melletiagourmetdroid"; }
        public string TYPE_CUSTOMER { get => "MERCHANT"; }

        public ReimpressaoStonePosRequest(string transacaoId)
        {
            ATK = transacaoId;
        }

    }
}
