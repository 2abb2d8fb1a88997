/*
 * Serves synchronisation of Cst rows. It gives a paged list and a matching count of rows changed
 * within a period, optionally only those with SaveWeb false, and forwards generic update-table
 * reads. Each method creates a new CstDAL, sets its filter and paging fields, then runs one query.
 */
using ApiGalnoVia.Model;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.Sync
{
    class CstSyncBLL
    {
        /// <summary>
        /// Returns one page of rows whose DataAlteracao lies in periodo; the matching count comes
        /// from getCountRegistrosToSync with the same conditions.
        /// </summary>
        public static List<Cst> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new CstDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + "";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            // Adds the SaveWeb = false condition together with its Bit parameter so the
            // placeholder is bound.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            // Ordering by Codigo fixes the row sequence that skip and take slice into pages.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo, null) + "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Repeats the where and param of listRegistrosToSync; both must stay identical for the
        /// count to match the paged list.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            var db = new CstDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + "";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Hands the local table, field and primary key names from updateTable, with take and skip,
        /// to the DAL without adding any condition.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(
            UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new CstDAL();

            return db.getListGenericValuesUpdateTable(
                updateTable.TableLocal,
                updateTable.FieldLocal,
                updateTable.PkLocal,
                take,
                skip
            );
        }
    }
}
