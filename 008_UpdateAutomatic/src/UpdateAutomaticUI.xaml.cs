/*
 * Runs a window that brings the database up to the newest version by calling numbered upgrade
 * methods one at a time. It can zip a backup first and shows a running log while it works. The
 * upgrade runs on a thread-pool thread and talks to the window only through the shared static log
 * fields and a Progress<int>. The Progress<int> is created on the UI thread, so its callbacks run
 * there. The window can also start or stop a Windows updater service, truncate the database log
 * and change the stored version by hand. When started automatically, it counts down and then
 * begins the upgrade by itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Data.SqlClient;
using Util;
using Util.Exceptions;
using Util.Extensions;
using BLL;
using Entity;
using System.Reflection;
using System.Windows.Controls;
using UpdateAutomatic.BLL;

namespace UpdateAutomatic
{
    public partial class UpdateAutomaticUI 
    {

        /// <summary>
        /// The status, footer and log fields below are static, so every window instance and any
        /// outside caller share one copy; updateLog can therefore be called without an instance.
        /// </summary>
        public static string strStatus = string.Empty;
        /// <summary>
        /// A non-empty value makes asyncProgress show this footer text instead of refreshing the
        /// history box.
        /// </summary>
        public static string strStatusRodape = string.Empty;
        public static int stepVersion = 0;

        /// <summary>
        /// Raw log entries; updateLog copies them into strHistory, which is the text the window
        /// actually shows.
        /// </summary>
        public static List<string> logHistory = new List<string>();
        public static string strHistory = string.Empty;
        /// <summary>
        /// Countdown in seconds for the automatic start; Timer_Tick decrements it and it is never
        /// reset.
        /// </summary>
        private int interval = 5;
        /// <summary>
        /// The starting instance has no handler, so reports sent before startWork replaces it
        /// change nothing on screen.
        /// </summary>
        private static IProgress<int> progress = new Progress<int>();

        private List<string> openProcesses = new List<string>();

        /// <summary>
        /// Instância para carregar as configurações da tela
        /// </summary>
        /// <param name="autoUpdate">Caso true, esta sendo chamada automaticamente pelo MibeVio</param>
        /// <param name="openProcesses">Programas abertos para serem restaurados</param>
        public UpdateAutomaticUI(bool autoUpdate, List<string> openProcesses)
        {
            try
            {
                InitializeComponent();
                this.autoUpdate = autoUpdate;
                this.openProcesses = openProcesses;
                // The lookup of "subWindowResources" happens in the old dictionary before
                // Resources is replaced by the result.
                Resources = (ResourceDictionary)Resources["subWindowResources"];
                // The controls are prepared before checkForAutoUpdate may start the countdown that
                // drives them.
                configTela();
                checkForAutoUpdate();
            }
            catch (Exception e)
            {
                // Any setup failure is only shown, so the window can still open half configured.
                MessageBox.Show(e.getExceptionMessage());
            }
        }

        /// <summary>
        /// Carregar as informações de controle na tela
        /// </summary>
        private void configTela()
        {
            try
            {                
                // The marquee style turns the bar into a moving indicator; the numbers passed to
                // Report never set a percentage.
                pgbProgresso.StyleSettings = new DevExpress.Xpf.Editors.ProgressBarMarqueeStyleSettings();
                pgbProgresso.Visibility = Visibility.Hidden;
                btnCopy.Visibility = Visibility.Hidden;
                bStatus.Content = string.Empty;
                bVersion.Content = "Versão: " + App.Version;
                txtVersao.EditValue = Version_UABLL.getLastVersionDB;
                if (AtualizaBancoBLL.enableTruncateLogButton())
                    btnFixLog.Visibility = Visibility.Visible;
                else
                    btnFixLog.Visibility = Visibility.Hidden;

                configMibevioUpdaterButtons();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void hideServiceButtons()
        {
            btnStartService.Visibility = btnStopService.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only buttons that are currently visible change their enabled state; hidden ones keep
        /// theirs.
        /// </summary>
        private void habilitaBotoesUpdateService(Boolean habilitar)
        {
            if (btnStartService.Visibility.Equals(Visibility.Visible))
                btnStartService.IsEnabled = habilitar;

            if (btnStopService.Visibility.Equals(Visibility.Visible))
                btnStopService.IsEnabled = habilitar;
        }

        /// <summary>
        /// Método para verificar botões MibeVio Updater Service
        /// </summary>
        private void configMibevioUpdaterButtons()
        {
            try
            {
                hideServiceButtons();

                // All installed services are listed and the one with the matching name is picked.
                ServiceController[] services = ServiceController.GetServices();
                ServiceController controller =
                    services.FirstOrDefault(s => s.ServiceName == "MibeVioUpdater"); 

                // The stop button appears only for an installed, running service; a missing,
                // stopped or pending service shows the start button.
                if (controller != null && controller.Status == ServiceControllerStatus.Running)            
                    btnStopService.Visibility = Visibility.Visible;                
                else
                    btnStartService.Visibility = Visibility.Visible;

                // Every listed controller is disposed, including the one that was just checked.
                foreach (ServiceController service in services)
                    service.Dispose();

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para iniciar a execução da atualização do banco de dados
        /// </summary>
        private void callExecutar()
        {
            // The previous run's log is cleared from the shared lists so updateLog does not carry
            // old lines into the new history.
            strHistory = string.Empty;
            logHistory.Clear();
            lblHistorico.Text = string.Empty;
            bStatus.Content = string.Empty;
            btnAtualizar.IsEnabled = chkEfetuarBackup.IsEnabled = false;
            habilitaBotoesUpdateService(false);
            // The checkbox is read here on the UI thread so that work, which runs on another
            // thread, only touches the field.
            gerarBackup = chkEfetuarBackup.IsChecked == true ? true : false;
            concluido = false;

            lblHistorico.Text = string.Empty;
            btnFixLog.Visibility = Visibility.Hidden;
            btnCopy.Visibility = Visibility.Hidden;
            btnFechar.Visibility = Visibility.Hidden;
            pgbProgresso.Visibility = Visibility.Visible;
            btnCancelarAtualizacao.Visibility = Visibility.Visible;
            
            // The task is not awaited; the window stays responsive and startWork finishes the run
            // through asyncComplete.
            startWork().ConfigureAwait(false);
        }

        /// <summary>
        /// Método co controle da atualização - INICIO
        /// </summary>
        /// <returns></returns>
        public async Task startWork()
        {
            // Replaces the static progress so that updateLog, called from any thread, posts its
            // refresh to this window's UI thread.
            progress = new Progress<int>(perc =>
            {
                asyncProgress(perc);
            });

           // work runs on a thread-pool thread; this await resumes on the UI thread, so
           // asyncComplete can touch controls directly.
           await Task.Run(() => work(progress));

            asyncComplete();
        }

        private bool gerarBackup;
        /// <summary>
        /// Set only when work reaches its end without an exception; asyncComplete uses it to add
        /// the success line.
        /// </summary>
        private bool concluido;

        /// <summary>
        /// Método para auxiliar o controle da barra de progresso
        /// </summary>
        /// <param name="progress"></param>
        private void work(IProgress<int> progress)
        {
            try
            {

                logHistory.Add(" >  Verificando se existe alterações no banco de dados...");
                UpdateAutomaticUI.updateLog();
                // The value 10 has no meaning to asyncProgress; every Report only asks the UI to
                // redraw the log.
                progress.Report(10);

                if (gerarBackup)
                {
                    logHistory.Add(" >  Criando backup do banco de dados... ");
                    UpdateAutomaticUI.updateLog();
                    progress.Report(10);

                    // The name is Backup_ plus the date in yyyy-MM-dd form, so all backups made on
                    // the same day get the same file name in the application folder.
                    string dataAtual = DateTime.Now.Date.ToString("yyyy-MM-dd");
                    string strBackupName = "Backup_" + dataAtual + ".zip";
                    string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strBackupName);
                    AtualizaBancoBLL.gerarBakcup(filePath, "", true);
                }

                // The stored version is read once, so steps finished during this run are not read
                // back from the database.
                int nVersionLocal = Version_UABLL.getLastVersionDB;

                stepVersion = 1;
                // Each step from 1 up to the bound is tried in turn but only runs when it is above
                // the stored version; for example, with 700 stored and a bound of 706, steps 701
                // to 706 run in that order.
                for (; stepVersion <= "706".toInt(); stepVersion++)
                {
                    if (nVersionLocal < stepVersion)
                    {
                        logHistory.Add(" >  Atualizando banco para versão " + stepVersion.ToString());
                        updateLog();
                        progress.Report(10);

                        // The method is looked up by name, upVersion plus the step number; if no
                        // such method exists, GetMethod returns null and the call throws, ending
                        // the loop in the generic catch.
                        Type type = new Update().GetType();
                        MethodInfo theMethod = type.GetMethod("upVersion" + stepVersion.ToString());
                        theMethod.Invoke(type, null);

                        logHistory.Add("          > Concluída atualização versão " + stepVersion.ToString());
                        UpdateAutomaticUI.updateLog();
                        progress.Report(10);

                        // The step is recorded only after its method returns, so a step that
                        // throws is never recorded and neither are any of the steps after it.
                        Version_UABLL.upLastVersion(stepVersion);
                    }
                }
                logHistory.Add(" >  Reconstruindo o índice das tabelas");
                UpdateAutomaticUI.updateLog();
                progress.Report(10);

                // The indexes are rebuilt and the automatic-update setting is turned off only
                // after every step has succeeded.
                AtualizaBancoBLL.reconstructTablesIndexes();
                Configuracao_UABLL.setAutoUpdate(false);

                logHistory.Add("          >  Concluída a reconstrução dos índices das tabelas" + Environment.NewLine);
                UpdateAutomaticUI.updateLog();
                progress.Report(10);
                concluido = true;
            }
            catch (ExceptionFP e)
            {
                // This kind of error goes only to strStatus and is not added to the log shown in
                // the window.
                strStatus = "Erro: " + e.getExceptionMessage();                
            }
            catch (Exception e)
            {
                // The full-transaction-log error is matched by its message text and replaced by a
                // friendlier message; any other error is logged with its own message.
                if (e.getExceptionMessage().Contains("The transaction log for database 'MibeVio' is full due to 'ACTIVE_TRANSACTION'"))
                {
                    logHistory.Add(Environment.NewLine + "Erro: O log da base de dados MibeVio se encontra no limite de capacidade. Entre em contato com o suporte.");
                    UpdateAutomaticUI.updateLog();
                }
                else
                {
                    logHistory.Add(Environment.NewLine + "Erro: " + e.getExceptionMessage());
                    UpdateAutomaticUI.updateLog();
                }
            }
            finally
            {
                // Runs on success and failure alike, so the window shows the last log lines before
                // asyncComplete runs.
                progress.Report(100);
            }
        }

        /// <summary>
        /// Atualiza barra de progresso para atualização de banco de dados
        /// </summary>
        /// <param name="progress"></param>
        private void asyncProgress(int progress)
        {            
           // While a footer message is set, the history box is not refreshed; the else branch
           // writes the empty footer back before refreshing it.
           if (!string.IsNullOrEmpty(strStatusRodape))
                bStatus.Content = strStatusRodape;
            else
            {
                bStatus.Content = strStatusRodape;
                // These calls already run on the UI thread through Progress, so Invoke runs them
                // at once.
                lblHistorico.Dispatcher.Invoke(new Action(() => lblHistorico.Text = strHistory));
                scrollViewer1.Dispatcher.Invoke(new Action(() => scrollViewer1.ScrollToEnd()));
            }
        }

        /// <summary>
        /// Fim do processo para Atualização de banco de dados
        /// </summary>
        private void asyncComplete()
        {
            try
            {
                // Runs after both success and failure, re-enabling controls and showing the
                // truncate button again when allowed.
                if (AtualizaBancoBLL.enableTruncateLogButton())
                {
                    btnFixLog.Visibility = Visibility.Visible;
                    btnFixLog.IsEnabled = true;
                }
                else
                    btnFixLog.Visibility = Visibility.Hidden;

                pgbProgresso.Visibility = Visibility.Hidden;
                btnCopy.Visibility = Visibility.Visible;
                btnFechar.Visibility = Visibility.Visible;
                btnCancelarAtualizacao.Visibility = Visibility.Hidden;

                btnAtualizar.IsEnabled = chkEfetuarBackup.IsEnabled = true;
                habilitaBotoesUpdateService(true);

                // Reads the version from the database again, so the box shows the last step that
                // was recorded, even after a failure.
                txtVersao.Text = Version_UABLL.getLastVersionDB.ToString();

                if (concluido)
                {
                    logHistory.Add("***  Processo concluído com sucesso  ***");
                    UpdateAutomaticUI.updateLog();
                }

                bStatus.Content = strStatusRodape;

            }
            catch (Exception e)
            {
                strStatus = "Erro: " + e.getExceptionMessage();                
            }
            finally
            {
                 // The final flush ensures the success line or any late entry reaches the
                 // displayed history.
                 updateLog();
            }
            
        }

        /// <summary>
        /// Atualização do Log de Atualização do Banco
        /// </summary>
        public static void updateLog()
        {
            // An entry is appended only when its text is not already somewhere in the history;
            // repeated lines, or lines contained inside earlier ones, appear just once.
            logHistory.ForEach(i => {
                if (!strHistory.Contains(i))
                    strHistory = strHistory + i + Environment.NewLine;
            });
            // Triggers asyncProgress on the UI thread, which copies strHistory into the history
            // box.
            progress.Report(10);
        }

        public void updateRodape()
        {
            bStatus.Content = strStatusRodape;
        }

        /// <summary>
        /// Método responsavel por Limpar/Truncar o Log do Banco
        /// </summary>
        private void callFixLog()
        {
            var returnWarning = "O processo para truncar o log pode travar e/ou danificar o banco de dados, causando perdas irrecuperáveis. É importante que o usuário, antes de prosseguir, faça um backup do banco de dados.";
            MessageBoxResult dialog = MessageBox.Show(returnWarning + Environment.NewLine + Environment.NewLine + "Deseja realmente truncar o log?", "Aviso", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (dialog == MessageBoxResult.Yes)
            {
                AtualizaBancoBLL.fixLog();
                bStatus.Content = "O processo de truncagem do log foi concluído";
                btnFixLog.IsEnabled = false;
            }
        }

        public void startStopMibevioUpdaterService(string ServiceName)
        {
           try
            { 
                // The -w argument is passed to the service when it is started.
                String[] args = { "-w" };

                using ServiceController mibevioService = new ServiceController(ServiceName);                

                // A running service is switched to manual start, uninstalled through
                // UpdateService.exe -u from the application folder, and the UI thread then waits
                // three seconds.
                if (mibevioService.Status == ServiceControllerStatus.Running)
                {
                    bStatus.Content = "Desinstalando serviço de atualização do MibeVio...";

                    ServiceHelper.ChangeStartMode(mibevioService, ServiceStartMode.Manual);

                    string path = Convert.ToString(AppDomain.CurrentDomain.BaseDirectory) + "\\UpdateService.exe";

                    Process.Start(path, "-u");

                    Thread.Sleep(3000);

                    bStatus.Content = "Serviço de atualização do MibeVio desinstalado.";
                }

                // A stopped service is started and set to start automatically; a service in any
                // other state is left as it is.
                if (mibevioService.Status == ServiceControllerStatus.Stopped)
                {
                    bStatus.Content = "Iniciando serviço de atualização do MibeVio...";
                  
                    mibevioService.Start(args);

                    ServiceHelper.ChangeStartMode(mibevioService, ServiceStartMode.Automatic);

                    bStatus.Content = "Serviço de atualização do MibeVio iniciado.";
                }

                // Button visibility is then recomputed from the service's actual state.
                configMibevioUpdaterButtons();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // The window always closes. With updates still pending, nothing is reopened.
                // Otherwise a manual start reopens MibeVio.exe, and an automatic start restores the
                // processes it was given.
                if (Version_UABLL.checkVersionDbUpdate(VersionMibeVio.versionDb()))
                    MessageBox.Show("Ainda existe atualizações de Banco de Dados pendentes. \nExecute todas as atualizações para manter o sistema em funcionamento. \nUpdate Automático verificar versão do banco. O sistema será encerrado.");
                else if (!autoUpdate)
                {
                    // The path assumes BaseDirectory already ends with a separator, which it
                    // normally does.
                    string path = AppDomain.CurrentDomain.BaseDirectory + "MibeVio.exe";
                    if (File.Exists(path))
                    {
                        Process process = new Process();
                        process.StartInfo = new ProcessStartInfo(path);
                        process.Start();
                    }
                    else
                        throw new ExceptionFP("Não foi possível localizar o MibeVio, entre em contato com o suporte");
                }
                else if (openProcesses.Any())
                    restartOpenProcesses();


            }
            catch (ExceptionFP ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnAtualizar_Click(object sender, RoutedEventArgs e)
        {

            callExecutar();
        }

        private void btnFixLog_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                callFixLog();

            }
            catch (Exception p)
            {                
                bStatus.Content = p.getExceptionMessage();
            }
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                Clipboard.Clear();
                Clipboard.SetDataObject(lblHistorico.Text);
                bStatus.Content = "Resultado copiado";
            }
            catch (Exception p)
            {                
                bStatus.Content = p.getExceptionMessage();
            }
        }

        private void txtVersao_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Shift held while double-clicking unlocks the version box so the stored version can
            // be set by hand.
            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                txtVersao.IsEnabled = true;
            }
        }

        private void txtVersao_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {

                if (e.Key == Key.Return)
                {
                    if (String.IsNullOrEmpty(txtVersao.DisplayText))
                        MessageBox.Show("Sem valor na versão");
                    else
                    {
                        // A value that is not a whole number makes int.Parse throw; the message is
                        // shown and the box stays unlocked.
                        Version_UABLL.upLastVersion(int.Parse(txtVersao.DisplayText));
                        txtVersao.IsEnabled = false;
                    }
                }
            }
            catch (Exception p)
            {
                MessageBox.Show(p.getCompleteExceptionMessage());
            }
        }

        private void btnStartService_Click(object sender, RoutedEventArgs e)
        {

            bStatus.Content = string.Empty;
            try
            {

                // The service buttons do nothing unless left Shift is held during the click.
                if (Keyboard.IsKeyDown(Key.LeftShift))
                {
                    // The service is started only when the install helper reports that it is
                    // installed or was installed.
                    if (App.installUpdaterServiceIfNotInstalled())
                    {
                        startStopMibevioUpdaterService("MibeVioUpdater");
                        hideServiceButtons();
                        btnStopService.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnStopService_Click(object sender, RoutedEventArgs e)
        {

            bStatus.Content = string.Empty;
            try
            {
                if (Keyboard.IsKeyDown(Key.LeftShift))
                {
                    startStopMibevioUpdaterService("MibeVioUpdater");
                    hideServiceButtons();
                    btnStartService.Visibility = Visibility.Visible;
                }
            }
            catch (ExceptionFP ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #region Auto Update
        private DispatcherTimer timer;
        private bool autoUpdate;

        /// <summary>
        /// In automatic mode the countdown message replaces the buttons; in manual mode only the
        /// buttons are shown.
        /// </summary>
        private void checkForAutoUpdate()
        {
            try
            {
                layButtons.Visibility = Visibility.Hidden;
                layMesagemAutoUpdate.Visibility = Visibility.Hidden;

                if (autoUpdate)
                {
                    layMesagemAutoUpdate.Visibility = Visibility.Visible;

                    // An automatic run always makes a backup, because callExecutar reads this
                    // checkbox.
                    chkEfetuarBackup.IsChecked = true;

                    timer = new DispatcherTimer();
                    timer.Interval = TimeSpan.FromSeconds(1);
                    timer.Tick += Timer_Tick;
                    timer.Start();
                    btnCancelarAtualizacao.Focus();
                }
                else
                    layButtons.Visibility = Visibility.Visible;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The message is shown before the decrement, so the ticks show 5, 4, 3, 2, 1 and 0
                // and the upgrade starts on the sixth tick, about six seconds after start.
                String time = String.Format("Atualizador automático iniciando em {0} segundos...", interval);
                lblMsgAutoUpdate.Content = time;                
                interval--;
                if (interval < 0)
                {
                    stopTimer();
                    callExecutar();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void stopTimer()
        {
            try
            {
                layMesagemAutoUpdate.Visibility = System.Windows.Visibility.Hidden;
                layButtons.Visibility = Visibility.Visible;

                // timer is null when the window was opened manually, hence the null check.
                timer?.Stop();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void BtnCancelarAtualizacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancelling only stops the countdown and shows the buttons; the user can still
                // start the upgrade by hand.
                stopTimer();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void restartOpenProcesses()
        {
            // One Process object is reused, and each saved entry is started in list order with its
            // text as the file to run.
            Process process = new Process();
            foreach (var item in openProcesses)
            {
                process.StartInfo = new ProcessStartInfo(item);
                process.Start();
            }
        }
        #endregion

    }
}
