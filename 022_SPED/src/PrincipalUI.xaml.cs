/*
 * Collects the settings for a SPED generation run: period, SPED models, inventory, Bloco K,
 * destination folder and entry/exit date filters. It validates them, saves the screen settings to
 * SPED_Config, and then runs SpedBLL.gerarSPED on the shared static BackgroundWorker. Private
 * fields are written on the UI thread before RunWorkerAsync and read on the worker thread.
 * Progress reaches the screen through static text and lists on SpedBLL, which OnProgressChanged
 * copies into the history and error labels through the dispatcher. The constructor must call
 * runWorker before any run so the worker handlers are attached, and closing the window ends the
 * whole process.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.IO;
using System.ComponentModel;
using MibeVio.Estoque.Entrada.FiscalUIs;
using MibeVio;

using DevExpress.Xpf.Editors;
using Util;

using Util.Collections;
using Entity;
using BLL.Configs;
using Entity.Configs;
using System.Windows.Forms;
using BLL.Sped;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;

namespace SPED {
    public enum GroupAlignment { Left, Right}

    public partial class PrincipalUI : ThemedWindow
    {
        /// <summary>
        /// Static, so one worker serves every instance of the window; runWorker attaches its
        /// handlers and turns on progress reporting, which updateLog's ReportProgress call depends
        /// on.
        /// </summary>
        public static readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Copied from SpedBLL.TAKE once, when the type is initialized; later changes to
        /// SpedBLL.TAKE are not seen here.
        /// </summary>
        public static int TAKE = SpedBLL.TAKE;

        /// <summary>
        /// Reset to 0 at the start of each run; runWorker copies the value into SpedBLL.step when
        /// the window is built.
        /// </summary>
        public static int step = 0;

        /// <summary>
        /// Set in biGerar_ItemClick to the same sum as modelosSped; the worker is given
        /// modelosSped, not this field.
        /// </summary>
        public static int modeloSped = 0;
        /// <summary>
        /// Covers the start date up to the end of the final day; it is replaced on every
        /// generation.
        /// </summary>
        private DateRangeVr periodo = new DateRangeVr();

        /// <summary>
        /// These run options are captured from the controls just before RunWorkerAsync and only
        /// read by the worker afterwards.
        /// </summary>
        private bool gerarInventario;
        private DateTime dataInventario;
        private int motivoInventario;
        private bool gerarBlocoK = false;

        /// <summary>
        /// Loaded in the constructor, reloaded after either configuration dialog, and written back
        /// by saveConfigsTela.
        /// </summary>
        private static SPED_Config config = new SPED_Config();
        /// <summary>
        /// Ends with a backslash once biGerar_ItemClick or biOpenDestino_ItemClick has set it;
        /// while empty, saveConfigsTela leaves the stored default path untouched.
        /// </summary>
        private string strCaminho = string.Empty;        
        private int modelosSped = 0;
        public PrincipalUI()
        {
            InitializeComponent();

            // The splash screen opened here is hidden in the finally block, so it closes even if
            // loading fails.
            MibeVio.App.initializeSplashScreen("Inicializando componentes...");

            try
            {
                // Handlers must be attached before the first RunWorkerAsync; this also clears both
                // labels and the SpedBLL texts.
                runWorker();
                Entity.CommonVr.setSplashScreenState("Carregando configurações...");
                config = SPED_ConfigBLL.get();

                Entity.CommonVr.setSplashScreenState("Iniciando módulo SPED...");
                this.txtFilial.EditValue = Login.get.Filial.Codigo;
                this.lblFilial__Nome.Label = Login.get.Filial.Nome;
                this.txtDestino.Text = config.CaminhoPadrao;


                // Defaults to the previous calendar month; e.g. on 15 March the range is the start
                // of 1 February to the end of February.
                this.txtDataIN.EditValue = DateTimeExtension.startOfMonth(DateTime.Now.AddMonths(-1));
                this.txtDataFN.EditValue = DateTimeExtension.endOfMonth(DateTime.Now.AddMonths(-1));

                this.txtDataInventario.IsEnabled = false;

                // Each list is built from the enum values, with duplicates removed by Distinct,
                // and each value is turned into a combo item by getItemFromEnum.
                this.cbFiltroDataEntradas.Items.AddRange(EnumExtends<Movimento.FiltroDataEntradaSpedSintegraEnumerator>.toList(true, false).Distinct().Select(i => ((Enum)i).getItemFromEnum()).ToArray());
                this.cbFiltroDataSaidas.Items.AddRange(EnumExtends<Entity.Enumerators.SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator>.toList(true, false).Distinct().Select(i => ((Enum)i).getItemFromEnum()).ToArray());
                this.cbMotivoInventario.Items.AddRange(EnumExtends<Entity.Sped.EFD_ICMS_IPI.RegistroH005.MOTIVO>.toList(true, false).Distinct().Select(i => ((Enum)i).getItemFromEnum()).ToArray());

                // Restores the filters last saved to the config, matching items by their int
                // value.
                this.cbFiltroDataEntradas.selectIndexFromIntValue(config.FiltroDataEntrada);
                this.cbFiltroDataSaidas.selectIndexFromIntValue(config.FiltroDataSaida);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
            finally {
                // Runs whether or not loading succeeded, so the window always ends up usable with
                // its controls enabled.
                this.groupBoxErros.Visibility = Visibility.Hidden;

                CommonVr.hideSplashScreen();

                enableButtons(true);
            }

            
         
        }

        private void DXRibbonWindow_Closing(object sender, CancelEventArgs e)
        {
            // The close is cancelled only when callEncerrar returns false, that is, when the user
            // chooses not to interrupt a running generation.
            bool resp = callEncerrar();
            if (!resp)
                e.Cancel = true;
        }

        private void runWorker()
        {
            // The chained assignment empties both labels and both SpedBLL text buffers in one
            // statement.
            lblHistorico.Text = lblErros.Text = SpedBLL.strHistory = SpedBLL.strError = string.Empty;

            worker.DoWork += worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += OnProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;

            SpedBLL.step = step;
        }

        /// <summary>
        /// Runs on the worker thread. An exception is turned into a user message through
        /// criaMensagemUsuario, and updateLog sits in finally so the log is reported after both
        /// success and failure.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            step = 0;

            try
            {
                SpedBLL.gerarSPED(strCaminho, periodo, modelosSped, gerarInventario, dataInventario, motivoInventario, worker, gerarBlocoK);
            }
            catch (Exception ex)
            {                
                SpedBLL.criaMensagemUsuario(worker, "Erro: " + ex.getExceptionMessage(), true);                
            }
            finally
            {
                updateLog();
            }
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {                        
            // UI elements can only be touched on their own thread, so both updates are marshalled
            // through Dispatcher.Invoke.
            lblHistorico.Dispatcher.Invoke(new Action(() =>
            {
                lblHistorico.Text = SpedBLL.strHistory;
                scrollViewer1.ScrollToEnd();
            }));

            lblErros.Dispatcher.Invoke(new Action(() =>
            {
                // The error box is shown only while SpedBLL holds at least one error entry.
                if (SpedBLL.errorHistory.Count > 0)
                    this.groupBoxErros.Visibility = Visibility.Visible;
                else
                    this.groupBoxErros.Visibility = Visibility.Hidden;

                lblErros.Text = SpedBLL.strError;

                scrollViewer2.ScrollToEnd();

            }));
            
            // Pumps pending UI messages so the labels repaint while the worker keeps running.
            App.DoEvents();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                 // Runs on the dispatcher to hide the progress bar and re-enable the controls.
                 // Clearing strHistory means updateLog starts from empty on the next run, while
                 // the label keeps its current text; any exception here is swallowed.
                 this.Dispatcher.Invoke(() =>
                {
                    activeProgBar(false);

                    enableButtons(true);

                    SpedBLL.strHistory = string.Empty;

                    App.DoEvents();
                });
            }
            catch { }
        }

        /// <summary>
        /// Adds the int value of each checked model; the result is 0 when neither box is checked,
        /// and validForm rejects that.
        /// </summary>
        private int modelosSPED()
        {
            int mod = 0;

            if (chkIcmsIpi.IsChecked.GetValueOrDefault())
                mod += (int)SpedBLL.MODELO_SPED.Icms_Ipi.toInt();

            if (chkPisConfins.IsChecked.GetValueOrDefault())
                mod += (int)SpedBLL.MODELO_SPED.Pis_Cofins.toInt();

            return mod;
        }

        private void enableButtons(bool ativar)
        {
            this.biGerar.IsEnabled = ativar;

            this.btnLocalizar.IsEnabled = ativar;

            this.txtDataIN.IsEnabled = ativar;
            this.txtDataFN.IsEnabled = ativar;

            this.txtDestino.IsEnabled = ativar;

            // The inventory fields are re-enabled only if the inventory box is checked, which
            // matches the Checked/Unchecked handlers.
            this.txtDataInventario.IsEnabled = ativar && chkGerarInventario.IsChecked == true;
            this.cbMotivoInventario.IsEnabled = ativar && chkGerarInventario.IsChecked == true;

            this.chkIcmsIpi.IsEnabled = ativar;
            this.chkPisConfins.IsEnabled = ativar;

            this.chkGerarInventario.IsEnabled = ativar;
            this.chkGerarBlocoK.IsEnabled = ativar;

            this.cbFiltroDataEntradas.IsEnabled = ativar;
            this.cbFiltroDataSaidas.IsEnabled = ativar;
        }

        /// <summary>
        /// Called after validation passes and before the worker starts: it locks the controls,
        /// clears the status bar and empties the shared histories.
        /// </summary>
        private void defaultSyncButtonAction()
        {
            enableButtons(false);

            this.bStatus.Content = string.Empty;

            clearHistoricos(false);                       
        }

        /// <summary>
        /// Returns false only when a generation is running and the user answers No. Every other
        /// path, including any exception, ends the process with exit code 0.
        /// </summary>
        public bool callEncerrar()
        {
            try
            {
                if (worker.IsBusy)
                {
                    MessageBoxResult resp = System.Windows.MessageBox.Show("Foi detectada uma geração de dados no momento. Deseja realmente interrompe-la?", "", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                    if (resp == MessageBoxResult.Yes)
                        Environment.Exit(0);
                    else
                        return false;
                }
                else
                    Environment.Exit(0);


                return false;
            }
            catch {
                Environment.Exit(0);
                return false;
            }
        }

        public void callConfigurar()
        {
            try {
                // Saves the screen's current values first so the dialog reads up-to-date settings.
                saveConfigsTela();

                SPED_ConfigUI ui = new SPED_ConfigUI();
                
                // The config is reloaded only when the dialog returns true.
                if (ui.ShowDialog().Value)
                {
                    config = SPED_ConfigBLL.get();

                    this.bStatus.Content = "Configurações salvas!";
                }
            }
            catch (Exception ex) {
                CommonVr.hideSplashScreen();
                System.Windows.MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }   
        }

        public void callConfigurarCfop()
        {
            try
            {
                saveConfigsTela();

                // The dialog receives the current screen period; afterwards the config is reloaded
                // whatever the dialog result.
                CfopCstFieldConfigUI ui = new CfopCstFieldConfigUI(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue());
                ui.ShowDialog();

                config = SPED_ConfigBLL.get();
            }
            catch (Exception ex) {
                CommonVr.hideSplashScreen();
                this.bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e) => callConfigurar();
        private void biConfigurarCfop_ItemClick(object sender, ItemClickEventArgs e) => callConfigurarCfop();

        /// <summary>
        /// Checks run in order and the first failure throws ExceptionFP, whose message
        /// biGerar_ItemClick shows in the status bar. modelosSped must already be set before this
        /// is called.
        /// </summary>
        private void validForm()
        {            
            if (modelosSped.isZero())
                throw new ExceptionFP("Escolha um modelo de SPED");

            if (string.IsNullOrEmpty(this.txtDestino.Text))
                throw new ExceptionFP("Local de destino é obrigatório");

            if (!Tool.hasWritePermission(this.txtDestino.Text))
                throw new ExceptionFP("O usuário não possui permissão de gravação no caminho informado");

            // The displayed text must parse as a date before the two values are compared below.
            if (!DateTime.TryParse(this.txtDataIN.DisplayText, out DateTime pd1))
                throw new ExceptionFP("Data inicial inválida");

            if (!DateTime.TryParse(this.txtDataFN.DisplayText, out DateTime pd2))
                throw new ExceptionFP("Data final inválida");

            if (this.txtDataIN.getDateTimeValue() > this.txtDataFN.getDateTimeValue())
                throw new ExceptionFP("Data inicial não pode ser superior a data final");

            // A city code of 0 is treated as the branch's city not being in the IBGE table.
            if (BLL.CidadesBLL.get(Login.get.Filial.UF, Entity.Login.get.Filial.Cidade).Cod_Cidade.Equals(0))
                throw new ExceptionFP("Cidade da filial não encontrada na tabela IBGE");

            if (config.OperacaoPadrao.Equals(0))
                throw new ExceptionFP("Necessário configurar uma operação padrão");
        }

        /// <summary>
        /// Order matters: the models are read and validated before anything is disabled, and the
        /// run fields are captured and the settings saved before the worker starts. A validation
        /// error only re-enables the controls; any other error also hides the progress bar.
        /// </summary>
        private  void biGerar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                modelosSped = modelosSPED();
                validForm();

                defaultSyncButtonAction();

                modeloSped = modelosSPED();

                // endOfDay stretches the final date so that records from the whole last day fall
                // inside the period.
                periodo = new DateRangeVr(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue().endOfDay());
                gerarInventario = chkGerarInventario.IsChecked == true ? true : false;
                gerarBlocoK = chkGerarBlocoK.IsChecked.Value;
                dataInventario = this.txtDataInventario.getDateTimeValue().endOfDay();
                motivoInventario = this.cbMotivoInventario.getIntValue();
                strCaminho = this.txtDestino.Text;

                // For example, "C:\Sped" becomes "C:\Sped\" and "C:\Sped\" stays as it is; an
                // empty path never reaches this line because validForm rejects it.
                if (!strCaminho.Substring(strCaminho.Length - 1).Equals(@"\"))
                    strCaminho += @"\";

                saveConfigsTela();

                activeProgBar(true);

                worker.RunWorkerAsync();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.Message;
                enableButtons(true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = "Erro: " + ex.getExceptionMessage();
                activeProgBar(false);
                enableButtons(true);
            }
        }

        /// <summary>
        /// Stores the destination and both filter choices in the config and saves it, then copies
        /// the filters onto the login session as their enum types.
        /// </summary>
        private void saveConfigsTela()
        {
            if (!string.IsNullOrEmpty(strCaminho))
                config.CaminhoPadrao = strCaminho;

            config.FiltroDataEntrada = cbFiltroDataEntradas.getIntValue();

            config.FiltroDataSaida = cbFiltroDataSaidas.getIntValue();

            SPED_ConfigBLL.save(config);


            Login.get.FiltroEntradasSpedSintegra = (Entity.Movimento.FiltroDataEntradaSpedSintegraEnumerator)config.FiltroDataEntrada;
            Login.get.FiltroSaidasSpedSintegra = (Entity.Enumerators.SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator)config.FiltroDataSaida;
        }



        private void btnLocalizar_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Windows Forms folder picker; the destination changes only when the user
            // confirms with OK.
            FolderBrowserDialog fbDialog = new FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = fbDialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.txtDestino.Text = fbDialog.SelectedPath;
            }
        }

        private void biOpenDestino_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                strCaminho = this.txtDestino.Text;

                // The empty check must come before Substring, because Substring(Length - 1) fails
                // on an empty string.
                if (string.IsNullOrEmpty(strCaminho))
                    throw new ExceptionFP("Caminho inválido");

                if (!strCaminho.Substring(strCaminho.Length - 1).Equals(@"\"))
                    strCaminho += @"\";

                if (!Directory.Exists(strCaminho))
                    throw new ExceptionFP("Caminho inválido");

                // Opens the folder in the system shell; any error's message goes to the status
                // bar.
                System.Diagnostics.Process.Start(strCaminho);

            }
            catch (Exception ex) {
                this.bStatus.Content = ex.Message;
            }
            
        }

        private void ChkGerarInventario_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.txtDataInventario.IsEnabled = true;
                // The inventory date defaults to the period's final date.
                this.txtDataInventario.EditValue = this.txtDataFN.EditValue;

                this.cbMotivoInventario.IsEnabled = true;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkGerarInventario_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.txtDataInventario.IsEnabled = false;
                // Clearing the value leaves no stale inventory date once the option is turned off.
                this.txtDataInventario.EditValue = null;

                this.cbMotivoInventario.IsEnabled = false;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Runs on the worker thread once generation ends or fails. A line is appended only if
        /// strHistory or strError does not already hold it as a whole line, so a repeated line shows
        /// once.
        /// </summary>
        public void updateLog()
        {
            SpedBLL.logHistory.ForEach(i =>
            {
                // The prepended newline lets the first line match too. E.g. with strHistory
                // "A\r\nB\r\n", the search text "\r\nA\r\nB\r\n" contains "\r\nB\r\n", so B is not
                // added again, while a line "AB" would still be added.
                if (!(Environment.NewLine + SpedBLL.strHistory).Contains(Environment.NewLine + i + Environment.NewLine))
                    SpedBLL.strHistory += i + Environment.NewLine;
            });

            SpedBLL.errorHistory.ForEach(i =>
            {
                if (!(Environment.NewLine + SpedBLL.strError).Contains(Environment.NewLine + i + Environment.NewLine))
                    SpedBLL.strError += i + Environment.NewLine;
            });

            // Raises ProgressChanged so OnProgressChanged refreshes the labels on the UI thread;
            // that handler does not read the percentage.
            worker.ReportProgress(49);
        }



        private void activeProgBar(bool Ativar)
        {
            if (Ativar)
            {
                this.progBar.Visibility = Visibility.Visible;
                // The marquee style animates without a value, since the run reports no real
                // percentage.
                this.progBar.StyleSettings = new DevExpress.Xpf.Editors.ProgressBarMarqueeStyleSettings();
            }
            else
            {
                this.progBar.Visibility = Visibility.Hidden;
                this.progBar.Value = 0d;
            }

            App.DoEvents();
        }

        private void clearHistoricos(Boolean timer = false)
        {
            // The shared lists and texts are emptied before a new run, so nothing from the
            // previous generation reappears in the labels.
            SpedBLL.errorHistory.Clear();
            SpedBLL.strError = string.Empty;

            SpedBLL.logHistory.Clear();
            SpedBLL.strHistory = string.Empty;
            lblErros.Dispatcher.Invoke(new Action(() =>
            {
                enableButtons(false);
                this.groupBoxErros.Visibility = Visibility.Hidden;
            }));                       
        }

        /// <summary>
        /// Opens a public help page, listing the registers that are generated, in the default
        /// browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/quais-registros-sao-gerados-no-sped/63305884-4a1d-456a-a6fb-691ada487e2e");
    }
}
