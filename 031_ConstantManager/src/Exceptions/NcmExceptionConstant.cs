/*
 * Holds NCM messages: the product code is unidentified, the NCM is invalid, or the NCM is already
 * linked to another CEST.
 */
namespace ConstantManager.Exceptions
{
    public class NcmExceptionConstant
    {
        public const string CODIGO_PRODUTO_OBRIGATORIO = "Código do produto não identificado";

        public const string NcmInvalido = "NCM inválido";
        public const string NcmVinculadoOutroCest = "NCM já está vinculado a outro CEST";
    }
}
