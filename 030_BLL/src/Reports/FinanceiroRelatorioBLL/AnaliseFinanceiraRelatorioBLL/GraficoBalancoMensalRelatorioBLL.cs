/*
 * Builds SQL aggregate queries over financial accounts for a balance chart, totalling settled
 * payables and receivables per month or per day. A private helper creates the data-access object
 * with the select list, filters and parameters both reports share. Each public method then appends
 * its own date column, GROUP BY and ORDER BY before running the query. Only accounts that are
 * settled, not invalid, belong to the chosen branch and were settled inside the report range are
 * counted.
 */
using DALCore;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using System.Collections.Generic;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL.Reports.FinanceiroRelatorioBLL.AnaliseFinanceiraRelatorioBLL
{
    public class GraficoBalancoMensalRelatorioBLL
    {

        /// <summary>
        /// Returns a new data-access object whose query lacks only the date bucket, so callers must
        /// append to select rather than replace it. Callers must also set groupby, because
        /// Pagar_Receber is selected next to an aggregate.
        /// </summary>
        private static DAL.Financeiro_ContaDAL createDal(GraficoRelatorioBaseParameter parameter)
        {

            var db = new DAL.Financeiro_ContaDAL();

            db.select = SqlField.get(() => db.tbl.Pagar_Receber) + @", 
                           " + SqlFunction.getSum(() => db.tbl.Valor, () => db.tbl.Valor_Quitado);

            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.betweenOnlyDate(() => db.tbl.Quitacao) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Situacao) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.Pagar_Receber, new System.Collections.Generic.List<string>() { Financeiro_Conta.PAGAR_RECEBER.PAGAR.toString(), Financeiro_Conta.PAGAR_RECEBER.RECEBER.toString() });

            // The two Quitacao parameters, told apart by the IN and FN suffixes, carry the start
            // and end of the date-only range filter. The equality and not-equal filters above take
            // their values from this list.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo)
                , SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Quitacao, "IN"), System.Data.SqlDbType.Date, parameter.ReportBase.DateRange.StartDate)
                , SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Quitacao, "FN"), System.Data.SqlDbType.Date, parameter.ReportBase.DateRange.EndDate)
                , SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status._INVALIDO))
                , SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Situacao), System.Data.SqlDbType.VarChar, Financeiro_Conta.SITUACAO.QUITADA.toStringDescription())
            };

            return db;
        }

        public static List<Entity.Reports.FinanceiroRelatorios.GraficoRelatorio.GraficoBalancoRelatorio> listMensal(Entity.Parameter.RelatorioParameter.Financeiro.GraficoRelatorioParameter.GraficoBalancoMensalRelatorioParameter parameter)
        {
            var db = createDal(parameter);

            // DATEADD over DATEDIFF from day zero truncates the settlement date to the first day
            // of its month, so a payment settled on the 17th is counted under the 1st.
            db.select += @", DATEADD(MONTH, DATEDIFF(MONTH,0," + SqlField.tableAndField(() => db.tbl.Quitacao) + @"),0) AS " + SqlField.asTableAndField(() => db.tbl.Quitacao);

            // The same expression is repeated here and in orderby because the select lists it next
            // to a SUM. Each result row is one month paired with one Pagar_Receber value.
            db.groupby = @"DATEADD(MONTH, DATEDIFF(MONTH,0," + SqlField.tableAndField(() => db.tbl.Quitacao) + @"),0),
                          " + SqlField.tableAndField(() => db.tbl.Pagar_Receber);

            db.orderby = @"DATEADD(MONTH, DATEDIFF(MONTH,0," + SqlField.tableAndField(() => db.tbl.Quitacao) + @"),0),
                          " + SqlField.tableAndField(() => db.tbl.Pagar_Receber);

            return db.listGroupByOrderBy<Entity.Reports.FinanceiroRelatorios.GraficoRelatorio.GraficoBalancoRelatorio>(db.tbl.buildIndexForGraficoBalanco, db.tbl.fillForGraficoBalancoMensal);
        }

        public static List<Entity.Reports.FinanceiroRelatorios.GraficoRelatorio.GraficoBalancoRelatorio> listDiario(Entity.Parameter.RelatorioParameter.Financeiro.GraficoRelatorioParameter.GraficoBalancoDiarioRelatorioParameter parameter)
        {
            var db = createDal(parameter);

            // Casting to date drops the time of day, so all settlements on one day collapse into
            // one row per Pagar_Receber value.
            db.select += @", " + SqlFunction.castToDate(() => db.tbl.Quitacao) + @" AS " + SqlField.asTableAndField(() => db.tbl.Quitacao);

            db.groupby = SqlFunction.castToDate(() => db.tbl.Quitacao) + @", " + SqlField.tableAndField(() => db.tbl.Pagar_Receber);

            db.orderby = SqlFunction.castToDate(() => db.tbl.Quitacao) + @", " + SqlField.tableAndField(() => db.tbl.Pagar_Receber);

            return db.listGroupByOrderBy<Entity.Reports.FinanceiroRelatorios.GraficoRelatorio.GraficoBalancoRelatorio>(db.tbl.buildIndexForGraficoBalanco, db.tbl.fillForGraficoBalancoMensal);

        }

    }
}
