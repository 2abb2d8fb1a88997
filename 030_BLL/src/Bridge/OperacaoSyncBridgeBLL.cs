/*
 * Moves Operacao records through the bridge by running download and then upload. The hooks here
 * count and page records changed within BridgeBLL.DateRangeToSync through OperacaoSyncBLL, label
 * each record by its Codigo, and store received records with OperacaoBLL.save.
 */
using BLL.Sync;
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class OperacaoSyncBridgeBLL : BridgeTemplate<Entity.Operacao>
    {
        #region CONSTRUCTORS

        internal OperacaoSyncBridgeBLL() { }

        #endregion

        #region VIRTUAL METHODS

        protected override void downloadUploadSync()
        {
            // Download runs before upload for this entity, while other bridges in this folder run
            // only a download or upload first.
            download();
            upload();
        }

        protected override string getIdentificadorItem(Entity.Operacao operacao)
        {
            return operacao.Codigo.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return OperacaoSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        }

        #endregion

        #region OVERRIDE METHODS

        protected override void saveResult(Entity.Operacao operacao)
        {
            OperacaoBLL.save(operacao);
        }

        protected override List<Entity.Operacao> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            return OperacaoSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
        }


        #endregion
    }
}
