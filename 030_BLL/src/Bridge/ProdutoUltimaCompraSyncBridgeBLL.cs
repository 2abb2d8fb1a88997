/*
 * Syncs ProdutoUltimaCompra records by uploading first and then downloading, and queries
 * ProdutoUltimaCompraDAL directly instead of going through a Sync BLL class. Counting and listing
 * build the same DataAlteracao range filter, so the count describes the set that is paged. The
 * count reads BridgeBLL.DateRangeToSync, while listing uses the range it is given.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;
using DAL;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using System.Data;
using DAL.DataRecords;

namespace BLL.Bridge
{
    internal class ProdutoUltimaCompraSyncBridgeBLL : BridgeTemplate<Entity.ProdutoUltimaCompra>
    {
        protected override void downloadUploadSync()
        {
            upload();
            download();
        }

        #region OVERRIDE METHODS

        protected override int getCountRegistrosToSyncBridge()
        {
            var db = new ProdutoUltimaCompraDAL();
            // The between filter refers to its parameters by the IN and FN suffixes; the two
            // parameters below are created with the same suffixes, which is how the filter binds
            // to the start and end dates.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN");
            db.param = new List<SqlParameter>()
             {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
             };
            return db.count();
        }

        protected override string getIdentificadorItem(Entity.ProdutoUltimaCompra entidade)
        {
            return entidade.Ide.ToString();
        }

        protected override List<ProdutoUltimaCompra> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new ProdutoUltimaCompraDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN");
            db.param = new List<SqlParameter>()
             {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
             };
            // Ordering by Id keeps the pages in a fixed order, so skipping SKIP rows and taking
            // TAKE rows neither repeats nor misses records between calls; a null ordering becomes
            // an empty string.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(Entity.ProdutoUltimaCompra entidade)
        {
            ProdutoUltimaCompraBLL.save(entidade);
        }

        #endregion
    }
}
