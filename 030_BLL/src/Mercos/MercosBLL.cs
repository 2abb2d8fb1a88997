/*
 * Drives one sync run through the ApiMercos connection inside a BackgroundWorker. runSyncMercos
 * checks the module serial and company token, fills the connection settings, sets the date window,
 * then runs uploads followed by downloads. When no error was recorded, it calls
 * Bridge_ConfigBLL.saveLastSyncMercos. State is shared through static fields: logHistory and
 * errorHistory collect the text of the run, and step numbers each logged line. Any exception is
 * logged against the Mercos error screen and rethrown.
 */
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.ComponentModel;
using System.Linq;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Mercos
{
    public class MercosBLL
    {
        /// <summary>
        /// Holds the text of the current run. It is cleared at the start of each run, appended to
        /// by every stage, and its content also decides whether saveLastSyncMercos is called.
        /// </summary>
        public static string logHistory = string.Empty;
        /// <summary>
        /// Cleared at the start of each run. If it is non-empty when downloads finish, the run ends
        /// without saveLastSyncMercos, and saveLogAllErrorMercos writes it to the log.
        /// </summary>
        public static string errorHistory = string.Empty;
        /// <summary>
        /// Counter prefixed to log lines. It is reset to 0 only after a run completes normally, so
        /// a run that throws leaves its last value and the next run continues numbering from there.
        /// </summary>
        public static int step = 0;
       
        /// <summary>
        /// Receives the ReportProgress calls and is replaced by the caller's worker at the start of
        /// each run. That worker needs WorkerReportsProgress set, because
        /// BackgroundWorker.ReportProgress throws otherwise.
        /// </summary>
        public static BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Window of records to sync. setDateRange sets it on each run, and the start and end
        /// messages read it.
        /// </summary>
        public static DateRangeVr DateRangeToSync;

        /// <summary>
        /// A DateTime.MinValue start would make AddMinutes(-15) below throw
        /// ArgumentOutOfRangeException, which the catch logs and rethrows.
        /// </summary>
        public static void runSyncMercos(Bridge_Config config, BackgroundWorker workerMercos, DateTime initialDateToSync)
        {
            try
            {
                worker = workerMercos;
                logHistory = string.Empty;
                errorHistory = string.Empty;
                // Runs before any Mercos-specific check. Anything it throws goes through the catch
                // below and is logged as a Mercos error.
                CommonBLL.verifBlockedByModoBridge();

                // Validation and connection setup come before the isMercos check. A missing serial
                // or token therefore raises an error even when the integration is switched off in
                // config.
                isValidForRunMercos();
                fillTokenAndUrl();
                // A disabled integration ends the run after one log line and one progress report,
                // leaving step untouched and skipping saveLastSyncMercos.
                if (config.isMercos == false)
                {
                    logHistory += "A cydaro do Mercos está desativada.";
                    worker.ReportProgress(10); return;
                }
                // A cancel requested before this point ends the run without any log line. After
                // it, the stage methods are handed the worker themselves.
                if(workerMercos.CancellationPending) return;
                // The window starts 15 minutes before the given date and ends at DateTime.Now, so
                // records modified in those 15 minutes fall inside it again. For example, 10:00
                // becomes 09:45.
                setDateRange(initialDateToSync.AddMinutes(-15));

                step++;
                // The start message reads DateRangeToSync, so this line must follow setDateRange.
                logHistory += step + getMensagemInicioCydaro();

                workerMercos.ReportProgress(10);

                step++;
                logHistory += $"{step}{"> Upload das tabelas..." + Environment.NewLine}";
                worker.ReportProgress(10);
                // worker was assigned workerMercos above, so these two calls raise ProgressChanged
                // twice on the same object.
                workerMercos.ReportProgress(10);
                // Uploads run before downloads. An exception from any stage skips every later
                // stage and goes to the catch.
                uploads(workerMercos);

                step++;
                logHistory += $"{step}{"> Download das tabelas..." + Environment.NewLine}";
                worker.ReportProgress(10);
                workerMercos.ReportProgress(10);
                downloads(workerMercos);

                // Prints the current step without incrementing it, and the end message reads the
                // same DateRangeToSync as the start message.
                logHistory += $"{step}{getMensagemFimCydaro()}";
                step = 0;
                
                // Any text in errorHistory ends the run without saveLastSyncMercos. The text stays
                // in the field for saveLogAllErrorMercos.
                if (errorHistory.Any()) return;
                // The save is also skipped when logHistory contains "Erro" anywhere, whatever
                // wrote it.
                if(!logHistory.Contains("Erro"))
                    BLL.Configs.Bridge_ConfigBLL.saveLastSyncMercos();

            }
            catch (Exception exception)
            {
                // A bare throw follows, so after logging, the caller still receives the original
                // exception with its stack trace.
                string message = "Erro: " + exception.getExceptionMessage() + Environment.NewLine;
                LogBLL.save(TipoPermissionEnumerator.Acessar, message, Entity.Tela.TelaErroMercos);
                throw;
            }
        }

        /// <summary>
        /// Throws ExceptionFP when the MERCOS key for Login.get.Filial has an empty serial or the
        /// filial has an empty CompanyTokenMercos. The serial is checked first.
        /// </summary>
        private static void isValidForRunMercos()
        {
            if (KeysBLL.getSerial(Entity.Keys.TIPO.MERCOS, Login.get.Filial).Serie.isEmpty())
                throw new ExceptionFP($"Não foi encontrado serial para o módulo do Mercos, verifique!");

            if (Login.get.Filial.CompanyTokenMercos.isEmpty())
                throw new ExceptionFP("O company token não é válido.");
        }

        /// <summary>
        /// Stages run in a fixed order: TabelaPreco, Classe, Produto, ProdutoPreco, Cliente,
        /// FinanceiroConta, Transportadora, Movimento. Before calling its stage class, each one
        /// increments step, appends a line and reports progress.
        /// </summary>
        public static void uploads(BackgroundWorker workerMercos)
        {
            step++;
            logHistory += $"{step}{"> Iniciando upload da tabela " + "TABELA PRECO " + Environment.NewLine}";
            // worker and workerMercos are the same object when this is called from runSyncMercos.
            // Called directly, progress goes to whichever worker the static field last held.
            worker.ReportProgress(10);
            TabelaPrecoMercosBLL.upTabelaPreco(workerMercos);

            step++;
            logHistory += $"{step}{"> Iniciando upload da tabela " + "CLASSE " + Environment.NewLine}";
            worker.ReportProgress(10);
            ClasseMercosBLL.upClasse(workerMercos);

            step++;
            logHistory += $"{step}{"> Iniciando upload da tabela " + "PRODUTO " + Environment.NewLine}";
            worker.ReportProgress(10);
            ProdutoMercosBLL.upProduto(workerMercos);

            step++;
            logHistory += $"{step}{"> Iniciando upload da tabela " + "PRODUTO PRECO " + Environment.NewLine}";
            worker.ReportProgress(10);
            ProdutoPrecoMercosBLL.upProdutoPreco(workerMercos);

            step++;
            logHistory += $"{step}{"> Iniciando upload da tabela " + "CLIENTE " + Environment.NewLine}";
            worker.ReportProgress(10);
            ClienteMercosBLL.upCliente(workerMercos);

            step++;
            logHistory += $"{step}{"> Iniciando upload da tabela " + "FINANCEIRO CONTA " + Environment.NewLine}";
            worker.ReportProgress(10);
            FinanceiroContaMercosBLL.upFinanceiroConta(workerMercos);

            step++;
            logHistory += $"{step}{"> Iniciando upload da tabela " + "TRANSPORTADORAS " + Environment.NewLine}";
            worker.ReportProgress(10);
            TransportadoraMercosBLL.upTransportadora(workerMercos);

            step++;
            logHistory += $"{step}{"> Iniciando upload da tabela " + "MOVIMENTOS " + Environment.NewLine}";
            worker.ReportProgress(10);
            MovimentoUploadMercosBLL.upMovimentoMercos(workerMercos);

            // Increments without logging, so the next logged number is two above the last upload
            // line. In a fresh run the uploads log 3 to 10, this makes 11, and "Download das
            // tabelas" shows 12.
            step++;
        }
        /// <summary>
        /// Downloads Usuario, Cliente and Movimento in that order; from runSyncMercos this happens
        /// after all uploads.
        /// </summary>
        public static void downloads(BackgroundWorker workerMercos)
        {
            step++;
            logHistory += $"{step}{"> Iniciando download da tabela " + "USUÁRIO " + Environment.NewLine}";
            worker.ReportProgress(10);
            UsuarioMercosBLL.downUsuarios(workerMercos);
            
            step++;
            logHistory += $"{step}{"> Iniciando download da tabela " + "CLIENTE " + Environment.NewLine}";
            worker.ReportProgress(10);
            ClienteMercosBLL.downClientes(workerMercos);

            step++;
            logHistory += $"{step}{"> Iniciando download da tabela " + "MOVIMENTO " + Environment.NewLine}";
            worker.ReportProgress(10);
            MovimentoMercosBLL.downMovimento(workerMercos);

            // Leaves step one past the last download line. In a fresh run the downloads log 13 to
            // 15, this makes 16, and the end message prints 16 before step is reset.
            step++;
        }

        /// <summary>
        /// Copies the filial's company token, the bridge's Mercos base URL and the debug flag onto
        /// the ApiMercos connection singleton. runSyncMercos calls it before any stage runs.
        /// </summary>
        public static void fillTokenAndUrl()
        {
            ApiMercos.ConnectionMercosCore.singleton.CompanyToken = Login.get.Filial.CompanyTokenMercos;
            ApiMercos.ConnectionMercosCore.singleton.UrlBase = Login.get.Bridge.getUrlBaseIntegracaoMercos();
            ApiMercos.ConnectionMercosCore.singleton.ModoDebug = Login.get.DebugMode;
        }
        /// <summary>
        /// The window ends at the moment of the call, so it covers startDate up to now.
        /// </summary>
        public static void setDateRange(DateTime startDate)
            => DateRangeToSync = new DateRangeVr(startDate, DateTime.Now);

        /// <summary>
        /// Chooses the all-records message when isDefaultDate holds for the start date, and the
        /// modified-records message otherwise.
        /// </summary>
        public static string getMensagemInicioCydaro()
          => DateRangeToSync.StartDate.isDefaultDate() ? "> Iniciando cydaro de todos os registros do Mercos. " + Environment.NewLine : "> Iniciando cydaro de registros modificados " + Environment.NewLine;

        /// <summary>
        /// Uses the same test as the start message, so the two messages always match for a run.
        /// </summary>
        public static string getMensagemFimCydaro()
            => DateRangeToSync.StartDate.isDefaultDate() ? "> Finalizada cydaro de todos os registros do Mercos " + Environment.NewLine : "> Finalizada cydaro de registros modificados " + Environment.NewLine;

        /// <summary>
        /// Writes a run's accumulated errors as one log entry and does nothing when errorHistory is
        /// empty. It does not clear the field, so a second call logs the same text again.
        /// </summary>
        public static void saveLogAllErrorMercos()
        {
            if(errorHistory.isNotEmpty())
                LogBLL.save(TipoPermissionEnumerator.Acessar, errorHistory, Entity.Tela.TelaErroMercos);
        }
    }
}
