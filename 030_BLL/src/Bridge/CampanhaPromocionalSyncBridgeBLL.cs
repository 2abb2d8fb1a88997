/*
 * Downloads CampanhaPromocional records changed within BridgeBLL.DateRangeToSync from the bridge
 * database into the local one, and uploads nothing. BridgeTemplate.download calls
 * getCountRegistrosToSyncBridge once on the bridge connection to size the loop, then
 * listRegistrosToSync for each page. Each row is saved with CampanhaPromocionalBLL.save on the
 * local connection.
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
    internal class CampanhaPromocionalSyncBridgeBLL : BridgeTemplate<CampanhaPromocional>
    {
        protected override void downloadUploadSync() => download();

        protected override List<CampanhaPromocional> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            CampanhaPromocionalDAL db = getDalForBridge();
            // Ascending Id order gives each skip/take page a fixed position, so advancing
            // BridgeBLL.SKIP by TAKE neither repeats nor skips rows while the data is unchanged.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(CampanhaPromocional entidade) => CampanhaPromocionalBLL.save(entidade);

        protected override string getIdentificadorItem(CampanhaPromocional entidade) => entidade.Ide.ToString();

        protected override int getCountRegistrosToSyncBridge() => getDalForBridge().count();

        /// <summary>
        /// Static and built fresh on each call; count and list share this filter, so the page count
        /// matches what the pages return.
        /// </summary>
        private static CampanhaPromocionalDAL getDalForBridge()
        {
            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();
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
