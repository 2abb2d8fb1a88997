/*
 * Pages and counts HistoricoDescricaoProduto rows whose DataAlteracao falls inside a date range,
 * for a sync pass. listRegistrosToSync builds a date filter, an optional SaveWeb condition, Ide
 * ordering and take/skip on a new DAL, then loads one page. getCountRegistrosToSync builds the
 * same date filter and returns a row count. Each method creates its own DAL, so calls share no
 * query state and can run in any order.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.Sync {
    internal class HistoricoDescricaoProdutoSyncBLL {

        public static List<HistoricoDescricaoProduto> listRegistrosToSync(DateRangeVr dataSync, int take, int skip, bool apenasAlteracaoLocal = false) {

            HistoricoDescricaoProdutoDAL db = new HistoricoDescricaoProdutoDAL();

            // The ?? turns a null filter into an empty WHERE text rather than null.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";

            // The start date goes into the parameter with the IN suffix and the end date into the
            // one with the FN suffix, both typed DateTime.
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>{
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, dataSync.StartDate),
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime, dataSync.EndDate)};

            // With the flag set, only rows whose SaveWeb bit is false are kept, so the page holds
            // just the local changes.
            if (apenasAlteracaoLocal) {
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Ide gives the paged rows a fixed order, so successive skip values step through the
            // same sequence.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Ide) ?? "";

            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Takes only a date range, so this count has no SaveWeb condition.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange) {

            HistoricoDescricaoProdutoDAL db = new HistoricoDescricaoProdutoDAL();

            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>{
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)};

            return db.count();
        }

    }
}
