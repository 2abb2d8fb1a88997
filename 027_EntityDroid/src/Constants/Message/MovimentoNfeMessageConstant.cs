/*
 * Result messages shown after an NFC-e is issued, either normally or in contingency.
 */
namespace EntityDroid.Constants.Message
{
    public class MovimentoNfeMessageConstant
    {
        public const string NfceEmitidaComSucesso = "NFC-e emitida com sucesso!";
        public const string NfceEmitidaEmContigencia = "NFC-e emitida em contigência";
    }
}
