/*
 * Reads Movimento_Mesa rows for synchronization. It filters by a change-date range and by the
 * row's own TokenBridge column, which must equal the private bridge token from the current login's
 * configuration. listRegistrosToSync returns one page ordered by date then Ide, and
 * getCountRegistrosToSync counts the same filter. getListValuesUpdateTable passes its paging to
 * the DAL.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using ApiGalnoVia.Model;

namespace BLL.Sync
{
    internal class MovimentoMesaSyncBLL
    {
        public static List<Movimento_Mesa> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            Movimento_MesaDAL db = new Movimento_MesaDAL();

            // The token check is on Movimento_Mesa's own column, so no join is needed here, unlike
            // the referenced-document sync.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) + @" AND
                          " + SqlFilter.equal(() => db.tbl.TokenBridge);

            // The between filter pairs with the INICIO and FINAL parameters; the third binds the
            // token read from Login.get at each call.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Data_Alteracao, SqlFilter.TIPO_FILTRO_BETWEEN.INICIO), System.Data.SqlDbType.DateTime,dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Data_Alteracao, SqlFilter.TIPO_FILTRO_BETWEEN.FINAL),System.Data.SqlDbType.DateTime,dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.TokenBridge),System.Data.SqlDbType.UniqueIdentifier,Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            // When set, only rows whose SaveWeb bit is false are kept.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ordering is by change date, then by Ide, so rows with an equal date keep their
            // order between pages.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data_Alteracao) + ", " + SqlOrderBy.ascending(() => db.tbl.Ide) + "";

            db.take = take;
            db.skip = skip;

            // take and skip are applied by listOrderByPagination over the date-then-Ide order
            // above.
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same filter and parameters as listRegistrosToSync, without ordering or paging;
        /// both must change together for the count to match the pages.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            Movimento_MesaDAL db = new Movimento_MesaDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) + @" AND
                          " + SqlFilter.equal(() => db.tbl.TokenBridge);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Data_Alteracao, SqlFilter.TIPO_FILTRO_BETWEEN.INICIO), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Data_Alteracao, SqlFilter.TIPO_FILTRO_BETWEEN.FINAL),System.Data.SqlDbType.DateTime,dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.TokenBridge),System.Data.SqlDbType.UniqueIdentifier,Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Passes the local table, field and key names from the input model straight to the DAL's
        /// paged read.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            Movimento_MesaDAL db = new Movimento_MesaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

    }
}
