/*
 * Plugs the per-UF tax-class operation records into the bridge template for download only. Records
 * are identified by Ide. Counting and paging go through Sync.ClasseImpostoOperacaoUfSyncBLL using
 * BridgeBLL's shared date range, TAKE and SKIP. Each downloaded record is saved through
 * ClasseImpostoOperacaoUfBLL.save.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class ClasseImpostoOperacaoUfSyncBridgeBLL : BridgeTemplate<ClasseImpostoOperacaoUf>
    {
        internal ClasseImpostoOperacaoUfSyncBridgeBLL() { }

        protected override string getIdentificadorItem(ClasseImpostoOperacaoUf classeImpostoOperacaoUf) => classeImpostoOperacaoUf.Ide.ToString();
        protected override void downloadUploadSync() => download();
        protected override int getCountRegistrosToSyncBridge() => Sync.ClasseImpostoOperacaoUfSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        protected override List<ClasseImpostoOperacaoUf> listRegistrosToSync(DateRangeVr dataAlteracaoRange) => Sync.ClasseImpostoOperacaoUfSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
        protected override void saveResult(ClasseImpostoOperacaoUf classeImpostoOperacaoUf) => ClasseImpostoOperacaoUfBLL.save(classeImpostoOperacaoUf);
    }
}
