/*
 * Reads Veiculo rows changed in a date range, in pages ordered by Ide, and counts them with the
 * same filter, optionally only where SaveWeb is false. existsListCodigoDuplicadoForWeb takes a
 * list of vehicles and builds a single query joining one group per vehicle with OR. It returns
 * rows that reuse one of those vehicles' Codigo values under a different Ide.
 * getListValuesUpdateTable forwards an update request's table, field and key names to a generic
 * paged DAL read.
 */
using System;
using System.Collections.Generic;
using DALCore.Databases;
using Entity;
using DALCore;
using DAL;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using Util.Extensions;
using Util.Enumerators;

namespace BLL.Sync
{
    internal class VeiculoSyncBLL
    {
        public static List<Veiculo> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new VeiculoDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN");
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            // The SaveWeb = false condition is joined with AND, so it narrows the date range
            // rather than replacing it.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Pages are ordered by Ide here, not by Codigo or by date.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ide);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same filter as listRegistrosToSync without paging, so the count covers every
        /// row those pages return.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new VeiculoDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN");
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Returns the matching rows from a single query, not a per-vehicle result. An empty list
        /// means no input vehicle's Codigo is used by another row that passes the status filter.
        /// </summary>
        public static List<Veiculo> existsListCodigoDuplicadoForWeb(List<Veiculo> listVeiculo)
        {
            // Returning early keeps the query from running when no groups would be added to where.
            if (listVeiculo.isEmpty())
                return new List<Veiculo>();

            var db = new VeiculoDAL();

            // The counter does two jobs: it skips the OR before the first group, and it gives each
            // vehicle its own parameter suffix.
            var count = 0;
            foreach (var item in listVeiculo)
            {
                if (count.isGreaterThanZero())
                    db.where += " OR ";

                // For two vehicles this yields veiculo1 and veiculo2, so their groups read "group1
                // OR group2". Because AND binds tighter than OR in SQL, the groups need no
                // parentheses.
                var nameparam = $"veiculo{++count}";
                // Each group is Ide <> given AND Codigo = given AND Status <> Nenhum. This leaves
                // out the vehicle's own row and deleted rows (Apagado).
                db.where += $@"{SqlFilter.notEqual(() => db.tbl.Ide, aliasParameter: nameparam)} AND
                               {SqlFilter.equal(() => db.tbl.Codigo, aliasParameter: nameparam)} AND
                               {SqlFilter.notEqual(() => db.tbl.Status, aliasParameter: nameparam)}";
                // Each vehicle adds three parameters with its suffix: its Ide, its Codigo, and the
                // Apagado status value that the Status condition excludes.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, nameparam), System.Data.SqlDbType.UniqueIdentifier, item.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, nameparam), System.Data.SqlDbType.Int, item.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, nameparam), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()));
            }

            // Runs an unpaged list over every OR group at once.
            return db.list();
        }
        
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new VeiculoDAL();
            // The request's names are passed unchanged, together with take and skip.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
