/*
 * Downloads Pais records from the bridge database into the local one, page by page, through its
 * own download loop instead of the template's. It counts the changed records in
 * BridgeBLL.DateRangeToSync on the bridge connection, reads each page there using the static
 * BridgeBLL.SKIP and TAKE, then switches to local to save that page. Any exception ends the loop
 * and is appended to BridgeBLL's log and error histories.
 */
using Entity;
using System.Collections.Generic;
using System;
using Util.Collections;
using Util.Extensions;
using BLL.Sync;

namespace BLL.Bridge
{
    internal class PaisSyncBridgeBLL : BridgeTemplate<Entity.Pais>
    {
        #region CONSTRUCTORS

        internal PaisSyncBridgeBLL() { }

        #endregion

        #region VIRTUAL METHODS

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override string getIdentificadorItem(Entity.Pais pais)
        {
            return pais.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return PaisSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);
        }

        #endregion

        #region OVERRIDE METHODS

        protected override void saveResult(Entity.Pais pais)
        {
            PaisBLL.save(pais);
        }

        protected override List<Entity.Pais> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            return PaisSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);
        }

        protected override void download()
        {
            // Holds the Codigo of the record being saved so the error message can name it; it
            // stays 0 if the failure happens before any record is reached.
            int registroNome = 0;
            BridgeBLL.resetValues();
            try
            {
                Connection.Instance.changeToBridge();

                totalRegistrosDownload = getCountRegistrosToSyncBridge();

                // The page count is the ceiling of total over TAKE: with 250 records and TAKE 100,
                // 250 % 100 is 50, so there are 2 + 1 = 3 pages; with 0 records no page is read.
                int qtdIteracoes = (totalRegistrosDownload % BridgeBLL.TAKE).isZero() ? (totalRegistrosDownload / BridgeBLL.TAKE) : ((totalRegistrosDownload / BridgeBLL.TAKE) + 1);
                
                for (int i = 0; i < qtdIteracoes; i++)
                {
                    Connection.Instance.changeToBridge();
                    var listRegsAlterados = listRegistrosToSync(BridgeBLL.DateRangeToSync);
                    // SKIP advances right after each fetch and before saving, so the next page
                    // starts TAKE rows later.
                    BridgeBLL.SKIP += BridgeBLL.TAKE;
                    Connection.Instance.changeToLocal();
                    foreach (Entity.Pais item in listRegsAlterados)
                    {
                        registroNome = item.Codigo;
                        // Records whose Codigo is 0 are skipped rather than saved.
                        if (registroNome.isNotZero())
                            saveResult(item);
                    }
                }
            }
            catch (Exception ex)
            {
                BridgeBLL.logHistory += $"{BridgeBLL.step}>" + $"------ Erro ao realizar download: { typeof(Entity.Pais).Name}" +
                    $"Falha no pais, identificador: {registroNome} - {ex.getExceptionMessage()} {Environment.NewLine}";

                BridgeBLL.errorHistory += "Erro: " + ex.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                // Runs on success or failure: reports progress 10 to the worker and always leaves
                // the connection on local.
                BridgeBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }

        #endregion
    }
}
