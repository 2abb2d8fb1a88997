/*
 * Counts or pages through MovimentoProdutoEntrega rows whose DataAlteracao lies in a date range.
 * Both methods build a fresh DAL, set a between filter with two DateTime parameters and run one
 * query; the list also sets an order on Id and applies take and skip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Collections;

namespace BLL.Sync
{
    class MovimentoProutoEntregaSyncBLL
    {
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            MovimentoProdutoEntregaDAL db = new MovimentoProdutoEntregaDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao);

            // Both bounds are DateTime parameters named from SqlFilter.get with BW_Init and BW_End
            // so they line up with the between filter.
            List<SqlParameter> param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, OperatorSqlFilter.BW_Init), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, OperatorSqlFilter.BW_End), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            db.param = param;

            int count = db.count();
            return count;
        }

        /// <summary>
        /// Rows are ordered by the Id column alone, so take 20 with skip 40 returns the 41st to
        /// 60th changed rows in that order.
        /// </summary>
        public static List<MovimentoProdutoEntrega> listRegistrosToSync(DateRangeVr dataSync, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            MovimentoProdutoEntregaDAL db = new MovimentoProdutoEntregaDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao);

            List<SqlParameter> param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, OperatorSqlFilter.BW_Init), SqlDbType.DateTime, dataSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, OperatorSqlFilter.BW_End), SqlDbType.DateTime, dataSync.EndDate)
            };
            db.param = param;

            db.orderby = SqlField.onlyField(() => db.tbl.Id);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }
    }
}
