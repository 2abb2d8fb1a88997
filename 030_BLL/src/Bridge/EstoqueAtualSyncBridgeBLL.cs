/*
 * Copies current-stock rows from the bridge database to the local one, in the download direction
 * only. It runs its own paged loop in place of the base download. Each page is read on the bridge
 * connection and written after switching to the local one. Counting and listing go to
 * EstoqueAtualSyncBLL with apenasAlteracaoLocal false.
 */
using BLL.Sync;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    class EstoqueAtualSyncBridgeBLL : BridgeTemplate<Estoque_Atual>
    {
        internal EstoqueAtualSyncBridgeBLL() { }

        protected override void downloadUploadSync()
        {
            download();
        }

        protected override string getIdentificadorItem(Estoque_Atual estoqueAtual)
        {
            return estoqueAtual.Ide.ToString();
        }

        protected override int getCountRegistrosToSyncBridge()
        {
            return EstoqueAtualSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, apenasAlteracaoLocal: false);
        }

        protected override List<Estoque_Atual> listRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            return EstoqueAtualSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, apenasAlteracaoLocal: false);
        }

        protected override void saveResult(Estoque_Atual estoqueAtual)
        {
            Estoque_AtualBLL.saveToBridge(estoqueAtual);
        }

        protected override void download()
        {
            int idEstoque = 0, idFilial = 0;
            string cdCProduto = string.Empty;
            // Runs before any page is read, because the loop below advances the shared
            // BridgeBLL.SKIP itself.
            BridgeBLL.resetValues();
            try
            {
                Connection.Instance.changeToBridge();
                // The page total comes from Estoque_AtualBLL.countEstoque on the bridge, not from
                // getCountRegistrosToSyncBridge.
                this.totalRegistrosDownload = Estoque_AtualBLL.countEstoque();

                // Ceiling division. With 250 rows and a TAKE of 100, 250 % 100 is 50, so 250 / 100
                // + 1 gives 3 pages. With 200 rows the result is exactly 2, and with 0 rows no
                // page is read.
                var totalIteracoes = this.totalRegistrosDownload % BridgeBLL.TAKE == 0 ? this.totalRegistrosDownload / BridgeBLL.TAKE : (this.totalRegistrosDownload / BridgeBLL.TAKE) + 1;
                for (int i = 0; i < totalIteracoes; i++)
                {
                    // Selected again on each pass because the previous page ended on the local
                    // connection.
                    Connection.Instance.changeToBridge();
                    var lista = listRegistrosToSync(BridgeBLL.DateRangeToSync);
                    BridgeBLL.SKIP += BridgeBLL.TAKE;

                    Connection.Instance.changeToLocal();

                    foreach (var estoqueEncomenda in lista)
                    {
                        // Recorded before each save so that the error message names the row that
                        // was being written.
                        idEstoque = estoqueEncomenda.Id;
                        idFilial = estoqueEncomenda.Filial;
                        cdCProduto = estoqueEncomenda.Produto;
                        Estoque_AtualBLL.saveToBridge(estoqueEncomenda);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends all remaining pages. The failure is added to both the step
                // log and the error history.
                BridgeBLL.logHistory += $"{BridgeBLL.step}>------ Erro: Falha no estoque atual (ID: {idEstoque}, Filial: {idFilial}, Produto: {cdCProduto}) - {ex.getExceptionMessage()} {Environment.NewLine}";
                BridgeBLL.errorHistory += $"Erro: Falha no estoque atual (ID: {idEstoque}, Filial: {idFilial}, Produto: {cdCProduto}) - {ex.getExceptionMessage()} {Environment.NewLine}";
            }
            finally
            {
                // Runs on success and on failure, so progress is always reported and the local
                // connection is restored.
                BridgeBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }
    }
}
