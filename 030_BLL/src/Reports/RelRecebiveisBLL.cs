using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Financeiro;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The receivables reports: the branch's receivable accounts, open ones by due date (or issue
    /// date for the by-issue report), paid ones by settlement date, narrowed by type, situation,
    /// customer, seller, account plan, card administrator, card type and brand, installment kinds
    /// and the customer's city, with their related records.
    /// </summary>
    public class RelRecebiveisBLL
    {
        public static List<Financeiro_Conta> listAberto(RecebivelAbertoRelatorioParameter parameter)
        {
            bool porEmissao = parameter is RecebivelAbertoPorEmissaoRelatorioParameter;
            var lista = filtrar(list(parameter.ReportBase?.Filial, parameter.ReportBase?.DateRange, porEmissao ? "Emissao" : "Vencimento",
                parameter.Tipo, parameter.Situacao, parameter.Cliente, parameter.Vendedor, parameter.PlanoConta), parameter.Tipo, parameter.AdministradoraCartao,
                parameter.TiposParcelamento, (Financeiro_Conta.FILTRO_CARTAO)parameter.TipoCartao, parameter.Cidade, parameter.BandeiraCartao);
            return lista.OrderBy(i => porEmissao ? i.Emissao : i.Vencimento).ToList();
        }

        public static List<Financeiro_Conta> listPago(RecebivelPagoRelatorioParameter parameter)
        {
            var lista = filtrar(list(parameter.ReportBase?.Filial, parameter.ReportBase?.DateRange, "Quitacao",
                parameter.Tipo, parameter.Situacao, parameter.Cliente, parameter.Vendedor, parameter.PlanoConta), parameter.Tipo, parameter.AdminCartao,
                parameter.TiposParcelamento, parameter.TipoCartao, parameter.Cidade, parameter.BandeiraCartao);
            return lista.OrderBy(i => i.Quitacao).ToList();
        }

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
        /// Quitacao), receivable ones unless pagarReceber names another side (empty: both).
        /// </summary>
        internal static List<Financeiro_Conta> list(Filial filial, Util.Collections.DateRangeVr periodo, string campoData, string tipo, string situacao, Cli_For cliente, Funcionario vendedor, PlanoConta1 planoConta, string pagarReceber = "R")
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

            return Financeiro_ContaBLL.fillList(db.list());
        }
    }
}
