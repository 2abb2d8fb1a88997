/*
 * Reads records from the CEST table for synchronisation, filtered by a change-date range and
 * paged. listRegistrosToSync and getCountRegistrosToSync build the same filter: DataAlteracao
 * between the range's start and end, plus SaveWeb = false when only local changes are wanted. A
 * caller can therefore use the count to plan how many skip/take pages to fetch.
 * getListValuesUpdateTable passes a table, field and key named by the input model straight to the
 * DAL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using DAL;
using DALCore;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using Entity;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    class CestSyncBLL
    {
        public static List<Cest> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            // A fresh DAL per call keeps the where, param and paging settings set below from
            // carrying over between calls.
            var db = new CestDAL();
            // The "IN" and "FN" aliases must match the parameter names built below, or the
            // placeholders in the filter would not bind.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, aliasForDataIN: "IN", aliasForDataFN: "FN") ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // The extra condition is appended with AND, and its bit parameter is added to the same
            // list.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }
            // Ordering by Id gives skip/take a fixed sequence, so consecutive pages neither repeat
            // nor miss rows.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id)??"";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new CestDAL();
            // The parentheses keep the between clause grouped as one unit before any AND condition
            // is appended.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, aliasForDataIN: "IN", aliasForDataFN: "FN") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new CestDAL();

            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
