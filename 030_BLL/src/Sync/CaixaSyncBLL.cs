/*
 * Does the same synchronisation querying for Caixa rows through CaixaDAL, filtering on the
 * Data_Alteracao column. Every method builds a fresh CaixaDAL, fills its where text and parameter
 * list, and makes a single fetch. The paged list and the count use identical range and SaveWeb
 * conditions, and a separate query finds other non-deleted Caixa rows that share a Codigo with the
 * given records.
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
    class CaixaSyncBLL
    {
        /// <summary>
        /// Returns the requested page of Caixa rows changed within the range. The two DateTime
        /// parameters, aliased IN and FN, must match the aliases in the between filter built just
        /// above.
        /// </summary>
        public static List<Entity.Caixa> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            CaixaDAL db = new CaixaDAL();
            db.where = $"{SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")}"?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // This optional condition compares SaveWeb with a false Bit parameter, which narrows
            // the result to rows not flagged as saved.
            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ordering by Id keeps the skip and take window stable from one call to the next.
            db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.Id)}"?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Counts with the same conditions as listRegistrosToSync. The between filter is wrapped in
        /// parentheses here, and SaveWeb is ANDed after it.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            CaixaDAL db = new CaixaDAL();
            db.where = $"({SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")})"?? "";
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
        /// Forwards the local table, field and key names from the input model, together with take
        /// and skip, straight to the DAL.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            CaixaDAL db = new CaixaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        /// <summary>
        /// Returns stored Caixa rows that collide with any input record's Codigo. An empty list
        /// short-circuits to an empty result.
        /// </summary>
        public static List<Entity.Caixa> existsListCodigoDuplicadoForWeb(List<Entity.Caixa> listCaixa)
        {
            if (listCaixa.isEmpty()) return new List<Entity.Caixa>();

            CaixaDAL db = new CaixaDAL();

            // The OR check runs before i is incremented, so the first group has no leading OR and
            // its parameters use the suffix caixa1. Three records produce three OR-joined groups
            // and nine parameters.
            var i = 0;
            foreach (var caixa in listCaixa)
            {
                if (i.isGreaterThanZero())
                    db.where += " OR ";
                i++;
                // A match is another record (different Ide) with the same Codigo whose Status is
                // not Apagado (deleted). Suffixes "caixa1", "caixa2"… keep each group's parameters
                // distinct.
                db.where +=
                   $"{SqlFilter.notEqual(() => db.tbl.Ide, null, $"caixa{i}")} AND " +
                   $"{SqlFilter.equal(() => db.tbl.Codigo, null, $"caixa{i}")} AND " +
                   $"{SqlFilter.notEqual(() => db.tbl.Status, null, $"caixa{i}")}";
                // The value added for Status is always Apagado, so the notEqual group excludes
                // deleted rows.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"caixa{i}"), System.Data.SqlDbType.UniqueIdentifier, caixa.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"caixa{i}"), System.Data.SqlDbType.Int, caixa.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"caixa{i}"), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
            }

            return db.list();
        }
    }
}
