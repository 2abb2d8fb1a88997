/*
 * Holds the filters shared by the sales reports: branch and period in ReportBase, classification,
 * cashier, seller, supplier, product, operations, two sort orders, cancellation reason, mailing
 * group, PIS/COFINS CST codes and the two ABC class limits. RelVendaProdutoParameter and the ABC
 * subclasses add no fields, so they all read this same set. listCodOperacao gives the selected
 * operations as codes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public Collections.ClassificacaoCollection Classificacao { get; set; }
        public Funcionario OperadorCaixa { get; set; }
        public List<Operacao> Operacao { get; set; }
        public ORDEM_REL_VENDA Ordem { get; set; }
        public ORDEM_REL_VENDA_CLIENTE_ABC OrdemRelatorioClienteAbc { get; set; }
        public TipoData TipoData { get; set; }
        public bool ExibirEstoque { get; set; }
        public Cli_For Fornecedor { get; set; }
        public Produto Produto { get; set; }
        public Funcionario Vendedor { get; set; }
        public decimal ClasseA { get; set; }
        public decimal ClasseB { get; set; }
        public bool IncluirAdicionais { get; set; }
        public MotivoCancelamento Motivo { get; set; }
        public Grupo_Mala_Direta GrupoMalaDireta { get; set; }
        public List<int> PisCofinsCst { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        /// <summary>
        /// No property is left null: lists and entities start new and empty. An untouched filter
        /// therefore reaches the report as an empty object or list, and the class limits reach it
        /// as zero.
        /// </summary>
        public RelVendaParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial, dateRange);
            this.Classificacao = new Collections.ClassificacaoCollection();
            this.OperadorCaixa = new Funcionario();
            this.Operacao = new List<Operacao>();
            this.Ordem = ORDEM_REL_VENDA.QTDE;
            this.OrdemRelatorioClienteAbc = ORDEM_REL_VENDA_CLIENTE_ABC.QTDE;
            this.TipoData = TipoData.DataViewer;
            this.ExibirEstoque = false;
            this.Fornecedor = new Cli_For();
            this.Produto = new Produto();
            this.Vendedor = new Funcionario();
            this.ClasseA = decimal.Zero;
            this.ClasseB = decimal.Zero;
            this.IncluirAdicionais = false;
            this.Motivo = new MotivoCancelamento();
            this.GrupoMalaDireta = new Grupo_Mala_Direta();
            this.PisCofinsCst = new List<int>();
        }
        #endregion

        #region [ CUSTOM ]
        /// <summary>
        /// Copies each selected operation's Codigo into a new list, in order and with duplicates.
        /// The list is empty when none is selected.
        /// </summary>
        public List<int> listCodOperacao()
        {
            return this.Operacao.Select(i => i.Codigo).ToList();
        }
        #endregion

        #region [ ENUM ]
        /// <summary>
        /// Five aliases precede the real members and take their values: Codigo 3, Nome 4,
        /// QUANTIDADE and Quantidade 1, Total 2. Each repeats its target's Description, so the text
        /// is the same under any of the equal names.
        /// </summary>
        public enum ORDEM_REL_VENDA
        {
            // The names callers also use for these values.
            [Description("Código")]
            Codigo = CODIGO,
            [Description("Nome")]
            Nome = NOME,
            [Description("Ranking Qtde")]
            QUANTIDADE = QTDE,
            [Description("Ranking Qtde")]
            Quantidade = QTDE,
            [Description("Ranking Valor")]
            Total = VALOR,
            [Description("Ranking Qtde")]
            QTDE = 0x01,
            [Description("Ranking Valor")]
            VALOR = 0x02,
            [Description("Código")]
            CODIGO = 0x03,
            [Description("Nome")]
            NOME = 0x04
        }

        /// <summary>
        /// Follows the pattern of ORDEM_REL_VENDA and adds QTDE_VENDA (5) with its alias
        /// QTDE_VENDAS; QUANTIDADE is 1 and TOTAL is 2. The numbers 1 to 4 match ORDEM_REL_VENDA,
        /// but the types differ, so converting between them needs a cast.
        /// </summary>
        public enum ORDEM_REL_VENDA_CLIENTE_ABC
        {
            // The names callers also use for these values.
            [Description("Qtde Venda")]
            QTDE_VENDAS = QTDE_VENDA,
            [Description("Ranking Qtde")]
            QUANTIDADE = QTDE,
            [Description("Ranking Valor")]
            TOTAL = VALOR,
            [Description("Ranking Qtde")]
            QTDE = 0x01,
            [Description("Ranking Valor")]
            VALOR = 0x02,
            [Description("Código")]
            CODIGO = 0x03,
            [Description("Nome")]
            NOME = 0x04,
            [Description("Qtde Venda")]
            QTDE_VENDA = 0x05

        }
        #endregion
    }
}
