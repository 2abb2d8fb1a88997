/*
 * Reads Mesa rows for synchronization through MesaDAL. Each method builds a fresh DAL object, sets
 * its where text, parameter list, ordering and paging, and then makes a single query call.
 * listRegistrosToSync and getCountRegistrosToSync apply the same change-date range and the same
 * optional filter on SaveWeb, so the count agrees with the rows the paged list returns.
 * existsListCodigoDuplicadoForWeb looks for other rows that repeat the Numero of any given Mesa
 * within that Mesa's getFiltroFilial values.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using ApiGalnoVia.Model;
using Util.Collections;
using static Util.Enumerators.Registro;
using Util.CustomClasses;

namespace BLL.Sync
{
    internal class MesaSyncBLL
    {
        public static List<Mesa> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            MesaDAL db = new MesaDAL();

            // The between filter is paired with the two parameters below, named by the INICIO and
            // FINAL variants of SqlFilter.get for the same column.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) + "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.TIPO_FILTRO_BETWEEN.INICIO), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.TIPO_FILTRO_BETWEEN.FINAL), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // When set, only rows whose SaveWeb bit is false are kept, added as a further AND
            // condition.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ordering by Numero gives take and skip a fixed order to page over.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Numero) + "";

            db.take = take;
            db.skip = skip;

            // take and skip are applied by listOrderByPagination over the Numero order.
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Builds the same where text and parameters as listRegistrosToSync, without ordering or
        /// paging; a change to one filter has to be made in both for the count to match the pages.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            MesaDAL db = new MesaDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) + "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.TIPO_FILTRO_BETWEEN.INICIO), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.TIPO_FILTRO_BETWEEN.FINAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Passes the local table, field and key names from the input model straight to the DAL,
        /// which does the paged read.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            MesaDAL db = new MesaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        public static List<Mesa> existsListCodigoDuplicadoForWeb(List<Mesa> listMesa)
        {
            // An empty input returns a new empty list without querying.
            if (listMesa.isEmpty()) return new List<Mesa>();

            MesaDAL db = new MesaDAL();

            int i = 0;
            foreach (var Mesa in listMesa)
            {
                // The separator goes before every group but the first; since SQL AND binds tighter
                // than OR, each group is still read as a unit.
                if (i.isGreaterThanZero())
                    db.where += " OR ";
                // The counter is raised before use, so suffixes start at mesa1; two items give
                // groups suffixed mesa1 and mesa2, which keeps each group's parameter names
                // distinct.
                i++;

                // The Filial__Codigo values are written inline through inForInt, so this condition
                // adds no parameter below.
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, "mesa" + i) + @" AND
                               " + SqlFilter.equal(() => db.tbl.Numero, null, "mesa" + i) + @" AND
                               " + SqlFilter.notEqual(() => db.tbl.Status, null, "mesa" + i) + @" AND
                               " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, Mesa.getFiltroFilial(Mesa.Filial__Codigo));

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, "mesa" + i), SqlDbType.UniqueIdentifier, Mesa.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero, null, "mesa" + i), SqlDbType.Int, Mesa.Numero));
                // Binds the Status value that the not-equal test compares against.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, "mesa" + i), SqlDbType.Int, Status.Todos.toInt()));
            }

            return db.list();
        }
    }
}
