/*
 * Counts or pages through Ncm rows whose DataAlteracao lies in a date range, optionally only those
 * with SaveWeb false, and fetches generic values for a web table update. The list and count build
 * identical filters on separate DAL instances, so for the same range and flag the count gives the
 * number of rows the pages cover.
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
    class NcmSyncBLL
    {
        /// <summary>
        /// Rows are ordered by ascending Codigo before take and skip apply; take 100 with skip 0
        /// gives the first hundred codes in range.
        /// </summary>
        public static List<Ncm> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            NcmDAL db = new NcmDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao);

            List<SqlParameter> param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, OperatorSqlFilter.BW_Init), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, OperatorSqlFilter.BW_End), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            db.param = param;

            // The flag appends an AND on SaveWeb with a false bit parameter, limiting results to
            // rows whose SaveWeb is false.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo);
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            NcmDAL db = new NcmDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao);

            List<SqlParameter> param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, OperatorSqlFilter.BW_Init), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, OperatorSqlFilter.BW_End), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            db.param = param;

            // Same SaveWeb condition as the list, keeping the total consistent with the pages.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            int count = db.count();
            return count;
        }

        /// <summary>
        /// Forwards the input model's local table, field and key names and the paging values to the
        /// DAL.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            NcmDAL db = new NcmDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal,
                updateTable.PkLocal, take, skip);
        }
    }
}
