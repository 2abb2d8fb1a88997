/*
 * Reads MovimentoDocumentoReferenciado rows for synchronization. It joins each row to its
 * MovimentoDR row through Movimento__Ide, so only rows whose parent carries the current login's
 * private bridge token are picked. listRegistrosToSync and getCountRegistrosToSync share the
 * change-date range, the token filter and the optional SaveWeb filter: the first returns one
 * ordered page and the second the total count. getListValuesUpdateTable hands its paging straight
 * to the DAL.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using static DALCore.Databases.SqlRecords.SqlJoin;
using Util.Collections;
using Util.CustomClasses;
using ApiGalnoVia.Model;

namespace BLL.Sync
{
    internal class MovimentoDocumentoReferenciadoSyncBLL
    {
        public static List<MovimentoDocumentoReferenciado> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            // The MovimentoDR instance serves only to name its table alias and its Ide and
            // TokenBridge columns in the join and filter expressions.
            MovimentoDR MovimentoDR = new MovimentoDR();

            // The select is limited to this table's own fields, so the joined MovimentoDR columns
            // are not read into the result.
            db.select = db.tbl.allFields() + "";

            // The inner join drops any document whose Movimento__Ide has no matching MovimentoDR
            // row, so such rows are never returned here.
            db.join = SqlJoin.join(TIPO_JOIN.INNER, MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => MovimentoDR.Ide, db.tbl.TABLE_ALIAS) + "";

            // The between range is wrapped in parentheses before the token condition on the joined
            // table is added with AND.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao) + ") AND " + SqlFilter.equal(() => MovimentoDR.TokenBridge);

            // The token value is read from Login.get's bridge configuration at each call, so the
            // rows returned depend on the current login.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.DataAlteracao, SqlFilter.TIPO_FILTRO_BETWEEN.INICIO), System.Data.SqlDbType.DateTime,dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.DataAlteracao, SqlFilter.TIPO_FILTRO_BETWEEN.FINAL),System.Data.SqlDbType.DateTime,dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(()=>MovimentoDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            // When set, only rows whose SaveWeb bit is false are kept.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ordering is by change date, then by Ide, so rows that share a date keep a defined
            // order between pages.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.DataAlteracao) + ", " + SqlOrderBy.ascending(() => db.tbl.Ide) + "";

            db.take = take;
            db.skip = skip;

            // The join-aware list call is used, since the query carries db.join.
            return db.listJoinOrderByPagination();
        }

        /// <summary>
        /// Uses the same join, filter and parameters as listRegistrosToSync, without select,
        /// ordering or paging; both must change together for the count to match the pages.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            MovimentoDR MovimentoDR = new MovimentoDR();

            db.join = SqlJoin.join(TIPO_JOIN.INNER, MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => MovimentoDR.Ide, db.tbl.TABLE_ALIAS) + "";

            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) + @" AND 
                          " + SqlFilter.equal(() => MovimentoDR.TokenBridge);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.DataAlteracao, SqlFilter.TIPO_FILTRO_BETWEEN.INICIO), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.DataAlteracao, SqlFilter.TIPO_FILTRO_BETWEEN.FINAL),System.Data.SqlDbType.DateTime,dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(()=>MovimentoDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // countJoin counts over the joined query, so the inner join's dropped rows are left
            // out of the total as well.
            return db.countJoin();
        }
        /// <summary>
        /// Passes the local table, field and key names from the input model straight to the DAL's
        /// paged read.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
       
    }
}
