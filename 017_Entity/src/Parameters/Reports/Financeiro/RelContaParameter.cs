using System.ComponentModel;
using Entity.Collections;
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public abstract class RelContaParameter : ParameterReportBase
    {
        public enum EntregueNaoEntregue
        {
            [Description("Todos")]
            Todos,
            [Description("Não entregue")]
            NaoEntregue,
            [Description("Entregue")]
            Entregue
        }

        /// <summary>
        /// Numbered 1 to 5 with no zero member, so the constructor must set a value. The extra
        /// names are aliases: DTEMISSAO equals EMISSAO (1), DTVENCIMENTO and DATA_VENCIMENTO equal
        /// VENCIMENTO (3), and DT_COMPETENCIA and DATA_RENEGOCIADO equal COMPETENCIA (5), so code
        /// cannot tell an alias from its target.
        /// </summary>
        public enum FILTRO_DATA
        {
            EMISSAO = 1,
            QUITACAO = 2,
            VENCIMENTO = 3,
            DIA_BASE = 4,
            COMPETENCIA = 5,
            DTEMISSAO = EMISSAO,
            DTVENCIMENTO = VENCIMENTO,
            DATA_VENCIMENTO = VENCIMENTO,
            DT_COMPETENCIA = COMPETENCIA,
            DATA_RENEGOCIADO = COMPETENCIA
        }

        /// <summary>
        /// NONE is 0, the enum default and the constructor's starting value; the other choices run
        /// from 1 to 6 with no shared values.
        /// </summary>
        public enum ORDEM
        {
            [Description("Nenhum")]
            NONE = 0,
            [Description("Fornecedor")]
            FORNECEDOR = 1,
            [Description("Emissão")]
            DATA_EMISSAO = 2,
            [Description("Vencimento")]
            DATA_VENCIMENTO = 3,
            [Description("Quitacao")]
            DATA_QUITACAO = 4,
            [Description("Valor")]
            VALOR = 5,
            [Description("Movimento")] MOVIMENTO = 6
        }

        #region Campos
        public Financeiro_Conta.TIPO TipoFinanceiroConta { get; set; }
        public FILTRO_DATA TipoFiltroData { get; set; }
        public Cli_For Fornecedor { get; set; }
        public Funcionario Vendedor { get; set; }
        public string Situacao { get; set; }
        public IntRangeVr DiaBase { get; set; }
        public PlanoConta1 PlanoConta { get; set; }
        public CentroCusto CentroCusto { get; set; }
        public AdministradoraCartao AdminCartao { get; set; }
        public string Parcelamento { get; set; }
        public Financeiro_Conta.FILTRO_CARTAO TipoCartao { get; set; }
        public EntregueNaoEntregue SituacaoEntrega { get; set; }
        public ORDEM Ordem { get; set; }
        public int ModeloDfe { get; set; }
        public Cfop Cfop { get; set; }
        public Grupo_Mala_Direta GrupoCliente { get; set; }
        #endregion

        /// <summary>
        /// A public constructor on an abstract class, so it runs only through a subclass's base
        /// call.
        /// </summary>
        public RelContaParameter(Filial filial, DateRangeVr dateRange, Cli_For fornecedor, PlanoConta1 planoConta, CentroCusto centroCusto)
        {
            ReportBase = new ReportBaseColletion(filial, dateRange);
            // No argument sets the account type, so it stays CONTA_PAGAR unless
            // TipoFinanceiroConta is assigned after construction.
            TipoFinanceiroConta = Financeiro_Conta.TIPO.CONTA_PAGAR;
            // Must be set because FILTRO_DATA has no zero member; QUITACAO is value 2.
            TipoFiltroData = FILTRO_DATA.QUITACAO;
            Fornecedor = fornecedor;
            Vendedor = new Funcionario();
            Situacao = string.Empty;
            DiaBase = new IntRangeVr();
            PlanoConta = planoConta;
            CentroCusto = centroCusto;
            AdminCartao = new AdministradoraCartao();
            Parcelamento = string.Empty;
            TipoCartao = Financeiro_Conta.FILTRO_CARTAO.TODOS;
            SituacaoEntrega = EntregueNaoEntregue.Todos;
            Ordem = ORDEM.NONE;
            ModeloDfe = 0;
            Cfop = new Cfop();
            GrupoCliente = new Grupo_Mala_Direta();
        }
    }

    /// <summary>
    /// Each of the four subclasses from here on adds no members and passes its five arguments
    /// straight to the base constructor in the same order.
    /// </summary>
    public class RelContaPagaPlanoContaParameter : RelContaParameter
    {
        public RelContaPagaPlanoContaParameter(Filial filial, DateRangeVr dateRange, Cli_For fornecedor, PlanoConta1 planoConta, CentroCusto centroCusto)
          : base(filial, dateRange, fornecedor, planoConta, centroCusto)
        {
        }
    }

    public class RelContaPagaQuitacaoParameter : RelContaParameter
    {
        public RelContaPagaQuitacaoParameter(Filial filial, DateRangeVr dateRange, Cli_For fornecedor, PlanoConta1 planoConta, CentroCusto centroCusto)
          : base(filial, dateRange, fornecedor, planoConta, centroCusto)
        {
        }
    }

    public class RelContaPagaRenegociacaoParameter : RelContaParameter
    {
        public RelContaPagaRenegociacaoParameter(Filial filial, DateRangeVr dateRange, Cli_For fornecedor, PlanoConta1 planoConta, CentroCusto centroCusto)
          : base(filial, dateRange, fornecedor, planoConta, centroCusto)
        {
        }
    }

    public class RelContaPagaFornecedorParameter : RelContaParameter
    {
        public RelContaPagaFornecedorParameter(Filial filial, DateRangeVr dateRange, Cli_For fornecedor, PlanoConta1 planoConta, CentroCusto centroCusto)
          : base(filial, dateRange, fornecedor, planoConta, centroCusto)
        {
        }
    }
}
