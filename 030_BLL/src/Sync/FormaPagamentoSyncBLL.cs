/*
 * Reads FormaPagamento rows changed within a DataAlteracao range for synchronization, returning
 * either one ordered page or a total count. Each method creates its own DAL and fills in where and
 * parameters before querying. The list and count methods build identical conditions, so counting
 * first tells a caller how many pages of take rows to request.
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
    class FormaPagamentoSyncBLL
    {
        /// <summary>
        /// The page is ordered by ascending Id, and skip and take select the window; for example,
        /// skip 50 and take 25 return rows 51 to 75 of that order.
        /// </summary>
        public static List<FormaPagamento> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            DAL.FormaPagamentoDAL db = new DAL.FormaPagamentoDAL();

            db.where = $@"{SqlFilter.between(()=> db.tbl.DataAlteracao)}";
            // The start and end dates are bound to the IN and FN suffixed names that the between
            // filter expects.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.SUFIXO.IN), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, SqlFilter.SUFIXO.FN), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // When the flag is set, SaveWeb must equal false, which is added with AND to the date
            // condition.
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
        /// Mirrors the list filter exactly and calls count, so the total agrees with the rows the
        /// list pages return.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            DAL.FormaPagamentoDAL db = new DAL.FormaPagamentoDAL();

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
        /// Delegates to the DAL with the local table, field and primary key names taken from the
        /// input model.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            DAL.FormaPagamentoDAL db = new DAL.FormaPagamentoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
