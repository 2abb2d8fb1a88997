/*
 * Carries the sales totals report's filters: branch and period in ReportBase, classification,
 * cashier, chosen operations, sort order, date type, stock display, supplier and product. Every
 * reference property starts as a new empty object. listCodOperacao turns the operation list into
 * the codes a query filters by.
 */
using Entity.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelTotalizadorVendaParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public ClassificacaoCollection Classificacao { get; set; }
        public Funcionario OperadorCaixa { get; set; }
        public List<Operacao> Operacao { get; set; }
        public ORDEM_REL_VENDA Ordem { get; set; }
        public TipoData TipoData { get; set; }
        public bool ExibirEstoque { get; set; }
        public Cli_For Fornecedor { get; set; }
        public Produto Produto { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        public RelTotalizadorVendaParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new ReportBaseColletion(filial, dateRange);
            this.Classificacao = new ClassificacaoCollection();
            this.OperadorCaixa = new Funcionario();
            this.Operacao = new List<Operacao>();
            // Ordem starts at QTDE, the lowest number (1) of this class's ORDEM_REL_VENDA.
            this.Ordem = ORDEM_REL_VENDA.QTDE;
            this.TipoData = TipoData.DataViewer;
            this.ExibirEstoque = false;
            this.Fornecedor = new Cli_For();
            this.Produto = new Produto();
        }
        #endregion

        #region [ CUSTOM ]
        /// <summary>
        /// Returns a new list with each operation's Codigo in list order, duplicates kept. It is
        /// empty when no operation is chosen.
        /// </summary>
        public List<int> listCodOperacao()
        {
            return this.Operacao.Select(i => i.Codigo).ToList();
        }
        #endregion

        #region [ ENUM ]
        /// <summary>
        /// This is its own enum, distinct from RelVendaParameter.ORDEM_REL_VENDA even though both
        /// use the numbers 1 to 4. Moving a value between the two therefore needs a cast.
        /// </summary>
        public enum ORDEM_REL_VENDA
        {
            [Description("Ranking Qtde")]
            QTDE = 0x01,
            [Description("Ranking Valor")]
            VALOR = 0x02,
            [Description("Código")]
            CODIGO = 0x03,
            [Description("Nome")]
            NOME = 0x04
        }
        #endregion
    }
}
