/*
 * Counts or pages through Partner rows whose Data_Alteracao lies in a date range, optionally only
 * those with SaveWeb false, and fetches generic values for a web table update. Each method uses a
 * new DAL whose where clause, parameters and paging are set before its single query runs. The list
 * and count apply the same filter, so they agree for the same range and flag.
 */
using ApiGalnoVia.Model;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.Sync
{
    class PartnerSyncBLL
    {
        public static List<Partner> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            PartnerDAL db = new PartnerDAL();
            // The between filter is wrapped in parentheses so the SaveWeb condition appended with
            // AND applies to the whole range test.
            db.where = "(" + SqlFilter.between(() => db.tbl.Data_Alteracao) + ")";

            List<SqlParameter> param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, OperatorSqlFilter.BW_Init), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, OperatorSqlFilter.BW_End), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            db.param = param;

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Pages follow ascending Nome; with take 25 and skip 50 the call returns the 51st to
            // 75th partners in name order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome);
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            PartnerDAL db = new PartnerDAL();
            db.where = "(" + SqlFilter.between(() => db.tbl.Data_Alteracao) + ")";

            List<SqlParameter> param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, OperatorSqlFilter.BW_Init), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, OperatorSqlFilter.BW_End), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            db.param = param;

            // Mirrors the list's SaveWeb filter so the count and the pages cover the same rows.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }
            int count = db.count();
            return count;
        }

        /// <summary>
        /// Passes the input model's local table, field and key names plus take and skip to the DAL.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            PartnerDAL db = new PartnerDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal,
                updateTable.PkLocal, take, skip);
        }

    }
}
