/*
 * Keeps one scheme string and four host strings as compile-time constants, so their values are
 * copied into each calling assembly.
 */
namespace EntityDroid.Constants.Message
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
