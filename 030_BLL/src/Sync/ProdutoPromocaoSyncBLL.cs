/*
 * Serves a sync process with promotional product rows. Two queries on ProdutoPromocaoDAL share one
 * filter: DataAlteracao inside a date range, and optionally only rows whose SaveWeb bit is false.
 * One returns the total and the other one page ordered by Id. A third method passes table, field
 * and key names from the input model straight to the DAL's generic update-table listing.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using DAL;
using Entity;
using System.Data;
using Util.CustomClasses;
using ApiGalnoVia.Model;

namespace BLL.Sync
{
    class ProdutoPromocaoSyncBLL
    {
        public static List<ProdutoPromocao> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ProdutoPromocaoDAL();
            // Both ends of the range are bound as DateTime parameters built with the IN and FN
            // markers, giving the start and end of the between filter.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // When set, an AND clause and its Bit parameter limit the range to rows with SaveWeb
            // equal to false; when not set, the range alone decides.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Ascending Id gives each page a fixed order, so walking skip by take (e.g. skip 0
            // then 100 with take 100) neither repeats nor drops rows while the data stays
            // unchanged.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new ProdutoPromocaoDAL();
            // This filter must stay identical to the one in listRegistrosToSync so the count
            // matches the rows the paged list can return.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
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
            var db = new ProdutoPromocaoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
