/*
 * Sends Analytics records changed within BridgeBLL.DateRangeToSync from the local database to the
 * bridge database, with no download direction. BridgeTemplate.upload counts the rows once, then
 * reads them page by page through listRegistrosToSync and saves each one with AnalyticsBLL.save on
 * the bridge connection.
 */
using System;
using System.Collections.Generic;
using Entity;
using Util.Extensions;
using Util.Collections;
using Util;
using System.Data.SqlClient;
using System.Windows;
using DAL;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using System.Linq.Expressions;

namespace BLL.Bridge
{
    internal class AnalyticsSyncBridgeBLL : BridgeTemplate<Analytics>
    {
        /// <summary>
        /// Upload only: it returns early when BridgeLastSync still holds the default date or the
        /// worker has a cancellation pending.
        /// </summary>
        protected override void downloadUploadSync () => upload();

        protected override int getCountRegistrosToSyncBridge() => createDalDefaultForBridge().count();

        protected override string getIdentificadorItem(Analytics entidade) => entidade.Ide.ToString();

        protected override List<Analytics> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            AnalyticsDAL db = createDalDefaultForBridge();
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(Analytics entidade) => AnalyticsBLL.save(entidade);

        private AnalyticsDAL createDalDefaultForBridge()
        {
            AnalyticsDAL db = new AnalyticsDAL();
            // Rows are taken when DataAlteracao lies between the StartDate and EndDate parameters
            // bound below.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN");

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db;
        }
    }
}
