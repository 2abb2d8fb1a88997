/*
 * Defines the filters shared by the product price, price change and promotion reports. The base
 * constructor takes only the price table. It gives every other filter a neutral starting value: an
 * empty date range, a new empty instance for each lookup filter, false for each flag except
 * QtdePositiva, which starts true, and ordering by code. The three subclasses add no members and
 * forward straight to that constructor, so they carry the same filters and defaults and differ
 * only in their type.
 */
using System.ComponentModel;
using Entity.Collections;
using Util.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class ProdutoPrecoRelatorioParameter : ParameterReportBase
    {
        /// <summary>
        /// Numbering starts at 1, so NOME is 2 and DATA_ALTERACAO is 3, and a zero value names no
        /// member. Each Description attribute holds the text label for its choice.
        /// </summary>
        public enum ORDEM_REL
        {
            [Description("Código")]
            CODIGO = 1,
            [Description("Nome")]
            NOME,
            [Description("Data")]
            DATA_ALTERACAO
        }

        #region Campos
        public DateRangeVr Data { get; set; }
        public bool QtdePositiva { get; set; }
        public bool Estoque { get; set; }
        public ORDEM_REL OrderBy { get; set; }
        public TabelaPreco TabelaPreco { get; set; }
        public Funcionario FuncionarioAlteracao { get; set; }
        public Produto ProdutoSearched { get; set; }
        public ClassificacaoCollection Classificacao { get; set; }
        public Classificacao_Mercadologica ClassificacaoMercadologica { get; set; }
        public bool ProdutosDeBalanca { get; set; }
        public bool ProdutosInativos { get; set; }
        public bool ProdutosBloqueadoVenda { get; set; }
        public bool ProdutosBloqueadoMovimento { get; set; }
        public ClasseImposto ClasseImposto { get; set; }
        public UnidadeMedida UnidadeMedida { get; set; }
        public bool ProdutosFabricados { get; set; }
        public bool Insumo { get; set; }
        public bool Adicionais { get; set; }
        public bool Kit { get; set; }
        public bool Combinado { get; set; }
        public bool Desagregado { get; set; }
        public bool Ecommerce { get; set; }
        public Area_Impressao AreaImpressao { get; set; }
        #endregion

        /// <summary>
        /// The price table is the only value taken from the caller, and it is stored as passed with
        /// no null check.
        /// </summary>
        public ProdutoPrecoRelatorioParameter(TabelaPreco tabelaPreco)
        {
            // Lookup filters start as new, empty instances rather than null, so reading their
            // members right after construction does not throw.
            Data = new DateRangeVr();
            QtdePositiva = true;
            Estoque = false;
            // Set explicitly because the enum has no zero member, so the property's default value
            // would not name any sort order.
            OrderBy = ORDEM_REL.CODIGO;
            TabelaPreco = tabelaPreco;
            FuncionarioAlteracao = new Funcionario();
            ProdutoSearched = new Produto();
            Classificacao = new ClassificacaoCollection();
            ClassificacaoMercadologica = new Classificacao_Mercadologica();
            ProdutosDeBalanca = false;
            ProdutosInativos = false;
            ProdutosBloqueadoVenda = false;
            ProdutosBloqueadoMovimento = false;
            ClasseImposto = new ClasseImposto();
            UnidadeMedida = new UnidadeMedida();
            ProdutosFabricados = false;
            Insumo = false;
            Adicionais = false;
            Kit = false;
            Combinado = false;
            Desagregado = false;
            Ecommerce = false;
            AreaImpressao = new Area_Impressao();
        }
    }

    /// <summary>
    /// Adds no members; it reuses the base filters and defaults unchanged, as do the two classes
    /// below.
    /// </summary>
    public class AlteracaoPrecoProdutoRelatorioParameter : ProdutoPrecoRelatorioParameter
    {
        public AlteracaoPrecoProdutoRelatorioParameter(TabelaPreco tabelaPreco) : base(tabelaPreco)
        {
        }
    }

    public class PrecoProdutoRelatorioParameter : ProdutoPrecoRelatorioParameter
    {
        public PrecoProdutoRelatorioParameter(TabelaPreco tabelaPreco) : base(tabelaPreco)
        {
        }
    }

    public class ProdutoPromocaoRelatorioParameter : ProdutoPrecoRelatorioParameter
    {
        public ProdutoPromocaoRelatorioParameter(TabelaPreco tabelaPreco) : base(tabelaPreco)
        {
        }
    }
}
