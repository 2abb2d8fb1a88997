using BLL.Configs;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;

namespace BLL.Bridge
{
    /// <summary>
    /// Screen settings sync download-only.
    /// </summary>
    internal class ConfiguracaoSyncBridgeBLL : BridgeTemplate<Configuracao>
    {
        protected override void downloadUploadSync() => download();

        /// <summary>
        /// The screen name (Tela) is the identifier used in log lines.
        /// </summary>
        protected override string getIdentificadorItem(Configuracao entidade) => entidade.Tela;

        protected override int getCountRegistrosToSyncBridge() => Sync.ConfiguracaoSyncBLL.getCountRegistrosToSync(BridgeBLL.DateRangeToSync, false);

        protected override List<Configuracao> listRegistrosToSync(DateRangeVr dataAlteracaoRange) => Sync.ConfiguracaoSyncBLL.listRegistrosToSync(dataAlteracaoRange, BridgeBLL.TAKE, BridgeBLL.SKIP, false);

        protected override void saveResult(Configuracao configuracao) => ConfiguracaoBLL.save(configuracao, true);

        protected override void download()
        {
            string identificador = string.Empty;
            BridgeBLL.resetValues();
            try
            {
                Connection.Instance.changeToBridge();

                this.totalRegistrosDownload = this.getCountRegistrosToSyncBridge();

                // Same ceiling division as other bridges: 101 records with TAKE 100 gives 2 pages.
                for (int i = 0; i < ((this.totalRegistrosDownload % BridgeBLL.TAKE).isZero() ? this.totalRegistrosDownload / BridgeBLL.TAKE : (this.totalRegistrosDownload / BridgeBLL.TAKE) + 1); i++)
                {
                    Connection.Instance.changeToBridge();
                    List<Configuracao> listaC = this.listRegistrosToSync(BridgeBLL.DateRangeToSync);
                    BridgeBLL.SKIP += BridgeBLL.TAKE;

                    Connection.Instance.changeToLocal();
                    foreach (Configuracao c in listaC)
                    {
                        identificador = this.getIdentificadorItem(c);
                        // The bridge's own screen and the price-lookup screen are never
                        // overwritten from the shared copy, so each station keeps its own values.
                        if (c.Tela != Bridge_ConfigBLL.configTela && c.Tela != new BuscaPreco_Config().TELA)
                            ConfiguracaoBLL.save(c, true);
                    }
                }
            }
            catch (Exception ex)
            {
                BridgeBLL.logHistory += string.Format("{0}>------ Erro ao realizar download: {1}Falha na configuracao identificador: {2} - {3} {4}", BridgeBLL.step, typeof(Configuracao).Name, identificador, ex.getExceptionMessage(), Environment.NewLine);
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
