/*
 * Plugs tax-class records into the bridge template for download only. Each record is identified by
 * its Ide. Counting and paging go through Sync.ClasseImpostoSyncBLL with BridgeBLL's date range,
 * TAKE and SKIP. Saving uses ClasseImpostoBLL.saveForBridge rather than a plain save.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class ClasseImpostoSyncBridgeBLL : BridgeTemplate<ClasseImposto>
    {
        protected override void downloadUploadSync() => download();

        protected override string getIdentificadorItem(ClasseImposto classeImposto) => classeImposto.Ide.ToString();

        protected override int getCountRegistrosToSyncBridge() => Sync.ClasseImpostoSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);

        protected override void saveResult(ClasseImposto classeImposto) => ClasseImpostoBLL.saveForBridge(classeImposto);

        protected override List<ClasseImposto> listRegistrosToSync(DateRangeVr dataAlteracaoRange) => Sync.ClasseImpostoSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
    }
}
