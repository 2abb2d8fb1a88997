/*
 * Lists OS_Tipo rows whose Data_Alteracao lies in a date range, one page at a time, and counts the
 * same set so a caller can size its paging. Neither query uses a join or a token. Setting
 * apenasAlteracaoLocal restricts both queries to rows with SaveWeb false. A separate method
 * forwards the names in an update request to the DAL's generic value reader.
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
    class OsTipoSyncBLL
    {
        public static List<OS_Tipo> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new OS_TipoDAL();

            // Start and end of the range are bound below through the IN and FN parameter names; a
            // null clause becomes an empty string.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // Adds the SaveWeb test with AND, bound to false, after the date filter.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Paging follows ascending Data_Alteracao. Rows with equal timestamps are tiebroken
            // by Ide.
            db.orderby = (SqlOrderBy.ascending(() => db.tbl.Data_Alteracao) ?? "") + ", " + (SqlOrderBy.ascending(() => db.tbl.Ide) ?? "");
            // Example: take 10 and skip 0 return the first ten rows; the next page uses skip 10.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new OS_TipoDAL();

            // Same filter and parameters as listRegistrosToSync, so the count agrees with the
            // listed pages; edit both together.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            // No where clause or parameters are set here; the query depends only on updateTable
            // and the paging values.
            var db = new OS_TipoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
