/*
 * Reads Keys rows changed within a date range, as one page of entities or as a count, and lists
 * generic update-table values through the same DAL. Each method works on a fresh KeysDAL, so
 * filter text, parameters and paging are set per call and nothing is shared. The count method
 * builds the same Data_Alteracao range and optional SaveWeb filter as the list, without ordering
 * or paging.
 */
using ApiGalnoVia.Model;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DALCore;
using DALCore.Databases;
using Util.Collections;

namespace BLL.Sync
{
    class KeysSyncBLL
    {
        public static List<Keys> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.KeysDAL();

            // The range clause is wrapped in parentheses before any AND is appended. Unlike the
            // count below, a null from between is not replaced with empty text here, so it leaves
            // just the parentheses.
            db.where = "(" +
                SqlFilter.between(() => db.tbl.Data_Alteracao) +
                ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"),
                          SqlDbType.DateTime,
                          dataAlteracaoRange.StartDate),
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"),
                          SqlDbType.DateTime,
                          dataAlteracaoRange.EndDate),

            };
            // Only when the flag is set are rows limited to SaveWeb false, with the bit parameter
            // added beside the two range parameters.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.SaveWeb),
                          SqlDbType.Bit,
                          false));
            }
            // The order is on Data, then the key, while the filter is on Data_Alteracao; skip and take
            // walk the rows in that order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data) + ", " + SqlOrderBy.ascending(() => db.tbl.Filial) + ", " +
                SqlOrderBy.ascending(() => db.tbl.Tipo) + ", " + SqlOrderBy.ascending(() => db.tbl.Serie);
            // Paging follows the four-column order: with take 20 and skip 40, the call returns
            // rows 41 to 60 of that sequence.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCounRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.KeysDAL();

            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"),
                          SqlDbType.DateTime,
                          dataAlteracaoRange.StartDate),
                SqlDbParameter.create(
                          SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"),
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

            var db = new DAL.KeysDAL();
            // The update-table query takes its table, field and key names straight from the input
            // model, with take and skip passed through unchanged.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
