/*
 * Downloads brand rows changed in the sync window and identifies each one by Codigo rather than by
 * Ide. Count and list apply the same Data_Alteracao between filter on MarcaDAL. saveResult leaves
 * out rows whose code is 9999 or zero.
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
    class MarcaSyncBridgeBLL : BridgeTemplate<Marca>
    {
        internal MarcaSyncBridgeBLL() { }

        protected override string getIdentificadorItem(Marca marca)
        {
            // The item identifier reported for a brand is its numeric Codigo.
            return marca.Codigo.ToString();
        }

        protected override List<Marca> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            var db = new MarcaDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";

            var sqlParams = new List<SqlParameter>();
            // The window comes from the argument here, while the count below reads
            // BridgeBLL.DateRangeToSync.
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate));
            db.param = sqlParams;

            // Rows are ordered by change date, then by Ide, so skip and take walk the window in sequence.
            db.orderby = (SqlOrderBy.ascending<int>(() => db.tbl.Data_Alteracao) ?? "") + ", " + (SqlOrderBy.ascending<int>(() => db.tbl.Ide) ?? "");
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(Marca marca)
        {
            // A brand with Codigo 9999 or 0 is skipped without any error and never reaches
            // MarcaBLL.saveTransaction. Every other code is saved.
            if (!marca.Codigo.Equals(9999) && marca.Codigo.isNotZero())
                MarcaBLL.saveTransaction(marca);
        }

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            var db = new MarcaDAL();
            // Uses the same filter and parameters as listRegistrosToSync, so the count matches the
            // rows that paging can return when both use the shared range.
            db.where = SqlFilter.between<int>(() => db.tbl.Data_Alteracao) ?? "";

            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate));
            sqlParams.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate));
            db.param = sqlParams;

            return db.count();
        }
    }
}
