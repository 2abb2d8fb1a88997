/*
 * Backup and restore window that runs database backups by hand or on a weekly schedule and keeps
 * itself minimized in the system tray. On load it goes to the tray and counts down a configured
 * delay in minutes; only when that countdown ends are the background workers wired, the saved
 * settings loaded into the controls and the tabs enabled. Backup and restore each run on their own
 * BackgroundWorker but share the path, status and error fields, which the worker thread writes and
 * the UI-thread handlers read. Every settings change is saved at once, and changes to days or hour
 * restart the per-minute schedule timer.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using ProgramaBackup.BLL;
using ProgramaBackup.Entity;
using ProgramaBackup.Util;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using MessageBox = DevExpress.Xpf.Core.DXMessageBox;

namespace ProgramaBackup
{
    public partial class BackupUI : ThemedWindow
    {
        /// <summary>
        /// Schedule timer, replaced on each reschedule; it ticks every minute on the UI thread and
        /// asks the settings whether a backup is due.
        /// </summary>
        private static DispatcherTimer aTimer;
        private NotifyIcon notIcon = new NotifyIcon();

        private readonly BackgroundWorker worker = new BackgroundWorker();
        private readonly BackgroundWorker workerRestore = new BackgroundWorker();
        /// <summary>
        /// Progress text written on the worker thread just before ReportProgress, so the UI-thread
        /// handler shows the message for the current run.
        /// </summary>
        private String strHistory = String.Empty;
        /// <summary>
        /// Backup target for the worker; a restore puts the chosen source file here instead, so the
        /// open-folder button follows whichever ran last.
        /// </summary>
        private String strDestino = String.Empty;
        private String strDestino2 = String.Empty;
        /// <summary>
        /// Error text from the last backup or restore; the workers catch their own exceptions, so
        /// failures reach the UI through this field and not through RunWorkerCompleted.
        /// </summary>
        private string strErro = String.Empty;
        /// <summary>
        /// Starts true so that change events raised while the controls are being filled do not save
        /// half-loaded settings; cleared at the end of loadConfiguracoes.
        /// </summary>
        private bool carregandoConfiguracoes = true;
        private bool zipFile = false;
        /// <summary>
        /// Static lock around writing the delay file, the only place it is taken.
        /// </summary>
        private static readonly object locker = new object();

        public BackupUI()
        {
            InitializeComponent();

            // The workers report just 1 and 100, so a marquee bar is used instead of a percentage.
            pgbProgresso.StyleSettings = new ProgressBarMarqueeStyleSettings();
            lliProgresso.Visibility = Visibility.Hidden;
            btnAbrirDestino.Visibility = Visibility.Hidden;
            lliProgressoRestore.Visibility = Visibility.Hidden;

            // Tags "0" and "1" are what is saved as the startup mode and match the item indexes,
            // so loadConfiguracoes can set SelectedIndex straight from the stored value.
            cbModoAbertura.Items.Add(new DevExpress.Xpf.Editors.ComboBoxEditItem { Content = "Normal", Tag = "0" });
            cbModoAbertura.Items.Add(new DevExpress.Xpf.Editors.ComboBoxEditItem { Content = "Minimizado", Tag = "1" });
            // Stays disabled until the startup countdown ends and settings are loaded.
            TabControl.IsEnabled = false;
        }

        /// <summary>
        /// Set when the type is first used; the startup countdown is measured from this moment.
        /// </summary>
        private static DateTime start = DateTime.Now;

        private static Timer timer;

        /// <summary>
        /// Starts a one-second Windows Forms timer whose ticks drive the startup countdown.
        /// </summary>
        private void Delay()
        {
            timer = new Timer();
            timer.Tick += Timer_Tick;
            timer.Interval = 1000;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Worked example: a delay of 2 minutes and a start at 10:00:00 give an end of
            // 10:02:00; at 10:01:30 the label shows "Aguardando... 30".
            var end = start.AddMinutes(BackupConfigFileBLL.Instance.Delay);
            var total = end.Subtract(System.DateTime.Now).TotalSeconds;
            bStatus.Content = String.Format("Aguardando... {0}", Math.Round(total, 0));
            // The timer is stopped first, so the workers are wired and the settings loaded only
            // once.
            if (total <= 0)
            {
                timer.Stop();
                bStatus.Content = String.Empty;
                configWorkers();
                loadConfiguracoes();
                TabControl.IsEnabled = true;
                // Mode "1" is the minimized entry, so the window is shown only for the normal
                // startup mode.
                if (!BackupConfigBLL.getEstadoInicializacao().Equals("1"))
                    showThisWindow();
            }
        }

        /// <summary>
        /// Attaches the work, progress and completion handlers; each call adds them again, which is
        /// why it runs only once from the countdown.
        /// </summary>
        private void configWorkers()
        {
            try
            {
                //worker
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.WorkerReportsProgress = true;
                worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

                //worker restore
                workerRestore.DoWork += new DoWorkEventHandler(worker_DoWorkRestore);
                workerRestore.WorkerReportsProgress = true;
                workerRestore.ProgressChanged += new ProgressChangedEventHandler(OnProgressChangedRestore);
                workerRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompletedRestore);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Saves the current settings when the window closes.
        /// </summary>
        void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            saveConfiguracoes();
        }

        /// <summary>
        /// Runs on a worker thread; progress 1 shows the message and 100 marks the end, whether the
        /// backup succeeded or threw.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                strErro = String.Empty;
                strHistory = "Realizando backup aguarde...";
                worker.ReportProgress(1);
                // The second path may be empty; gerarBackup has already moved a lone alternative
                // path into the first slot.
                ProgramaBackupBLL.gerarBackup(strDestino, strDestino2, zipFile);
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                strErro = ex.Message;
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Same pattern as the backup worker, with strDestino holding the backup file to restore.
        /// </summary>
        private void worker_DoWorkRestore(object sender, DoWorkEventArgs e)
        {
            try
            {
                strErro = String.Empty;
                strHistory = "Restaurando backup aguarde...";
                workerRestore.ReportProgress(1);
                ProgramaBackupBLL.restaurarBackup(strDestino);
                workerRestore.ReportProgress(100);
            }
            catch (Exception ex)
            {
                strErro = ex.Message;
                workerRestore.ReportProgress(100);
            }
        }

        /// <summary>
        /// Runs on the UI thread; the percentage is ignored and only the shared message is shown.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                lliProgresso.Label = strHistory;
                App.DoEvents();
            }
            catch
            {
                throw;
            }
        }

        private void OnProgressChangedRestore(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                lliProgressoRestore.Label = strHistory;
                App.DoEvents();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Restores the idle state and shows the open-folder button; an empty strErro means the
        /// backup finished without an exception.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnGerarBackup.IsEnabled = true;
            lliProgresso.Visibility = Visibility.Hidden;
            btnAbrirDestino.Visibility = Visibility.Visible;
            if (String.IsNullOrEmpty(strErro))
                bStatus.Content = "Processo finalizado";
            else
                bStatus.Content = strErro;
        }

        /// <summary>
        /// Like the backup completion, but with no open-folder button.
        /// </summary>
        private void worker_RunWorkerCompletedRestore(object sender, RunWorkerCompletedEventArgs e)
        {
            btnRestaurarBackup.IsEnabled = true;
            lliProgressoRestore.Visibility = Visibility.Hidden;
            if (String.IsNullOrEmpty(strErro))
                bStatus.Content = "Processo finalizado";
            else
                bStatus.Content = strErro;
        }

        /// <summary>
        /// Throws only when both destinations are blank; one filled path is enough.
        /// </summary>
        private void validForm()
        {
            if (txtDestino.DisplayText.isEmptyForBackup() &&
                    txtDestino2.DisplayText.isEmptyForBackup())
                throw new Exception("Escolha um caminho de destino");
        }

        private void validFormRestore()
        {
            if (txtOrigem.DisplayText.isEmptyForBackup())
                throw new Exception("Selecione o arquivo de backup para restaurar");
        }

        /// <summary>
        /// Errors from validation or from starting the worker are shown in the status bar.
        /// </summary>
        private void btnGerarBackup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                zipFile = chkCompactarArquivo.IsChecked.HasValue && chkCompactarArquivo.IsChecked.Value;
                gerarBackup(txtDestino.Text, txtDestino2.Text);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Shared by the button and the schedule timer, so it reads the compression checkbox itself
        /// rather than relying on the value set by the click.
        /// </summary>
        private void gerarBackup(string path, string pathAlternativo)
        {
            validForm();
            SetUpTrayIcon(true);
            lliProgresso.Visibility = Visibility.Visible;
            btnAbrirDestino.Visibility = Visibility.Hidden;
            btnGerarBackup.IsEnabled = false;
            strDestino = path;
            strDestino2 = pathAlternativo;
            zipFile = chkCompactarArquivo.IsChecked.Value;
            // Worked example: with a blank first path and "E:\Bkp\db.bak" as the second, the
            // backup is written to "E:\Bkp\db.bak" and the second slot becomes empty.
            if (strDestino.isEmptyForBackup())
            {
                strDestino = strDestino2;
                strDestino2 = String.Empty;
            }
            App.DoEvents();
            // If a backup is still running, RunWorkerAsync throws and the caller puts the message
            // in the status bar.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Validates, locks the button and starts the restore worker with the chosen file in
        /// strDestino.
        /// </summary>
        private void btnRestaurarBackup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validFormRestore();
                lliProgressoRestore.Visibility = Visibility.Visible;
                btnRestaurarBackup.IsEnabled = false;
                strDestino = txtOrigem.Text;
                App.DoEvents();
                workerRestore.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        private void btnAbrirDestino_Click(object sender, RoutedEventArgs e)
        {
            // Opens the folder holding strDestino, not the file itself.
            System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(strDestino));
        }

        private void btnLocalizarOrigem_Click(object sender, RoutedEventArgs e)
        {
            // Lets the user pick an existing .bak file, starting from the application folder.
            OpenFileDialog fbd = new OpenFileDialog();
            fbd.InitialDirectory = Convert.ToString(AppDomain.CurrentDomain.BaseDirectory);
            fbd.Multiselect = false;
            fbd.DefaultExt = ".bak";
            fbd.Filter = "Backup SQL (*.bak)|*.bak|All files(*.*)|*.*";
            fbd.CheckFileExists = true;
            fbd.CheckPathExists = true;
            DialogResult result = fbd.ShowDialog();
            if (result.Equals(System.Windows.Forms.DialogResult.OK))
            {
                txtOrigem.Text = fbd.FileName;
            }
        }

        /// <summary>
        /// Stores the path from the dialog, or the old one if cancelled, and saves at once.
        /// </summary>
        private void btnLocalizar_Click(object sender, RoutedEventArgs e)
        {
            txtDestino.EditValue = showSaveDialog(chkDiaSemanaLocal1.IsChecked.Value, txtDestino.DisplayText.ToString());
            saveConfiguracoes();
        }

        private void btnLocalizar2_Click(object sender, RoutedEventArgs e)
        {
            txtDestino2.Text = showSaveDialog(chkDiaSemanaLocal2.IsChecked.Value, txtDestino2.DisplayText.ToString());
            saveConfiguracoes();
        }

        /// <summary>
        /// The proposed name and extension come from the compression setting and the weekday
        /// option, and the first character of the generated name is dropped. Cancelling returns the
        /// path passed in unchanged.
        /// </summary>
        private String showSaveDialog(bool nameDiaSemana, String path)
        {
            SaveFileDialog fbd = new SaveFileDialog();
            fbd.InitialDirectory = Convert.ToString(AppDomain.CurrentDomain.BaseDirectory);
            fbd.DefaultExt = ProgramaBackupBLL.getFileExtension(chkCompactarArquivo.IsChecked.Value);
            fbd.Filter = ProgramaBackupBLL.getFilterWindow(chkCompactarArquivo.IsChecked.Value);
            fbd.FileName = ProgramaBackupBLL.getFileNameSemExtensao(chkCompactarArquivo.IsChecked.Value, nameDiaSemana).Substring(1);
            fbd.CheckPathExists = true;
            DialogResult result = fbd.ShowDialog();
            if (result.Equals(System.Windows.Forms.DialogResult.OK))
                path = fbd.FileName;
            return path;
        }

        private void cbModoAbertura_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Saves only after loading and once both items exist, so selection changes while the
            // list is being filled or loaded are ignored.
            if (!carregandoConfiguracoes && cbModoAbertura.Items.Count.Equals(2))
                saveConfiguracoes();
        }

        private void chkSemana_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!carregandoConfiguracoes)
            {
                // Saved before rescheduling because startAgendamento reads the days from stored
                // settings, not from the checkboxes.
                saveConfiguracoes();
                startAgendamento();
            }
        }

        private void txtHora_LostFocus(object sender, RoutedEventArgs e)
        {
            // Saves and reschedules only when the time of day really changed, so simply leaving
            // the field does nothing.
            if (txtHora.getDateTimeValueForBackup().TimeOfDay != BackupConfigBLL.getHoraBackup().TimeOfDay)
            {
                saveConfiguracoes();
                startAgendamento();
            }
        }

        private void chkDiaSemanaLocal1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!carregandoConfiguracoes)
                saveConfiguracoes();
        }

        private void chkDiaSemanaLocal2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!carregandoConfiguracoes)
                saveConfiguracoes();
        }

        private void saveConfiguracoes()
        {
            try
            {
                if (carregandoConfiguracoes) return;
                // Paths are stored as folders: "D:\Bkp\base.bak" is saved as "D:\Bkp", while a
                // blank field keeps its raw text.
                var config = new BackupConfig()
                {
                    CaminhoBackup = txtDestino.DisplayText.isEmptyForBackup() ? txtDestino.Text : System.IO.Path.GetDirectoryName(txtDestino.Text),
                    CaminhoBackupAlternativo = txtDestino2.DisplayText.isEmptyForBackup() ? txtDestino2.Text : System.IO.Path.GetDirectoryName(txtDestino2.Text),
                    EstadoInicializacao = (cbModoAbertura.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? String.Empty,
                    HoraBackup = txtHora.getDateTimeValueForBackup(),
                    DiasSemana = ToolProgramaBackup.getFlagDiaSemanaForBackup(false, chkSegunda.IsChecked.Value, chkTerca.IsChecked.Value, chkQuarta.IsChecked.Value, chkQuinta.IsChecked.Value, chkSexta.IsChecked.Value, chkSabado.IsChecked.Value, chkDomingo.IsChecked.Value),
                    DiaSemanaLocal1 = chkDiaSemanaLocal1.IsChecked.Value,
                    DiaSemanaLocal2 = chkDiaSemanaLocal2.IsChecked.Value,
                    CompactarArquivo = chkCompactarArquivo.IsChecked.HasValue && chkCompactarArquivo.IsChecked.Value
                };
                BackupConfigBLL.saveConfiguracoes(config);
                saveDelayToFile();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        private void saveDelayToFile()
        {
            try
            {
                lock (locker)
                {
                    // The delay in minutes is read from the text box and written to the config
                    // file that the startup countdown reads.
                    BackupConfigFileBLL.Instance.Delay = txtDelay.Text.toIntForBackup();
                    BackupConfigFileBLL.writeBackupConfigFile();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        private void loadConfiguracoes()
        {
            try
            {
                carregandoConfiguracoes = true;
                txtDestino.EditValue = BackupConfigBLL.loadCaminhoBackupPrincipal();
                txtDestino2.EditValue = BackupConfigBLL.loadCaminhoBackupAlternativo();
                // The stored startup mode, "0" or "1", becomes the combo index.
                cbModoAbertura.SelectedIndex = BackupConfigBLL.getEstadoInicializacao().toIntForBackup();
                txtHora.EditValue = BackupConfigBLL.getHoraBackup();

                // Weekdays are a bit mask, Monday in bit 0x1 up to Sunday in 0x40; for example
                // 0x15 (21) checks Monday, Wednesday and Friday.
                int diasSemana = BackupConfigBLL.getDiasSemana();
                chkSegunda.IsChecked = ((diasSemana & 0x1) > 0);
                chkTerca.IsChecked = ((diasSemana & 0x2) > 0);
                chkQuarta.IsChecked = ((diasSemana & 0x4) > 0);
                chkQuinta.IsChecked = ((diasSemana & 0x8) > 0);
                chkSexta.IsChecked = ((diasSemana & 0x10) > 0);
                chkSabado.IsChecked = ((diasSemana & 0x20) > 0);
                chkDomingo.IsChecked = ((diasSemana & 0x40) > 0);

                chkDiaSemanaLocal1.IsChecked = BackupConfigBLL.getDiaSemanaLocal1();
                chkDiaSemanaLocal2.IsChecked = BackupConfigBLL.getDiaSemanaLocal2();
                chkCompactarArquivo.IsChecked = BackupConfigBLL.getCompactarArquivo();

                txtDelay.Text = BackupConfigFileBLL.Instance.Delay.ToString();

                // Scheduled before the flag is cleared, so the change events from filling the
                // checkboxes do not save or reschedule again.
                startAgendamento();

                carregandoConfiguracoes = false;
            }
            catch (Exception ex)
            {
                // Cleared on failure too, so later edits can still be saved.
                carregandoConfiguracoes = false;
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Reads the saved days, stops any running schedule and starts a new one only when at least
        /// one day is set; a mask of 0 leaves no timer.
        /// </summary>
        private void startAgendamento()
        {
            int diasSemana = BackupConfigBLL.getDiasSemana();
            stopTimer();
            if (diasSemana > 0)
                setTimer();
        }

        private void setTimer()
        {
            // A new timer is made each time; the previous one has already been stopped by
            // stopTimer.
            aTimer = new DispatcherTimer();
            aTimer.Tick += new EventHandler(aTimer_Tick);
            aTimer.Interval = new TimeSpan(0, 1, 0);
            aTimer.Start();
        }

        private void stopTimer()
        {
            if (aTimer != null)
                aTimer.Stop();
        }

        /// <summary>
        /// Every minute the settings decide whether a backup is due; paths come from stored
        /// settings, not from the text boxes.
        /// </summary>
        private void aTimer_Tick(object source, EventArgs e)
        {
            try
            {
                if (BackupConfigBLL.isTimeBackup())
                {
                    String strDestino = BackupConfigBLL.loadCaminhoBackupPrincipal();
                    String strDestino2 = BackupConfigBLL.loadCaminhoBackupAlternativo();
                    gerarBackup(strDestino, strDestino2);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Startup order: tray icon, hide to tray, then the countdown that later loads the
        /// settings.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SetUpTrayIcon();
                minimizeToTray();
                Delay();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessageForBackup();
            }
        }

        /// <summary>
        /// Hides the window into the tray. The save call returns at once while settings are still
        /// loading.
        /// </summary>
        private void minimizeToTray()
        {
            WindowState = WindowState.Minimized;
            notIcon.Visible = true;
            ShowInTaskbar = false;
            Hide();
            notIcon.ShowBalloonTip(2);
            saveConfiguracoes();
        }

        /// <summary>
        /// Acts only when minimized, undoing minimizeToTray.
        /// </summary>
        public void showThisWindow()
        {
            if (WindowState.Minimized.Equals(WindowState))
            {
                Show();
                notIcon.Visible = false;
                ShowInTaskbar = true;
                WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Click handler on the tray icon; restores the window.
        /// </summary>
        private void PrincipalUI_Resize(object sender, EventArgs e)
        {
            showThisWindow();
        }

        /// <summary>
        /// Any minimize sends the window to the tray instead of the taskbar.
        /// </summary>
        private void DXWindow_StateChanged(object sender, EventArgs e)
        {
            if (WindowState.Equals(WindowState.Minimized))
                minimizeToTray();
        }

        /// <summary>
        /// Switches the extension in both destination paths to match the compression choice, then
        /// saves.
        /// </summary>
        private void ChkCompactarArquivo_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            txtDestino.EditValue = ProgramaBackupBLL.changeExtensionFile(txtDestino.DisplayText, chkCompactarArquivo.IsChecked.Value);
            txtDestino2.EditValue = ProgramaBackupBLL.changeExtensionFile(txtDestino2.DisplayText, chkCompactarArquivo.IsChecked.Value);
            saveConfiguracoes();
        }

        private void txtDelay_LostFocus(object sender, RoutedEventArgs e)
        {
            saveConfiguracoes();
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            WindowState = WindowState.Normal;
            ShowInTaskbar = true;
            notIcon.Visible = false;
        }

        /// <summary>
        /// Sets the tray tooltip and balloon to the processing or idle text and shows the balloon
        /// for 3000 ms.
        /// </summary>
        public void updateNotifyIcon(bool backupAtivo = false)
        {
            if (backupAtivo)
            {
                notIcon.BalloonTipTitle = "Mibevio - Backup(Processando)";
                notIcon.BalloonTipText = "Executando em segundo plano";
                notIcon.Text = "Mibevio - Backup(Processando)";
            }
            else
            {
                notIcon.BalloonTipTitle = "Mibevio - Backup";
                notIcon.BalloonTipText = "Executando em segundo plano";
                notIcon.Text = "Mibevio - Backup";
            }
            notIcon.ShowBalloonTip(3000);
        }

        /// <summary>
        /// Loads the icon from the application resources, sets the tooltip state and hooks the icon
        /// click to restore the window.
        /// </summary>
        private void SetUpTrayIcon(bool backupAtivo = false)
        {
            var iconStreamInfo = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/ProgramaBackup;component/backup.ico"));
            notIcon.Icon = new System.Drawing.Icon(iconStreamInfo.Stream);
            updateNotifyIcon(backupAtivo);

            notIcon.Click += new System.EventHandler(this.PrincipalUI_Resize);
        }
    }
}
