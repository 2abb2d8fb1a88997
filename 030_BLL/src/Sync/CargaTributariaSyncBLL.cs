/*
 * Provides the synchronisation queries for Carga_Tributaria through Carga_TributariaDAL: a paged
 * list, a matching count and a pass-through for update-table values. Each method builds its own
 * DAL object, so calls share no state. The list and count use the same Data_Alteracao range and
 * SaveWeb conditions.
 */
using BLL.Sync;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using Util.CustomClasses;

namespace BLL.Sync
{
    class CargaTributariaSyncBLL
    {
        /// <summary>
        /// Returns a page of rows whose Data_Alteracao falls between StartDate and EndDate, which
        /// are bound through parameters aliased IN and FN.
        /// </summary>
        public static List<Entity.Carga_Tributaria> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            Carga_TributariaDAL db = new Carga_TributariaDAL();
            db.where = $"{SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")}" ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // If requested, rows must also have SaveWeb equal to false, which is passed as a Bit
            // parameter.
            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Paging follows Data_Alteracao here, with Ide as tie-breaker so rows sharing the same
            // timestamp keep a fixed order across pages.
            db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.Data_Alteracao)}, {SqlOrderBy.ascending(() => db.tbl.Ide)}" ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// This uses the same range and SaveWeb filter as listRegistrosToSync but sets no orderby,
        /// take or skip, so it counts every matching row.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            Carga_TributariaDAL db = new Carga_TributariaDAL();
            db.where = $"({SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")})" ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Passes TableLocal, FieldLocal and PkLocal from the input model, together with take and
        /// skip, unchanged to the DAL.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            Carga_TributariaDAL db = new Carga_TributariaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
