/*
 * Limits a photo to 2,000,000 bytes (decimal, not 2 MiB) and holds the save notice.
 */
namespace ConstantManager.Messages
{
    public class FotoMessageConstant
    {
        public const int TamanhoMaximoMovimentoFotoBytes = 2000000;
        public const string FotoGravada = "Foto gravada com sucesso!";
    }
}
