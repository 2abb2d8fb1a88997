/*
 * Pages out product-movement rows changed within a date range so they can be synced, and counts
 * the same set so a caller can plan its pages. The list and count queries both inner-join each row
 * to its parent movement. Both filter by change date and by the parent's bridge token, and can
 * optionally narrow to rows whose SaveWeb is false. Each method builds these filters separately,
 * so a change to one must be copied to the other or the totals and pages will disagree. A third
 * method passes generic update-table reads to the DAL.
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
    class MovimentoProdutoSyncBLL
    {
      
        public static List<Movimento_Produto> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new Movimento_ProdutoDAL();
            // The web-shaped column list matches the buildForWeb and fillForWeb callbacks used to
            // materialise rows at the end of this method.
            db.select = db.tbl.selectForWeb() + "";
            // The inner join drops product rows with no matching parent movement. The token filter
            // below is checked through this parent alias, because the product row is filtered by
            // its movement's token.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS) + "";
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) + @" AND
                            " + SqlFilter.equal<int>(() => db.tbl.MovimentoDR.TokenBridge);

            db.param = new List<SqlParameter>();
            // The parameter names come from the same column expression plus the range operators,
            // so they line up with the two placeholders that between produced above.
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, SqlFilter.OPERATOR.RANGE_INITIAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, SqlFilter.OPERATOR.RANGE_FINAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia));

            if (apenasAlteracaoLocal)
            {
                // With apenasAlteracaoLocal, only rows not yet marked as saved on the web pass,
                // since the Bit parameter is false.
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb); ;
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ordering by Id keeps take/skip pages stable between calls; without it, rows could
            // repeat or be skipped across pages.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) + "";
            db.take = take;
            db.skip = skip;
            return db.listJoinOrderByPagination<Movimento_Produto>(db.tbl.buildForWeb, db.tbl.fillForWeb);
        }


        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new Movimento_ProdutoDAL();
            // No select is set here because only a count is taken. The join must still match the
            // list query, because the token filter reads the joined alias.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS) + "";
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.MovimentoDR.TokenBridge);

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, SqlFilter.OPERATOR.RANGE_INITIAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, SqlFilter.OPERATOR.RANGE_FINAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia));

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb); ;
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // countJoin is used rather than count so that the join above is applied to the total.
            return db.countJoin();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new Movimento_ProdutoDAL();
            // The table, field and key names come straight from the input model; none of the date,
            // token or SaveWeb filters apply here.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
