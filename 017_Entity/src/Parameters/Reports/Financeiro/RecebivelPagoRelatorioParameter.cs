using System.Collections.Generic;
using Entity.Collections;
using Entity.Enumerators.ParameterEnumerators.FinanceiroParameterEnumerators.RelatorioRecebivelPagoEnumerators;
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RecebivelPagoRelatorioParameter : ParameterReportBase
    {
        #region Campos
        public string Tipo { get; set; }
        public Cli_For Cliente { get; set; }
        public Funcionario Vendedor { get; set; }
        public string Situacao { get; set; }
        public IntRangeVr DiaBase { get; set; }
        public PlanoConta1 PlanoConta { get; set; }
        public CentroCusto CentroCusto { get; set; }
        public AdministradoraCartao AdminCartao { get; set; }
        public List<string> TiposParcelamento { get; set; }
        /// <summary>
        /// Typed as Financeiro_Conta.FILTRO_CARTAO here, unlike the int card type of
        /// RecebivelAbertoRelatorioParameter.
        /// </summary>
        public Financeiro_Conta.FILTRO_CARTAO TipoCartao { get; set; }
        public bool FiltrarVencidos { get; set; }
        public RelatorioRecebiveisPagoFiltroDataEnumerator FiltroData { get; set; }
        public Cidades Cidade { get; set; }
        public BandeiraCartao BandeiraCartao { get; set; }
        #endregion

        /// <summary>
        /// Argument order differs from the open receivables class: type comes first, and grouping,
        /// ordering, card administrator, installment types and card type are not arguments but
        /// start at fixed values.
        /// </summary>
        public RecebivelPagoRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr dataMovimentacao, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
        {
            // The date range parameter is named dataMovimentacao here while subclasses call it
            // daterange; it goes into ReportBase rather than into a property of this class.
            ReportBase = new ReportBaseColletion(filial, dataMovimentacao);
            Tipo = tipo;
            Cliente = cliente;
            Vendedor = vendedor;
            Situacao = situacao;
            PlanoConta = planoConta;
            // Filters with no constructor argument start as new empty objects rather than null.
            DiaBase = new IntRangeVr();
            CentroCusto = new CentroCusto();
            AdminCartao = new AdministradoraCartao();
            // Starts as a new empty list, unlike the open receivables class, which stores the
            // caller's list reference.
            TiposParcelamento = new List<string>();
            TipoCartao = Financeiro_Conta.FILTRO_CARTAO.TODOS;
            FiltrarVencidos = false;
            Cidade = cidade;
            BandeiraCartao = bandeiraCartao;
            // No argument sets the date filter, so it stays on Quitacao unless FiltroData is
            // assigned after construction.
            FiltroData = RelatorioRecebiveisPagoFiltroDataEnumerator.Quitacao;
        }
    }

    /// <summary>
    /// The ten subclasses from here on differ only in type; each passes its nine arguments to the
    /// base constructor in the same order.
    /// </summary>
    public class RecebivelPagoAposVencimentoRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoAposVencimentoRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    public class RecebivelPagoQuitacaoRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoQuitacaoRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    public class RecebivelPagoRenegociacaoRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoRenegociacaoRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    public class RecebivelPagoVendedorQuitacaoRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoVendedorQuitacaoRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    public class RecebivelPagoCartaoQuitVendedorRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoCartaoQuitVendedorRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    public class RecebivelPagoCartaoRenegociacaoRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoCartaoRenegociacaoRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    public class RecebivelPagoCartaoQuitacaoRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoCartaoQuitacaoRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    /// <summary>
    /// The name lacks the Parameter suffix its siblings share, but it takes the same nine arguments
    /// and adds nothing.
    /// </summary>
    public class RecebivelPagoClienteRelatorioResumido : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoClienteRelatorioResumido(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    public class RecebivelPagoPlanoContaRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoPlanoContaRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }

    /// <summary>
    /// Last of the ten forwarding subclasses; its empty constructor body runs nothing after the
    /// base constructor.
    /// </summary>
    public class RecebivelPagoAdminCartaoRelatorioParameter : RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoAdminCartaoRelatorioParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao)
          : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao)
        {

        }
    }
}
