/*
 * Sends Movimento_Financeiro rows changed in BridgeBLL.DateRangeToSync in the upload direction
 * only. Count and list share one Data_Alteracao between filter. Pages are ordered by Id alone, and
 * each row is saved through Movimento_FinanceiroBLL.save with fixed flag values.
 */
using BLL.Sync;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    class MovimentoFinanceiroSyncBridgeBLL : BridgeTemplate<Movimento_Financeiro>
    {
        internal MovimentoFinanceiroSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            // No download step runs for this entity.
            upload();
        }

        protected override string getIdentificadorItem(Movimento_Financeiro movimentoFinanceiro)
        {
            return movimentoFinanceiro.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            var db = new Movimento_FinanceiroDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";

            var sqlParams = new List<System.Data.SqlClient.SqlParameter>();
            // IN and FN hold the start and the end of the shared window as DateTime parameters.
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate));
            db.param = sqlParams;

            return db.count();
        }

        protected override List<Movimento_Financeiro> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new Movimento_FinanceiroDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";

            var sqlParams = new List<System.Data.SqlClient.SqlParameter>();
            // Here the bounds come from the dataAlteracaoRange argument instead of the shared
            // window that the count uses.
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate));
            db.param = sqlParams;

            // Pages follow ascending Id. For example, TAKE 100 with SKIP 100 returns the second
            // hundred rows by Id inside the window.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(Movimento_Financeiro movimentoFinanceiro)
        {
            // The four boolean flags are passed as the same fixed values on every save.
            Movimento_FinanceiroBLL.save(movimentoFinanceiro, false, false, true, false);
        }
    }
}
