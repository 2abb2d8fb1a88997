/*
 * Reads Feriado rows whose DataAlteracao lies between two dates, optionally only those with
 * SaveWeb false, either as one ordered page or as a total count, and hands update-table requests
 * straight to FeriadoDAL. Each call builds its own FeriadoDAL, sets where, param, orderby and
 * paging on it, then runs a single query, so calls share no state. The count and list methods
 * build the same filter, so a caller can use the count to work out how many pages to request.
 */
using DAL;
using DAL.DataRecords;
using System.Collections.Generic;
using Entity;
using System.Data.SqlClient;
using Util.Collections;
using System.Data;
using DALCore.Databases.SqlRecords;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    class FeriadoSyncBLL
    {
        /// <summary>
        /// The range bounds go in as DateTime parameters whose names come from SqlFilter.get with
        /// the same column and the "IN"/"FN" suffixes used by between, so those suffixes must
        /// change together.
        /// </summary>
        public static List<Feriado> listRegistrosToSync(Util.Collections.DateRangeVr dataSync, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new FeriadoDAL();

            //Filtro de seleção
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            //Parâmetros dos filtros de seleção
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataSync.EndDate),
            };

            // The SaveWeb parameter is added only when its condition is appended, keeping clause
            // and parameter list in step.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            //OrderBy
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ide) ?? "";

            // Sorting by Ide fixes the row order, so skip 200 with take 100 returns up to 100 rows
            // after the first 200 of that order.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Builds the same filter as listRegistrosToSync; if the two drift apart, the count no
        /// longer matches the rows the pages return.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new FeriadoDAL();

            //Filtro de seleção
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            //Parâmetros dos filtros de seleção
            db.param = new List<SqlParameter>()
            {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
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
            FeriadoDAL db = new FeriadoDAL();

            // No date filter applies here; table, field and key names pass straight from the input
            // model to the DAL.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
