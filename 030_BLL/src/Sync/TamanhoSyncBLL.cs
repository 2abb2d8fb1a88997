/*
 * Selects Tamanho rows whose DataAlteracao falls in a date range, one page at a time, and counts
 * the same rows so a caller can size its paging. Both query methods build the same filter on a new
 * TamanhoDAL: a range bound to parameters aliased IN and FN, plus a SaveWeb = false condition when
 * asked. A third method passes table, field and key names from an update request to the DAL for a
 * paged generic read.
 */
using System;
using System.Collections.Generic;
using DALCore.Databases;
using Entity;
using DALCore;
using DAL;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;

namespace BLL.Sync
{
    internal class TamanhoSyncBLL
    {
        public static List<Tamanho> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new TamanhoDAL();
            // The IN and FN aliases must match the ones given to SqlFilter.get below, so each
            // range parameter pairs with its place in the filter.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, aliasForDataIN: "IN", aliasForDataFN: "FN");
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            // With the flag set, only rows whose SaveWeb bit is false are kept. The clause is
            // joined with AND, so the date range still applies.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Pages are ordered by change date, then by Ide, so rows sharing a timestamp keep a
            // fixed order across pages.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.DataAlteracao) + ", " + SqlOrderBy.ascending(() => db.tbl.Ide);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// The filter must stay the same as in listRegistrosToSync so the count matches the rows
        /// paged there. For example, a count of 120 with take 50 needs skip values 0, 50 and 100.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            var db = new TamanhoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, aliasForDataIN: "IN", aliasForDataFN: "FN");
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new TamanhoDAL();
            // Table, field and key names go to the DAL unchanged, along with the page size and
            // offset.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
