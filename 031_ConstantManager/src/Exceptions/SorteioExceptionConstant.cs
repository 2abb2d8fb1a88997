/*
 * Holds draw messages: enter a value or minimum quantity, and register a draw.
 */
namespace ConstantManager.Exceptions
{
    public class SorteioExceptionConstant
    {
        public const string ValorQuantidadeZerados = "Preencha o valor e/ou a quantidade mínima";

        public const string CadastreSorteio = "Cadastre um sorteio";
    }
}
