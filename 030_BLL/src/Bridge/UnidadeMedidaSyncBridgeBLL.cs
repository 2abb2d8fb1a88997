/*
 * Plugs UnidadeMedida into BridgeTemplate as a download-only sync. Counting and page listing go
 * through UnidadeMedidaSyncBLL with BridgeBLL's date range and TAKE/SKIP. Each received unit is
 * stored by UnidadeMedidaBLL.save with false as its second argument, and items are identified by
 * Ide as text.
 */
using BLL.Sync;
using Entity;
using System.Collections.Generic;
using Util.Extensions;
using Util.Collections;

namespace BLL.Bridge
{
    internal class UnidadeMedidaSyncBridgeBLL : BridgeTemplate<UnidadeMedida>
    {
        internal UnidadeMedidaSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override string getIdentificadorItem(UnidadeMedida unidade)
        {
            return unidade.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return UnidadeMedidaSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        }

        protected override List<UnidadeMedida> listRegistrosToSync(DateRangeVr dataSync)
        {
            return UnidadeMedidaSyncBLL.listRegistrosToSync(dataSync, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
        }

        protected override void saveResult(UnidadeMedida unidade)
        {
            UnidadeMedidaBLL.save(unidade, false);
        }
    }
}
