/*
 * Downloads Sorteio records from the bridge, with no upload step. SorteioSyncBLL counts and pages
 * the records changed within BridgeBLL.DateRangeToSync using the shared TAKE and SKIP, and each
 * item is identified by its Ide and saved with SorteioBLL.save.
 */
using Entity;
using System.Collections.Generic;
using Util.Collections;
using BLL.Sync;

namespace BLL.Bridge
{
    internal class SorteioSyncBridgeBLL : BridgeTemplate<Entity.Sorteio>
    {
        #region CONSTRUCTORS

        internal SorteioSyncBridgeBLL() { }

        #endregion

        #region VIRTUAL METHODS

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            // Unlike the listing call and the counts in the other bridges, this count passes only
            // the date range, with no boolean argument.
            return SorteioSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync);
        }

        protected override string getIdentificadorItem(Entity.Sorteio sorteio)
        {
            return sorteio.Ide.ToString();
        }

        #endregion

        #region OVERRIDE METHODS

        protected override List<Entity.Sorteio> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            return SorteioSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
        }

        protected override void saveResult(Entity.Sorteio sorteio)
        {
            SorteioBLL.save(sorteio);
        }
        
        #endregion
    }
}
