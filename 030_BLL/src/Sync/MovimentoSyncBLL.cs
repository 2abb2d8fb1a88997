/*
 * Selects movement rows changed within a date range and tied to the current bridge token, page by
 * page for synchronisation, and counts that same set. The list and count methods each rebuild the
 * same where clause and parameter list, so an edit to one must be repeated in the other. The token
 * is a column of this table, so no join is needed. A third method hands generic update-table reads
 * to the DAL.
 */
using ApiGalnoVia.Model;
using DAL;
using DALCore.Databases;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using DALCore.Databases.SqlRecords;

namespace BLL.Sync
{
    class MovimentoSyncBLL
    {
     
        public static List<Movimento> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new MovimentoDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) + @" AND
                            " + SqlFilter.equal<int>(() => db.tbl.TokenBridge);

            db.param = new List<SqlParameter>();
            // The start and end of the range become the two DateTime parameters that the between
            // filter expects.
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, SqlFilter.OPERATOR.RANGE_INITIAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, SqlFilter.OPERATOR.RANGE_FINAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate));
            // The token is read from the current login's bridge configuration on each call, so
            // only rows carrying that token are returned.
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia));

            if (apenasAlteracaoLocal)
            {
                // With apenasAlteracaoLocal, only rows whose SaveWeb is still false are kept.
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb); ;
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ascending Id gives take/skip a fixed order; for example, take 50 with skip 100
            // returns the third block of 50 matching rows.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) + "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new MovimentoDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) + @" AND
                           " + SqlFilter.equal<int>(() => db.tbl.TokenBridge);

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, SqlFilter.OPERATOR.RANGE_INITIAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, SqlFilter.OPERATOR.RANGE_FINAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia));

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb); ;
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // A plain count with no ordering or paging, over the same filters as the list.
            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new MovimentoDAL();
            // Forwards the caller's table, field and key names along with paging; the filters used
            // above do not apply.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
