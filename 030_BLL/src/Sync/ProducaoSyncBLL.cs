/*
 * Gives the same paged, date-filtered reading for Producao rows, plus a count and generic
 * update-table values. Every call creates its own ProducaoDAL, fills its query fields, then runs a
 * single list, count or value query, so no filter state is shared between calls.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;

namespace BLL.Sync
{
    class ProducaoSyncBLL
    {
        public static List<Producao> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ProducaoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            // The start and end of dataAlteracaoRange are bound as DateTime parameters for the
            // range filter.
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // With apenasAlteracaoLocal set, a SaveWeb = false condition and its Bit parameter are
            // added.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            // Sorting by ascending Id gives each skip/take window a stable place; skip 0 with take
            // 50 yields the lowest 50 Ids.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// The SaveWeb filter is not applied here, so the count can exceed what a local-only
        /// listing returns.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new ProducaoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            return db.count();
        }


        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new ProducaoDAL();
            // Paging values pass through unchanged to the DAL.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
