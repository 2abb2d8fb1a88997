using DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProdutoRelatorio;
using DALCore.Databases.SqlRecords;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using static Entity.Mesa;
using static Util.Enumerators.Registro;
using static Util.Extensions.EnumExtension;
using static Util.Extensions.IntExtension;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlJoin;

namespace BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL
{
    public class ConsumoPorMesaComandaRelatorioBLL
    {
        /// <summary>
        /// Returns one row per table or tab, with its summed final total and its record count,
        /// sorted by number and type.
        /// </summary>
        public static List<ConsumoPorMesaComandaRelatorio> list(ConsumoPorMesaComandaRelatorioParameter parameter)
        {
            ConsumoPorMesaComandaDAL db = new ConsumoPorMesaComandaDAL();

            db.select = get(() => db.tbl.MesaDR.Numero) + @",
                           " + get(() => db.tbl.MesaDR.Ide) + @",
                           " + get(() => db.tbl.MesaDR.Tipo) + @",
                           " + getSum(() => db.tbl.MovimentoDR.Total_Final, () => db.tbl.MovimentoDR.Total_Final) + @",
                           " + getCount(() => db.tbl.Movimento_MesaDR.Mesa__Ide, () => db.tbl.Movimento_MesaDR.Mesa__Ide);

            // The inner join keeps only sales linked to a table record. The table join is left,
            // yet the Tipo not-equal filter drops rows where no table matched, since a null Tipo
            // fails the comparison.
            db.join = join(TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide, db.tbl.Movimento_MesaDR.TABLE_ALIAS) + @"
                         " + join(TIPO_JOIN.LEFT, db.tbl.MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => db.tbl.MesaDR.Ide);

            db.where = equal(() => db.tbl.MovimentoDR.Filial__Codigo) + @" AND
                          " + notEqual(() => db.tbl.MesaDR.Tipo) + @" AND
                          " + equal(() => db.tbl.MovimentoDR.Efetivado) + @" AND
                          " + equal(() => db.tbl.MovimentoDR.Desefetivado) + @" AND
                          " + notEqual(() => db.tbl.MovimentoDR.Status) + @" AND
                          " + betweenOnlyDate(() => db.tbl.MovimentoDR.Data);

            // Each parameter name comes from the same field expression as its placeholder in the
            // where clause, so editing a filter means editing its parameter too. The date range
            // uses the "IN" and "FN" suffixes for its start and end bounds.
            db.param = new List<SqlParameter>
            {
                create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int,         parameter.ReportBase.Filial.Codigo),
                create(SqlFilter.get(() => db.tbl.MesaDR.Tipo), SqlDbType.Int,                        TIPO_MESA.PEDIDO.toInt()),
                create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit,              true),
                create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit,           false),
                create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int,                 Status.INATIVO.toInt()),
                create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime,        parameter.ReportBase.DateRange.StartDate),
                create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime,        parameter.ReportBase.DateRange.EndDate)
            };

            // The group by lists every non-aggregated select column (Numero, Tipo, Ide), so the
            // sum and count come out per table.
            db.groupby = tableAndField(() => db.tbl.MesaDR.Numero) + @",
                            " + tableAndField(() => db.tbl.MesaDR.Tipo) + @",
                            " + tableAndField(() => db.tbl.MesaDR.Ide);

            db.orderby = tableAndField(() => db.tbl.MesaDR.Numero) + @",
                            " + tableAndField(() => db.tbl.MesaDR.Tipo);

            // The salesperson filter applies only when a salesperson code is set; a zero code
            // reports every salesperson. The join is appended here, so it only runs in that case,
            // and the added parameter matches the condition added to the where clause.
            if (parameter.Vendedor.Codigo.isNotZero())
            {
                db.join += join(TIPO_JOIN.LEFT, db.tbl.funcionarioDR.TABLE_ALIAS, () => db.tbl.funcionarioDR.Ide, () => db.tbl.MovimentoDR.Vendedor__Ide);
                db.where += " AND " + equal(() => db.tbl.funcionarioDR.Ide);
                db.param.Add(create(SqlFilter.get(() => db.tbl.funcionarioDR.Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }

            return db.listJoinGroupOrderBy();
        }
    }
}
