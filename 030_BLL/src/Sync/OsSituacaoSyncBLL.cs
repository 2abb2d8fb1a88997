/*
 * Reads pages of OS_Situacao rows changed within a date range, and the matching count, for
 * syncing, with no join or token filter. Passing apenasAlteracaoLocal adds a SaveWeb-false
 * condition to both queries. Each method builds its own DAL, sets the where clause, parameters and
 * paging, then runs a single query.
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
    class OsSituacaoSyncBLL
    {
        public static List<OS_Situacao> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new OS_SituacaoDAL();

            // A null from the builder becomes an empty clause; the IN and FN parameters below bind
            // the start and end of the range.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, SqlFilter.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // ANDed onto the range filter, so only rows whose SaveWeb bit is false are kept.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Paging follows ascending Data_Alteracao. Rows with equal timestamps are tiebroken
            // by Ide, so their order across pages is fixed.
            db.orderby = (SqlOrderBy.ascending(() => db.tbl.Data_Alteracao) ?? "") + ", " + (SqlOrderBy.ascending(() => db.tbl.Ide) ?? "");
            // Example: take 20 and skip 40 yield the 41st to 60th rows in the order set above.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new OS_SituacaoDAL();

            // Built exactly like the list query, so the count and the pages cover the same rows.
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
            // No filter or ordering is set here; the table, field, key and paging all come from
            // the caller.
            var db = new OS_SituacaoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
