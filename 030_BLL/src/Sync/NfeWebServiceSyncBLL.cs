/*
 * Lists and counts NFe web service rows whose change date falls within a range, optionally only
 * those with SaveWeb false, for paged synchronisation. No bridge token filter is applied here, so
 * rows are not limited to the current bridge. The list and count methods build their filters
 * separately and must stay in step. A third method forwards generic update-table reads.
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
    class NfeWebServiceSyncBLL
    {
      
        public static List<NFe_WebService> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new NfeWebServiceDAL();
            // Appending an empty string turns the filter into a string. This where holds only the
            // date range, which the optional clause below extends with AND.
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) + "";

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, SqlFilter.OPERATOR.RANGE_INITIAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, SqlFilter.OPERATOR.RANGE_FINAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate));

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb); ;
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            // The key column here is ID; ordering by it keeps take/skip pages from overlapping.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.ID) + "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new NfeWebServiceDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) + "";

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, SqlFilter.OPERATOR.RANGE_INITIAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, SqlFilter.OPERATOR.RANGE_FINAL), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate));

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb); ;
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Uses the same filters as the list, without ordering or paging, so it gives the total
            // that pages are drawn from.
            return db.count();
        }
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new NfeWebServiceDAL();
            // Generic reads use the names from the input model and ignore the date and SaveWeb
            // filters.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
