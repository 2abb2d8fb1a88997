/*
 * Reads Favorito_Produto rows whose DataAlteracao falls in a date range, either as one page of
 * entities or as a count, and lists generic update-table values through the same DAL. Each method
 * builds its own DAL object, sets its where text, parameters and paging fields, then calls one
 * query method, so no state is kept between calls. The list and the count build the same filter,
 * so the count tells a caller how many pages of take rows there are.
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
    class FavoritoProdutoSyncBLL
    {
        public static List<Favorito_Produto> listRegistrosToSync(DateRangeVr dateRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Favorito_ProdutoDAL();

            // If between yields null, the where text becomes empty. The two parameters below still
            // carry the range, with StartDate under the IN suffix and EndDate under FN.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),
                          SqlDbType.DateTime,
                          dateRange.StartDate),
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),
                          SqlDbType.DateTime,
                          dateRange.EndDate),

            };

            // When set, rows are also limited to SaveWeb equal to false. The clause is appended
            // with AND, and its bit parameter is added to the same list.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.SaveWeb),
                          SqlDbType.Bit,
                          false));
            }

            // Ordering by Ordem keeps pages stable between calls: with take 50 and skip 100, the
            // call returns the 101st to 150th rows in Ordem order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ordem) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Favorito_ProdutoDAL();

            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),
                          SqlDbType.DateTime,
                          dataAlteracaoRange.StartDate),
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),
                          SqlDbType.DateTime,
                          dataAlteracaoRange.EndDate),

            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.SaveWeb),
                          SqlDbType.Bit,
                          false));
            }
            return db.count();
        }

        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {

            var db = new DAL.Favorito_ProdutoDAL();
            // Table, field and key names come from the input model as given; the date range and
            // the SaveWeb filter play no part here.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
