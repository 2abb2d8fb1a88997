/*
 * Runs one unattended update from a WPF window. On load it shows local and remote version data,
 * closes running MibeVio programs and keeps their paths. If the download folder is missing or
 * empty, workerDownload downloads and extracts the updates; otherwise workerCopyFiles copies the
 * files already there. Both paths end in checkVersion, which launches UpdateAutomatic when the
 * database is behind or else restarts the saved programs. Errors go to the Windows event log and a
 * message box, and a failure inside either worker still ends with the process exiting.
 */
using Patrol.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using UpdateService;
using UpdateService.BLL;

namespace Patrol
{
    /// <summary>
    /// Interação lógica para PrincipalUI.xam
    /// </summary>
    public partial class PrincipalUI : Window, IDisposable
    {
        private FileInfoAdapter fileInfo;
        /// <summary>
        /// createEventLog replaces this first instance, which has no Source.
        /// </summary>
        private EventLog eventLog = new EventLog();
        /// <summary>
        /// Full executable paths of the programs closed on load. They are filled in Window_Loaded
        /// and used either when restarting programs or as the arguments passed to UpdateAutomatic.
        /// </summary>
        private List<string> openProcesses = new List<string>();
        /// <summary>
        /// Static, so every PrincipalUI instance shares these workers, and each construction adds
        /// its handlers to them again.
        /// </summary>
        public static readonly System.ComponentModel.BackgroundWorker workerDownload = new System.ComponentModel.BackgroundWorker();
        public static readonly System.ComponentModel.BackgroundWorker workerCopyFiles = new System.ComponentModel.BackgroundWorker();

        public PrincipalUI()
        {
            initializeWindow();
        }

        private void initializeWindow()
        {
            try
            {
#pragma warning disable CS0618
                this.InitializeComponent();
#pragma warning restore CS0618
                // The event log is created before the workers are set up, so the catch blocks in
                // those steps write to a log that has a Source.
                createEventLog();
                configWorkerDownload();
                configWorkerCopyFiles();
            }
            catch (Exception exc)
            {
                MessageBox.Show(Utilitaries.getExceptionCustomMessage(exc));
                eventLog.WriteEntry("Alerta do Patrol: " + Utilitaries.getExceptionCustomMessage(exc), EventLogEntryType.Warning, UpdateServiceBLL.EventID);
            }
        }

        /// <summary>
        /// The local MibeVio date and version are read first and throw if the executable is missing.
        /// When no update is needed, size, version and the release-notes link stay empty.
        /// </summary>
        private void fillForm()
        {
            txtData.Content = PatrolBLL.getMibeVioFileCreatedDate().ToString("dd/MM/yyyy");
            var mibeVioVersion = PatrolBLL.getMibeVioFileVersion();
            txtVersaoAtual.Content = mibeVioVersion;
            fileInfo = PatrolBLL.getFileInformations(eventLog);
            if (fileInfo == null) return;
            txtTamanhoArquivo.Content = fileInfo.Size;
            // The release-notes link is chosen by comparing the update version with the local
            // version read above.
            linkReleaseNotes.NavigateUri = PatrolBLL.getReleaseNotes(fileInfo.Version, mibeVioVersion);
            txtVersaoUpdate.Content = fileInfo.Version;
        }

        private void createEventLog()
        {
            eventLog = new EventLog()
            {
                MachineName = Environment.MachineName,
                Source = Assembly.GetExecutingAssembly().GetName().Name
            };
        }

        /// <summary>
        /// Used only by the copy worker: it copies the already extracted files, runs the version
        /// check and ends the process. That worker has no completion handler, so this exit is what
        /// finishes the run.
        /// </summary>
        private void copyFilesAndRestartProcesses()
        {
            eventLog.WriteEntry("Iniciando verificação de atualização de arquivos.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
            UpdateServiceBLL.copyAlreadyExtractedFiles(eventLog);
            eventLog.WriteEntry("Finalizada verificação de atualização de arquivos.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
            checkVersionAndRestartOpenProcesses();
            Environment.Exit(0);
        }

        private void checkVersionAndRestartOpenProcesses()
        {
            eventLog.WriteEntry("Verificando necessidade da abertura do UpdateAutomatic.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
            checkVersion();
        }

        private void checkVersion()
        {
            // When the database is behind, the saved programs are not restarted here; their paths
            // go to UpdateAutomatic instead. If UpdateAutomatic is already running, nothing is
            // launched.
            if (!UpdateServiceBLL.checkCurrentVersionIsUpdated())
            {
                eventLog.WriteEntry("Verificado que o banco necessita ser atualizado.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
                if (!checkUpdateAutomaticIsOpen())
                {
                    // BaseDirectory ends with a separator, so plain concatenation gives a path
                    // next to this executable.
                    var updateAutomaticPath = AppDomain.CurrentDomain.BaseDirectory + "UpdateAutomatic.exe";
                    if (File.Exists(updateAutomaticPath))
                    {
                        // The arguments are -a followed by the saved paths joined with |, for
                        // example -a C:\App\A.exe|C:\App\B.exe.
                        var argsProcesses = "-a " + getOpenProcessesNames();
                        eventLog.WriteEntry("Abrindo UpdateAutomatic para atualização do banco de dados.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
                        eventLog.WriteEntry("Parâmetro de abertura do UpdateAutomatic: " + argsProcesses, EventLogEntryType.Information, UpdateServiceBLL.EventID);
                        Process process = new Process();
                        process.StartInfo = new ProcessStartInfo(updateAutomaticPath, argsProcesses);
                        process.Start();
                    }
                    else
                        throw new Exception("Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte");
                }
            }
            else
            {
                eventLog.WriteEntry("Iniciando verificação da necessidade de reinialização de aplicativos MibeVio em execução.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
                PatrolBLL.restartOpenProcesses(openProcesses, eventLog);
                eventLog.WriteEntry("Finalizada verificação da necessidade de reinialização de aplicativos MibeVio em execução.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
            }
        }

        /// <summary>
        /// Joins full paths, not bare names; an empty list gives an empty string.
        /// </summary>
        private string getOpenProcessesNames()
        {
            return string.Join("|", openProcesses);
        }

        private bool checkUpdateAutomaticIsOpen()
        {
            var procs = Process.GetProcessesByName("UpdateAutomatic");
            return procs.Any();
        }

        private void configWorkerDownload()
        {
            try
            {
                // The download worker's completion runs worker_RunWorkerCompleted, which finishes
                // the run; the copy worker has no such handler.
                workerDownload.DoWork += new System.ComponentModel.DoWorkEventHandler(workerDonwload_DoWork);
                workerDownload.WorkerReportsProgress = true;
                workerDownload.WorkerSupportsCancellation = true;
                workerDownload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            }
            catch (Exception exc)
            {
                eventLog.WriteEntry("Alerta do Patrol: " + Utilitaries.getExceptionCustomMessage(exc), EventLogEntryType.Warning, UpdateServiceBLL.EventID);
                MessageBox.Show(Utilitaries.getExceptionCustomMessage(exc));
            }
        }

        private void configWorkerCopyFiles()
        {
            try
            {
                workerCopyFiles.DoWork += new System.ComponentModel.DoWorkEventHandler(workerCopyFiles_DoWork);
                workerCopyFiles.WorkerReportsProgress = true;
                workerCopyFiles.WorkerSupportsCancellation = true;
            }
            catch (Exception exc)
            {
                eventLog.WriteEntry("Alerta do Patrol: " + Utilitaries.getExceptionCustomMessage(exc), EventLogEntryType.Warning, UpdateServiceBLL.EventID);
                MessageBox.Show(Utilitaries.getExceptionCustomMessage(exc));
            }
        }

        /// <summary>
        /// The download runs on its own thread so the worker can keep checking CancellationPending.
        /// Cancelling aborts that thread and exits the process at once. An exception from the
        /// thread is stored in threadExc and rethrown here once the thread ends, so it reaches the
        /// catch below.
        /// </summary>
        private void workerDonwload_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                workerDownload.ReportProgress(10);
                Exception threadExc = null;
                var thread = new Thread(() =>
                {
                    try
                    {
                        eventLog.WriteEntry("Verificado se há necessisadade do download de atualizações", EventLogEntryType.Information, UpdateServiceBLL.EventID);
                        UpdateServiceBLL.checkDownloadAndExtractUpdateFiles(eventLog);
                    }
                    catch (Exception innerExc)
                    {
                        threadExc = innerExc;
                    }
                });
                thread.Start();
                while (thread.IsAlive)
                {
                    if (workerDownload.CancellationPending)
                    {
                        thread.Abort();
                        e.Cancel = true;
                        Environment.Exit(0);
                    }
                    // Busy-waits between checks of IsAlive and the cancellation flag.
                    Thread.SpinWait(1);
                }
                if (threadExc != null)
                    throw threadExc;
                workerDownload.ReportProgress(100);
            }
            catch (Exception exc)
            {
                // The error is absorbed after being reported, so the completion handler still runs
                // and goes on to the version check.
                eventLog.WriteEntry("Alerta do Patrol: " + Utilitaries.getExceptionCustomMessage(exc), EventLogEntryType.Warning, UpdateServiceBLL.EventID);
                MessageBox.Show(Utilitaries.getExceptionCustomMessage(exc));
                workerDownload.ReportProgress(100);
            }
        }

        /// <summary>
        /// An error while copying still restarts the saved programs and exits, without the version
        /// check.
        /// </summary>
        private void workerCopyFiles_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                copyFilesAndRestartProcesses();
            }
            catch (Exception exc)
            {
                eventLog.WriteEntry("Alerta do Patrol: " + Utilitaries.getExceptionCustomMessage(exc), EventLogEntryType.Warning, UpdateServiceBLL.EventID);
                MessageBox.Show(Utilitaries.getExceptionCustomMessage(exc));
                workerCopyFiles.ReportProgress(100);
                PatrolBLL.restartOpenProcesses(openProcesses, eventLog);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started the worker, here the UI thread
        /// in Window_Loaded, so the window's controls can be updated directly.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                txtProgresso.Content = "Finalizado processo de atualização";
                btnCancelarAtualizacao.Visibility = System.Windows.Visibility.Hidden;
                // Every outcome of the download worker reaches this point, including a failed
                // download, because DoWork catches its own errors.
                checkVersionAndRestartOpenProcesses();
                Environment.Exit(0);
            }
            catch (Exception exc)
            {
                eventLog.WriteEntry("Alerta do Patrol: " + Utilitaries.getExceptionCustomMessage(exc), EventLogEntryType.Warning, UpdateServiceBLL.EventID);
                MessageBox.Show(Utilitaries.getExceptionCustomMessage(exc));
                // If the check or the launch fails, the saved programs are restarted before the
                // exit.
                PatrolBLL.restartOpenProcesses(openProcesses, eventLog);
                Environment.Exit(0);
            }
        }

        private void BtnCancelarAtualizacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button acts only while the left Shift key is held; otherwise the click does
                // nothing.
                if (Keyboard.IsKeyDown(Key.LeftShift))
                {
                    var result = MessageBox.Show(
                        "Há uma atualização sendo executada no momento. Deseja realmente interrompe-la?",
                        "",
                        MessageBoxButton.YesNo, MessageBoxImage.Warning);

                    // Yes cancels a running download, whose DoWork then aborts its thread and
                    // exits. With no download running, the process exits directly, which also ends
                    // a copy in progress.
                    if (result == MessageBoxResult.Yes)
                        if (workerDownload.IsBusy)
                            workerDownload.CancelAsync();
                        else
                            Environment.Exit(0);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                eventLog.WriteEntry("Patrol inicializado.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
                fillForm();
                eventLog.WriteEntry("Iniciando verificação de aplicativos MibeVio em execução.", EventLogEntryType.Information, UpdateServiceBLL.EventID);
                // Running MibeVio programs are closed before any file is replaced. The returned
                // paths are kept for restarting them later.
                openProcesses = UpdateServiceBLL.killOpenProcesses(eventLog);
                eventLog.WriteEntry("Finalizada verificação de aplicativos MibeVio em execução.", EventLogEntryType.Information, UpdateServiceBLL.EventID);

                eventLog.WriteEntry("Verificando se há arquivos de atualização já baixados", EventLogEntryType.Information, UpdateServiceBLL.EventID);
                // A missing or empty download folder means nothing has been fetched yet, so the
                // download path runs. Any entry in the folder means files are waiting to be
                // copied.
                if (!Directory.Exists(UpdateServiceBLL.DownloadPath) ||
                    (Directory.Exists(UpdateServiceBLL.DownloadPath) && !Directory.EnumerateFileSystemEntries(UpdateServiceBLL.DownloadPath).Any()))
                {
                    txtProgresso.Content = "Verificando atualizações. Por favor, aguarde...";
                    workerDownload.RunWorkerAsync();
                }
                else
                {
                    txtProgresso.Content = "Efetuando a cópia dos arquivos previamente baixados.";
                    workerCopyFiles.RunWorkerAsync();
                }
            }
            catch (Exception exc)
            {
                // After a failure here no worker has started, the window stays open, and any
                // programs already closed are not restarted.
                eventLog.WriteEntry("Alerta do Patrol: " + Utilitaries.getExceptionCustomMessage(exc), EventLogEntryType.Warning, UpdateServiceBLL.EventID);
                txtProgresso.Content = string.Empty;
                MessageBox.Show(Utilitaries.getExceptionCustomMessage(exc));
            }
        }
        public void Dispose()
        {
        }
    }
}
