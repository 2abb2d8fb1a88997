/*
 * Downloads ProdutoPreco records from the bridge, with no upload step. ProdutoPrecoSyncBLL counts
 * and pages the records changed within BridgeBLL.DateRangeToSync using the shared TAKE and SKIP,
 * each item is identified by its Ide, and each one is stored locally.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;
using BLL.Sync;

namespace BLL.Bridge
{
    internal class ProdutoPrecoSyncBridgeBLL : BridgeTemplate<Entity.ProdutoPreco>
    {
        #region CONSTRUCTORS

        internal ProdutoPrecoSyncBridgeBLL() { }

        #endregion

        #region VIRTUAL METHODS

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override string getIdentificadorItem(Entity.ProdutoPreco produtoPreco)
        {
            return produtoPreco.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return ProdutoPrecoSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        }

        #endregion

        #region OVERRIDE METHODS

        protected override void saveResult(Entity.ProdutoPreco produtoPreco)
        {
            // The price is saved together with its own Produto reference, which is passed as the
            // second argument to ProdutoPrecoBLL.save.
            ProdutoPrecoBLL.save(produtoPreco, produtoPreco.Produto);
        }

        protected override List<Entity.ProdutoPreco> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            return ProdutoPrecoSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
        }

        #endregion
    }
}
