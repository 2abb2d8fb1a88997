/*
 * Lists permission rows whose Data_Alteracao lies within a given range, in pages, and counts the
 * same set for a sync process. Each query method creates its own PermissaoDAL, so no filter or
 * parameter state carries between calls. The range filter and its two DateTime parameters are
 * built the same way in both methods. Setting apenasAlteracaoLocal adds a SaveWeb = false
 * condition to both, keeping the count consistent with the list.
 */
using System.Collections.Generic;
using System.Data;
using ApiGalnoVia.Model;
using DAL;
using Entity;
using Util.CustomClasses;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlOrderBy;

namespace BLL.Sync
{
    internal class PermissaoSyncBLL
    {
        public static List<Permissao> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new PermissaoDAL();

            // range
            db.where = between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            // Binding StartDate to IN and EndDate to FN matches the suffix order given to between.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                create(get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                create(get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                // The SaveWeb condition is appended to the range clause rather than replacing it,
                // so both conditions apply.
                db.where += " AND " + equal(() => db.tbl.SaveWeb);
                db.param.Add(create(get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // order by e pagination
            db.orderby = ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new PermissaoDAL();

            // range
            db.where = between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                create(get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                create(get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + equal(() => db.tbl.SaveWeb);
                db.param.Add(create(get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // The count applies the same optional SaveWeb condition as the list; leaving it out in
            // only one method would make the totals disagree with the pages.
            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new PermissaoDAL();

            // The DAL receives the request's table, field and key names and returns one page of
            // generic values.
            return db.getListGenericValuesUpdateTable(
                    updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal,
                    take, skip
                );
        }
    }
}
