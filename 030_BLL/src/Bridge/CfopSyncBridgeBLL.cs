/*
 * Plugs CFOP into the bridge template for download only. Items are identified by Codigo rather
 * than Ide, and are saved locally with CfopBLL.save. Counting and paging go through
 * Sync.CfopSyncBLL with BridgeBLL's shared date range, TAKE and SKIP.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class CfopSyncBridgeBLL : BridgeTemplate<Cfop>
    {
        internal CfopSyncBridgeBLL() { }

        protected override void downloadUploadSync() => download();
        protected override string getIdentificadorItem(Cfop cfop) => cfop.Codigo.ToString();
        protected override int getCountRegistrosToSyncBridge() => Sync.CfopSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        protected override List<Cfop> listRegistrosToSync(DateRangeVr dataAlteracaoRange) => Sync.CfopSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
        protected override void saveResult(Cfop cfop) => CfopBLL.save(cfop);
    }
}
