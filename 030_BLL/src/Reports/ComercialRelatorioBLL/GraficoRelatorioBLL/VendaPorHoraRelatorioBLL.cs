/*
 * Produces the sales-by-hour chart data for one branch and date range. Each hour of the movement
 * timestamp forms a group, and each group gets a signed movement count and a signed total. Sales
 * add to both figures and the other included operation types subtract. The SELECT and GROUP BY
 * must use the same hour expression, and the WHERE placeholders are bound by the parameters added
 * afterwards.
 */
using AutoMapper.Execution;
using DAL.RelatorioDAL.ComercialRelatorioDAL.GraficoRelatorioDAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL
{
    public class VendaPorHoraRelatorioBLL
    {
        public static List<VendaPorHoraRelatorio> list(VendaPorHoraRelatorioParameter parameter)
        {

            parameter.isValid();

            var db = new VendaPorHoraRelatorioDAL();

            // CONVERT style 108 gives hh:mi:ss and VARCHAR(2) keeps only "hh", so 14:37:05 becomes
            // "14". In one hour, a 100 sale and a 30 return give QtdeVenda 0 and ValorFinalVenda
            // 70.
            db.select =
            $@"CONVERT(VARCHAR(2), {SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)}, 108) AS {SqlField.asTableAndField(() => db.tbl.Hora)},
                           SUM((CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)} = '{Operacao.TIPO.Venda.toStringDescription()}' THEN 1 ELSE -1 END)) AS {SqlField.asTableAndField(() => db.tbl.QtdeVenda)},               
                           {SqlFunction.getSum(() => db.tbl.MovimentoDR.Total_Final,null, null, "CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao) + " WHEN '" + Operacao.TIPO.Venda.toStringDescription() + "' THEN " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final) + " ELSE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final) + " * - 1 END", true, customAlias: SqlField.asTableAndField(() => db.tbl.ValorFinalVenda))}
                           ";

            db.join = db.tbl.MovimentoDR.TABLE_ALIAS;


            // Each filter placeholder here needs a matching SqlParameter, named through
            // SqlFilter.get. The date range uses the "IN"/"FN" suffixes, and only Venda and
            // Devolução operation types are kept.
            db.where =
                $@"{SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())}";

            var param = db.param;
            param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create (SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate.Date),
                SqlDbParameter.create (SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.Date),
                SqlDbParameter.create (SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create (SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create (SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create (SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Todos.toInt()),
            });

            // The hour expression must match the SELECT text exactly, or SQL Server rejects the
            // ungrouped column.
            db.groupby = $@"CONVERT(VARCHAR(2), {SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)}, 108)"; ;

            // The query has no ORDER BY, so the hours are sorted in memory after loading.
            return db.listJoinGroupBy().OrderBy(i => i.Hora).ToList();

        }

    }
}
