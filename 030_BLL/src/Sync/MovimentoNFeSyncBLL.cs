/*
 * Counts and pages Movimento_NFe rows that changed within a date range and whose joined
 * MovimentoDR carries the current login's bridge token, optionally only those with SaveWeb false.
 * Both query methods build identical joins and filters on a fresh DAL per call. Unlike
 * MovimentoFinanceiroSyncBLL, the MovimentoDR record here is a local object that only supplies the
 * join alias and field expressions and is never attached to db.tbl. Rows come back with every
 * field from allFields, mapped by the DAL's default listing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;

namespace BLL.Sync {
    internal class MovimentoNFeSyncBLL {
        /// <summary>
        /// Returns one page of the rows that getCountRegistrosToSync counts; keep the join, where
        /// and parameters of both methods identical so totals and pages agree.
        /// </summary>
        public static List<Entity.Movimento_NFe> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false) { 
            DAL.Movimento_NFeDAL db = new DAL.Movimento_NFeDAL();
            // Local record used only for its TABLE_ALIAS and field expressions; the lambdas below
            // capture this variable rather than a property of db.tbl.
            DAL.DataRecords.MovimentoDR MovimentoDR = new DAL.DataRecords.MovimentoDR();
            // Selects every field returned by allFields; a null result becomes an empty string.
            db.select = db.tbl.allFields() ?? "";
            // Data_Alteracao must fall in the range, and the token column, read through the local
            // MovimentoDR, must match.
            db.where = DALCore.Databases.SqlRecords
                                        .SqlFilter
                                        .between(() => db.tbl.Data_Alteracao) + " AND \r\n                          " +
                                        DALCore.Databases.SqlRecords
                                                          .SqlFilter
                                                          .equal(() => MovimentoDR.TokenBridge);
            // Left join where Movimento__Ide equals MovimentoDR.Ide; the builder gets the local
            // record's alias and this table's alias.
            db.join = DALCore.Databases.SqlRecords
                                     .SqlJoin
                                     .join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT_JOIN,
                                           MovimentoDR.TABLE_ALIAS,
                                           () => db.tbl.Movimento__Ide,
                                           () => MovimentoDR.Ide,
                                            db.tbl.TABLE_ALIAS) ?? "";

            // Parameter names come from SqlFilter.get on the same expressions the filters use,
            // INICIO and FIM marking the two range bounds, so a filter field and its parameter
            // must change together.
            db.param = new List<SqlParameter>() {
               DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, DALCore.Databases.SqlRecords.SqlFilter.TIPO_FILTRO.INICIO), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
               DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, DALCore.Databases.SqlRecords.SqlFilter.TIPO_FILTRO.FIM), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
               DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => MovimentoDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            // When set, rows are kept only if their SaveWeb bit is false, added to the existing
            // conditions with AND.
            if (apenasAlteracaoLocal) {
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            // Ascending Id gives a stable order across pages: take 20 and skip 40 return rows 41
            // to 60 in Id order.
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            // No mapping callbacks are passed here, so the DAL's default row mapping is used.
            return db.listJoinOrderByPagination();
        }

        /// <summary>
        /// Builds the same join, filters and parameters as listRegistrosToSync but sets no select,
        /// order or paging, so only the filters shape the total.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false) {
            DAL.Movimento_NFeDAL db = new DAL.Movimento_NFeDAL();
            DAL.DataRecords.MovimentoDR MovimentoDR = new DAL.DataRecords.MovimentoDR();

            db.join = DALCore.Databases.SqlRecords
                                     .SqlJoin
                                     .join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT_JOIN,
                                           MovimentoDR.TABLE_ALIAS,
                                           () => db.tbl.Movimento__Ide,
                                           () => MovimentoDR.Ide,
                                            db.tbl.TABLE_ALIAS)??"";
            db.where = DALCore.Databases.SqlRecords
                                        .SqlFilter
                                        .between(() => db.tbl.Data_Alteracao) + " AND \r\n                          " +
                                        DALCore.Databases.SqlRecords
                                                          .SqlFilter
                                                          .equal(() => MovimentoDR.TokenBridge);

            db.param = new List<SqlParameter>() {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, DALCore.Databases.SqlRecords.SqlFilter.TIPO_FILTRO.INICIO), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, DALCore.Databases.SqlRecords.SqlFilter.TIPO_FILTRO.FIM), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => MovimentoDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };
            if (apenasAlteracaoLocal) {
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.countJoin();
        }

        /// <summary>
        /// Hands the input model's table, field and key names and the paging values straight to the
        /// DAL; no filtering happens here.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip) {
            var db = new DAL.Movimento_NFeDAL();

            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
