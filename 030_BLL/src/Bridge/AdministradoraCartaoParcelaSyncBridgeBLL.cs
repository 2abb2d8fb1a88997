/*
 * Synchronizes AdministradoraCartaoParcela records whose DataAlteracao falls in
 * BridgeBLL.DateRangeToSync. It first pulls them from the bridge database into the local one, then
 * pushes local changes back. The paging loop in BridgeTemplate calls getCountRegistrosToSyncBridge
 * once and listRegistrosToSync once per page, and both build their query through
 * createDalForBridge, so the count and the pages use the same date filter. Each row is saved
 * through AdministradoraCartaoParcelaBLL.save on whichever connection the template has switched
 * to.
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
    internal class AdministradoraCartaoParcelaSyncBridgeBLL : BridgeTemplate<AdministradoraCartaoParcela>
    {
        internal AdministradoraCartaoParcelaSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            // Download runs before upload, and each direction resets the shared paging state and
            // its own counter through the template before counting.
            download();
            upload();
        }

        protected override int getCountRegistrosToSyncBridge() => createDalForBridge().count();

        protected override string getIdentificadorItem(AdministradoraCartaoParcela administradoraCartaoParcela) => administradoraCartaoParcela.Ide.ToString();

        protected override List<AdministradoraCartaoParcela> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            AdministradoraCartaoParcelaDAL db = createDalForBridge();
            // Ordering by Id keeps page boundaries stable while BridgeBLL.SKIP advances by TAKE
            // between calls.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(AdministradoraCartaoParcela administradoraCartaoParcela) => AdministradoraCartaoParcelaBLL.save(administradoraCartaoParcela);

        private AdministradoraCartaoParcelaDAL createDalForBridge()
        {
            AdministradoraCartaoParcelaDAL db = new AdministradoraCartaoParcelaDAL();
            // The between filter names its two parameters with the IN and FN suffixes, so the
            // parameters below must be built with the same suffixes to bind.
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
