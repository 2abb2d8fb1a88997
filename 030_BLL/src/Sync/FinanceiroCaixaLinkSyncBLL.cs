/*
 * Finds cash-link financial records changed within a date range for syncing, either as a paged
 * list or as a count. Both methods set up a fresh DAL with the same DataAlteracao range parameters
 * and the same optional filter for rows whose SaveWeb bit is false. Keeping the two filters the
 * same keeps the count in line with the pages. A third method reads generic update-table values by
 * name.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util;
using Util.Collections;

namespace BLL.Sync
{
    internal class FinanceiroCaixaLinkSyncBLL
    {
        public static List<Financeiro_Caixa_Link> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Financeiro_Caixa_LinkDAL();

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

            // Sorting by Id ascending gives a fixed order for take/skip. For example, take 50 and
            // skip 0 returns the 50 lowest matching Ids.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }
        /// <summary>
        /// Builds exactly the filter that listRegistrosToSync uses, but without ordering or paging,
        /// and returns the number of matching rows.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Financeiro_Caixa_LinkDAL();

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

            return db.count();
        }
        /// <summary>
        /// Returns a take/skip page of generic values for the table, field and key named in
        /// updateTable.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new DAL.Financeiro_Caixa_LinkDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
