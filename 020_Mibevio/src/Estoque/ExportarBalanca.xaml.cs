/*
 * Exports product data for a chosen scale type, Filizola or Toledo layout and price table to a
 * destination folder, either once on demand or again and again on a DispatcherTimer. The
 * constructor loads the saved Exportar_Balanca config into the controls. saveConfiguracoes writes
 * the control values back after a manual export, when automatic mode starts, and when the window
 * closes. Each export reads the controls at the moment it runs, so changes made while the timer is
 * on apply from the next tick. aTimer is static, so one timer is shared by all instances of this
 * window.
 */
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System.Windows.Media.Animation;
using Entity.Enumerators.EstoqueEnumerators;
using System.ComponentModel;
using BalancaEnumerators = Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.BalancaEnumerators;
using Util.Extensions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Lógica interna para ExportarBalancaUI.xaml
    /// </summary>
    public partial class ExportarBalancaUI : ThemedWindow, System.IDisposable
    {
        Entity.Configs.Exportar_Balanca config;

        static System.Windows.Threading.DispatcherTimer aTimer;

        public void Dispose()
        {
        }

        /// <summary>
        /// Holds the price tables shown in cbxTabela, loaded once in the constructor.
        /// </summary>
        List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();
        public ExportarBalancaUI()
        {
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.NãoImplementado);
            InitializeComponent();
            config = BLL.Configs.Exportar_BalancaBLL.get();
            // ItemsSource is filled before EditValue is set, so the saved TabelaPreco__Ide can
            // match a loaded item.
            selTabelaPreco = BLL.TabelaPrecoBLL.listAll(false, false, true, true);
            cbxTabela.ItemsSource = selTabelaPreco;
            cbxTabela.RefreshData();
            // The Toledo items are added before selectIndexFromIntValue, since selecting a saved
            // layout needs the list filled first.
            cbLayoutToledo.Items.AddRange(Entity.EnumExtends<BalancaEnumerators.LayoutToledoEnumerator>.getRangeItemComboBoxByEnum(true, true));
            cbxTabela.EditValue = config.TabelaPreco__Ide;
            cbLayoutFilizola.selectIndexFromStringValue(config.LayoutFilizola.ToString());
            cbTipo.selectIndexFromStringValue(config.TipoBalanca);
            cbLayoutToledo.selectIndexFromIntValue(config.LayoutToledo);
            txtDestino.EditValue = config.UltimoCaminhoSalvo;
            txtIntervalo.EditValue = config.Intervalo;
            // Starts checked each time the window opens; it is neither read from the config nor
            // saved to it.
            chkNomeEmissao.IsChecked = true;            
        }
        
        /// <summary>
        /// Closing is cancelled while the timer runs. Otherwise the settings are saved, and a save
        /// error shows in bStatus but does not stop the close.
        /// </summary>
        private void DXRibbonWindow_Closing(object sender, CancelEventArgs e)
        {
            if (aTimer != null
                && aTimer.IsEnabled)
            {
                MessageBox.Show($"Cydaro automática em execução.{Environment.NewLine}Pare a cydaro antes de fechar a janela.", "Cydaro", MessageBoxButton.OK);
                e.Cancel = true;
            }
            else saveConfiguracoes();
        }

        /// <summary>
        /// Only the manual export calls this, and it checks only that a destination is filled in.
        /// </summary>
        private void validForm()
        {
            if (string.IsNullOrEmpty(txtDestino.Text)) throw new Util.Exceptions.ExceptionFP("Localize o arquivo a ser importado");
        }

        #region MultiThreading
        private void btnLocalizar_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = fbd.ShowDialog();

            // If the dialog is cancelled, the destination text stays as it was.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtDestino.Text = fbd.SelectedPath;
            }
        }

        private void saveConfiguracoes()
        {
            try
            {
                config.UltimoCaminhoSalvo = txtDestino.Text;
                config.TipoBalanca = cbTipo.getStringValue();
                config.LayoutFilizola = cbLayoutFilizola.getIntValue();
                // With no table selected, the Ide of a new TabelaPreco is stored.
                config.TabelaPreco__Ide = ((TabelaPreco)(cbxTabela.SelectedItem ?? new TabelaPreco())).Ide;
                config.Intervalo = txtIntervalo.getIntValue();
                config.LayoutToledo = cbLayoutToledo.getIntValue();
                BLL.Configs.Exportar_BalancaBLL.save(config);
            }
            catch (Exception ex)
            {
                // Save errors are only shown, so callers go on as if the save worked.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void startAgendamento()
        {
            // Stops the old timer before setTimer replaces the reference, so the old one does not
            // keep ticking.
            stopTimer();

            setTimer();
        }

        private void stopTimer()
        {
            if (aTimer != null) aTimer.Stop();
        }

        private void setTimer()
        {
            aTimer = new DispatcherTimer();
            // Tick is hooked up before the interval check. On a throw, aTimer is left as a new
            // timer that was never started, so IsEnabled is false.
            aTimer.Tick += aTimer_Tick;
            // config.Intervalo is read here, and saveConfiguracoes has just updated it from
            // txtIntervalo. A value of 30 ticks every 30 minutes. An interval below one minute
            // is refused.
            if (config.Intervalo <= 0) throw new Util.Exceptions.ExceptionFP("Informe o intervalo em minutos");
            aTimer.Interval = new TimeSpan(hours: 0, minutes: config.Intervalo, seconds: 0);
            aTimer.Start();
        }

        /// <summary>
        /// A failed export shows in bStatus, and the timer keeps running, so the next tick tries
        /// again.
        /// </summary>
        private void aTimer_Tick(object source, EventArgs e)
        {
            try
            {
                BLL.ProdutoExportarBalancaBLL.exportBalanca(txtDestino.Text, cbTipo.getIntValue(), (Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA)cbLayoutFilizola.getIntValue(), (TabelaPreco)(cbxTabela.SelectedItem ?? new TabelaPreco()), (BalancaEnumerators.LayoutToledoEnumerator)cbLayoutToledo.getIntValue(), (bool)chkIncluirEncarteSeHouver.IsChecked, (bool)chkNomeEmissao.IsChecked);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion       

        private void CbTipo_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Shows only the layout selector that matches the chosen scale type; with any other
            // type both stay collapsed.
            laiLayoutFilizola.Visibility = cbTipo.getIntValue().Equals(Exportar_Balanca.TIPO_BALANCA.FILIZOLA.toInt()) ? Visibility.Visible : Visibility.Collapsed;
            laiLayoutToledo.Visibility = cbTipo.getIntValue().Equals(Exportar_Balanca.TIPO_BALANCA.TOLEDO.toInt()) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void biExportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                validForm();
                bStatus.Content = "Gerando arquivo TXT...";
                // Lets the status text redraw before the export blocks the UI thread.
                App.DoEvents();
                BLL.ProdutoExportarBalancaBLL.exportBalanca(txtDestino.Text, cbTipo.getIntValue(), (Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA)cbLayoutFilizola.getIntValue(), (TabelaPreco)(cbxTabela.SelectedItem ?? new TabelaPreco()), (BalancaEnumerators.LayoutToledoEnumerator)cbLayoutToledo.getIntValue(), (bool)chkIncluirEncarteSeHouver.IsChecked, (bool)chkNomeEmissao.IsChecked);
                // Settings are saved only after the export succeeds; on a throw they are saved
                // only when the window closes.
                saveConfiguracoes();
                bStatus.Content = "Processo finalizado";
                // The open-folder button appears only after a successful manual export.
                biAbrirDestino.IsVisible = true;
                App.DoEvents();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biAutomatico_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Toggles automatic mode: a running timer is stopped, otherwise one export runs at
                // once and the timer is started.
                if (aTimer != null
                && aTimer.IsEnabled)
                {
                    stopTimer();
                    biAutomatico.Content = "Automático";
                    biExportar.IsEnabled = true;
                }
                else
                {
                    biExportar.IsEnabled = false;
                    biAbrirDestino.IsVisible = false;
                    bStatus.Content = "Cydaro automática de balança. Mantenha a janela aberta.";
                    MessageBox.Show("Cydaro automática de balança. Mantenha a janela aberta.");
                    BLL.ProdutoExportarBalancaBLL.exportBalanca(txtDestino.Text, cbTipo.getIntValue(), (Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA)cbLayoutFilizola.getIntValue(), (TabelaPreco)(cbxTabela.SelectedItem ?? new TabelaPreco()), (BalancaEnumerators.LayoutToledoEnumerator)cbLayoutToledo.getIntValue(), (bool)chkIncluirEncarteSeHouver.IsChecked, (bool)chkNomeEmissao.IsChecked);
                    // Saves before startAgendamento because setTimer reads config.Intervalo, which
                    // only this save copies from txtIntervalo.
                    saveConfiguracoes();
                    startAgendamento();
                    // Reached only if the first export and the timer start both succeed. With an
                    // interval of 0 the export still runs, setTimer throws, the button keeps
                    // "Automático", and the catch turns biExportar back on because the timer is
                    // not enabled.
                    biAutomatico.Content = "Parar Cydaro";
                }
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                // Manual export comes back only when no timer is running, so a failed start does
                // not leave both modes off.
                biExportar.IsEnabled = !(aTimer != null && aTimer.IsEnabled);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                biExportar.IsEnabled = !(aTimer != null && aTimer.IsEnabled);
            }
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/balancas---exportacao-de-dados/e8dec840-2fe9-4b58-9cd1-1e59e17cede2");
        

        private void biAbrirDestino_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Passes the destination folder to Process.Start; a missing or empty path throws,
                // and the error shows in bStatus.
                System.Diagnostics.Process.Start(txtDestino.Text);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
