/*
 * Pages through permission-group rows changed within a date range, and counts them, so they can be
 * synced. Both query methods start from a new Permissao_GrupoDAL and build an identical
 * Data_Alteracao range filter, optionally narrowed to rows with SaveWeb false. The count and the
 * list therefore describe the same set, which lets a caller size its loop before fetching pages.
 * The update-table method forwards names from the request straight to the DAL.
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
    internal class PermissaoGrupoSyncBLL
    {
        public static List<Permissao_Grupo> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new Permissao_GrupoDAL();

            // range
            db.where = between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            // Start and end of the range are bound under the same IN/FN suffixes that between
            // used, so each placeholder gets its value.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                create(get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                create(get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                // The AND is appended only after the range clause exists, and the matching false
                // bit parameter is added alongside it.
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
            var db = new Permissao_GrupoDAL();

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

            // This query has no ordering or paging, only the same filter as the list, so it
            // returns the full total the pages add up to.
            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new Permissao_GrupoDAL();

            // TableLocal, FieldLocal and PkLocal come from the request as given, and take and skip
            // page the result like the sync list.
            return db.getListGenericValuesUpdateTable(
                    updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal,
                    take, skip
                );
        }
    }
}
