/*
 * Holds one serial prefix per serial kind plus a load-complete notice; the prefixes range from one
 * character to five, so code cannot assume a fixed prefix width.
 */
namespace ConstantManager.Messages
{
    public class KeysMessageConstant
    {
        public const string CarregamentoConcluido = "Carregamento de seriais concluído";
        public const string ParteUmSerialPrincipal = "CRXPA";
        public const string ParteUmSerialRede = "R";
        public const string ParteUmSerialPDV = "PDV";
        public const string ParteUmSerialGourmet = "GMT";
        public const string ParteUmSerialGourmetDroid = "GMD";
    }
}
