/*
 * The SQL query sums the posted lines of one branch per calendar day. The grouping by weekday is
 * then done in memory. Weekdays with no sales in the period return no row. The weekday name comes
 * from DayOfWeek shifted by one into DiasSemanaSql, so Sunday (0) maps to 1.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL
{
    /// <summary>
    /// Builds the sales by weekday chart of one branch over a date range: the quantity and value
    /// sold summed per weekday, returns netted against sales.
    /// </summary>
    public class VendaPorDiaSemanaRelatorioBLL
    {
        public static List<VendaDiaSemanaRelatorio> list(VendaPorDiaSemanaRelatorioParameter parameter)
        {
            var db = new RelVendasDiaSemanaDAL();
            // SAIDA lines count positive, and every other line type is negated. A day with 10
            // units sold and 3 returned therefore sums to 7, and values net the same way.
            string comSinal(string campo) => $"CASE {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Movimento_Produto.TIPO.SAIDA.toStringDescription()}' THEN {campo} ELSE {campo} * - 1 END";

            // One row per day; the days are summed per weekday below.
            db.select = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Data)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: comSinal(SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: comSinal(SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)))}";
            // Each product line is joined to its movement, which supplies the date, branch and
            // posting flags.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS);
            // Only movements of the range (compared by date only) and of the branch count. They
            // must be posted and not reversed, with a status other than Excluido. The operation
            // must be a sale or return, and the line type an entry or exit.
            db.where = $@"{SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            // The range ends are cut to their dates before use. Each parameter's name comes from
            // SqlFilter.get on the field its condition uses.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            // The grouping uses the same date cast as the select, so each SQL row is exactly one
            // calendar day.
            db.groupby = SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data);

            // Sunday first, as SQL Server counts the weekdays; each row keeps the first day of
            // its weekday in the period.
            return db.listJoinGroupBy().GroupBy(i => i.Data.DayOfWeek).OrderBy(i => i.Key).Select(i => new VendaDiaSemanaRelatorio
            {
                Data = i.Min(j => j.Data),
                DiaSemana = ((DiasSemanaSql)((int)i.Key + 1)).toStringDescription(),
                Qtde = i.Sum(j => j.Qtde),
                Valor = i.Sum(j => j.Valor)
            }).ToList();
        }
    }
}
