/*
 * Uploads MovimentoProdutoEntrega rows changed in BridgeBLL.DateRangeToSync. Counting and paging
 * come from MovimentoProutoEntregaSyncBLL, and each row is saved by
 * MovimentoProdutoEntregaBLL.save.
 */
using BLL.Sync;
using DAL;
using Entity;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    class MovimentoProdutoEntregaSyncBridgeBLL : BridgeTemplate<MovimentoProdutoEntrega>
    {
        internal MovimentoProdutoEntregaSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return MovimentoProutoEntregaSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync);
        }

        protected override string getIdentificadorItem(MovimentoProdutoEntrega movimentoProdutoEntrega)
        {
            return movimentoProdutoEntrega.Ide.ToString();
        }

        protected override List<MovimentoProdutoEntrega> listRegistrosToSync(DateRangeVr dataSync)
        {
            // Pages use the shared TAKE and SKIP with apenasAlteracaoLocal false, an argument the
            // count call above does not pass.
            return MovimentoProutoEntregaSyncBLL.listRegistrosToSync(dataSync, BridgeBLL.TAKE, BridgeBLL.SKIP, apenasAlteracaoLocal:false);
        }

        protected override void saveResult(MovimentoProdutoEntrega entidade)
        {
            MovimentoProdutoEntregaBLL.save(entidade);
        }
    }
}
