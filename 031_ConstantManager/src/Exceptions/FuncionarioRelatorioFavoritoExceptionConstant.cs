/*
 * Holds two messages for favorite reports: the employee is missing, or the report could not be
 * identified.
 */
namespace ConstantManager.Exceptions
{
    public class FuncionarioRelatorioFavoritoExceptionConstant
    {
        public const string FUNCIONARIO_OBRIGATORIO = "Funcionário é obrigatório.";

        public const string CODIGO_RELATORIO = "Não foi possível identificar o relatório.";
    }
}
