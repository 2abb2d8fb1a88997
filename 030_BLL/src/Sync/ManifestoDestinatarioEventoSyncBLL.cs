/*
 * Reads ManifestoDestinatarioEvento rows changed within a date range, as a page of entities
 * ordered by Id or as a count, and lists generic update-table values through the same DAL. Each
 * method creates its own DAL object and sets filter, parameters and paging on it before one query
 * call. The count differs from the list: it always restricts to SaveWeb false, while the list does
 * so only when apenasAlteracaoLocal is true.
 */
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore;
using System.Net.Http;
using ApiGalnoVia.Model;
using System.Data.SqlTypes;
using DALCore.Databases.SqlRecords;
using System.Data;
using Util.Collections;

namespace BLL.Sync
{
    class ManifestoDestinatarioEventoSyncBLL
    {
        public static List<ManifestoDestinatarioEvento> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.ManifestoDestinatarioEventoDAL();

            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),
                          SqlDbType.DateTime,
                          periodo.StartDate),
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),
                          SqlDbType.DateTime,
                          periodo.EndDate),

            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.SaveWeb),
                          SqlDbType.Bit,
                          false));
            }
            // Ordering by Id gives each skip and take pair a fixed window: with take 100 and skip
            // 0, the first 100 rows by Id come back.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr periodo)
        {
            var db = new DAL.ManifestoDestinatarioEventoDAL();

            // Both clauses are joined here with no flag, so the count only includes rows with
            // SaveWeb false. It matches the list only when the list is called with
            // apenasAlteracaoLocal set to true.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) + " AND " +
                      SqlFilter.equal(() => db.tbl.SaveWeb);  
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),
                          SqlDbType.DateTime,
                          periodo.StartDate),
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),
                          SqlDbType.DateTime,
                          periodo.EndDate),
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.SaveWeb),
                          SqlDbType.Bit,
                          false)

            };
            return db.count();
        }

        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {

            var db = new DAL.ManifestoDestinatarioEventoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
