/*
 * Holds fixed Portuguese message strings for cost-centre errors about deletion, required or
 * out-of-range code, missing name and selection.
 */
namespace ConstantManager.Exceptions
{
    public class CentroCustoExceptionConstant
    {
        public const string DELETAR_CENTRO_CUSTO = "Não é possível apagar o Centro de Custo. Existe conta relacionada a ele.";
        public const string CODIGO_OBRIGATORIO = "Código é obrigatório.";
        /// <summary>
        /// Because these are const, callers in other assemblies embed the text when compiled and
        /// need rebuilding to see edits.
        /// </summary>
        public const string CODIGO_INVALIDO = "Código deve ser maior que 1 e menor que 9998.";
        public const string NOME_OBRIGATORIO = "Nome é obrigatório.";
        public const string SELECIONE_REGISTRO = "Selecione um registro";
    }
}
