/*
 * Adapts CEST records to the bridge sync template in both directions: download first, then upload.
 * Counting and paging go through Sync.CestSyncBLL with the shared BridgeBLL date range, TAKE and
 * SKIP. Records are saved through CestBLL.saveToBridge. After an upload, atualizaCodEstacao writes
 * each record's Codigo back to the local row that has the same Ide.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class CestSyncBridgeBLL : BridgeTemplate<Cest>
    {
        internal CestSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            // Download runs before upload, so records pulled from the bridge are already local
            // when the local side is read for upload.
            this.download();
            this.upload();
        }

        protected override string getIdentificadorItem(Cest cest) => cest.Ide.ToString();
        protected override int getCountRegistrosToSyncBridge() => Sync.CestSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        protected override void saveResult(Cest cest) => CestBLL.saveToBridge(cest);

        protected override void atualizaCodEstacao(List<Cest> listCestToUpdate)
        {
            foreach (Cest c in listCestToUpdate)
                this.upCodigo(c);
        }

        /// <summary>
        /// Updates only the Codigo column, for the row whose Ide matches. The SqlFilter.get names
        /// tie the two parameters to the placeholders built in field and where.
        /// </summary>
        protected void upCodigo(Cest cest)
        {
            DAL.CestDAL db = new DAL.CestDAL();
            db.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo);
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, cest.Codigo)
              , DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, cest.Ide)
            };
            db.updateField();
        }

        protected override List<Cest> listRegistrosToSync(DateRangeVr dataAlteracaoRange) => Sync.CestSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
    }
}
