/*
 * Serves synchronisation of Classificacao_Mercadologica rows. It offers a paged list and a
 * matching count of rows changed within a date range, optionally only those with SaveWeb false,
 * plus a pass-through for generic update-table reads. Each method builds a fresh
 * Classificacao_MercadologicaDAL, sets its filter fields and runs a single query.
 */
using ApiGalnoVia.Model;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.Sync
{
    class ClassificacaoMercadologicaSyncBLL
    {
        /// <summary>
        /// Returns one page of rows changed within dataAlteracaoRange, using the same filter as
        /// getCountRegistrosToSync so the count tells the caller how many pages of take rows exist.
        /// </summary>
        public static List<Classificacao_Mercadologica> listRegistrosToSync(
            DateRangeVr dataAlteracaoRange,
            int take, int skip,
            bool apenasAlteracaoLocal = false)
        {
            var db = new Classificacao_MercadologicaDAL();
            // The between filter is wrapped in parentheses, so a condition appended with AND below
            // applies to the whole range test.
            db.where = $"({SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")})";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            // Adds a SaveWeb = false condition and its Bit parameter together; adding one without
            // the other leaves a placeholder without a value.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            // The order uses the plain DataAlteracao column, then Ide, so records sharing the same
            // timestamp keep a fixed order across page borders.
            db.orderby = SqlField.onlyField(() => db.tbl.DataAlteracao) + ", " + SqlField.onlyField(() => db.tbl.Ide);
            // take and skip cut the page out of the ordered result, so a page starting at skip 40
            // with take 20 holds rows 41 to 60 of that order.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Mirrors the where and param of listRegistrosToSync; keep both methods' filters identical
        /// when changing either.
        /// </summary>
        public static int getCountRegistrosToSync(
            DateRangeVr dataAlteracaoRange,
            bool apenasAlteracaoLocal = false)
        {
            var db = new Classificacao_MercadologicaDAL();
            db.where = $"({SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")})";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Passes the local table, field and primary key names from updateTable, with take and
        /// skip, straight to the DAL without further filtering.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(
            UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new Classificacao_MercadologicaDAL();

            return db.getListGenericValuesUpdateTable(
                updateTable.TableLocal,
                updateTable.FieldLocal,
                updateTable.PkLocal,
                take,
                skip
            );
        }
    }
}
