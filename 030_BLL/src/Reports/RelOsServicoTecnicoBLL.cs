/*
 * Lists each service item of the period's service orders with its technician, order, customer,
 * product, quantity and final value. The query starts at the items, reaches movement, order and
 * customer through RelOsFiltro, and is ordered by technician name, then order code.
 */
using System.Collections.Generic;
using System.Data;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelOsServicoTecnicoBLL
    {
        /// <summary>
        /// The items (services) of the period's service orders, each under its technician (the
        /// item's seller), of the technician chosen; by technician, then order.
        /// </summary>
        public static List<RelOsServicoTecnico> list(RelOsServicoTecnicoParameter parameter)
        {
            var db = new RelOsServicoTecnicoDAL();
            var mov = db.tbl.MovimentoDR;
            var os = db.tbl.Movimento_OSDR;
            var item = db.tbl.Movimento_ProdutoDR;
            db.select = $@"{SqlField.get(() => db.tbl.TecnicoDR.Nome)}, {SqlField.get(() => os.Codigo_OS)}, {SqlField.get(() => db.tbl.Cli_ForDR.Codigo)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Nome)}, {SqlField.get(() => db.tbl.ProdutoDR.Nome)}, {SqlField.get(() => item.Qtde)}, {SqlField.get(() => item.Valor_Final)}";
            // Items are the FROM table here, so joinOs gets from false and joins onto the movement
            // alias already present; the technician join is INNER, so an item with no seller never
            // appears.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + " " +
                      RelOsFiltro.joinOs(mov, os, db.tbl.Cli_ForDR, false) +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TecnicoDR.TABLE_ALIAS, () => item.Vendedor__Ide, () => db.tbl.TecnicoDR.Ide) + " " +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => item.Produto__Ide, () => db.tbl.ProdutoDR.Ide);
            // Deleted items are dropped too, with their own Status parameter added next to the
            // movement filters.
            db.where = RelOsFiltro.where(mov, os, db.param, parameter) + " AND " + SqlFilter.notEqual(() => item.Status);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => item.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            db.orderby = SqlOrderBy.ascending(() => db.tbl.TecnicoDR.Nome) + ", " + SqlOrderBy.ascending(() => os.Codigo_OS);
            return db.listJoinOrderBy();
        }
    }
}
