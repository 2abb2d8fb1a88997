/*
 * Uploads MovimentoProdutoEncomenda rows whose DataAlteracao lies in the sync window. The count
 * and the paged list build the same between filter on MovimentoProdutoEncomendaDAL, and pages are
 * ordered by Id. Each row is saved through MovimentoProdutoEncomendaBLL.save.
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
    class MovimentoProdutoEncomendaSyncBridgeBLL : BridgeTemplate<MovimentoProdutoEncomenda>
    {
        internal MovimentoProdutoEncomendaSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            // Only upload runs; nothing is downloaded for this entity.
            upload();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            var db = new MovimentoProdutoEncomendaDAL();
            // A null result from SqlFilter.between becomes an empty where string through ?? "".
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";

            var sqlParams = new List<System.Data.SqlClient.SqlParameter>();
            // The count always uses BridgeBLL.DateRangeToSync, with IN as the start and FN as the
            // end.
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate));
            db.param = sqlParams;

            return db.count();
        }

        protected override string getIdentificadorItem(MovimentoProdutoEncomenda movimentoEncomenda)
        {
            return movimentoEncomenda.Ide.ToString();
        }

        protected override List<MovimentoProdutoEncomenda> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new MovimentoProdutoEncomendaDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";

            var sqlParams = new List<System.Data.SqlClient.SqlParameter>();
            // The list uses the range passed in, so it matches the count only when the caller
            // passes the shared window.
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate));
            db.param = sqlParams;

            // Orders by ascending Id with the shared SKIP and TAKE. For example, SKIP 0 and TAKE
            // 50 returns the 50 lowest Ids in the window.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(MovimentoProdutoEncomenda movimentoEncomenda)
        {
            MovimentoProdutoEncomendaBLL.save(movimentoEncomenda);
        }
    }
}
