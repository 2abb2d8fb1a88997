/*
 * Summarises the period's service orders per customer and order type in one grouped query filtered
 * by RelOsFiltro, giving how many orders and their total, then sorts the rows in memory by
 * customer name and type name.
 */
using System.Collections.Generic;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;

namespace BLL.Reports
{
    public class RelOsPorClienteBLL
    {
        /// <summary>
        /// Per customer and service order type, how many of the period's service orders and their
        /// total; by customer name, then type.
        /// </summary>
        public static List<RelOsPorCliente> list(RelOsPorClienteParameter parameter)
        {
            var db = new RelOsPorClienteDAL();
            var mov = db.tbl.MovimentoDR;
            var os = db.tbl.Movimento_OSDR;
            // The count is of distinct service order Ides, stored as Quantidade; the total sums
            // each movement's Total_Final into Total.
            db.select = $@"{SqlField.get(() => db.tbl.Cli_ForDR.Codigo)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.OS_TipoDR.Nome)},
                           {SqlFunction.getCountDistinct(() => db.tbl.Quantidade, () => os.Ide)},
                           {SqlFunction.getSum(() => db.tbl.Total, () => mov.Total_Final)}";
            // Type is a LEFT join, so orders without a type gather in a group whose type name is
            // null.
            db.join = RelOsFiltro.joinOs(mov, os, db.tbl.Cli_ForDR) +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.OS_TipoDR.TABLE_ALIAS, () => os.OS_Tipo__Ide, () => db.tbl.OS_TipoDR.Ide);
            db.where = RelOsFiltro.where(mov, os, db.param, parameter);
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.Cli_ForDR.Codigo)}, {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome)}, {SqlField.tableAndField(() => db.tbl.OS_TipoDR.Nome)}";
            return db.listJoinGroupBy().OrderBy(i => i.Cliente__Nome).ThenBy(i => i.OS_Tipo__Nome).ToList();
        }
    }
}
