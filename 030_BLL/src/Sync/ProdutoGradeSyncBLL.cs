/*
 * Reads product grade rows whose change date falls in a period, a page at a time, and counts the
 * same rows. listRegistrosToSync and getCountRegistrosToSync build the same date-range filter,
 * optionally narrowed to rows whose SaveWeb bit is false, so the count tells a caller how many
 * skip/take pages to request. Each method creates its own DAL instance, so no state is shared
 * between calls.
 */
using DAL;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using DALCore.Databases.SqlRecords;
using ApiGalnoVia.Model;
using Util.CustomClasses;
using Util.Collections;
using Util;

namespace BLL.Sync
{
    class ProdutoGradeSyncBLL
    {

        public static List<ProdutoGrade> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {

            ProdutoGradeDAL db = new ProdutoGradeDAL();
            // The between filter refers to parameters named IN and FN, which the list below binds
            // to the period's start and end; a null filter becomes an empty string.
            db.where = SqlFilter.between(() => db.tbl.AlteracaoData, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>() {

                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.AlteracaoData, "IN"), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.AlteracaoData, "FN"), SqlDbType.DateTime, periodo.EndDate),

            };

            if (apenasAlteracaoLocal == true)
            {
                // Joined with AND so the date range still applies, and only rows whose SaveWeb bit
                // is false are kept.
                db.where = db.where + " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            // A stable ascending order on change date, then Ide, is what keeps skip/take pages
            // consistent between calls.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.AlteracaoData, null) + ", " + SqlOrderBy.ascending(() => db.tbl.Ide, null);
            // Passed through unchanged; with take 100 and skip 200 the call returns the third page
            // of 100 rows.
            db.take = take;
            db.skip = skip;
            
            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {

            // This filter must stay identical to listRegistrosToSync's, or the count will not
            // match the pages that method returns.
            ProdutoGradeDAL db = new ProdutoGradeDAL();
            db.where = SqlFilter.between(() => db.tbl.AlteracaoData, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>() {

                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.AlteracaoData, "IN"), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.AlteracaoData, "FN"), SqlDbType.DateTime, periodo.EndDate),

            };

            if (apenasAlteracaoLocal == true)
            {
                db.where = db.where + " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            return db.count();

        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            ProdutoGradeDAL db = new ProdutoGradeDAL();
            // The local table, field and key names come from the input model and go straight to
            // the DAL with the paging values.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

    }

}
