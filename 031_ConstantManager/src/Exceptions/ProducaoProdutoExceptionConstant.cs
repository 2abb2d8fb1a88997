/*
 * Messages for the lines of a production run: its inputs, losses, percentages and costs.
 */
namespace ConstantManager.Exceptions
{
    public class ProducaoProdutoExceptionConstant
    {
        public const string IDE_PRODUCAO_OBRIGATORIO = "O identificador da produção é obrigatório";
        public const string QTDE_OBRIGATORIA = "A quantidade é obrigatória";
        public const string SELECIONE_PERDA = "Selecione um produto para perda";
        public const string SELECIONE_INSUMO = "Selecione um produto para insumo";
        public const string PercentualQtdeObrigatorio = "O percentual da quantidade é obrigatório";
        public const string PercentualValorObrigatorio = "O percentual do valor é obrigatório";
        /// <summary>
        /// Contains a {0} placeholder for the product, so it must go through string.Format with one
        /// argument. Left unformatted, the braces show literally, and any literal brace added later
        /// must be doubled.
        /// </summary>
        public const string ProdutoSemEstoque = "Produto {0} sem estoque suficiente para dar baixa";
        public const string PercentualCustoObrigatorio = "O percentual do custo é obrigatório";
        public const string CustoObrigatorio = "O custo é obrigatório";
    }
}
