/*
 * Syncs bank-account movements in the upload direction only: they are read locally and saved with
 * ContaBancariaMovBLL.save. Both the count and the paged list query ContaBancariaMovDAL directly.
 * Each filters DataAlteracao between the start and end of BridgeBLL.DateRangeToSync, and the list
 * orders by Id and pages with the shared SKIP and TAKE.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class ContaBancariaMovimentacaoSyncBridgeBLL : BridgeTemplate<ContaBancariaMov>
    {
        protected override void downloadUploadSync() => upload();

        protected override int getCountRegistrosToSyncBridge()
        {
            DAL.ContaBancariaMovDAL db = new DAL.ContaBancariaMovDAL();
            // The between clause is wrapped in parentheses. It is filled by the "IN" and "FN"
            // parameters that get derives from the DataAlteracao column.
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate)
              , DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            }; 
            return db.count();
        }

        protected override string getIdentificadorItem(ContaBancariaMov contaBancariaMov) => contaBancariaMov.Ide.ToString();

        protected override List<ContaBancariaMov> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            DAL.ContaBancariaMovDAL db = new DAL.ContaBancariaMovDAL();
            // Uses the same filter and bounds as the count, taken from BridgeBLL.DateRangeToSync,
            // so the number of pages computed from the count fits the rows this query returns.
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate)
              , DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            // An ascending Id order gives SKIP and TAKE a fixed sequence. Each page then picks up
            // where the last one ended.
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending<int>(()=> db.tbl.Id);
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        protected override void saveResult(ContaBancariaMov contaBancariaMov) => ContaBancariaMovBLL.save(contaBancariaMov);
    }
}
