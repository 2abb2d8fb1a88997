/*
 * Builds one grouped SQL query on CalendarioContaDAL joined to the financial accounts and returns
 * totals per day for the financial calendar. The date expression chosen by emAberto is reused in
 * the select, group by and order by clauses. The branch, status, situation and date range are all
 * passed as parameters.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Calendario;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.Extensions;

namespace BLL
{
    public static class CalendarioContaBLL
    {
        /// <summary>
        /// The current login branch's payables and receivables totalled per day, type and
        /// situation, deleted records left out, for the financial calendar. When emAberto is true,
        /// open entries are summed by due date; otherwise settled entries by settlement date.
        /// </summary>
        public static List<ContaPagarReceberCalendario> listFluxoCaixa(DateRangeVr dates, bool emAberto)
        {
            DAL.CalendarioContaDAL db = new DAL.CalendarioContaDAL();
            // This same string goes into select, group by and order by, and a selected column must
            // match the grouped expression. Casting to date drops the time, so all entries of one
            // day fall into one group.
            string data = emAberto
                ? SqlFunction.castToDate(() => db.tbl.FinanceiroContaDR.Vencimento)
                : SqlFunction.castToDate(() => db.tbl.FinanceiroContaDR.Quitacao);

            db.select = data + " AS " + SqlField.onlyAlias(() => db.tbl.Data) + @",
                           " + SqlFunction.getSum(() => db.tbl.FinanceiroContaDR.Valor) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Pagar_Receber) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroContaDR.Situacao);
            db.join = db.tbl.FinanceiroContaDR.TABLE_ALIAS;
            // Only PAGAR and RECEBER rows of the login's branch that are not deleted and have the
            // one chosen situation are kept. Since the situation is fixed, each row is in effect a
            // total per day and type: receivables of 100 and 50 due the same day give one RECEBER
            // row of 150.
            db.where = "(" + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Filial__Codigo) + @") AND
                          (" + SqlFilter.notEqual(() => db.tbl.FinanceiroContaDR.Status) + @") AND
                          (" + SqlFilter.inForString(() => db.tbl.FinanceiroContaDR.Pagar_Receber, new List<string>() { Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription(), Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription() }) + @") AND
                          (" + SqlFilter.equal(() => db.tbl.FinanceiroContaDR.Situacao) + @") AND
                          " + (emAberto
                                ? SqlFilter.between(() => db.tbl.FinanceiroContaDR.Vencimento, null, "IN", "FN")
                                : SqlFilter.between(() => db.tbl.FinanceiroContaDR.Quitacao, null, "IN", "FN"));
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Situacao), SqlDbType.VarChar, (emAberto ? Financeiro_Conta.SITUACAO.ABERTA : Financeiro_Conta.SITUACAO.QUITADA).toStringDescription())
            };
            // The IN and FN suffixes name the two bounds on the same column, matching the between
            // built above. The range starts at midnight of StartDate and ends at the end of
            // EndDate's day, so 1 to 31 March includes entries late on the 31st.
            if (emAberto)
            {
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Vencimento, "IN"), SqlDbType.DateTime, dates.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Vencimento, "FN"), SqlDbType.DateTime, dates.EndDate.endOfDay()));
            }
            else
            {
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Quitacao, "IN"), SqlDbType.DateTime, dates.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroContaDR.Quitacao, "FN"), SqlDbType.DateTime, dates.EndDate.endOfDay()));
            }
            // Grouping uses the table-qualified type and situation columns selected above, next to
            // the same day expression.
            db.groupby = data + ", " + SqlField.tableAndField(() => db.tbl.FinanceiroContaDR.Pagar_Receber) + ", " + SqlField.tableAndField(() => db.tbl.FinanceiroContaDR.Situacao);
            db.orderby = data;

            return db.listJoinGroupOrderBy();
        }
    }
}
