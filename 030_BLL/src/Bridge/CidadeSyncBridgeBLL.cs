/*
 * Plugs city records into the bridge template for download only. Items are identified by Ide.
 * Counting and paging go through Sync.CidadesSyncBLL using BridgeBLL's date range, TAKE and SKIP.
 * Each record is saved through CidadesBLL.saveToBridge.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class CidadeSyncBridgeBLL : BridgeTemplate<Cidades>
    {
        internal CidadeSyncBridgeBLL() { }

        protected override void downloadUploadSync() => download();
        protected override string getIdentificadorItem(Cidades cidade) => cidade.Ide.ToString();
        protected override int getCountRegistrosToSyncBridge() => Sync.CidadesSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        protected override void saveResult(Cidades cidade) => CidadesBLL.saveToBridge(cidade);
        protected override List<Cidades> listRegistrosToSync(DateRangeVr dataAlteracaoRange) => Sync.CidadesSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
    }
}
