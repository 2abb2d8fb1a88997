/*
 * Reads pages of Movimento_OS rows whose Data_Alteracao falls in a given range, plus a matching
 * row count, for syncing. Both queries inner-join MovimentoDR on its Movimento_OS__Ide column. A
 * row is kept when either table's TokenBridge equals the private bridge token from the current
 * login, and an optional flag further limits results to rows with SaveWeb false. Each call builds
 * a fresh DAL, sets its clauses and parameters, then runs one query, so calls share no state. A
 * third method passes the table, field and key from an update request straight to the DAL.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
using DAL.DataRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.Sync
{
    class MovimentoOsSyncBLL
    {
        public static List<Movimento_OS> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new Movimento_OSDAL();
            var MovimentoDR = new MovimentoDR();

            // Selects the web column set; a null from the builder becomes an empty clause, and the
            // index and fill delegates passed at the end pair with this column list.
            db.select = db.tbl.selectForWeb() ?? "";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoDR.TABLE_ALIAS, () => db.tbl.Ide, () => MovimentoDR.Movimento_OS__Ide, db.tbl.TABLE_ALIAS) ?? "";

            // The OR is wrapped in brackets so the token test joins the date range as one unit;
            // without them AND would bind first, and the date range would only guard the
            // MovimentoDR side.
            db.where =
                SqlFilter.between(() => db.tbl.Data_Alteracao) + @" AND
                          (" + SqlFilter.equal(() => MovimentoDR.TokenBridge) + @" OR 
                           " + SqlFilter.equal(() => db.tbl.TokenBridge) + ")";
            // The IN and FN parameters carry the start and end of the between range. Both token
            // parameters get the same value, so a row passes if either table holds that token.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => MovimentoDR.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
            };
            // Appended after the base filter, so it is ANDed with the date and token tests; the
            // SaveWeb bit is bound as false.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data_Alteracao) ?? "";
            // Example: take 50 and skip 100 return the 101st to 150th rows in ascending
            // Data_Alteracao order.
            db.take = take;
            db.skip = skip;

            return db.listJoinOrderByPagination<Movimento_OS>(db.tbl.buildIndexForWeb, db.tbl.fillForWeb);
        }
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new Movimento_OSDAL();
            var MovimentoDR = new MovimentoDR();

            // No select is set here, because only a count is taken.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoDR.TABLE_ALIAS, () => db.tbl.Ide, () => MovimentoDR.Movimento_OS__Ide, db.tbl.TABLE_ALIAS) ?? "";

            // The join, filter and parameters mirror listRegistrosToSync so this count matches the
            // rows paged there; change both methods together.
            db.where =
                SqlFilter.between(() => db.tbl.Data_Alteracao) + @" AND
                          (" + SqlFilter.equal(() => MovimentoDR.TokenBridge) + @" OR 
                           " + SqlFilter.equal(() => db.tbl.TokenBridge) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => MovimentoDR.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.countJoin();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            // This DAL's where and parameters are never set; only the names in updateTable and the
            // paging values shape the query.
            var db = new Movimento_OSDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
