/*
 * Filters for the open receivables reports. The base constructor stores the filters the caller
 * passes and wraps branch and date range in a ReportBaseColletion. It creates fresh, empty values
 * for the base-day range and the customer group, which no argument sets. Grouping is held as a
 * plain int, not as the REL_AGRUPAMENTO enum, so any integer is accepted. Eight subclasses add no
 * members and pass all fifteen arguments through unchanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Entity.Collections;
using Entity.Reports;
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RecebivelAbertoRelatorioParameter : ParameterReportBase
    {
        /// <summary>
        /// Grouping choices numbered 1 to 7. DiaBase is an alias of POR_DIA_BASE, so both equal 5;
        /// converting the value 5 to a string may yield either name.
        /// </summary>
        public enum REL_AGRUPAMENTO
        {
            POR_VENCIMENTO = 1,
            POR_EMISSAO = 2,
            POR_CLIENTE = 3,
            POR_CLIENTE_RESUMIDO = 4,
            POR_DIA_BASE = 5,
            POR_VENDEDOR = 6,
            POR_PLANO_CONTAS = 7,
            DiaBase = POR_DIA_BASE
        }

        /// <summary>
        /// NONE is 0, so an unassigned value means no ordering. Several later members reuse earlier
        /// values: AgrupadoPorCliente is 5 like NOME and AgrupadoPorVencimento is 3 like
        /// DATA_VENCIMENTO, so at runtime they cannot be told apart from those members.
        /// </summary>
        public enum ORDEM_RECEBIVEIS_ABERTO
        {
            [Description("Nenhum")]
            NONE = 0,
            [Description("Nota")]
            NOTA = 1,
            [Description("Data de emissão")]
            DATA_EMISSAO = 2,
            [Description("Data de vencimento")]
            DATA_VENCIMENTO = 3,
            [Description("Código")]
            CODIGO = 4,
            [Description("Nome")]
            NOME = 5,
            [Description("Nome")] AgrupadoPorCliente = NOME,
            [Description("Data de vencimento")] AgrupadoPorVencimento = DATA_VENCIMENTO,
            /// <summary>
            /// These three take new values, 6 to 8, after NOME's 5, so only they differ from the
            /// plain orderings; their Description attributes carry their labels.
            /// </summary>
            [Description("Dias corridos")] AgrupadoPorDiasCorridos = 6,
            [Description("Dias de prorrogação acumulados")] AgrupadoPorDiasProrrogacaoAcumulados = 7,
            [Description("Multa e juros acumulados")] AgrupadoPorMultaJurosModoAcumulados = 8
        }

#region Campos
        public string Tipo { get; set; }
        public Cli_For Cliente { get; set; }
        public Funcionario Vendedor { get; set; }
        public string Situacao { get; set; }
        /// <summary>
        /// Plain int with no link to REL_AGRUPAMENTO inside this class; casting
        /// REL_AGRUPAMENTO.POR_CLIENTE, for example, gives 3.
        /// </summary>
        public int Agrupamento { get; set; }
        public IntRangeVr DiaBase { get; set; }
        public AdministradoraCartao AdministradoraCartao { get; set; }
        /// <summary>
        /// The caller's list is stored as given, so later changes the caller makes to that list
        /// show through this property.
        /// </summary>
        public List<string> TiposParcelamento { get; set; }
        /// <summary>
        /// Held as an int here, whereas RecebivelPagoRelatorioParameter and RelContaParameter type
        /// their card filter as Financeiro_Conta.FILTRO_CARTAO.
        /// </summary>
        public int TipoCartao { get; set; }
        public bool IncluiInativo { get; set; }
        public PlanoConta1 PlanoConta { get; set; }
        public ORDEM_RECEBIVEIS_ABERTO Ordem { get; set; }
        public Cidades Cidade { get; set; }
        public Grupo_Mala_Direta GrupoCliente { get; set; }
        public BandeiraCartao BandeiraCartao { get; set; }
        #endregion

        /// <summary>
        /// Stores each argument as given, with no null checks. Branch and date range are not kept
        /// in properties of this class but go into ReportBase.
        /// </summary>
        public RecebivelAbertoRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tiposParcelamento, int tipoCartao
                                                 , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
        {
            // ReportBase is inherited from ParameterReportBase and is replaced here by a
            // collection built from branch and date range.
            ReportBase = new ReportBaseColletion(filial, dateRange);
            Vendedor = vendedor;
            AdministradoraCartao = administradoraCartao;
            Situacao = situacao;
            Agrupamento = agrupamento;
            Tipo = tipo;
            TiposParcelamento = tiposParcelamento;
            TipoCartao = tipoCartao;
            IncluiInativo = incluiInativo;
            Cliente = cliente;
            // No argument sets the base-day range, so it starts as a new empty range and can only
            // be changed afterwards through DiaBase.
            DiaBase = new IntRangeVr();
            PlanoConta = planoConta;
            Ordem = ordem;
            Cidade = cidade;
            // The customer group also has no constructor argument; it starts as a new instance
            // rather than null.
            GrupoCliente = new Grupo_Mala_Direta();
            BandeiraCartao = bandeiraCartao;
        }
    }

    /// <summary>
    /// The eight subclasses from here on differ only in type: each passes all fifteen arguments to
    /// the base constructor in the same order and adds no members or defaults.
    /// </summary>
    public class RecebivelAbertoPorClienteRelatorioParameter : RecebivelAbertoRelatorioParameter
    {
        public RecebivelAbertoPorClienteRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tipoParcelamento, int tipoCartao
                                                           , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
          : base(filial, dateRange, vendedor, administradoraCartao, situacao, agrupamento, tipo, tipoParcelamento, tipoCartao, incluiInativo, planoConta, ordem, cidade, cliente, bandeiraCartao)
        {
        }
    }

    /// <summary>
    /// Same fifteen arguments as the by-customer type, with no members of its own.
    /// </summary>
    public class RecebivelAbertoPorClienteResumidoRelatorioParameter : RecebivelAbertoRelatorioParameter
    {
        public RecebivelAbertoPorClienteResumidoRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tipoParcelamento, int tipoCartao
                                                                   , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
          : base(filial, dateRange, vendedor, administradoraCartao, situacao, agrupamento, tipo, tipoParcelamento, tipoCartao, incluiInativo, planoConta, ordem, cidade, cliente, bandeiraCartao)
        {
        }
    }

    /// <summary>
    /// Carries the same filters as the base; the DiaBase range it inherits still starts empty and
    /// must be assigned after construction.
    /// </summary>
    public class RecebivelAbertoPorDiaBaseRelatorioParameter : RecebivelAbertoRelatorioParameter
    {
        public RecebivelAbertoPorDiaBaseRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tipoParcelamento, int tipoCartao
                                                           , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
          : base(filial, dateRange, vendedor, administradoraCartao, situacao, agrupamento, tipo, tipoParcelamento, tipoCartao, incluiInativo, planoConta, ordem, cidade, cliente, bandeiraCartao)
        {
        }
    }

    public class RecebivelAbertoPorEmissaoRelatorioParameter : RecebivelAbertoRelatorioParameter
    {
        public RecebivelAbertoPorEmissaoRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tipoParcelamento, int tipoCartao
                                                           , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
          : base(filial, dateRange, vendedor, administradoraCartao, situacao, agrupamento, tipo, tipoParcelamento, tipoCartao, incluiInativo, planoConta, ordem, cidade, cliente, bandeiraCartao)
        {
        }
    }

    public class RecebivelAbertoPorAdminCartaoRelatorioParameter : RecebivelAbertoRelatorioParameter
    {
        public RecebivelAbertoPorAdminCartaoRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tipoParcelamento, int tipoCartao
                                                               , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
          : base(filial, dateRange, vendedor, administradoraCartao, situacao, agrupamento, tipo, tipoParcelamento, tipoCartao, incluiInativo, planoConta, ordem, cidade, cliente, bandeiraCartao)
        {
        }
    }

    public class RecebivelAbertoPorVencimentoRelatorioParameter : RecebivelAbertoRelatorioParameter
    {
        public RecebivelAbertoPorVencimentoRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tipoParcelamento, int tipoCartao
                                                              , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
          : base(filial, dateRange, vendedor, administradoraCartao, situacao, agrupamento, tipo, tipoParcelamento, tipoCartao, incluiInativo, planoConta, ordem, cidade, cliente, bandeiraCartao)
        {
        }
    }

    public class RecebivelAbertoPorPlanoContasRelatorioParameter : RecebivelAbertoRelatorioParameter
    {
        public RecebivelAbertoPorPlanoContasRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tipoParcelamento, int tipoCartao
                                                               , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
          : base(filial, dateRange, vendedor, administradoraCartao, situacao, agrupamento, tipo, tipoParcelamento, tipoCartao, incluiInativo, planoConta, ordem, cidade, cliente, bandeiraCartao)
        {
        }
    }

    public class RecebivelAbertoPorVendedorRelatorioParameter : RecebivelAbertoRelatorioParameter
    {
        public RecebivelAbertoPorVendedorRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, AdministradoraCartao administradoraCartao, string situacao, int agrupamento, string tipo, List<string> tipoParcelamento, int tipoCartao
                                                            , bool incluiInativo, PlanoConta1 planoConta, ORDEM_RECEBIVEIS_ABERTO ordem, Cidades cidade, Cli_For cliente, BandeiraCartao bandeiraCartao)
          : base(filial, dateRange, vendedor, administradoraCartao, situacao, agrupamento, tipo, tipoParcelamento, tipoCartao, incluiInativo, planoConta, ordem, cidade, cliente, bandeiraCartao)
        {
        }
    }
}
