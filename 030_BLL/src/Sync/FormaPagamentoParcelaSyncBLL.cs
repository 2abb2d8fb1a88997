/*
 * Reads FormaPagamentoParcela rows whose DataAlteracao falls in a date range, as one page or as a
 * total count, with an optional narrowing to rows whose SaveWeb bit is false. Both methods set the
 * same where text and parameters on a fresh DAL, so the count matches what paging through the list
 * returns. No join or token filter is used.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;

namespace BLL.Sync
{
    class FormaPagamentoParcelaSyncBLL
    {
        /// <summary>
        /// Returns up to take rows after skipping skip rows, in ascending Id order so pages stay
        /// consistent from call to call.
        /// </summary>
        public static List<FormaPagamentoParcela> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            DAL.FormaPagamentoParcelaDAL db = new DAL.FormaPagamentoParcelaDAL();
            
            db.where = $@"{SqlFilter.between(()=> db.tbl.DataAlteracao)}";
            // The IN and FN suffixed parameters supply the start and end of the range that the
            // between filter refers to.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.SUFIXO.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.SUFIXO.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // Adds an AND on SaveWeb with the value false, so only rows with that bit at 0 are
            // listed.
            if (apenasAlteracaoLocal)
            {
                db.where += $@" AND {SqlFilter.equal(()=> db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same filter as listRegistrosToSync but calls count, so no order or paging
        /// applies.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            DAL.FormaPagamentoParcelaDAL db = new DAL.FormaPagamentoParcelaDAL();

            db.where = $@"{SqlFilter.between(()=> db.tbl.DataAlteracao)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.SUFIXO.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.SUFIXO.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Forwards the input model's local table, field and key names and the paging values to the
        /// DAL without any date filter.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            DAL.FormaPagamentoParcelaDAL db = new DAL.FormaPagamentoParcelaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
