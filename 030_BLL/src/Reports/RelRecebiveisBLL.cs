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
    /// customer, seller and account plan, with their related records.
    /// </summary>
    public class RelRecebiveisBLL
    {
        public static List<Financeiro_Conta> listAberto(RecebivelAbertoRelatorioParameter parameter)
        {
            bool porEmissao = parameter is RecebivelAbertoPorEmissaoRelatorioParameter;
            var lista = list(parameter.ReportBase?.Filial, parameter.ReportBase?.DateRange, porEmissao ? "Emissao" : "Vencimento",
                parameter.Tipo, parameter.Situacao, parameter.Cliente, parameter.Vendedor, parameter.PlanoConta);
            return lista.OrderBy(i => porEmissao ? i.Emissao : i.Vencimento).ToList();
        }

        public static List<Financeiro_Conta> listPago(RecebivelPagoRelatorioParameter parameter)
        {
            var lista = list(parameter.ReportBase?.Filial, parameter.ReportBase?.DateRange, "Quitacao",
                parameter.Tipo, parameter.Situacao, parameter.Cliente, parameter.Vendedor, parameter.PlanoConta);
            return lista.OrderBy(i => i.Quitacao).ToList();
        }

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
