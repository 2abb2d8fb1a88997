/*
 * Selects permission-group-branch rows whose Data_Alteracao falls inside a date range so they can
 * be synced. The paged list and the count each build the same WHERE clause and parameters on a
 * fresh Permissao_Grupo_FilialDAL, so a count taken first matches the rows the list later pages
 * through. The optional flag narrows both queries to rows whose SaveWeb is false. A third method
 * hands the table, field and key names from an update request to the DAL for a paged value list.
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
    internal class PermissaoGrupoFilialSyncBLL
    {
        public static List<Permissao_Grupo_Filial> listRegistrosToSync(Util.Collections.DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new Permissao_Grupo_FilialDAL();

            // range
            db.where = between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            // The parameter names reuse the IN and FN suffixes passed to between, so they line up
            // with the placeholders in the range filter.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                create(get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, periodo.StartDate),
                create(get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, periodo.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                // With the flag set, only rows whose SaveWeb is false are kept; the bit parameter
                // goes into the same list so the filter and its value stay paired.
                db.where += " AND " + equal(() => db.tbl.SaveWeb);
                db.param.Add(create(get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // order by e pagination
            db.orderby = ascending(() => db.tbl.Data_Alteracao) + ", " + ascending(() => db.tbl.Ide);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            var db = new Permissao_Grupo_FilialDAL();

            // range
            db.where = between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                create(get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, periodo.StartDate),
                create(get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, periodo.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + equal(() => db.tbl.SaveWeb);
                db.param.Add(create(get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // This method builds the same filter as listRegistrosToSync, so its total agrees with
            // what the pages return.
            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new Permissao_Grupo_FilialDAL();

            return db.getListGenericValuesUpdateTable(
                    updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal,
                    take, skip
                );
        }
    }
}
