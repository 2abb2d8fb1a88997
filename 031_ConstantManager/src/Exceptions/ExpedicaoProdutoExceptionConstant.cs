/*
 * Integrity messages for a shipped-product record that lacks its Ide, its movement-product link or
 * its parent shipment.
 */
namespace ConstantManager.Exceptions
{
    public class ExpedicaoProdutoExceptionConstant
    {
        public const string ExpedicaoProdutoSemIde = "Expedição produto sem Ide";

        public const string ExpedicaoProdutoSemMovimentoProdutoRelacionado = "Expedição produto sem relação com um movimento produto";

        public const string ExpedicaoProdutoSemExpedicaoRelacionada = "Expedição produto sem expedição relacionada";
    }
}
