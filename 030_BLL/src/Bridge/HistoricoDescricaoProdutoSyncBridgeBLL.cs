/*
 * Downloads product-description history rows changed in BridgeBLL.DateRangeToSync. The count and
 * the pages come from HistoricoDescricaoProdutoSyncBLL, and each row is saved by
 * HistoricoDescricaoProdutoBLL.save.
 */
using BLL.Sync;
using Entity;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    class HistoricoDescricaoProdutoSyncBridgeBLL : BridgeTemplate<HistoricoDescricaoProduto>
    {
        internal HistoricoDescricaoProdutoSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override string getIdentificadorItem(HistoricoDescricaoProduto historicoDescricao)
        {
            return historicoDescricao.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            // The count call passes only the range, while the list call below also passes
            // apenasAlteracaoLocal false.
            return HistoricoDescricaoProdutoSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync);
        }

        protected override void saveResult(HistoricoDescricaoProduto historicoDescricao)
        {
            HistoricoDescricaoProdutoBLL.save(historicoDescricao);
        }

        protected override List<HistoricoDescricaoProduto> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            // TAKE and SKIP are the shared BridgeBLL values, so the page returned follows the
            // current SKIP.
            return HistoricoDescricaoProdutoSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, apenasAlteracaoLocal: false);
        }
    }
}
