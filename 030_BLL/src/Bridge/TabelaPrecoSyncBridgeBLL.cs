/*
 * Plugs TabelaPreco into BridgeTemplate as a download-only sync. Records are counted and listed
 * through TabelaPrecoSyncBLL, using BridgeBLL's shared date range and TAKE/SKIP paging. Each
 * received price table is saved with TabelaPrecoBLL.save, and items are identified by their Ide as
 * text.
 */
using BLL.Sync;
using Entity;
using System.Collections.Generic;
using Util.Extensions;

namespace BLL.Bridge
{
    internal class TabelaPrecoSyncBridgeBLL : BridgeTemplate<TabelaPreco>
    {
        internal TabelaPrecoSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override string getIdentificadorItem(TabelaPreco tabelaPreco)
        {
            return tabelaPreco.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return TabelaPrecoSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false, true);
        }

        protected override void saveResult(TabelaPreco tabelaPreco)
        {
            TabelaPrecoBLL.save(tabelaPreco);
        }

        protected override List<TabelaPreco> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange)
        {
            return TabelaPrecoSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false, true);
        }
    }
}
