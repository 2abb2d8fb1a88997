/*
 * Runs one NuvemShop synchronisation on a BackgroundWorker and keeps its progress in static fields
 * that the order, category and product classes also append to. runSyncNuvemShop resets that state,
 * fills the shared connection and checks that the module is enabled and has a serial. It then
 * downloads store orders, processes pending cancellations, and uploads categories and products.
 * Each stage adds a numbered line to logHistory and reports progress. Per-record failures collect
 * in errorSkipHistory, which saveLogAllErrorNuvemShop writes out.
 */
using ApiNuvemShop;
using ApiNuvemShop.Provider;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.ComponentModel;
using System.Linq;
using Util.Extensions;

namespace BLL.NuvemShop
{
    public class NuvemShopBLL
    {
        public static int totalReg = 0;
        /// <summary>
        /// Number prefixed to each log line; OrderNuvemShopBLL reads it to number its own lines, so
        /// it is reset only at the start of a run.
        /// </summary>
        public static int step = 0;
        public static BackgroundWorker worker = new BackgroundWorker();
        public static Bridge_Config configNuvemShop = new Bridge_Config();
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        /// <summary>
        /// Collects messages for records skipped after an error; only saveLogAllErrorNuvemShop
        /// writes it to the log.
        /// </summary>
        public static string errorSkipHistory = string.Empty;
        public static DateTime DateToSync;

        public static void runSyncNuvemShop(Bridge_Config config, BackgroundWorker workerNuvemShop, DateTime initialDateToSync)
        {
            try
            {
                // Worker and config must be assigned before any step, because ReportProgress and
                // fillConnectionNuvemShop read these fields; the worker must have
                // WorkerReportsProgress enabled or ReportProgress throws.
                worker = workerNuvemShop;
                configNuvemShop = config;
                DateToSync = initialDateToSync;
                step = 0;
                // errorSkipHistory is cleared here too, so skipped-record messages from earlier
                // runs are not logged again.
                logHistory = errorHistory = errorSkipHistory = string.Empty;

                step++;
                logHistory += step + "> Iniciando processo de cydaro NuvemShop " + Environment.NewLine;
                // Every step passes the same value 10 as the percentage rather than a running
                // total.
                worker.ReportProgress(10);

                BridgeBLL.fillCaixaMovForIntegracoes();
                // The connection singleton must be filled before downloads and uploads make any
                // API call.
                fillConnectionNuvemShop();
                // Throws before any data is sent or received when the integration is off or no
                // serial exists; the catch below logs that message and rethrows it.
                validRunNuvemShop();

                step++; logHistory += $"{step}{"> Iniciando processo de envio de informações para NuvemShop."}{Environment.NewLine}";
                worker.ReportProgress(10);

                worker.ReportProgress(10);
                // Orders are downloaded and cancellations processed before categories and products
                // are sent.
                downloads();
                uploads();

                // The last-sync date is saved only if no log line contains "Erro". Messages such
                // as a failed new-order import or a failed store cancellation include that word,
                // so the next run fetches again from the older date.
                if (!logHistory.Contains("Erro"))
                    Configs.Bridge_ConfigBLL.saveLastSyncNuvemShop();

                step++; logHistory += $"{step}> Cydaro para o NuvemShop finalizada.{Environment.NewLine}";
                worker.ReportProgress(10);
            }
            catch (Exception e)
            {
                string logHistory = $"Erro: {Entity.Extensions.getExceptionMessage(e)}{Environment.NewLine}";
                // The error is logged against the NuvemShop error screen, then rethrown to the
                // worker's caller.
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, logHistory, Tela.TelaErroNuvemShop, false); 
                throw;
            }
        }

        /// <summary>
        /// Copies the decrypted access token, the user id and both URLs from the config into the
        /// connection singleton used by the API providers.
        /// </summary>
        internal static void fillConnectionNuvemShop()
        {
            ConnectionNuvemShopCore.singleton.AccessToken = Crypto.Descriptografar(configNuvemShop.AccessTokenNuvemShop);
            ConnectionNuvemShopCore.singleton.UserId = configNuvemShop.UserIdNuvemShop;
            ConnectionNuvemShopCore.singleton.UrlBase = configNuvemShop.getUrlBaseIntegracaoNuvemShop();
            ConnectionNuvemShopCore.singleton.UrlToken = configNuvemShop.getUrlTokenIntegracaoNuvemShop();
        }

        internal static void cleanAccessAndId()
        {
            // Clears only the token and user id; the URLs stay set.
            ConnectionNuvemShopCore.singleton.AccessToken = ConnectionNuvemShopCore.singleton.UserId = string.Empty;
        }

        static void validRunNuvemShop()
        {
            // Checked before the serial, so a disabled integration reports that reason even when
            // no serial exists.
            if (!configNuvemShop.isNuvemShop)
                throw new Util.Exceptions.ExceptionFP("A cydaro do NuvemShop está desativada.");

            if (KeysBLL.getSerial(Keys.TIPO.NuvemShop, Login.@get.Filial).Serie.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Não foi encontrado serial para o módulo do NuvemShop, verifique!");
        }

        public static void uploads()
        {
            step++;
            logHistory += $"{step}{"> Efetuando envio das categorias de produtos."} {Environment.NewLine}";
            worker.ReportProgress(10);
            CategoryNuvemShopBLL.sendCategories();

            step++;
            logHistory += $"{step}{"> Apagando produtos."} {Environment.NewLine}";
            worker.ReportProgress(10);
            // The price table Ide from the config is passed to both the product deletion and the
            // product upload.
            ProductNuvemShopBLL.deleteProducts(configNuvemShop.TabelaPrecoNuvemShop__Ide);

            step++;
            logHistory += $"{step}{"> Efetuando envio dos produtos."} {Environment.NewLine}";
            worker.ReportProgress(10);
            ProductNuvemShopBLL.sendProducts(configNuvemShop.TabelaPrecoNuvemShop__Ide);

            step++;
            logHistory += $"{step}{"> Limpando categorias não utilizadas."} {Environment.NewLine}";
            worker.ReportProgress(10);
            CategoryNuvemShopBLL.limparCategories();
        }

        public static void downloads()
        {
            step++;
            logHistory += $"{step}{"> Baixando os movimentos de sua loja NuvemShop"} {Environment.NewLine}";
            worker.ReportProgress(10);
            // The import runs before the cancellation pass, so orders the import marks with
            // setOrderStatusToCancel are picked up in the same run.
            OrderNuvemShopBLL.getAllOrdersFromNuvemShop();
            step++;
            logHistory += $"{step}{"> Cancelando movimentos com status para cancelar"} {Environment.NewLine}";
            worker.ReportProgress(10);
            OrderNuvemShopBLL.cancelarMovimentosMarcadosParaCancelar();
        }

        public static void saveLogAllErrorNuvemShop()
        {
            // Writes one log entry with both histories joined by a space, and nothing when both
            // are empty; runSyncNuvemShop does not call it.
            if (errorHistory.isNotEmpty() || errorSkipHistory.isNotEmpty())
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, errorHistory + " " + errorSkipHistory, Tela.TelaErroNuvemShop, false);
        }
    }
}
