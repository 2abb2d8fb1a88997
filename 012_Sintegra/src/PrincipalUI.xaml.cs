/*
 * Main window of the Sintegra module: it fills the form from saved configuration and the current
 * login, then runs generation on a shared static BackgroundWorker. On Generate, the form values
 * are copied into fields, the configuration is saved and the worker starts. worker_DoWork reads
 * those fields on the worker thread and calls SintegraBLL.gerarSintegra. updateLog merges
 * SintegraBLL's message lists into its history and error strings, and ReportProgress then has
 * OnProgressChanged show them. Closing the window while the worker is busy asks for confirmation;
 * otherwise the process exits.
 */
using BLL;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Ribbon;
using Entity;
using MibeVio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace Sintegra {
    public partial class PrincipalUI : DXRibbonWindow {
        /// <summary>
        /// Static, so every instance of this window shares one worker and its IsBusy state;
        /// configWorker attaches this instance's handlers to it.
        /// </summary>
        public static readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Reset to 0 at the start of each run; configWorker copies its value once into
        /// SintegraBLL.step.
        /// </summary>
        public static int step = 0;

        public PrincipalUI() {
            InitializeComponent();
            
            // The splash screen stays up until the finally block hides it, even if loading the
            // configuration throws.
            MibeVio.App.initializeSplashScreen("Inicializando componentes...");

            try {

                configWorker();
                Entity.CommonVr.setSplashScreenState("Carregando configurações...");
                config = BLL.Configs.Sintegra_ConfigBLL.get();
                Entity.CommonVr.setSplashScreenState("Iniciando módulo Sintegra...");

                txtDestino.Text = config.CaminhoPadrao;
                // Default period is the whole previous calendar month, from its first day to its
                // last.
                txtDataIN.EditValue = DateTime.Now.AddMonths(-1).startOfMonth();
                txtDataFN.EditValue = DateTime.Now.AddMonths(-1).endOfMonth();
                txtDataInventario.IsEnabled = false;

                cbFiltroDataEntradas.Items.AddRange(EnumExtends<Movimento.FiltroDataEntradaSpedSintegraEnumerator>.toList(true, false).Distinct().Select(i => ((Enum)i).getItemFromEnum()).ToArray());
                cbFiltroDataSaidas.Items.AddRange(EnumExtends<Entity.Enumerators.SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator>.toList(true, false).Distinct().Select(i => ((Enum)i).getItemFromEnum()).ToArray());
                cbFiltroFinalidade.Items.AddRange(EnumExtends<FinalidadeArquivo>.toList(true, false).Select(i => ((Enum)i).getItemFromEnum()).ToArray());

                // Filters start at the values saved by the last generation, which execSintegra
                // writes back to config.
                cbFiltroDataEntradas.selectIndexFromIntValue(config.FiltroDataEntrada);
                cbFiltroDataSaidas.selectIndexFromIntValue(config.FiltroDataSaida);
                cbFiltroFinalidade.selectIndexFromIntValue(config.FiltroFinalidade);

                txtFilial.EditValue = Login.get.Filial.Codigo;
                lblFilial__Nome.Label = Login.get.Filial.Nome;
                
            } catch (Exception ex) {
                System.Windows.MessageBox.Show("Erro: " + ex.getExceptionMessage(), "");
            } finally {

                // The finally block runs whether or not setup failed, so the error box starts
                // hidden and the buttons are enabled even after an error message.
                groupBoxErros.Visibility = Visibility.Collapsed;
                
                CommonVr.hideSplashScreen();

                enableButtons(true);
            }
        }

        /// <summary>
        /// These fields hold the form values as they were when execSintegra ran. worker_DoWork
        /// reads them off the UI thread, and biEmail_ItemClick reuses the period and folder of the
        /// last generation.
        /// </summary>
        private DateTime dateFrom = Tool.getDefaultDateTime();
        private DateTime dateTo = Tool.getDefaultDateTime();
        private bool gerarInventario = false;
        private bool gerarRegistroIpi = false;
        private DateTime dataInventario = Tool.getDefaultDateTime();
        private int finalidadeSintegra = 0;
        private string strCaminho = String.Empty;
        /// <summary>
        /// Falls back to an empty string when the branch's accountant email is empty.
        /// </summary>
        private string email = Login.get.Filial.Contador_Email.isNotEmpty() ? Login.get.Filial.Contador_Email : String.Empty;
        private Entity.Configs.Sintegra_Config config = new Entity.Configs.Sintegra_Config();

        private void OnLoaded(object sender, RoutedEventArgs e) { // Evento carregado em tela.
            try {
                // Runs on Loaded so the window's template parts exist when they are searched by
                // name.
                removeCloseButton();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void DXRibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) { // Evento fechar em tela.
            // callEncerrar returns false only when the user declines to stop a running generation,
            // and that cancels the close; in the other cases the process exits.
            bool canExit = callEncerrar();
            if (!canExit)
                e.Cancel = true;
        }

        private void configWorker() {
            lblHistorico.Text = lblErros.Text = string.Empty;
            BLL.SintegraBLL.strHistory = BLL.SintegraBLL.strError = string.Empty;
            // Handlers are attached to the static worker each time a window is constructed.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            SintegraBLL.step = step;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e) {

            step = 0;

            try {

                // The end date is widened to the end of its day so the last day of the period is
                // fully included.
                SintegraBLL.gerarSintegra(new DateRangeVr(dateFrom, dateTo.endOfDay()), worker, gerarInventario, dataInventario, gerarRegistroIpi, finalidadeSintegra, config.NaoDestacarIcmsEntrada);

            } catch (Exception ex) {
                // Errors are turned into a user message through SintegraBLL instead of being
                // thrown, so the worker completes normally.
                SintegraBLL.criaMensagemUsuario(worker, "Erro: " + ex.getExceptionMessage(), true);
            } finally {
                // Runs in finally so that messages gathered before a failure are still shown.
                updateLog();
            }
        }
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e) {
            lblHistorico.Dispatcher.Invoke(new Action(() => {
                lblHistorico.Text = BLL.SintegraBLL.strHistory;
                scrollViewer1.ScrollToEnd();
            }), null);

            lblErros.Dispatcher.Invoke(new Action(() => {
                // The error box is shown only while SintegraBLL's error list has entries.
                if (BLL.SintegraBLL.errorHistory.Count.isNotZero())
                    groupBoxErros.Visibility = Visibility.Visible;
                else
                    groupBoxErros.Visibility = Visibility.Collapsed;

                lblErros.Text = BLL.SintegraBLL.strError;
                scrollViewer2.ScrollToEnd();
            }), null);

            // OnProgressChanged does not read the progress percentage; it copies SintegraBLL's
            // full history and error text into the labels on each report.
            App.DoEvents();
        }
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            try {

                this.Dispatcher.Invoke(new Action(() => {
                    activeProgBar(false);
                    enableButtons(true);
                    // Only the history string is cleared; the label keeps its text until the next
                    // progress report replaces it.
                    SintegraBLL.strHistory = string.Empty;
                    App.DoEvents();
                }), null);

            } catch { }
        }

        #region novoMovimento

        private void enableButtons(bool ativar) {
            // Locks or unlocks every input together, so the parameters cannot change while the
            // worker reads them.
            biGerar.IsEnabled = cbFiltroDataSaidas.IsEnabled = cbFiltroFinalidade.IsEnabled = ativar;
            cbFiltroDataEntradas.IsEnabled = chkGerarRegistroIpi.IsEnabled = chkGerarInventario.IsEnabled = btnLocalizar.IsEnabled = txtDestino.IsEnabled = txtDataIN.IsEnabled = txtDataFN.IsEnabled =  ativar;
        }

        private void removeCloseButton() {
            // Queued on the dispatcher, so it runs after the current handler. It hides the
            // window's close button and the PART_Buttons grid, leaving the ribbon's Encerrar item
            // or the Closing event as ways to leave.
            this.Dispatcher.BeginInvoke(new Action(() => {
                var closeButton = (Button)LayoutHelper.FindElementByName(this, DevExpress.Xpf.Core.DXWindow.ButtonParts.PART_CloseButton.ToString());
                if (closeButton != null) {
                    closeButton.IsHitTestVisible = false;
                    closeButton.Opacity = 0;
                    closeButton.Visibility = Visibility.Collapsed;
                }

                var PART_Buttons = (Grid)LayoutHelper.FindElementByName(this, "PART_Buttons");
                if (PART_Buttons != null)
                    PART_Buttons.Visibility = Visibility.Collapsed;
            }));
        }

        private void biEncerrar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { // Encerrar
            callEncerrar();
        }

        /// <summary>
        /// Prepares for a run: locks the inputs, clears the status bar, and empties both the
        /// message lists and the strings built from them.
        /// </summary>
        private void defaultSyncButtonAction() {
            enableButtons(false);
            bStatus.Content = string.Empty;
            clearHistoricos(false);
        }

        public bool callEncerrar() {
            try {
                // While a generation is running, the user must confirm before the process exits.
                // Answering No returns false and keeps the window open.
                if (worker.IsBusy) {
                    if (System.Windows.MessageBox.Show("Foi detectada uma geração de dados no momento. Deseja realmente interrompe-la?", "",
                        MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(MessageBoxResult.Yes))
                        Environment.Exit(0);
                    else
                        return false;
                } else
                    Environment.Exit(0);
                return false;
            } catch {
                Environment.Exit(0);
                return false;
            }
        }
        private void validForm() {
            if (txtDestino.Text.isEmpty())
                throw new ExceptionFP("Local de destino é obrigatório.");
        }
        private void execSintegra() {
            // Validation runs before the buttons are disabled, so a missing destination leaves the
            // form usable.
            validForm();

            defaultSyncButtonAction();

            dateFrom = txtDataIN.getDateTimeValue();
            dateTo = txtDataFN.getDateTimeValue();
            gerarRegistroIpi = chkGerarRegistroIpi.IsChecked.Value;
            // A null IsChecked counts as unchecked.
            gerarInventario = (chkGerarInventario.IsChecked != null && chkGerarInventario.IsChecked.Value);
            dataInventario = txtDataInventario.getDateTimeValue().endOfDay();
            finalidadeSintegra = cbFiltroFinalidade.getIntValue();

            strCaminho = txtDestino.DisplayText;
            // Makes sure the path ends with a backslash, so that "C:\Out" becomes "C:\Out\" before
            // it is stored in config and used by the email window.
            if (!strCaminho.Substring(strCaminho.Length - 1).Equals("\\"))
                strCaminho += "\\";
            config.CaminhoPadrao = strCaminho;
            config.FiltroDataEntrada = cbFiltroDataEntradas.getIntValue();
            config.FiltroDataSaida = cbFiltroDataSaidas.getIntValue();
            config.FiltroFinalidade = finalidadeSintegra;
            // Settings are saved before the worker starts, so they persist even if generation
            // fails.
            BLL.Configs.Sintegra_ConfigBLL.save(config);

            activeProgBar(true);

            worker.RunWorkerAsync();
        }

        private void biGerar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                // Generation is refused until a default cost price table is configured. A click
                // while the worker is busy does nothing.
                if (BLL.Configs.Tabela_Preco_ConfigBLL.get().Tabela_Padrao_Custo.isEmpty())
                    bStatus.Content = "Tabela de preço de custo padrão da filial não foi configurada.";                
                else if (!worker.IsBusy)
                    execSintegra();
            } catch (ExceptionFP ex) {
                bStatus.Content = ex.Message;
                // Re-enables the inputs in case the ExceptionFP came after defaultSyncButtonAction
                // disabled them. Other exception types are not caught here.
                enableButtons(true);
            }
        }

        private void btnLocalizar_Click(object sender, RoutedEventArgs e) {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK) //Check for the dialog result, not the selected path.
                txtDestino.Text = dlg.SelectedPath;
        } //localizar

        //abrir pasta destino
        private void biOpenDestino_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                // Throws when the path is not usable; the message goes to the status bar.
                SintegraBLL.valCaminhoDestino(txtDestino.Text);
                // Checks and opens the folder currently in the text box.
                System.Diagnostics.Process.Start(txtDestino.Text);
            } catch (Exception ex) {
                bStatus.Content = ex.Message;
            }
        }

        public bool openConfigWindow() {
            var sintegraConfigWindow = new Sintegra_ConfigUI();
            sintegraConfigWindow.ShowDialog();

            // The configuration is reloaded only when the dialog confirms. Otherwise this window
            // keeps the config object it already had.
            if (sintegraConfigWindow.DialogResult.GetValueOrDefault()) {
                config = BLL.Configs.Sintegra_ConfigBLL.get();
                bStatus.Content = "Configurações salvas!";
            }

            return sintegraConfigWindow.DialogResult.GetValueOrDefault();
        }

        //configurar
        public void callConfigurar() {
            try {
                openConfigWindow();
            } catch (Exception ex) {
                CommonVr.hideSplashScreen();
                System.Windows.MessageBox.Show("Erro: " + ex.getExceptionMessage(), "");
            }
        }

        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            callConfigurar();
        }

        private void ChkGerarInventario_Checked(object sender, RoutedEventArgs e) {
            try {
                llyInventario.Visibility = Visibility.Visible;
                txtDataInventario.IsEnabled = true;
                // The inventory date defaults to the end of the selected period.
                txtDataInventario.EditValue = txtDataFN.EditValue;
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkGerarInventario_Unchecked(object sender, RoutedEventArgs e) {
            try {
                llyInventario.Visibility = Visibility.Collapsed;
                txtDataInventario.IsEnabled = false;
                txtDataInventario.EditValue = null;
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biEmail_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            // Uses the folder and period of the last generation from this window; strCaminho stays
            // empty until one has run.
            var window = new EnviarEmail(this.strCaminho, this.email, new DateRangeVr(this.dateFrom, this.dateTo));
            window.ShowDialog();
        }

        private void biConfigurarCfop_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                // The current date filter selections are written to the login object before the
                // CFOP/CST window opens, together with the period from the date boxes.
                Login.get.FiltroEntradasSpedSintegra = (Entity.Movimento.FiltroDataEntradaSpedSintegraEnumerator)cbFiltroDataEntradas.getIntValue();
                Login.get.FiltroSaidasSpedSintegra = (Entity.Enumerators.SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator)cbFiltroDataSaidas.getIntValue();
                var window = new MibeVio.Estoque.Entrada.FiscalUIs.CfopCstFieldConfigUI(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());
                window.ShowDialog();
            } catch (Exception ex) {
                CommonVr.hideSplashScreen();
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        #endregion

        public void updateLog() {
            // Example: with strHistory "A\nB\n", an item "B" is skipped because "\nA\nB\n"
            // contains "\nB\n", while an item "C" gives "A\nB\nC\n". Prefixing a newline lets the
            // first line match too.
            BLL.SintegraBLL.logHistory.ForEach(delegate (String i) {
                // A message already present as a line in the text is not appended again, so a
                // repeated line shows once.
                if (!(Environment.NewLine + BLL.SintegraBLL.strHistory).Contains(Environment.NewLine + i + Environment.NewLine))
                    BLL.SintegraBLL.strHistory += i + Environment.NewLine;
            });

            // Error messages follow the same rule, applied to strError.
            BLL.SintegraBLL.errorHistory.ForEach(delegate (String i) {
                if (!(Environment.NewLine + BLL.SintegraBLL.strError).Contains(Environment.NewLine + i + Environment.NewLine))
                    BLL.SintegraBLL.strError += i + Environment.NewLine;
            });

            // The report fires OnProgressChanged, which shows the updated strings; this is how the
            // log reaches the labels.
            worker.ReportProgress(49);
        }
        private void activeProgBar(bool Ativar) {
            if (Ativar) {
                progBar.Visibility = Visibility.Visible;
                // A marquee style shows activity without a known percentage; hiding the bar resets
                // its value to 0.
                progBar.StyleSettings = new DevExpress.Xpf.Editors.ProgressBarMarqueeStyleSettings();
            } else {
                progBar.Visibility = Visibility.Collapsed;
                progBar.Value = 0;
            }
            App.DoEvents();
        }

        /// <summary>
        /// Both the source lists and the strings built from them are cleared, so updateLog cannot
        /// bring back messages from an earlier run.
        /// </summary>
        private void clearHistoricos(bool timer = false) {
            BLL.SintegraBLL.errorHistory.Clear();
            BLL.SintegraBLL.strError = String.Empty;

            BLL.SintegraBLL.logHistory.Clear();
            BLL.SintegraBLL.strHistory = String.Empty;

            lblErros.Dispatcher.Invoke(new Action(() => {
                groupBoxErros.Visibility = Visibility.Collapsed;
            }), null);
        }
    }
}
