/*
 * Syncs clients and suppliers in both directions. It overrides download and upload to add a filter
 * by branch: only records for which BridgeBLL.isSincronizaFiliais accepts ClienteForSyncIntVirgula
 * are copied. Both directions page through the records. The connection is switched between bridge
 * and local around each read and write, and BridgeBLL.SKIP advances by TAKE after each page.
 * Bridge records that fail that filter but already exist locally are either deleted locally or
 * have their branch link updated. After an upload, atualizaCodEstacao writes each Codigo back to
 * the local row.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    internal class ClienteSyncBridgeBLL : BridgeTemplate<Cli_For>
    {
        internal ClienteSyncBridgeBLL() { }
        
        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }

        protected override string getIdentificadorItem(Cli_For cliente) => cliente.Ide.ToString();

        protected override int getCountRegistrosToSyncBridge() => Sync.CliForSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);

        protected override List<Cli_For> listRegistrosToSync(DateRangeVr dataAlteracaoRange) => Sync.CliForSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);

        protected override void saveResult(Cli_For cliente) => Cli_ForBLL.save(cliente, default(Cli_For.VALIDACAO_CADASTRO_CLIENTE), true, false);

        protected override void atualizaCodEstacao(List<Cli_For> listClientesToUpdate)
        {
            foreach (Cli_For c in listClientesToUpdate)
                this.upCodigo(c);
        }

        /// <summary>
        /// Updates only Codigo, typed BigInt, for the local row whose Ide matches the client's Ide.
        /// </summary>
        protected void upCodigo(Cli_For cliente)
        {
            DAL.Cli_ForDAL db = new DAL.Cli_ForDAL();
            db.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(()=> db.tbl.Codigo);
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => db.tbl.Ide);

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(()=> db.tbl.Codigo), System.Data.SqlDbType.BigInt, cliente.Codigo)
              , DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(()=> db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, cliente.Ide)
            };
            db.updateField();
        }

        protected override void download()
        {
            string identificador = string.Empty;
            BridgeBLL.resetValues();
            try
            {
                Connection.Instance.changeToBridge();

                this.totalRegistrosDownload = this.getCountRegistrosToSyncBridge();

                // Rounds the page count up. With TAKE 100, 250 records leave 50 over, so 250/100+1
                // gives 3 pages, while 200 gives exactly 2. With 0 records there are no pages and
                // the loop is skipped.
                int totalPaginas = (this.totalRegistrosDownload % BridgeBLL.TAKE).isZero() ? this.totalRegistrosDownload / BridgeBLL.TAKE : (this.totalRegistrosDownload / BridgeBLL.TAKE) + 1;
                for (int pagina = 0; pagina < totalPaginas; pagina++)
                {
                    // Once the page count is fixed, the field is reused to count the records saved
                    // on each page.
                    this.totalRegistrosDownload = 0;

                    Connection.Instance.changeToBridge();
                    // listRegistrosToSync passes the shared SKIP through. Advancing SKIP right
                    // after the fetch is what makes the next iteration read the next page.
                    List<Cli_For> listaC = this.listRegistrosToSync(BridgeBLL.DateRangeToSync);
                    BridgeBLL.SKIP += BridgeBLL.TAKE;

                    // Saves run against the local database, so the connection must change after
                    // reading from the bridge.
                    Connection.Instance.changeToLocal();
                    foreach (Cli_For c in listaC.Where(i => BridgeBLL.isSincronizaFiliais(i.ClienteForSyncIntVirgula)))
                    {
                        identificador = this.getIdentificadorItem(c);
                        this.saveResult(c);
                        this.totalRegistrosDownload++;
                    }

                    // Of the records the branch filter rejected, only those whose Ide is already
                    // in the database are handled below. Any others are ignored.
                    List<Guid> existenteNoBanco = Cli_ForBLL.listIdesExistenteBancoBridge(listaC.Where(i => BridgeBLL.isNotSincronizaFiliais(i.ClienteForSyncIntVirgula)).Select(i => i.Ide).ToList());

                    foreach (Guid ideCliente in existenteNoBanco)
                    {
                        try //Caso o cliente esteja sendo usado em algum lugar que provoque erro - ignora
                        {
                            // The branch code comes from the fetched bridge record that has the
                            // same Ide. That record is always in listaC, because existenteNoBanco
                            // was built from it.
                            string codigoFilial = listaC.Where(i => i.Ide.Equals(ideCliente)).FirstOrDefault().ClienteFilialCodigo;
                            if (Cli_ForBLL.isValidDeleteBool(ideCliente)) //Caso a cydaro de filiais esteja marcada para o cliente e ele no bridge nao esteja criado no relacionamento - exclui
                                Cli_ForBLL.delTransaction(ideCliente, codigoFilial);
                            else
                                Cli_ForBLL.updateClienteCydaroFilial(ideCliente, codigoFilial);
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // identificador holds the last item passed to saveResult. A failure in the delete
                // or update part of a page is reported with whichever save came before it.
                BridgeBLL.logHistory += string.Format("{0}>------ Erro ao realizar download: {1}Falha no cliente/fornecedor identificador: {2} - {3} {4}", BridgeBLL.step, typeof(Cli_For).Name, identificador, ex.getExceptionMessage(), Environment.NewLine);
                BridgeBLL.errorHistory += "Erro: " + ex.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                // Runs on success and on failure alike, so progress still advances and the
                // connection is always left local.
                BridgeBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }

        protected override void upload()
        {
            // Upload is skipped before any sync has been recorded, shown by BridgeLastSync still
            // holding the default date. It is also skipped if the worker has been asked to cancel.
            if (Login.get.Bridge.BridgeLastSync.isDefaultDate() || BridgeBLL.worker.CancellationPending)
                return;

            try
            {
                string identificador = string.Empty;
                BridgeBLL.resetValues();

                Connection.Instance.changeToLocal();

                this.totalRegistrosUpload = this.getCountRegistrosToSyncBridge();

                // Uses the same rounded-up page count as download, written inline.
                for (int pagina = 0; pagina < ((this.totalRegistrosUpload % BridgeBLL.TAKE).isZero() ? this.totalRegistrosUpload / BridgeBLL.TAKE : (this.totalRegistrosUpload / BridgeBLL.TAKE) + 1); pagina++)
                {
                    Connection.Instance.changeToLocal();
                    List<Cli_For> listaC = this.listRegistrosToSync(BridgeBLL.DateRangeToSync);
                    BridgeBLL.SKIP += BridgeBLL.TAKE;

                    Connection.Instance.changeToBridge();
                    // Only records that pass the branch filter are written to the bridge. The
                    // current identifier goes into identificadorItem so that the catch block can
                    // report it.
                    foreach (Cli_For cliente in listaC.Where(i => BridgeBLL.isSincronizaFiliais(i.ClienteForSyncIntVirgula)))
                    {
                        this.identificadorItem = this.getIdentificadorItem(cliente);
                        this.saveResult(cliente);
                    }
                    
                    // atualizaCodEstacao runs on the local database and gets the whole page,
                    // including records that the branch filter skipped.
                    Connection.Instance.changeToLocal();
                    this.atualizaCodEstacao(listaC);
                }
            }
            catch (Exception ex)
            {
                BridgeBLL.logHistory += string.Format("{0}>------ Erro ao realizar upload: {1} identificador: {2} - {3} {4}", BridgeBLL.step, typeof(Cli_For).Name, identificadorItem, ex.getExceptionMessage(), Environment.NewLine);
                BridgeBLL.errorHistory += "Erro: " + ex.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                BridgeBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }
    }
}
