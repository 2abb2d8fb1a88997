/*
 * Syncs client/supplier contacts in both directions, querying Cli_For_ContatoDAL directly instead
 * of going through a Sync class. The count and the paged list both filter on Data_Alteracao
 * between a start and an end date, so the number of pages matches the rows listed. Each record is
 * stored with saveLastModified.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class ClienteContatoSyncBridgeBLL : BridgeTemplate<Cli_For_Contato>
    {
        internal ClienteContatoSyncBridgeBLL() { }
        
        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            DAL.Cli_For_ContatoDAL db = new DAL.Cli_For_ContatoDAL();
            // The between filter expects two parameters whose names get with the "IN" and "FN"
            // suffixes produces. They are bound here to the start and end of
            // BridgeBLL.DateRangeToSync.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.Data_Alteracao);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate)
              , DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.count();
        }

        protected override string getIdentificadorItem(Cli_For_Contato entidade) => entidade.Ide.ToString();

        protected override List<Cli_For_Contato> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            DAL.Cli_For_ContatoDAL db = new DAL.Cli_For_ContatoDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.Data_Alteracao);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate)
              , DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            // Ordering by Id keeps pages stable across calls. Without it, rows read with SKIP and
            // TAKE could repeat or be missed between pages.
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending<int>(() => db.tbl.Id);
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(Cli_For_Contato entidade)
        {
            DAL.Cli_For_ContatoDAL dalC = new DAL.Cli_For_ContatoDAL();
            dalC.saveLastModified(entidade);
        }
    }
}
