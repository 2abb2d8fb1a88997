/*
 * Downloads ICMS_UFs rows whose Data_Alteracao falls in the sync window and saves each one through
 * ICMS_UFsBLL.save. Count and list both build the same between filter directly on ICMS_UFsDAL, so
 * the total matches the rows that paging walks through.
 */
using BLL.Sync;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    class IcmsUfsSyncBridgeBLL : BridgeTemplate<ICMS_UFs>
    {
        internal IcmsUfsSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override string getIdentificadorItem(ICMS_UFs icmsUfs)
        {
            return icmsUfs.Ide.ToString();
        }

        /// <summary>
        /// Counts over BridgeBLL.DateRangeToSync. The list below uses the range passed to it, so
        /// the two agree only when that range is the shared one.
        /// </summary>
        protected override int getCountRegistrosToSyncBridge()
        {
            var db = new ICMS_UFsDAL();
            // The ?? "" turns a null filter into an empty where string.
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";

            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate));
            db.param = sqlParams;

            return db.count();
        }

        protected override List<ICMS_UFs> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new ICMS_UFsDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";

            var sqlParams = new List<SqlParameter>();
            // IN carries the start of the window and FN its end, both sent as DateTime.
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate));
            db.param = sqlParams;

            // Paging is ordered by change date, then by Ide, so rows with equal dates keep their
            // order between pages.
            db.orderby = (SqlOrderBy.ascending<int>(() => db.tbl.Data_Alteracao) ?? "") + ", " + (SqlOrderBy.ascending<int>(() => db.tbl.Ide) ?? "");
            // Each call returns up to TAKE rows after the first SKIP rows. For example, SKIP 200
            // and TAKE 100 returns rows 201 to 300 in this order.
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(ICMS_UFs icmsUfs)
        {
            ICMS_UFsBLL.save(icmsUfs);
        }
    }
}
