/*
 * Shared skeleton for syncing one entity type between the local database and the bridge database
 * in pages. sync resets the counters, logs the start, runs the subclass's downloadUploadSync
 * (which calls download, upload or both) and logs the totals. download counts rows on the bridge
 * and saves each page locally. upload counts rows locally, saves each page on the bridge, then
 * passes the page to atualizaCodEstacao. Both depend on static state in BridgeBLL (SKIP, TAKE,
 * DateRangeToSync, the worker and the log strings) and switch Connection.Instance between the two
 * databases, so two syncs must not run at once.
 */
using System;
using System.Collections.Generic;
using Entity;
using Util.Extensions;
using Util.Collections;
using Util;
using System.Data.SqlClient;
using System.Windows;
using DAL;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using System.Linq.Expressions;

namespace BLL.Bridge
{
    internal abstract class BridgeTemplate<Entidade> where Entidade : class
    {
        /// <summary>
        /// Row counts of the current run, reported in the final log line and zeroed at the start of
        /// each sync.
        /// </summary>
        protected int totalRegistrosDownload = 0;
        protected int totalRegistrosUpload = 0;
        /// <summary>
        /// Identifier of the item being saved, so an error log names the row that failed.
        /// </summary>
        protected string identificadorItem = string.Empty;

        protected abstract void downloadUploadSync();

        protected abstract List<Entidade> listRegistrosToSync(DateRangeVr dataAlteracaoRange);

        protected abstract void saveResult(Entidade entidade);

        protected abstract string getIdentificadorItem(Entidade entidade);

        protected abstract int getCountRegistrosToSyncBridge();

        internal virtual void sync()
        {
            try
            {
                zerarContadorRegistros();

                BridgeBLL.logHistory += string.Format("{0}> Sincronizando tabela {1}...{2}", BridgeBLL.step, typeof(Entidade).Name, Environment.NewLine);
                BridgeBLL.worker.ReportProgress(10);
                
                downloadUploadSync();

                BridgeBLL.logHistory += string.Format("{0}>------ Cydaro finalizada - {1} registro(s) baixado(s) e {2} registro(s) enviado(s).{3}", BridgeBLL.step, totalRegistrosDownload, totalRegistrosUpload, Environment.NewLine);
                BridgeBLL.worker.ReportProgress(10);
            }
            catch (Exception error)
            {
                // Errors go into both logs and are not rethrown, so sync returns normally even
                // when a table fails.
                BridgeBLL.logHistory += string.Format("{0}>------ Erro: {1} {2}", BridgeBLL.step, error.getExceptionMessage(), Environment.NewLine);
                BridgeBLL.errorHistory += "Erro: " + error.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                //Progresso final, depois de executar toda a cydaro da propria tabela e as tabelas internas dela, caso tiver.
                BridgeBLL.worker.ReportProgress(10);
            }


        }

        protected virtual void upload()
        {
            // Upload is skipped while BridgeLastSync still holds the default date.
            if (DateTimeExtension.isDefaultDate(Login.get.Bridge.BridgeLastSync))
                return;

            if (BridgeBLL.worker.CancellationPending)
                return;

            try
            {
                clearTemplate();

                Connection.Instance.changeToLocal();
                totalRegistrosUpload = getCountRegistrosToSyncBridge();
                BridgeBLL.resetItensSincronizados(totalRegistrosUpload);
                // Number of pages, rounded up. For example, 250 rows with TAKE 100 gives 250 % 100
                // = 50, so 250 / 100 + 1 = 3 pages; 200 rows gives exactly 2, and zero rows gives
                // no pages.
                int toSkip = (totalRegistrosUpload % BridgeBLL.TAKE).isZero() ? totalRegistrosUpload / BridgeBLL.TAKE : totalRegistrosUpload / BridgeBLL.TAKE + 1;

                for (int i = 0; i < toSkip; i++)
                {
                    Connection.Instance.changeToLocal();
                    var listRegistrosToUpdate = listRegistrosToSync(BridgeBLL.DateRangeToSync);
                    // SKIP is advanced right after the read, so the next call to
                    // listRegistrosToSync returns the following page.
                    BridgeBLL.SKIP += BridgeBLL.TAKE;

                    Connection.Instance.changeToBridge();
                    // An exception from any save leaves the loop and skips the remaining pages for
                    // this direction.
                    foreach (var entidade in listRegistrosToUpdate)
                    {
                        identificadorItem = getIdentificadorItem(entidade);
                        saveResult(entidade);
                        BridgeBLL.cydaroItensProgress.Report(BridgeBLL.getReportStringSync());
                    }

                    //atualiza os registros alterados neste ponto com a configuração de estação local.
                    Connection.Instance.changeToLocal();
                    // Runs on the local connection with the page just sent; the base version does
                    // nothing, and subclasses may override it.
                    atualizaCodEstacao(listRegistrosToUpdate);
                }
            }
            catch (Exception error)
            {
                BridgeBLL.logHistory += string.Format("{0}>------ Erro ao realizar upload: {1} identificador: {2} - {3} {4}", BridgeBLL.step, typeof(Entidade).Name, identificadorItem, error.getExceptionMessage(), Environment.NewLine);
                BridgeBLL.errorHistory += "Erro: " + error.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                //indica o término para a tabela em txt "TabelasControleBufferSync"
                BridgeBLL.worker.ReportProgress(10);
                // Restores the local connection even after an error, so later work does not run
                // against the bridge.
                Connection.Instance.changeToLocal();
            }
        }

        protected virtual void atualizaCodEstacao(List<Entidade> listRegistrosToUpdate) { }

        protected virtual void download()
        {
            try
            {
                clearTemplate();
                Connection.Instance.changeToBridge();
                // The count is taken on the bridge because download reads from there and writes
                // locally.
                totalRegistrosDownload = getCountRegistrosToSyncBridge();
                BridgeBLL.resetItensSincronizados(totalRegistrosDownload);

                int toSkip = (totalRegistrosDownload % BridgeBLL.TAKE).isZero() ? totalRegistrosDownload / BridgeBLL.TAKE : totalRegistrosDownload / BridgeBLL.TAKE + 1;
                for (int i = 0; i < toSkip; i++)
                {
                    // Each page must be read on the bridge, since the previous page ended on the
                    // local connection.
                    Connection.Instance.changeToBridge();
                    var listRegistrosToUpdate = listRegistrosToSync(BridgeBLL.DateRangeToSync);
                    BridgeBLL.SKIP += BridgeBLL.TAKE;

                    Connection.Instance.changeToLocal();
                    foreach (var tabelaPrecoProduto in listRegistrosToUpdate)
                    {
                        identificadorItem = getIdentificadorItem(tabelaPrecoProduto);
                        saveResult(tabelaPrecoProduto);
                        BridgeBLL.cydaroItensProgress.Report(BridgeBLL.getReportStringSync());
                    }
                }
            }
            catch (Exception error)
            {
                BridgeBLL.logHistory += string.Format("{0}>------ Erro ao realizar donwload: {1} identificador: {2} - {3} {4}", BridgeBLL.step, typeof(Entidade).Name, identificadorItem, error.getExceptionMessage(), Environment.NewLine);
                BridgeBLL.errorHistory += "Erro: " + error.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                //indica o término para a tabela em txt "TabelasControleBufferSync"
                BridgeBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// Runs at the start of both upload and download, so each direction begins from the state
        /// set by BridgeBLL.resetValues and with no stale identifier for error logs.
        /// </summary>
        private void clearTemplate()
        {
            BridgeBLL.resetValues();
            identificadorItem = string.Empty;
        }

        private void zerarContadorRegistros()
        {
            totalRegistrosDownload = totalRegistrosUpload = 0;
        }
    }
}
