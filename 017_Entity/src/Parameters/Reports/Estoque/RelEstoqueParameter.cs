/*
 * Holds filters and sort choices for stock listings: branch and final branch, no-sale and
 * registration date ranges, classifications, two price tables, supplier, quantity bounds and a
 * list of branch ids. Like RelModeloP7Parameter, it sets no ReportBase and keeps the branch in its
 * own Filial property. The constructor takes the branch, classifications, inactive flag and
 * merchandising classification from the caller. It fills everything else with empty instances,
 * null quantity bounds or fixed defaults, and the two derived types reuse it unchanged.
 */
using Entity.Collections;
using System.Collections.Generic;
using Util.Collections;
using System.ComponentModel;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelEstoqueParameter : ParameterReportBase
    {
        /// <summary>
        /// ESTOQUE_ATUAL_ASC, ESTOQUE_MINIMO and REFERENCIA are aliases of QTDE (1), NOME (3) and
        /// CODIGO (2), so each pair is one value. CLASSIFICACAO (4) has no Description, and no
        /// member is 0.
        /// </summary>
        public enum ORDEM_REL_ESTOQUE
        {
            // The names callers also use for these values.
            [Description("Qtde")]
            ESTOQUE_ATUAL_ASC = QTDE,
            [Description("Nome")]
            ESTOQUE_MINIMO = NOME,
            [Description("Codigo")]
            REFERENCIA = CODIGO,
            [Description("Qtde")]
            QTDE = 1,
            [Description("Codigo")]
            CODIGO = 2,
            [Description("Nome")]
            NOME = 3,
            CLASSIFICACAO = 4
        }
        /// <summary>
        /// The separate sort key used for the expiring-products listing; the constructor starts it
        /// at VALIDADE (1).
        /// </summary>
        public enum ORDEM_REL_PRODUTO_VENCER
        {            
            VALIDADE = 1,
            CODIGO = 2,
            NOME = 3
        }

        public Filial Filial { get; set; }
        public Filial FilialFinal { get; set; }
        public DateRangeVr DataSemVenda { get; set; }
        public DateRangeVr DataCadastro { get; set; }        
        public ClassificacaoCollection ClassificacaoCollection { get; set; }
        public bool Inativo { get; set; }
        public bool Zerado { get; set; }
        public ORDEM_REL_ESTOQUE OrderBy { get; set; }
        public ORDEM_REL_PRODUTO_VENCER OrderByProdutoVencer { get; set; }
        public TabelaPreco TabelaPreco { get; set; }
        public TabelaPreco TabelaPreco2 { get; set; }
        public Cli_For Fornecedor { get; set; }
        public Classificacao_Mercadologica ClassificacaoMercadologica { get; set; }
        public IntRangeVr QtdeRange { get; set; }
        /// <summary>
        /// QtdeDe and QtdeAte start null, meaning no bound was given, while QtdeRange starts as an
        /// empty IntRangeVr.
        /// </summary>
        public int? QtdeDe { get; set; }
        public int? QtdeAte { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add branch ids without a null check.
        /// </summary>
        public List<int> FiliaisFiltroProdutos { get; set; }

        public RelEstoqueParameter(Filial filial, ClassificacaoCollection classificacaoCollection, bool inativo, Classificacao_Mercadologica classificacaoMercadologica)
        {
            this.Filial = filial;
            this.FilialFinal = new Filial();
            this.DataSemVenda = new DateRangeVr();
            this.DataCadastro = new DateRangeVr();
            this.ClassificacaoCollection = classificacaoCollection;
            this.Inativo = inativo;
            // Zerado starts true, whereas Inativo comes from the caller.
            this.Zerado = true;
            this.OrderBy = ORDEM_REL_ESTOQUE.QTDE;
            this.OrderByProdutoVencer = ORDEM_REL_PRODUTO_VENCER.VALIDADE;
            this.TabelaPreco = new TabelaPreco();
            this.TabelaPreco2 = new TabelaPreco();
            this.Fornecedor = new Cli_For();
            this.ClassificacaoMercadologica = classificacaoMercadologica;
            this.QtdeRange = new IntRangeVr();
            this.QtdeDe = null;
            this.QtdeAte = null;
            this.FiliaisFiltroProdutos = new List<int>();
        }

    }
}
