/*
 * Builds customer credit reports from financial entries joined to their customer records. Each
 * query fills the select, join, where, order and parameter members of a fresh RelCreditoDAL and
 * then calls one of its list methods. list runs two queries: one sums the matching credits due
 * before the period into an opening balance, and listRel fetches the entries inside the period.
 * list then walks those entries to carry a running balance. listSaldos instead totals credits per
 * customer and sorts the totals in memory. Every query ends with needsFiltroFilial, which appends
 * to where and param, so it must run after both are assigned.
 */
using DAL.Reports;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelCreditosBLL
    {

        /// <summary>
        /// Returns the period's credit entries for one customer, each with its balance before and
        /// after that entry.
        /// </summary>
        public static System.Collections.Generic.List<RelCreditos> list(RelCreditoExtratoParameter parameter)
        {
            RelCreditoDAL db = new RelCreditoDAL();
            // Only the Valor of these rows is used below, for the opening sum; the other columns
            // are read but not used.
            db.select = SqlField.get(() => db.tbl.Financeiro_ContaDR.Vencimento) + @",
                           " + SqlField.get(() => db.tbl.Financeiro_ContaDR.DataCompetencia) + @",
                           " + SqlField.get(() => db.tbl.Financeiro_ContaDR.Descricao) + @",
                           " + SqlField.get(() => db.tbl.Financeiro_ContaDR.Plano_Conta__Codigo) + @",
                           " + SqlField.get(() => db.tbl.Financeiro_ContaDR.Valor_Final);
            // The fallback to an empty string keeps db.join from being null if no join text is
            // produced.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNERJOIN, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Financeiro_ContaDR.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, db.tbl.Financeiro_ContaDR.TABLE_ALIAS) ?? "";

            // Each condition's placeholder gets its value from the parameter built from the same
            // field in the list below. The last condition limits rows to credits due before the
            // period's start date.
            db.where = SqlFilter.notEqual(() => db.tbl.Cli_ForDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Cli_ForDR.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Financeiro_ContaDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Pagar_Receber) + @" AND
                          " + SqlFilter.less(() => db.tbl.Financeiro_ContaDR.Vencimento);

            // Row order has no effect here, since this query's rows are only summed.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Financeiro_ContaDR.Data_Criacao);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Cli_ForDR.Status),
                    SqlDbType.Int, Util.Enumerators.Registro.Status.ANY.toInt()),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Cli_ForDR.Ide),
                    SqlDbType.UniqueIdentifier, parameter.Cliente.Ide),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Status),
                    SqlDbType.Int, Util.Enumerators.Registro.Status.ANY.toInt()),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Pagar_Receber),
                    SqlDbType.VarChar, Entity.Financeiro_Conta.PAGAR_RECEBER.CREDITO.toStringDescription()),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Vencimento),
                    SqlDbType.DateTime, parameter.Data.StartDate)};

            // This comes after where and param are assigned, because assigning them would drop the
            // appended branch filter.
            needsFiltroFilial(db, parameter.ReportBase.Filial);
            // Opening balance is the plain sum of every matching credit due strictly before
            // the start date. With no such entries the sum of an empty sequence is zero, so the
            // statement opens at zero.
            decimal saldoAnterir = db.listExtrato().Sum(i => i.Valor);

            // This is a second, separate query. Its rows come back in creation order, so the
            // running balance follows creation order rather than due date.
            var lstRel = listRel(parameter);

            var lst = new System.Collections.Generic.List<RelCreditos>();
            foreach (var item in lstRel.ToList())
            {
                item.Saldo_Anterior = saldoAnterir;
                // Each entry's closing balance becomes the next entry's opening balance. Example:
                // with an opening sum of 100 and entries of 30 then 20, the first entry gets 100
                // and 130, and the second gets 130 and 150.
                item.Saldo_Final = saldoAnterir = saldoAnterir + item.Valor;
                lst.Add(item);
            }
            return lst;
        }
        /// <summary>
        /// Returns the credit entries of one customer due within the date range, compared by
        /// date only, ordered by creation date.
        /// </summary>
        public static System.Collections.Generic.List<RelCreditos> listRel(RelCreditoExtratoParameter parameter)
        {
            RelCreditoDAL db = new RelCreditoDAL();
            db.select = SqlField.get(() => db.tbl.Financeiro_ContaDR.Vencimento) + @",
                           " + SqlField.get(() => db.tbl.Financeiro_ContaDR.DataCompetencia) + @",
                           " + SqlField.get(() => db.tbl.Financeiro_ContaDR.Descricao) + @",
                           " + SqlField.get(() => db.tbl.Financeiro_ContaDR.Valor_Final) + @",
                           " + SqlField.get(() => db.tbl.Financeiro_ContaDR.Plano_Conta__Codigo);
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNERJOIN, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Financeiro_ContaDR.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, db.tbl.Financeiro_ContaDR.TABLE_ALIAS) ?? "";

            db.where = SqlFilter.notEqual(() => db.tbl.Cli_ForDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Cli_ForDR.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Financeiro_ContaDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Pagar_Receber) + @" AND
                          " + SqlFilter.betweenOnlyDate(() => db.tbl.Financeiro_ContaDR.Vencimento);
            db.param = new System.Collections.Generic.List<SqlParameter>
            {
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Cli_ForDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.ANY.toInt()),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Cli_ForDR.Ide),
                    SqlDbType.UniqueIdentifier, parameter.Cliente.Ide),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Status),
                    SqlDbType.Int, Util.Enumerators.Registro.Status.ANY.toInt()),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Pagar_Receber),
                    SqlDbType.VarChar, Entity.Financeiro_Conta.PAGAR_RECEBER.CREDITO.toStringDescription()),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Vencimento, "IN"),
                    SqlDbType.DateTime, parameter.Data.StartDate),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Vencimento, "FN"),
                    SqlDbType.DateTime, parameter.Data.EndDate),
            };

            // This runs after where and param are set, for the same reason as in list.
            needsFiltroFilial(db, parameter.ReportBase.Filial);

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Financeiro_ContaDR.Data_Criacao);
            return db.listExtrato();
        }
        /// <summary>
        /// Current credit balance per customer: credit values summed and grouped by customer
        /// name and code, with no date restriction.
        /// </summary>
        public static System.Collections.Generic.List<RelCreditos> listSaldos(RelCreditoSaldoAtualParameter parameter)
        {
            RelCreditoDAL db = new RelCreditoDAL();
            db.select = SqlField.get(() => db.tbl.Cli_ForDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.Cli_ForDR.Codigo) + @",
                           SUM(" + SqlField.tableAndField(() => db.tbl.Financeiro_ContaDR.Valor_Final) + ") AS " + SqlField.asTableAndField(() => db.tbl.Saldo_Final);
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNERJOIN, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Financeiro_ContaDR.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, db.tbl.Financeiro_ContaDR.TABLE_ALIAS) ?? "";
            // This base filter has no customer or date condition, so without the block below every
            // customer with credits is totalled.
            db.where = SqlFilter.notEqual(() => db.tbl.Financeiro_ContaDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Pagar_Receber);
            db.param = new System.Collections.Generic.List<SqlParameter>
            {
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Status),
                    SqlDbType.Int, Util.Enumerators.Registro.Status.ANY.toInt()),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Pagar_Receber),
                    SqlDbType.VarChar, Entity.Financeiro_Conta.PAGAR_RECEBER.CREDITO.toStringDescription())
            };

            needsFiltroFilial(db, parameter.ReportBase.Filial);

            // A customer filter is added only when an Ide is given; an empty Ide leaves the report
            // covering all customers.
            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Cli_ForDR.Status) + @" 
                                AND " + SqlFilter.equal(() => db.tbl.Cli_ForDR.Ide);
                db.param.AddRange(new System.Collections.Generic.List<SqlParameter>
                {
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.Cli_ForDR.Status),
                        SqlDbType.Int, Util.Enumerators.Registro.Status.ANY.toInt()),
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.Cli_ForDR.Ide),
                        SqlDbType.UniqueIdentifier, parameter.Cliente.Ide)
                });
            }

            // Grouping by both selected customer columns lets them appear beside the SUM, giving
            // one row per name and code pair.
            db.groupby = SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome) + @",
                            " + SqlField.tableAndField(() => db.tbl.Cli_ForDR.Codigo);

            var rel = db.listJoinGroupBy();

            // Sorting happens in memory after the query. Name and code sort ascending, while value
            // sorts descending so the largest balances come first. Any other Ordem leaves the rows
            // in the order the query returned them.
            if (parameter.Ordem.Equals(RelCreditoParameter.ORDEM.NOME))
                rel = rel.OrderBy(i => i.ClienteNome).ToList();
            else if (parameter.Ordem.Equals(RelCreditoParameter.ORDEM.COD_CLIENTE))
                rel = rel.OrderBy(i => i.ClienteCodigo).ToList();
            else if (parameter.Ordem.Equals(RelCreditoParameter.ORDEM.VALOR))
                rel = rel.OrderByDescending(i => i.Saldo_Final).ToList();

            return rel;
        }

        /// <summary>
        /// A branch code of zero means no branch restriction. The filter is joined with " AND ", so
        /// it relies on db.where already holding a condition, which every caller sets beforehand.
        /// </summary>
        private static void needsFiltroFilial(RelCreditoDAL db, Filial filial)
        {
            if (filial.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Financeiro_ContaDR.Filial__Codigo);
                db.param.Add(
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Financeiro_ContaDR.Filial__Codigo),
                    SqlDbType.Int, filial.Codigo));
            }
        }
    }

}
