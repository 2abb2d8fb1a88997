/*
 * Downloads holiday rows changed in BridgeBLL.DateRangeToSync. Counting and paging go to
 * FeriadoSyncBLL with apenasAlteracaoLocal false, and each row is saved through FeriadoBLL.save.
 */
using BLL.Sync;
using DAL;
using Entity;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    class FeriadoSyncBridgeBLL : BridgeTemplate<Feriado>
    {
        internal FeriadoSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override string getIdentificadorItem(Feriado feriado)
        {
            return feriado.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return FeriadoSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, apenasAlteracaoLocal: false);
        }

        protected override void saveResult(Feriado feriado)
        {
            FeriadoBLL.save(feriado);
        }

        protected override List<Feriado> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            // Passes the shared TAKE and SKIP, so the page returned follows the current value of
            // BridgeBLL.SKIP.
            return FeriadoSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, apenasAlteracaoLocal: false);
        }
    }
}
