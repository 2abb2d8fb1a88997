/*
 * Syncs Funcionario rows in both directions, download first and then upload. Count and list go
 * through FuncionarioSyncBLL for BridgeBLL.DateRangeToSync, and saving goes through
 * FuncionarioBLL.saveTransaction. atualizaCodEstacao writes back the Codigo of each given
 * employee, matching rows by Ide.
 */
using BLL.Sync;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    class FuncionarioSyncBridgeBLL : BridgeTemplate<Funcionario>
    {
        internal FuncionarioSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override string getIdentificadorItem(Funcionario funcionario)
        {
            return funcionario.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return FuncionarioSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, apenasAlteracaoLocal: false);
        }

        protected override List<Funcionario> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            return FuncionarioSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, apenasAlteracaoLocal: false);
        }

        protected override void saveResult(Funcionario funcionario)
        {
            // isBridgeUpload follows the connection that is active when the save runs, so the same save
            // serves both directions.
            FuncionarioBLL.saveTransaction(funcionario, apagadoFuncionario: false, isBridgeUpload: Connection.isBridge());
        }
        protected override void atualizaCodEstacao(List<Funcionario> listFuncionarioToUpdate)
        {
            // Issues one update per item, so an empty list sends no update.
            foreach (var forn in listFuncionarioToUpdate)
                upCodigo(forn);
        }
        protected void upCodigo(Funcionario obj)
        {
            var db = new FuncionarioDAL();
            // Only the Codigo column is set, on the row whose Ide matches. Codigo is sent as Int
            // and Ide as UniqueIdentifier.
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) ?? "";
            db.where = $"({SqlFilter.equalOnlyField<int>(() => db.tbl.Ide)})";

            var param = new List<SqlParameter>();
            param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo));
            param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide));
            db.param = param;

            // Sends the single-column update built from field, where and param above.
            db.updateField();
        }
    }
}
