/*
 * Builds a per-day sales series for a chart covering the report's date range, with a value for
 * every day. It first creates one empty entry per calendar day, then runs a single grouped query
 * that sums finalised VND and SCR movements of one branch per day, and copies each day's sum onto
 * the matching entry. The day is taken from either the effective date or the record date, chosen
 * by TipoPesquisaData. Days with no movements keep the entry's default Total.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DALCore.Databases;
using Util.Extensions;
using SqlRecords = DALCore.Databases.SqlRecords;

namespace BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL
{
    public class VendaDiariaGraficoRelatorioBLL
    {
        public static List<Entity.Reports.ComercialRelatorio.GraficoRelatorio.VendaDiariaGraficoRelatorio> getVendaDiariaGraficoRelatorio(Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter.VendaDiariaGraficoRelatorioParameter parameter)
        {
            parameter.isValid();

            var db = new DAL.RelatorioDAL.ComercialRelatorioDAL.GraficoRelatorioDAL.VendaDiariaGraficoRelatorioDAL();


            var retorno = new List<Entity.Reports.ComercialRelatorio.GraficoRelatorio.VendaDiariaGraficoRelatorio>();

            // The cursor starts one day before the start date because the loop body advances it
            // before adding.
            var dia = parameter.ReportBase.DateRange.StartDate.Date.AddDays(-1);

            // With StartDate at midnight of day D and EndDate at midnight of D+2, the loop adds D,
            // D+1 and D+2, then stops when the cursor reaches D+2, so the end day is included.
            while ((dia) < parameter.ReportBase.DateRange.EndDate)
            {
                retorno.Add(new Entity.Reports.ComercialRelatorio.GraficoRelatorio.VendaDiariaGraficoRelatorio
                {
                    Data = (dia = dia.AddDays(1))
                });
            }


            // Only sales (VND) and SCR movements are read. The SELECT's CASE treats any type other
            // than VND as a deduction.
            var tiposOperacao = new List<string>()
            {
                Entity.Operacao.TIPO.VND.toStringDescription(),
                Entity.Operacao.TIPO.SCR.toStringDescription()
            };

            // The sum adds each VND Total_Final as is and multiplies every other type's
            // Total_Final by -1. For example, a VND of 100 and an SCR of 30 on the same day give
            // 70.
            db.select = $@"{SqlRecords.SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlRecords.SqlField.get(() => db.tbl.MovimentoDR.Efetivado)},
                           {SqlRecords.SqlField.get(() => db.tbl.MovimentoDR.Desefetivado)},
                           {SqlRecords.SqlFunction.getSum(() => db.tbl.Total, insertNullValidation: true, field: "CASE " + SqlRecords.SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao) + " WHEN 'VND' THEN " + SqlRecords.SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final) +
                                                                                                                       " ELSE " + SqlRecords.SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final) + " * - 1 END" )}
                           ";
            
            db.join = db.tbl.MovimentoDR.TABLE_ALIAS??"";

            // The filters fix branch, Efetivado and Desefetivado to single values, so grouping by
            // those columns plus the date yields at most one row per day.
            db.where = $@"{SqlRecords.SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND
                          
                          {SqlRecords.SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, tiposOperacao)} AND
                          {SqlRecords.SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlRecords.SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                          {SqlRecords.SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)}
                          ";

            // Parameter names come from the same field expressions used in the WHERE text, which
            // keeps placeholders and values paired. Status excludes cancelled records.
            var paramTemp = new SqlParameter[]{
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo),System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado),System.Data.SqlDbType.Bit, true),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado),System.Data.SqlDbType.Bit, false),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Status),System.Data.SqlDbType.Int, (Util.Enumerators.Registro.Status.CANCELADO).toInt()),
            };


            db.param.AddRange(new List<SqlParameter>(paramTemp));


            db.groupby = $@"{SqlRecords.SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlRecords.SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado)},
                           {SqlRecords.SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)}
                          ";
            
            // Ordering uses the Data alias that only the date branches below add to the SELECT.
            db.orderby = SqlRecords.SqlOrderBy.ascendingOnlyField(() => db.tbl.Data) ?? "";

            // Each branch adds the same four pieces for its chosen date column: a date-only SELECT
            // column aliased as Data, a between filter on the range, its IN/FN parameters, and the
            // matching GROUP BY expression. For any other TipoPesquisaData none of these are
            // added.
            if (parameter.TipoPesquisaData.Equals(Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.ResumoTipoPesquisaDataMovimentoEnumerator.EFETIVACAO))
            {
                db.select += ", " + SqlRecords.SqlFunction.castToDate(() => db.tbl.MovimentoDR.Efetivado_Data) + "  AS " + SqlRecords.SqlField.asTableAndField(() => db.tbl.Data);
                db.where += " AND " + SqlRecords.SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Efetivado_Data, null, "IN", "FN");
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
                db.groupby = db.groupby + "," + SqlRecords.SqlFunction.castToDate(() => db.tbl.MovimentoDR.Efetivado_Data);
            }
            else if (parameter.TipoPesquisaData.Equals(Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.ResumoTipoPesquisaDataMovimentoEnumerator.CADASTRO))
            {
                db.select += ", " + SqlRecords.SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data) + "  AS " + SqlRecords.SqlField.asTableAndField(() => db.tbl.Data);
                db.where += " AND " + SqlRecords.SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "IN", "FN");
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
                db.groupby = db.groupby + "," + SqlRecords.SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data);
            }

            // The reader callback and the fill delegate are both handed to listJoinGroupOrderBy,
            // which runs the SELECT, join, WHERE, GROUP BY and ORDER BY assembled above.
            var action = new Action<SqlDataReader>(db.tbl.buildIndexForGrafico);

            var result = db.listJoinGroupOrderBy(action, db.tbl.fillForGrafico);

            foreach (var temp in result)
            {
                // Each row is matched to a pre-built day by exact DateTime equality, so both sides
                // must be date-only; the SQL casts to date, and the day list starts from the date
                // of StartDate.
                var item = retorno.Where(i => i.Data == temp.Data).FirstOrDefault();
                // A row whose date is not in the pre-built list is dropped, and days without a row
                // keep their initial Total.
                if (item != null)
                    item.Total = temp.Total;
            };
            // The list is ordered by day, because it was built in ascending order and is never
            // reordered.
            return retorno;
        }
    }
}
