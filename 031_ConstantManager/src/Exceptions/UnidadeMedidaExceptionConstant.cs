/*
 * Holds unit-of-measure messages saying that the description and the unit are required.
 */
namespace ConstantManager.Exceptions
{
    public class UnidadeMedidaExceptionConstant
    {
        public const string DescricaoObrigatoria = "Descrição é obrigatória";

        public const string UnidadeObrigatoria = "Unidade é obrigatória";
    }
}
