/*
 * Holds the messages for product grids: a missing product or product Ide, a malformed code, a
 * required change date, an unregistered grid, stock quantities, and grids from another branch.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoGradeExceptionConstant
    {
        public const string GRADE_SEM_PRODUTO = "Não foi conseguimos localizar o produto da grade";
        public const string GRADE_SEM_IDE_PRODUTO = "Produto Ide não preenchido";
        public const string GRADE_SEM_CODIGO = "Código da grade não foi formado corretamente.";
        public const string GRADE_SEM_DATA_ALTERACAO = "Data de alteração da grade é obrigatório";
        public const string GradeNaoCadastrada = "Grade não cadastrada";
        public const string GradeSemEstoqueInformado = "Informe a quantidade de pelo menos uma grade";
        /// <summary>
        /// This is for an imported quantity that does not match the total, while
        /// GradeSemEstoqueInformado is for no quantity entered at all.
        /// </summary>
        public const string GradeQtdeImportacaoDiferenteEstoqueInformado = "A quantidade informada deve ser igual à total";
        public const string GradeSelecionadaNaoPertenceFilialLogada = "A grade selecionada não pertence a filial atual";
    }
}
