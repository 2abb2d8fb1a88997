/*
 * Plugs tax-class operation records into the bridge template for download only. Each record is
 * identified by its Ide. Counting and paging go through Sync.ClasseImpostoOperacaoSyncBLL with
 * BridgeBLL's date range, TAKE and SKIP. Each record is saved locally through
 * ClasseImpostoOperacaoBLL.save, with false as its second argument.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;

namespace BLL.Bridge
{
    internal class ClasseImpostoOperacaoSyncBridgeBLL : BridgeTemplate<ClasseImpostoOperacao>
    {
        internal ClasseImpostoOperacaoSyncBridgeBLL() { }

        protected override string getIdentificadorItem(ClasseImpostoOperacao classeImpostoOperacao) => classeImpostoOperacao.Ide.ToString();
        protected override void downloadUploadSync() => download();
        protected override int getCountRegistrosToSyncBridge() => Sync.ClasseImpostoOperacaoSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        protected override List<ClasseImpostoOperacao> listRegistrosToSync(DateRangeVr dataAlteracaoRange) => Sync.ClasseImpostoOperacaoSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
        protected override void saveResult(ClasseImpostoOperacao classeImpostoOperacao) => ClasseImpostoOperacaoBLL.save(classeImpostoOperacao, false);
    }
}
