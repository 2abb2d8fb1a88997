/*
 * Base product report filter that stores branch, product and both classification filters as given
 * and starts OrderBy at NONE.
 */
using Entity.Parameters.Reports;
using System.ComponentModel;

namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter
{
    public class ProdutoRelatorioBaseParameter : ParameterReportBase
    {
        /// <summary>
        /// Filial is a plain property here, not part of ReportBase, and this constructor leaves
        /// ReportBase unset.
        /// </summary>
        public Filial Filial { get; set; }
        public Produto Produto { get; set; }
        public Collections.ClassificacaoCollection ClassificacaoCollection { get; set; }
        public Classificacao_Mercadologica ClassificacaoMercadologica { get; set; }
        public ORDER OrderBy { get; set; }

        public ProdutoRelatorioBaseParameter(Filial filial, Produto produto, Collections.ClassificacaoCollection classificacaoCollection, Classificacao_Mercadologica classificacaoMercadologica, ClasseImposto classeImposto)
        {
            Filial = filial;
            Produto = produto;
            ClassificacaoCollection = classificacaoCollection;
            ClassificacaoMercadologica = classificacaoMercadologica;
            OrderBy = ORDER.NONE;
        }
        /// <summary>
        /// NONE = 0 has an empty Description and is the enum's default value as well as the
        /// starting OrderBy; CODIGO and NOME are 1 and 2.
        /// </summary>
        public enum ORDER
        {
            [Description("")]
            NONE = 0,
            [Description("Codigo")]
            CODIGO = 1,
            [Description("Nome")]
            NOME = 2
        }
    }
}
