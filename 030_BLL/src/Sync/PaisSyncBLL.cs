/*
 * Selects Pais records for synchronisation through PaisDAL, counts them, and looks for stored
 * countries that share a Codigo with incoming ones. The list and count methods build identical
 * filters: a Data_Alteracao range, plus SaveWeb equal to false when only local changes are
 * requested. As a result, the count matches the set the list pages through. Every method creates a
 * fresh PaisDAL, fills its where, param and paging members, and runs one query.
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
    class PaisSyncBLL
    {
        #region List methods

        public static List<Pais> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new PaisDAL();
            // If the range builder returns null, the filter becomes an empty string. StartDate is
            // bound under the IN suffix and EndDate under the FN suffix, both as DateTime
            // parameters.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // The optional flag narrows the date range with an AND on SaveWeb bound to false as a
            // Bit parameter.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Pagination is ordered by Id ascending, so take and skip select consecutive slices of
            // the filtered rows in Id order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same range and flag filters as listRegistrosToSync but no order or paging,
        /// giving the total row count behind all of its pages.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new PaisDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new PaisDAL();
            // Passes the table, field and key names from the input model unchanged to the DAL
            // together with take and skip. No date range or SaveWeb filter is added.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        public static List<Pais> existsListCodigoDuplicadoForWeb(List<Pais> listPais)
        {
            // With no input records, an empty list is returned and no query is run.
            if (listPais.isEmpty())
                return new List<Pais>();

            var db = new PaisDAL();
            int count = 0;
            foreach (var operacao in listPais)
            {
                // A separator is added only before the second and later groups, so the WHERE text
                // never starts with OR.
                if (count.isGreaterThanZero())
                    db.where += " OR ";
                // Incrementing before building the alias numbers the suffixes from pais1 upward,
                // one per record. Because of this, three records give three distinct sets of Ide,
                // Codigo and Status parameters.
                count++;
                // Each group matches a row with the same Codigo, a different Ide and a Status
                // other than Inativo. Since AND binds tighter than OR in SQL, the groups combine
                // without parentheses.
                db.where += SqlFilter.notEqual(()=> db.tbl.Ide, aliasParameter: $"pais{count}") + @" AND
                               " + SqlFilter.equal(()=> db.tbl.Codigo, aliasParameter: $"pais{count}") + @" AND
                               " + SqlFilter.notEqual(()=> db.tbl.Status, aliasParameter: $"pais{count}");

                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Ide, aliasParameter: $"pais{count}"), SqlDbType.UniqueIdentifier, operacao.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Codigo, aliasParameter: $"pais{count}"), SqlDbType.Int, operacao.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status, aliasParameter: $"pais{count}"), SqlDbType.Int, Registro.Status.Inativo.toInt()));
            }

            // Returns the stored countries whose Codigo clashes with an input record under a
            // different Ide and whose Status is not Inativo.
            return db.list();
        }
        #endregion
    }
}
