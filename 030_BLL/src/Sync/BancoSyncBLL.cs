/*
 * Builds parameterised Banco queries for synchronisation through BancoDAL. Each method creates its
 * own BancoDAL, fills its where text and parameters, then makes one DAL call, so no state carries
 * over between calls. The list and count methods share the same date-range and SaveWeb conditions,
 * so the count covers the rows the list pages through.
 */
using BLL.Sync;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.Sync
{
    class BancoSyncBLL
    {
        /// <summary>
        /// Returns one page of rows whose DataAlteracao lies in the range. The where text refers to
        /// parameters suffixed IN and FN, which are filled from StartDate and EndDate below.
        /// </summary>
        public static List<Entity.Banco> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            BancoDAL db = new BancoDAL();
            db.where = $"{SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")}"?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // When set, this also requires SaveWeb to equal a false bit parameter, so rows already
            // flagged true are left out.
            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Sorting by Id gives skip and take one fixed row order, so pages neither overlap nor
            // leave gaps while the data is unchanged.
            db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.Id)}"?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Applies the same filter as listRegistrosToSync, with no ordering or paging, and returns
        /// the number of matching rows.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            BancoDAL db = new BancoDAL();
            db.where = $"({SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")})"?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Has no logic of its own: it passes the table, field and key names from the input model,
        /// together with take and skip, to the DAL.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            BancoDAL db = new BancoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        /// <summary>
        /// Looks for stored rows that reuse any given record's Codigo. An empty input returns a new
        /// empty list without building a query.
        /// </summary>
        public static List<Entity.Banco> existsListCodigoDuplicadoForWeb(List<Entity.Banco> listBancos)
        {
            if (listBancos.isEmpty()) return new List<Entity.Banco>();

            BancoDAL db = new BancoDAL();

            // i is tested before it is incremented, so OR goes only before the second and later
            // groups, and suffixes start at banco1. With two records the clause is group1 OR
            // group2, backed by six parameters.
            var i = 0;
            foreach (var banco in listBancos)
            {
                if (i.isGreaterThanZero())
                    db.where += " OR ";
                i++;
                // Each record adds one group: another Ide, the same Codigo and a Status other than
                // Apagado (deleted). The suffix "banco1", "banco2"… keeps parameter names unique per
                // group.
                db.where += 
                   $"{SqlFilter.notEqual(() => db.tbl.Ide, null, $"banco{i}")} AND {SqlFilter.equal(() => db.tbl.Codigo, null, $"banco{i}")} AND {SqlFilter.notEqual(() => db.tbl.Status, null, $"banco{i}")}";
                // Each group adds three parameters: its own Ide and Codigo, and the Apagado status
                // value converted to int.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"banco{i}"), System.Data.SqlDbType.UniqueIdentifier, banco.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"banco{i}"), System.Data.SqlDbType.Int, banco.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"banco{i}"), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
            }

            return db.list();
        }
    }
}
