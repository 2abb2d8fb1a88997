/*
 * Reads ProducaoProduto rows changed within a date range, as pages or as a count, and fetches
 * generic values for a described table update. Each method builds a new ProducaoProdutoDAL and
 * sets its where, param, orderby, take and skip fields before one query call, so filters never
 * carry over between calls.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;

namespace BLL.Sync
{
    class ProducaoProdutoSyncBLL
    {
        public static List<ProducaoProduto> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ProducaoProdutoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            // Two DateTime parameters carry the range's start and end for the DataAlteracao
            // filter.
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // Here rows are further limited to SaveWeb equal to false.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            // A fixed Id order keeps skip and take pages from overlapping: take 100 with skip 200
            // reads the third block of 100.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Only the date range is applied, so this count matches the listed total only when
        /// apenasAlteracaoLocal is false.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new ProducaoProdutoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            return db.count();
        }

        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new ProducaoProdutoDAL();
            // Table, field and key names come straight from the input model.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
