using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.ParameterEnumerators.FinanceiroParameterEnumerators.RelatorioRecebivelPagoEnumerators;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Financeiro;
using Util.Enumerators;
using Util.Extensions;
using ORDEM = Entity.Parameters.Reports.Financeiro.RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO;

namespace BLL
{
    /// <summary>
    /// The receivables reports: the branch's receivable accounts, open ones by due date (or issue
    /// date for the by-issue kind, the customers' base day for the base-day kind), paid ones by
    /// settlement date (or issue date), narrowed by type, situation, customer, seller, account
    /// plan, card administrator, card type and brand, installment kinds and the customer's city,
    /// with their related records, ordered by what each kind groups by.
    /// </summary>
    public class RelRecebiveisBLL
    {
        public static List<Financeiro_Conta> listAberto(RecebivelAbertoRelatorioParameter parameter)
        {
            // The base-day kind takes the customers' base day (Dia_Base) in place of the period.
            bool porDiaBase = parameter is RecebivelAbertoPorDiaBaseRelatorioParameter;
            var lista = filtrar(list(parameter.ReportBase?.Filial, porDiaBase ? null : parameter.ReportBase?.DateRange, parameter is RecebivelAbertoPorEmissaoRelatorioParameter ? "Emissao" : "Vencimento",
                parameter.Tipo, parameter.Situacao, parameter.Cliente, parameter.Vendedor, parameter.PlanoConta), parameter.Tipo, parameter.AdministradoraCartao,
                parameter.TiposParcelamento, (Financeiro_Conta.FILTRO_CARTAO)parameter.TipoCartao, parameter.Cidade, parameter.BandeiraCartao)
                .Where(i => !porDiaBase || (i.Cliente.Dia_Base >= parameter.DiaBase.StartInt && i.Cliente.Dia_Base <= parameter.DiaBase.EndInt))
                // "Incluir inativos" unchecked leaves out the inactive customers' accounts; a mailing group chosen, those of customers outside it.
                .Where(i => parameter.IncluiInativo || !i.Cliente.Inativo);
            if ((parameter.GrupoCliente?.Codigo ?? 0).isNotZero())
            {
                var ides = Cli_For_Grupo_Mala_DiretaBLL.listClientes(parameter.GrupoCliente.Codigo);
                lista = lista.Where(i => ides.Contains(i.Cli_For__Ide));
            }
            Func<Financeiro_Conta, object> ordem = parameter.Ordem switch
            {
                ORDEM.NOTA => i => i.Fatura,
                ORDEM.DATA_EMISSAO => i => i.Emissao,
                ORDEM.DATA_VENCIMENTO or ORDEM.AgrupadoPorDiasCorridos => i => i.Vencimento,
                ORDEM.CODIGO => i => i.Cliente.Codigo,
                ORDEM.NOME => i => i.Cliente.Nome,
                // The accumulated ones, the largest first.
                ORDEM.AgrupadoPorDiasProrrogacaoAcumulados => i => -(i.Vencimento - i.Vencimento_Original).Days,
                ORDEM.AgrupadoPorMultaJurosModoAcumulados => i => -i.getJurosTotais,
                _ => i => 0
            };
            return lista.OrderBy(agrupamento(parameter).valor).ThenBy(ordem).ToList();
        }

        public static List<Financeiro_Conta> listPago(RecebivelPagoRelatorioParameter parameter)
        {
            var lista = filtrar(list(parameter.ReportBase?.Filial, parameter.ReportBase?.DateRange, parameter.FiltroData == RelatorioRecebiveisPagoFiltroDataEnumerator.Emissao ? "Emissao" : "Quitacao",
                parameter.Tipo, parameter.Situacao, parameter.Cliente, parameter.Vendedor, parameter.PlanoConta), parameter.Tipo, parameter.AdminCartao,
                parameter.TiposParcelamento, parameter.TipoCartao, parameter.Cidade, parameter.BandeiraCartao)
                .Where(i => !parameter.FiltrarVencidos || i.Quitacao.Date > i.Vencimento.Date);
            return lista.OrderBy(agrupamento(parameter).valor).ThenBy(i => i.Quitacao).ToList();
        }

        /// <summary>
        /// What each kind groups its accounts by: the field its preview shows first, its header and
        /// its value, by which the accounts are ordered. The open summarised kind takes the
        /// window's order alone.
        /// </summary>
        public static (string campo, string cabecalho, Func<Financeiro_Conta, object> valor) agrupamento(ParameterReportBase parameter)
        {
            switch (parameter)
            {
                case RecebivelAbertoPorClienteResumidoRelatorioParameter _: return (null, null, i => 0);
                case RecebivelAbertoPorClienteRelatorioParameter _:
                case RecebivelPagoClienteRelatorioResumido _:
                case RecebivelPagoEmissaoPorClienteResumidoParameter _: return ("Cliente.Nome", "Cliente", i => i.Cliente.Nome);
                case RecebivelAbertoPorDiaBaseRelatorioParameter _: return ("Cliente.Dia_Base", "Dia base", i => i.Cliente.Dia_Base);
                case RecebivelAbertoPorVendedorRelatorioParameter _:
                case RecebivelPagoVendedorQuitacaoRelatorioParameter _:
                case RecebivelPagoCartaoQuitVendedorRelatorioParameter _: return ("Vendedor.Nome", "Vendedor", i => i.Vendedor.Nome);
                case RecebivelAbertoPorPlanoContasRelatorioParameter _:
                case RecebivelPagoPlanoContaRelatorioParameter _: return ("Plano_Conta.Nome", "Plano de contas", i => i.Plano_Conta.Nome);
                case RecebivelAbertoPorAdminCartaoRelatorioParameter _:
                case RecebivelPagoAdminCartaoRelatorioParameter _: return ("AdministradoraCartao.Nome", "Administradora", i => i.AdministradoraCartao.Nome);
                case RecebivelAbertoPorEmissaoRelatorioParameter _: return ("Emissao", "Emissão", i => i.Emissao.Date);
                case RecebivelAbertoRelatorioParameter _: return ("Vencimento", "Vencimento", i => i.Vencimento.Date);
                case RecebivelPagoRenegociacaoRelatorioParameter _:
                case RecebivelPagoCartaoRenegociacaoRelatorioParameter _: return ("Quitacao", "Renegociação", i => i.Quitacao.Date);
                default: return ("Quitacao", "Quitação", i => i.Quitacao.Date);
            }
        }

        /// <summary>One customer's accounts in a summarised kind: how many and their total.</summary>
        public class ResumoCliente
        {
            public string Cliente { get; set; }
            public int Quantidade { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>The summarised kinds (resumido): one line per customer, in the order of the accounts given.</summary>
        public static List<ResumoCliente> porCliente(List<Financeiro_Conta> contas, Func<Financeiro_Conta, decimal> valor) =>
            contas.GroupBy(i => i.Cli_For__Ide).Select(g => new ResumoCliente { Cliente = g.First().Cliente.Nome, Quantidade = g.Count(), Valor = g.Sum(valor) }).ToList();

        /// <summary>
        /// The accounts of the card administrator, of the installment kinds (installment accounts),
        /// of credit or debit administrators, of customers of the city and of the card brand the
        /// report window chose; a choice left empty keeps them all.
        /// </summary>
        static IEnumerable<Financeiro_Conta> filtrar(List<Financeiro_Conta> lista, string tipo, AdministradoraCartao administradora, List<string> tiposParcelamento,
            Financeiro_Conta.FILTRO_CARTAO tipoCartao, Cidades cidade, BandeiraCartao bandeira) =>
            lista.Where(i => (administradora?.Ide ?? Guid.Empty).isEmpty() || i.AdministradoraCartao__Ide.Equals(administradora.Ide))
                 .Where(i => (tiposParcelamento?.isEmpty() ?? true) || tipo != Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription() || tiposParcelamento.Contains(i.Tipo_Conta))
                 .Where(i => tipoCartao == Financeiro_Conta.FILTRO_CARTAO.CREDITO ? i.AdministradoraCartao.isCredito() : tipoCartao != Financeiro_Conta.FILTRO_CARTAO.DEBITO || i.AdministradoraCartao.isDebito())
                 .Where(i => (cidade?.Cidade).isEmpty() || cidade.Cidade.Equals(i.Cliente.Cidade, StringComparison.OrdinalIgnoreCase))
                 .Where(i => (bandeira?.Ide ?? Guid.Empty).isEmpty() || i.AdministradoraCartao.Bandeira__Ide.Equals(bandeira.Ide));

        /// <summary>
        /// The accounts of the branch in the period by the date named (Emissao, Vencimento or
        /// Quitacao), receivable ones unless pagarReceber names another side (empty: both), of the
        /// cost centre given.
        /// </summary>
        internal static List<Financeiro_Conta> list(Filial filial, Util.Collections.DateRangeVr periodo, string campoData, string tipo, string situacao, Cli_For cliente, Funcionario vendedor, PlanoConta1 planoConta, string pagarReceber = "R", CentroCusto centroCusto = null)
        {
            var db = new Financeiro_ContaDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            if (pagarReceber.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Pagar_Receber);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, pagarReceber));
            }

            if ((filial?.Codigo ?? 0).isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial.Codigo));
            }

            if (periodo != null && periodo.StartDate.isNotDefaultDate() && periodo.EndDate.isNotDefaultDate())
            {
                switch (campoData)
                {
                    case "Emissao":
                        db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Emissao, null, "IN", "FN");
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "IN"), SqlDbType.DateTime, periodo.StartDate));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "FN"), SqlDbType.DateTime, periodo.EndDate));
                        break;
                    case "Vencimento":
                        db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Vencimento, null, "IN", "FN");
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "IN"), SqlDbType.DateTime, periodo.StartDate));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "FN"), SqlDbType.DateTime, periodo.EndDate));
                        break;
                    default:
                        db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Quitacao, null, "IN", "FN");
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "IN"), SqlDbType.DateTime, periodo.StartDate));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "FN"), SqlDbType.DateTime, periodo.EndDate));
                        break;
                }
            }

            if (tipo.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo));
            }
            if (situacao.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Situacao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, situacao));
            }
            if (cliente != null && cliente.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Cli_For__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide));
            }
            if (vendedor != null && vendedor.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Vendedor__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor__Ide), SqlDbType.UniqueIdentifier, vendedor.Ide));
            }
            if (planoConta != null && planoConta.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Plano_Conta__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Plano_Conta__Codigo), SqlDbType.Int, planoConta.Codigo));
            }
            if (centroCusto != null && centroCusto.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Centro_Custo__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Centro_Custo__Ide), SqlDbType.UniqueIdentifier, centroCusto.Ide));
            }

            return Financeiro_ContaBLL.fillList(db.list());
        }
    }
}
