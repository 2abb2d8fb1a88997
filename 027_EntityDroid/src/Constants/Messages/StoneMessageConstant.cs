/*
 * Scheme and host strings; the four host values match the Description texts of
 * ComportamentoStonePosEnumerator, so change both together.
 */
namespace EntityDroid.Constants.Messages
{
    public static class StoneMessageConstant
    {
        public const string DataScheme = "melletiagourmetdroid";
        public const string DataHostPagamento = "pay-response";
        public const string DataHostCancelamento = "cancel";
        public const string DataHostImpressaoTicket = "print";
        public const string DataHostReimpressao = "reprint";
    }
}
