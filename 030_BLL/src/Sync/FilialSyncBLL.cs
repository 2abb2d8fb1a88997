/*
 * Counts branch records changed within a date range for syncing. The filter can be narrowed to
 * unsaved rows and to a list of branch codes, and it can be widened to include the logged-in
 * branch. A second method pages generic update-table values through FilialDAL.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util;
using Util.Collections;
using Util.Extensions;

namespace BLL.Sync
{
    internal class FilialSyncBLL
    {
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool incluirFilialCydaro = false, bool apenasAlteracaoLocal = false, List<int> filialSyncWeb = null)
        {
            var db = new DAL.FilialDAL();

            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // When filialSyncWeb has entries, the count is limited to branches whose Codigo is in
            // that list. No parameter is added for this test.
            if (filialSyncWeb.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.inForInt<int>(() => db.tbl.Codigo, filialSyncWeb)}";
            }

            // No brackets are added here. Because AND binds tighter than OR, any row whose Codigo
            // equals the logged-in branch's code is counted even if it fails the date and other
            // tests.
            if (incluirFilialCydaro)
            {
                db.where += $" OR {SqlFilter.equal<int>(() => db.tbl.Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo));
            }

            return db.count();
        }
        /// <summary>
        /// Passes the local table, field and key names and the paging values straight to the DAL.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new DAL.FilialDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
