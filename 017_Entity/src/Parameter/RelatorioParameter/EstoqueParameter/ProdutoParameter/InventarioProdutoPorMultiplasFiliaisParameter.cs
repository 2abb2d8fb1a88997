/*
 * Inventory filter across several branches. It keeps a list of branches, with no branch set in
 * ReportBase, plus date ranges for last sale and registration, the classification filters, a zero
 * flag and an int quantity range. listCodigoFilial reduces the branch list to codes.
 */
using Entity.Collections;
using Entity.Parameters.Reports;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter
{
    public class InventarioProdutoPorMultiplasFiliaisParameter : ParameterReportBase
    {
        public List<Filial> Filiais { get; set; }
        public DateRangeVr DataSemVenda { get; set; }
        public DateRangeVr DataCadastro { get; set; }
        public ClassificacaoCollection ClassificacaoCollection { get; set; }
        public Classificacao_Mercadologica ClassificacaoMercadologica { get; set; }
        public bool Zerado { get; set; }
        public IntRangeVr QtdeRange { get; set; }
        public bool Inativo { get; set; }

        public InventarioProdutoPorMultiplasFiliaisParameter(ClassificacaoCollection classificacaoCollection, Classificacao_Mercadologica classificacaoMercadologica, bool inativo)
        {
            Filiais = new List<Filial>();
            // Each date filter gets its own DateRangeVr, so setting the bounds of one leaves the
            // other unchanged.
            DataSemVenda = new DateRangeVr();
            DataCadastro = new DateRangeVr();
            ClassificacaoCollection = classificacaoCollection;
            ClassificacaoMercadologica = classificacaoMercadologica;
            // Zerado starts true whatever the caller passes, because the constructor has no
            // argument for it.
            Zerado = true;
            QtdeRange = new IntRangeVr();
            Inativo = inativo;
        }

        /// <summary>
        /// Projects each Filial to its Codigo; if no branches have been added, the result is an
        /// empty list.
        /// </summary>
        public List<int> listCodigoFilial() => Filiais.Select(i => i.Codigo).ToList();
    }
}
