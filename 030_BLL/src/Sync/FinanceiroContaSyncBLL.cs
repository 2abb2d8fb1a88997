/*
 * Reads Financeiro_Conta rows whose Data_Alteracao falls in a date range, either as one page of
 * records or as a total count. Each method builds a fresh DAL, sets its join, where and
 * parameters, and then runs a query. The list and count methods build the same filter, so a count
 * taken first matches the rows the pages walk through. A row is kept when its own TokenBridge or
 * its joined Movimento's TokenBridge equals the bridge token from the current login.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;

namespace BLL.Sync
{
    class FinanceiroContaSyncBLL
    {
        /// <summary>
        /// Returns one page: skip rows are passed over and up to take rows are returned, ordered by
        /// ascending Id so successive pages follow a fixed order.
        /// </summary>
        public static List<Financeiro_Conta> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();

            db.select = db.tbl.selectForWeb() ?? "";
            // The LEFT join keeps accounts with no matching Movimento, and for those the joined
            // TokenBridge is null and never equals the parameter. That is why the where clause
            // also accepts the account's own TokenBridge.
            db.join =
                SqlJoin.join(
                    SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide,
                    db.tbl.TABLE_ALIAS
                ) ?? "";
            db.where = $@"{SqlFilter.between(()=> db.tbl.Data_Alteracao)} AND
                          ({SqlFilter.equal(()=> db.tbl.MovimentoDR.TokenBridge)} OR 
                           {SqlFilter.equal(()=> db.tbl.TokenBridge)})";
            // Parameter names come from SqlFilter.get with the same column lambdas and suffixes as
            // the where text. The IN and FN suffixes carry the range start and end, and the login
            // token is bound twice, once for each side of the OR.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.SUFIXO.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.SUFIXO.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };
            
            // The condition is appended after the parenthesized OR, so it applies to both token
            // cases. Binding false keeps only rows whose SaveWeb bit is 0.
            if (apenasAlteracaoLocal)
            {
                db.where += $@" AND {SqlFilter.equal(()=> db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listJoinOrderByPagination(
                buildIndex: db.tbl.buildIndexForWeb,
                fill: db.tbl.fillForWeb
            );
        }

        /// <summary>
        /// Repeats the list filter without select, order or paging, and counts through countJoin
        /// because the where clause refers to the joined MovimentoDR columns.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();

            db.join =
                SqlJoin.join(
                    SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide,
                    db.tbl.TABLE_ALIAS
                ) ?? "";
            db.where = $@"{SqlFilter.between(()=> db.tbl.Data_Alteracao)} AND
                          ({SqlFilter.equal(()=> db.tbl.MovimentoDR.TokenBridge)} OR 
                           {SqlFilter.equal(()=> db.tbl.TokenBridge)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.SUFIXO.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.SUFIXO.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TokenBridge), SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.countJoin();
        }

        /// <summary>
        /// Passes the input model's local table, field and key names to the DAL together with the
        /// paging values; no date or token filter applies here.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
