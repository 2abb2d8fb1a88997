/*
 * Builds filtered queries over OperacaoDAL to pick Operacao records for synchronisation and to
 * find code clashes. The list and count methods apply the same Data_Alteracao range and the same
 * optional SaveWeb restriction, so the count covers the same row set the list returns page by page
 * through take and skip. Each method sets where, param, orderby and paging on its own new
 * OperacaoDAL instance and then runs a single query on it.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Entity;
using DAL;
using DAL.DataRecords;
using Util.Enumerators;
using Util.Collections;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    class OperacaoSyncBLL
    {
        #region List methods

        public static List<Operacao> listRegistrosToSync(DateRangeVr dateRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new OperacaoDAL();
            // The range filter falls back to an empty string if the builder returns null.
            // StartDate is bound as a DateTime parameter under the IN suffix and EndDate under the
            // FN suffix.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dateRange.EndDate),
            };

            // When only local changes are wanted, rows must also have SaveWeb equal to false. This
            // is appended with AND, so the date range still applies.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }
            // Rows are sorted by Codigo ascending before take and skip are applied, so each page
            // is a slice of the filtered rows in Codigo order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Repeats the filters of listRegistrosToSync without ordering or paging. For the same
        /// range and flag, it returns the total number of rows that the page calls draw from.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.between(()=> db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }


            return db.count();
        }

        public static List<Operacao> existsListCodigoDuplicadoForWeb(List<Operacao> listOperacao)
        {
            // An empty input returns a new empty list without building or running a query.
            if (listOperacao.isEmpty())
                return new List<Operacao>();

            var db = new OperacaoDAL();
            int count = 0;
            // Each input record adds one group: a different Ide, the same Codigo and a Status
            // other than Inativo. Groups are joined with OR, and SQL evaluates AND before OR, so
            // each group stays self-contained without parentheses.
            foreach (var operacao in listOperacao)
            {
                if (count.isGreaterThanZero())
                    db.where += " OR ";
                // count is raised before it is used in the alias. The first record's parameters
                // carry the suffix operacao1, the second operacao2, and so on, so every parameter
                // name is unique within the one query.
                count++;
                db.where += SqlFilter.notEqual(()=> db.tbl.Ide, aliasParameter: $"operacao{count}") + @" AND 
                               " + SqlFilter.equal(()=> db.tbl.Codigo, aliasParameter: $"operacao{count}") + @" AND
                               " + SqlFilter.notEqual(()=> db.tbl.Status, aliasParameter: $"operacao{count}");

                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Ide, aliasParameter: $"operacao{count}"), SqlDbType.UniqueIdentifier, operacao.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Codigo, aliasParameter: $"operacao{count}"), SqlDbType.Int, operacao.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status, aliasParameter: $"operacao{count}"), SqlDbType.Int, Registro.Status.Inativo.toInt()));
            }

            // Returns stored rows that reuse a Codigo from the input under another Ide and whose
            // Status is not Inativo. An empty list means no such clash was found.
            return db.list();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new OperacaoDAL();
            // The table, field and key names are taken straight from the input model and passed to
            // the DAL with the paging values. No date or SaveWeb filter is applied here.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
        #endregion
    }
}
