/*
 * Pulls Encarte rows changed within BridgeBLL.DateRangeToSync in the download direction only, and
 * saves each one through EncarteBLL.save. Counting and paging both start from createDalForBridge,
 * so the total and the pages apply the same date filter.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;
using Util.Collections;
using BLL.Bridge;
using Entity;
using DAL;
using BLL.Sync;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;

namespace BLL.Bridge
{
    class EncarteSyncBridgeBLL : BridgeTemplate<Encarte>
    {
        protected override void downloadUploadSync()
        {
            download();
        }
        /// <summary>
        /// The dataAlteracaoRange argument is not read here. The date window comes from
        /// BridgeBLL.DateRangeToSync inside createDalForBridge, and the page position comes from
        /// the shared SKIP and TAKE.
        /// </summary>
        protected override List<Encarte> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = createDalForBridge();
            // Paging is ordered by creation date rather than by change date, then by Ide, so pages
            // stay stable while the filter is on the change date.
            db.orderby = (SqlOrderBy.ascending<int>(() => db.tbl.DataCriacao) ?? "") + ", " + (SqlOrderBy.ascending<int>(() => db.tbl.Ide) ?? "");
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }
        protected override void saveResult(Encarte entidade)
        {
            EncarteBLL.save(entidade);
        }
        protected override string getIdentificadorItem(Encarte entidade)
        {
            return entidade.Ide.ToString();
        }
        protected override int getCountRegistrosToSyncBridge()
        {
            var db = createDalForBridge();
            return db.count();
        }
        /// <summary>
        /// Builds a new DAL filtered by DataAlteracao between two DateTime parameters: IN holds the
        /// start of the shared sync window and FN holds its end.
        /// </summary>
        private static EncarteDAL createDalForBridge()
        {
            var db = new EncarteDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao);

            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate));
            db.param = sqlParams;

            return db;
        }
    }
}
