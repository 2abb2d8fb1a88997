/*
 * Runs one synchronization pass with the remote API configured in ConnectionScanntechCore,
 * reporting each step to a caller-supplied BackgroundWorker. The class keeps its state in static
 * fields, so only one run should be active at a time. runSyncScanntech resets that state, fills
 * and validates the connection, and uploads sales movements and daily closings. It then handles
 * resend requests and promotions. The daily-closing and resend steps run only once the stored date
 * is before today and the hour is 15 or later. The overall last-sync date is saved only when the
 * log holds no "Erro" text.
 */
using ApiScanntech;
using ApiScanntech.Utilities;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Util.Exceptions;
using System;
using System.Linq;
using System.ComponentModel;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;


namespace BLL.Scanntech
{    
    public class ScanntechBLL
    {
        /// <summary>
        /// Each step appends a numbered line to this text, for example "3&gt; ...". It is cleared
        /// at the start of every run.
        /// </summary>
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        /// <summary>
        /// The step counter numbers the log lines. TAKE is set from the connection's batch size on
        /// each run, but SKIP is reset only by resetValues.
        /// </summary>
        public static int totalReg = 0, step = 0, SKIP = 0, TAKE = 0;
        public static BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Holds the date that sending works from. uploads moves it back to an earlier closing date
        /// when one is pending.
        /// </summary>
        public static DateTime DateToSync;
        public static Bridge_Config configScanntech = new Bridge_Config();

        public static void resetValues() => SKIP = 0;
        public static void runSyncScanntech(Bridge_Config config, BackgroundWorker workerScanntech, DateTime initialDateToSync)
        {
            try
            {
                worker = workerScanntech; configScanntech = config; DateToSync = initialDateToSync;
                // Every run must reset these fields here, because they are static and would
                // otherwise carry over from the previous run.
                step = 0; logHistory = errorHistory = string.Empty; TAKE = ConnectionScanntechCore.get.BatchSize;

                // ReportProgress throws InvalidOperationException unless the worker has
                // WorkerReportsProgress enabled.
                step++; logHistory += $"{step}> Iniciando processo de cydaro Scanntech {Environment.NewLine}"; worker.ReportProgress(10);

                #region VALIDATIONS
                fillConnectionScanntech();
                // fillConnectionScanntech runs first, so the connection holds the current
                // credentials and URLs when validation calls ConnectionScanntechCore.isValid.
                validRunScanntech();
                #endregion

                step++; logHistory += $"{step}" + "> Iniciando processo de envio de movimentos e informações de fechamento de caixa." + Environment.NewLine; worker.ReportProgress(10);
                worker.ReportProgress(10);
                uploads();

                // Uses the stored resend date when it has been set. Otherwise it falls back to the
                // general last-sync date.
                var lastSyncScanntech = BLL.Configs.Bridge_ConfigBLL.getLastSyncScanntechReenvio().isNotDefaultDate() ? BLL.Configs.Bridge_ConfigBLL.getLastSyncScanntechReenvio() : Login.get.Bridge.ScanntechLastSync;
                // The resend step runs at most once a day, and only from 15:00. For example, with
                // the last resend yesterday, a run at 14:59 skips the step and a run at 15:00
                // performs it.
                if (lastSyncScanntech.Date < DateTime.Now.Date && !(DateTime.Now.Hour < 15))
                {
                    step++; logHistory += $"{step}" + "> Iniciando processo de solicitações de reenvio de informações." + Environment.NewLine; worker.ReportProgress(10);
                    solicitacoesReenvio();
                    Bridge_ConfigBLL.saveLastSyncScanntechReenvio();
                    ToolScanntech.saveLog("SAVE ScanntechLastSyncReenvio");
                }

                step++; logHistory += $"{step}" + "> Iniciando processo de promoções." + Environment.NewLine; worker.ReportProgress(10);
                syncPromocoes();

                // The last-sync date is saved only when no line added to logHistory contains
                // "Erro".
                if (!logHistory.Contains("Erro")) BLL.Configs.Bridge_ConfigBLL.saveLastSyncScanntech();

                // step is not incremented here, so this closing line repeats the number of the
                // previous line.
                logHistory += $"{step}" + "> Processo de cydaro Scanntech finalizado" + Environment.NewLine; worker.ReportProgress(10);
            }
            catch (Exception ex)
            {
                string newError = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                LogBLL.save(TipoPermissionEnumerator.Acessar, newError, Tela.TelaErroScanntech, false);
                // The error is logged first. A bare throw then rethrows the same exception with
                // its stack trace intact, so the caller still sees the failure.
                throw;
            }
        }       

        private static void fillConnectionScanntech()
        {
            // The credentials come from constants in the API library. The PDV and backend versions
            // are fixed strings.
            ConnectionScanntechCore.get.Username = API.USERNAME;
            ConnectionScanntechCore.get.Password = API.PASSWORD;
            ConnectionScanntechCore.get.IdEmpresa = configScanntech.IdEmpresaScanntech;
            ConnectionScanntechCore.get.IdLocal = Login.get.Filial.IdLocalScanntech;
            ConnectionScanntechCore.get.Urls = configScanntech.getUrlsScanntech();
            ConnectionScanntechCore.get.PdvVersion = "37.35.531";
            ConnectionScanntechCore.get.BackendVersion = "37.35.531";
        }
        private static void validRunScanntech()
        {
            // The checks run in order: the enabled flag, then the branch's serial, then the
            // connection's own validation. The first failure stops the run.
            if (!configScanntech.isScanntech) throw new ExceptionFP("A cydaro do Scanntech está desativada.");
            if (KeysBLL.getSerial(Entity.Keys.TIPO.Scanntech, Login.get.Filial).Serie.isEmpty()) throw new ExceptionFP("Não encontramos serial do Scanntech, verifique!");
            ConnectionScanntechCore.isValid();
        }
        /// <summary>
        /// DebugMode selects the sandbox URL list. The semicolons are replaced with line breaks so
        /// that each URL appears on its own line.
        /// </summary>
        public static string  getDefaultUrls() => Login.get.DebugMode ? API.DEFAULT_URLS_SANDBOX.Replace(";", Environment.NewLine) : API.DEFAULT_URLS__SANDBOX_PRODUCAO.Replace(";", Environment.NewLine);

        public static void uploads()
        {
            var lastSyncurlFechamentoDiario = BLL.Configs.Bridge_ConfigBLL.getLastSyncScanntechFechamento().isNotDefaultDate() ? BLL.Configs.Bridge_ConfigBLL.getLastSyncScanntechFechamento() : Login.get.Bridge.ScanntechLastSync;            
            // If closings are behind the general last sync, DateToSync moves back to the older
            // closing date before movements are sent. For example, a closing date of the 3rd and a
            // last sync on the 5th set DateToSync to the 3rd.
            if (lastSyncurlFechamentoDiario.Date < Login.get.Bridge.ScanntechLastSync.Date)
                DateToSync = lastSyncurlFechamentoDiario; //if it is to resend and send on that day, enter here

            step++; logHistory += $"{step}" + "> Efetuando envio dos movimentos de venda. " + Environment.NewLine; ;  worker.ReportProgress(10);            
            BLL.Scanntech.MovimientoScanntechBLL.sendMovimentos();

            // The same once-a-day, from-15:00 rule as the resend step. The closing date is saved
            // only after sendFechamentosDiarios returns without throwing.
            if (lastSyncurlFechamentoDiario.Date < DateTime.Now.Date && !(DateTime.Now.Hour < 15))
            {
                step++; logHistory += $"{step}" + "> Efetuando envio dos fechamentos diários. " + Environment.NewLine; worker.ReportProgress(10);
                BLL.Scanntech.CierreDiarioScanntechBLL.sendFechamentosDiarios(lastSyncurlFechamentoDiario);
                Bridge_ConfigBLL.saveLastSyncScanntechFechamento();
                ToolScanntech.saveLog("SAVE ScanntechLastSyncFechamento");
            }
        }

        private static void solicitacoesReenvio()
        {
            step++; logHistory += $"{step}" + "> Verificando solicitações de reenvio de fechamentos diários. " + Environment.NewLine; worker.ReportProgress(10);
            BLL.Scanntech.CierreDiarioScanntechBLL.checkReenvioFechamentosDiarios();

            step++; logHistory += $"{step}" + "> Verificando solicitações de reenvio de movimentos. " + Environment.NewLine; worker.ReportProgress(10);
            BLL.Scanntech.MovimientoScanntechBLL.checkReenvioMovimentos();            
        }
        private static void syncPromocoes()
        {
            step++; logHistory += $"{step}" + "> Verificando se há promoções aceitas no Clube de Promoções. " + Environment.NewLine; worker.ReportProgress(10);
            BLL.Scanntech.PromocionScanntechBLL.listPromocoesAceitas();

            step++; logHistory += $"{step}" + "> Verificando se há promoções rejeitadas no Clube de Promoções. " + Environment.NewLine; worker.ReportProgress(10);
            BLL.Scanntech.PromocionScanntechBLL.listPromocoesRecusadas();
        }

        /// <summary>
        /// Writes the accumulated error text to the log only when there is something in it.
        /// </summary>
        public static void saveLogAllErrorScanntech()
        {
            if (errorHistory.isNotEmpty()) LogBLL.save(TipoPermissionEnumerator.Acessar, errorHistory, Tela.TelaErroScanntech, false);     
        }        
    }
}
