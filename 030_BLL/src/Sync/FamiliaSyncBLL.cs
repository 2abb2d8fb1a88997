/*
 * Selects family records changed within a date range so they can be synced, either one page at a
 * time or as a total count. Both query methods build the same WHERE clause and parameters on a
 * fresh FamiliaDAL, so a caller can page with the count as the upper bound. A separate method
 * finds stored families that clash by code with a given batch. Another method hands table, field
 * and key names straight to the DAL's generic update-table reader.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Sync
{
    internal class FamiliaSyncBLL
    {
        /// <summary>
        /// Returns one page of records whose DataAlteracao falls in the range, optionally only the
        /// ones with SaveWeb false, taken with take/skip after ordering.
        /// </summary>
        public static List<Familia> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.FamiliaDAL();

            // The two parameter names come from SqlFilter.get on the same column with the "IN" and
            // "FN" suffixes, so they have to match the placeholders that between writes into the
            // clause.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // Narrows the result to rows whose SaveWeb bit is false.
            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ordering by Id keeps the pages steady between calls. For example, take 100 and skip
            // 200 returns rows 201 to 300 in Id order.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";

            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }
        /// <summary>
        /// Uses the same filter as listRegistrosToSync, so the count equals the number of rows that
        /// paging over it can reach.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.FamiliaDAL();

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
        /// Returns stored families that share a Codigo with any family in the input but have a
        /// different Ide and a Status other than Apagado. An empty input returns an empty list
        /// without querying.
        /// </summary>
        public static List<Familia> existListCodigoDuplicadoForWeb(List<Familia> listFamilias)
        {
            if (listFamilias.isEmpty())
                return new List<Familia>();

            var db = new DAL.FamiliaDAL();

            int index = 0;
            foreach (var produto in listFamilias)
            {
                if (index.isGreaterThanZero())
                    db.where += " OR ";

                index++;
                // Each family adds one group of three ANDed tests, and the groups are joined with
                // OR. In SQL, AND binds tighter than OR, so each group stays intact without
                // brackets. The suffix familia1, familia2, and so on keeps every group's parameter
                // names distinct.
                db.where += $"{SqlFilter.notEqual<int>(() => db.tbl.Ide, null, $"familia{index}")} AND\r\n                              " +
                            $"{SqlFilter.equal<int>(() => db.tbl.Codigo, null, $"familia{index}")} AND\r\n                              " +
                            $"{SqlFilter.notEqual<int>(() => db.tbl.Status, null, $"familia{index}")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide, null, $"familia{index}"), System.Data.SqlDbType.UniqueIdentifier, produto.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo, null, $"familia{index}"), System.Data.SqlDbType.Int, produto.Codigo));
                // The status parameter holds the integer value of Apagado, so deleted rows are
                // excluded.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status, null, $"familia{index}"), System.Data.SqlDbType.Int, (Registro.Status.Apagado).toInt()));
            }

            return db.list();
        }
        /// <summary>
        /// Reads a take/skip page of generic values for the table, field and key named in
        /// updateTable.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new DAL.FamiliaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
