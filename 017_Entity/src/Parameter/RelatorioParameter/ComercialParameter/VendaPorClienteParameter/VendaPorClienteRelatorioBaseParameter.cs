/*
 * Base filter for sales-by-customer reports. The constructor wraps branch and period in ReportBase
 * and gives every other filter a non-null starting value. The person, product, reason and group
 * filters get new empty entities, and both orderings start at ranking by quantity. listCodOperacao
 * turns the chosen operations into their codes.
 */
using Entity.Collections;
using Entity.Parameters.Reports;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorClienteParameter
{
    public class VendaPorClienteRelatorioBaseParameter : ParameterReportBase
    {
        public ClassificacaoCollection Classificacao { get; set; }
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

        public Grupo_Mala_Direta GrupoCliente { get; set; }

        public VendaPorClienteRelatorioBaseParameter(Filial filial, DateRangeVr dateRange)
        {
            ReportBase = new ReportBaseColletion(filial, dateRange);
            Classificacao = new ClassificacaoCollection();
            OperadorCaixa = new Funcionario();
            Operacao = new List<Operacao>();
            Ordem = ORDEM_REL_VENDA.QTDE;
            OrdemRelatorioClienteAbc = ORDEM_REL_VENDA_CLIENTE_ABC.QTDE;
            TipoData = TipoData.Movimento;
            ExibirEstoque = false;
            Fornecedor = new Cli_For();
            Produto = new Produto();
            Vendedor = new Funcionario();
            // Both class limits start at zero; the chained assignment sets ClasseB first and then
            // ClasseA to the same value.
            ClasseA = ClasseB = decimal.Zero;
            IncluirAdicionais = false;
            Motivo = new MotivoCancelamento();
            GrupoCliente = new Grupo_Mala_Direta();
        }

        /// <summary>
        /// Projects each chosen Operacao to its Codigo. An empty selection gives an empty list, and
        /// a null Operacao property would make Select throw.
        /// </summary>
        public List<int> listCodOperacao() => Operacao.Select(i => i.Codigo).ToList();

        /// <summary>
        /// Each member carries a Description text, and the numbers run from 1 to 4, so the default
        /// value 0 matches no member.
        /// </summary>
        public enum ORDEM_REL_VENDA
        {
            [Description("Ranking Qtde")]
            QTDE = 1,
            [Description("Ranking Valor")]
            VALOR = 2,
            [Description("Código")]
            CODIGO = 3,
            [Description("Nome")]
            NOME = 4
        }

        /// <summary>
        /// Same members as ORDEM_REL_VENDA, plus QTDE_VENDA = 5; this is the type of the
        /// OrdemRelatorioClienteAbc property.
        /// </summary>
        public enum ORDEM_REL_VENDA_CLIENTE_ABC
        {
            [Description("Ranking Qtde")]
            QTDE = 1,
            [Description("Ranking Valor")]
            VALOR = 2,
            [Description("Código")]
            CODIGO = 3,
            [Description("Nome")]
            NOME = 4,
            [Description("Qtde Venda")]
            QTDE_VENDA = 5
        }
    }
}
