/*
 * Reads Movimento_Financeiro rows that changed within a date range and whose joined MovimentoDR
 * carries the current login's bridge token. listRegistrosToSync and getCountRegistrosToSync build
 * the same left join and filters on a fresh Movimento_FinanceiroDAL on each call. A caller can
 * count the matching rows, then fetch them in pages of take rows after skip. The
 * apenasAlteracaoLocal flag narrows both methods to rows whose SaveWeb is false.
 * getListValuesUpdateTable hands the input model's table, field and key names straight to the DAL.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;

namespace BLL.Sync {
    internal class MovimentoFinanceiroSyncBLL {
        /// <summary>
        /// Returns one page of the rows that getCountRegistrosToSync counts, so both methods must
        /// keep the same join, where and parameter list or the count and the pages drift apart.
        /// </summary>
        public static List<Entity.Movimento_Financeiro> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false) {
            DAL.Movimento_FinanceiroDAL db = new DAL.Movimento_FinanceiroDAL();

            // The join and token filter below read TABLE_ALIAS, Ide and TokenBridge through
            // db.tbl.MovimentoDR, so it must be set first; left null, reading TABLE_ALIAS for the
            // join throws.
            db.tbl.MovimentoDR = new DAL.DataRecords.MovimentoDR();

            // A null column list from selectForWeb becomes an empty string instead of a null query
            // fragment.
            db.select = db.tbl.selectForWeb() ?? "";

            // Left join where Movimento__Ide equals MovimentoDR.Ide, with the two table aliases
            // supplied so the generated condition can qualify each side.
            db.join = DALCore.Databases.SqlRecords
                                     .SqlJoin
                                     .join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT_JOIN,
                                           db.tbl.MovimentoDR.TABLE_ALIAS,
                                           () => db.tbl.Movimento__Ide,
                                           () => db.tbl.MovimentoDR.Ide,
                                            db.tbl.TABLE_ALIAS) ?? "";

            // Data_Alteracao must fall in the range, and the token column on the joined
            // MovimentoDR must match; the token lives on the joined record, not on this table.
            db.where = DALCore.Databases.SqlRecords
                                        .SqlFilter
                                        .between(() => db.tbl.Data_Alteracao) + "\r\n                          AND " +
                                        DALCore.Databases.SqlRecords
                                                          .SqlFilter
                                                          .equal(() => db.tbl.MovimentoDR.TokenBridge);

            // Parameter names come from SqlFilter.get on the same field expressions the filters
            // use, with INICIO and FIM for the two range bounds, so each placeholder gets its
            // value; change a filter field and its parameter together.
            db.param = new List<SqlParameter>() {
               DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, DALCore.Databases.SqlRecords.SqlFilter.TIPO_FILTRO.INICIO), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
               DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, DALCore.Databases.SqlRecords.SqlFilter.TIPO_FILTRO.FIM), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
               DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            // When set, a SaveWeb filter is appended with AND and bound to false, keeping only
            // rows whose SaveWeb bit is false.
            if (apenasAlteracaoLocal) {
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ascending Id keeps page order stable between calls: take 50 and skip 100 give rows
            // 101 to 150 in Id order.
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            // buildForWeb and fillForWeb are passed as the row-mapping callbacks, paired with the
            // selectForWeb column list set above.
            return db.listJoinOrderByPagination(db.tbl.buildForWeb, db.tbl.fillForWeb);
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false) {
            DAL.Movimento_FinanceiroDAL db = new DAL.Movimento_FinanceiroDAL();

            db.tbl.MovimentoDR = new DAL.DataRecords.MovimentoDR();

            db.join = DALCore.Databases.SqlRecords
                                     .SqlJoin
                                     .join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT_JOIN,
                                           db.tbl.MovimentoDR.TABLE_ALIAS,
                                           () => db.tbl.Movimento__Ide,
                                           () => db.tbl.MovimentoDR.Ide,
                                            db.tbl.TABLE_ALIAS) ?? "";

            db.where = DALCore.Databases.SqlRecords
                                        .SqlFilter
                                        .between(() => db.tbl.Data_Alteracao) + "  AND\r\n                          "
                                                          + DALCore.Databases.SqlRecords
                                                                   .SqlFilter
                                                                   .equal(() => db.tbl.MovimentoDR.TokenBridge);

            db.param = new List<SqlParameter>() {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, DALCore.Databases.SqlRecords.SqlFilter.TIPO_FILTRO.INICIO), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, DALCore.Databases.SqlRecords.SqlFilter.TIPO_FILTRO.FIM), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.MovimentoDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            if (apenasAlteracaoLocal) {
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // No select, order or paging is set here, so only the join and filters decide the
            // total.
            return db.countJoin();
        }

        /// <summary>
        /// No filtering happens here; take and skip pass through unchanged for the DAL to page the
        /// generic values.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip) {
            var db = new DAL.Movimento_FinanceiroDAL();

            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
