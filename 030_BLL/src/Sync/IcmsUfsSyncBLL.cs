/*
 * Selects, counts and lists column values of ICMS_UFs rows for sync. listRegistrosToSync and
 * getCountRegistrosToSync build the same Data_Alteracao range filter, with the same optional
 * SaveWeb condition when the flag is set. One returns a page ordered by Origem, the other a total
 * that a caller can page against. getListValuesUpdateTable hands table, field and key names from
 * an UpdateTableWebInputModel to the DAL along with take and skip. Each method works on its own
 * new DAL instance, so no state is shared.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using Util.CustomClasses;

namespace BLL.Sync {
    internal class IcmsUfsSyncBLL {

        public static List<ICMS_UFs> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false) {

            ICMS_UFsDAL db = new ICMS_UFsDAL();

            // This table's date column is Data_Alteracao; a null filter becomes an empty WHERE
            // text.
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>{
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)};

            // The SaveWeb = false condition is appended with AND after the date range, and its Bit
            // parameter is added to the same list.
            if (apenasAlteracaoLocal) {
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Origem is the only sort key, and take/skip are applied on top of this order.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Origem) ?? "";

            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Builds the same filter as listRegistrosToSync, so both methods need the same flag value
        /// for the count to match the listing.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false) {

            ICMS_UFsDAL db = new ICMS_UFsDAL();

            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>{
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)};

            if (apenasAlteracaoLocal) {
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// No filter is built here; the input model's TableLocal, FieldLocal and PkLocal values go
        /// straight to the DAL with the page size and offset.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip) {
            ICMS_UFsDAL db = new ICMS_UFsDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal,
                                                                    updateTable.FieldLocal,
                                                                    updateTable.PkLocal,
                                                                    take,
                                                                    skip);
        }

    }
}
