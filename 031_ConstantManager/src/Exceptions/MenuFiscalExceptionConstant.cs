/*
 * Holds fiscal menu messages for a partial stock report with no product selected and for a missing
 * CPF/CNPJ.
 */
namespace ConstantManager.Exceptions
{
    public class MenuFiscalExceptionConstant
    {
        public const string EstoqueParcialSemSelecao = "Estoque parcial sem seleção de produto.";

        public const string CnpjCpfNaoInformado = "Informe o CPF/CNPJ";
    }
}
