/*
 * Lists processed bank slips (Financeiro_Conta) of one chosen wallet within a date range, and
 * exports the selected slips to a CNAB remittance file in a chosen folder. On opening, fillForm
 * restores the last used wallet and folder from the saved export config. Search builds a paged
 * InfiniteSource that asks the BLL for one page at a time. Export validates the form, generates
 * the file from the selected rows, marks each row as exported and saves it, then stores the folder
 * and wallet for next time. The wallet in selConta_Corrente_Carteira is shared by search and
 * export and is replaced by the lost-focus lookup or the search dialog.
 */
using BLL;
using BLL.Cnab;
using BLL.Configs;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Util.Collections;
using Util.Extensions;
using DevExpress.Xpf.Grid;
using System.ComponentModel;

namespace MibeVio.Financeiro.ContaBancariaUIs
{
    /// <summary>
    /// Interaction logic for ExportarRemessaUI.xaml
    /// </summary>
    public partial class ExportarRemessaUI : DXRibbonWindow, IDisposable
    {
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// The current wallet. Validation treats a Codigo of zero as "no wallet chosen".
        /// </summary>
        ContaBancariaCarteira selConta_Corrente_Carteira = new ContaBancariaCarteira();
        /// <summary>
        /// The source currently bound to the grid. It is replaced on each search and disposed when
        /// the window unloads.
        /// </summary>
        DevExpress.Xpf.Data.InfiniteSource infiniteSource;

        public ExportarRemessaUI()
        {
            InitializeComponent();
            // The null-conditional is needed because no source exists until the first search.
            Unloaded += (o, e) => infiniteSource?.Dispose();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Exportar_Cnab);

            fillForm();
        }

        private void fillForm()
        {
            // The last wallet is stored as a string and converted to Guid before the lookup.
            selConta_Corrente_Carteira = ContaBancariaCarteiraBLL.get(Exportar_Remessa_ConfigBLL.getUltimaCarteira().toGuid());
            // A code of zero is shown as an empty field instead of "0".
            txtContaCorrenteCarteira.EditValue = selConta_Corrente_Carteira.Codigo.emptyIfZero();
            lblContaCorrenteCarteira__Nome.Label = selConta_Corrente_Carteira.getNomeFormat;

            txtDestino.EditValue = Exportar_Remessa_ConfigBLL.getUltimoCaminho();
            txtContaCorrenteCarteira.Focus();
            txtDataIN.EditValue = txtDataFN.EditValue = DateTime.Now;
        }

        private void validForm()
        {
            if (selConta_Corrente_Carteira.Codigo.isZero())
                throw new ExceptionFP("A carteira é obrigatória.");
            if (txtDestino.getStringValue().isEmpty())
                throw new ExceptionFP("Não foi possível carregar o arquivo.");
        }

        /// <summary>
        /// Each search builds a new InfiniteSource and disposes the one it replaces; the current
        /// source is disposed when the window unloads.
        /// </summary>
        private void updateGrid(DateRangeVr data)
        {
            var source = new DevExpress.Xpf.Data.InfiniteSource { ElementType = typeof(Financeiro_Conta), AreSourceRowsThreadSafe = true };
            // Rows are pulled page by page as the grid scrolls, always with the wallet that was
            // selected when the search ran.
            var carteiraIde = selConta_Corrente_Carteira.Ide;
            // Both the captured wallet id and the date range are fixed per source, so changing the
            // wallet later has no effect until the next search.
            source.FetchRows += (o, e) =>
            {
                var dane = FetchRows(e, carteiraIde, data);
                e.Result = dane.Rows;
                e.HasMoreRows = dane.HasMoreRows;
            };
            // The new source is bound to the grid before the old one is disposed, so the grid
            // never holds a disposed source.
            gridControl.ItemsSource = source;
            infiniteSource?.Dispose();
            infiniteSource = source;
        }

        /// <summary>
        /// The page size is the user's Linhas, or 50 when there is no user or no value. HasMoreRows
        /// is true only for a full page. For example, with a size of 50, a page of 50 rows triggers
        /// a fetch at Skip 50, while a page of 37 stops paging.
        /// </summary>
        private static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e, Guid carteiraIde, DateRangeVr data)
        {
            var index = new List<Financeiro_Conta>(Financeiro_ContaBLL.listBoletasProcessadas(carteiraIde, data.StartDate, data.EndDate, e.Skip, Login.get.User?.Linhas ?? 50, e.getOrderBy()));
            return new DevExpress.Xpf.Data.FetchRowsResult(index.ToArray(), index.Count.Equals(Login.get.User?.Linhas ?? 50));
        }

        #region Events
        private void biExportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callExportar();
        }

        private void callExportar()
        {
            try
            {
                validForm();

                bStatus.Content = "Gerando arquivo TXT...";
                // Pumps pending UI messages so the status text is drawn before the file generation
                // blocks the thread.
                App.DoEvents();

                List<Financeiro_Conta> listFinanceiro = gridControl.getListSelectedItensAndValidateRows<Financeiro_Conta>();

                // An export with no selected rows stops here, before any file is written.
                if (!listFinanceiro.Any()) throw new ExceptionFP("Nenhum boleto encontrado");


                // The returned path has no extension; ".REM" is added only in the status message.
                string path = CnabRemessaBLL.gerarCNAB(selConta_Corrente_Carteira, listFinanceiro, txtDestino.getStringValue());

                // Rows are flagged and saved one at a time after the file exists. If one save
                // throws, the rows saved before it stay flagged and the config is not stored.
                foreach (var financeiro in listFinanceiro)
                {
                    financeiro.BoletoExportado = true;
                    financeiro.Data_Alteracao = DateTime.Now;
                    Financeiro_ContaBLL.save(financeiro);
                }

                if (path.isNotEmpty()) bStatus.Content = "Arquivo gerado: " + path + ".REM";

                // Persists the folder and the wallet Ide as a string, which fillForm reads back
                // the next time the window opens.
                Exportar_Remessa_ConfigBLL.saveConfiguracoes(new Exportar_Remessa_Config { UltimoCaminhoSalvo = txtDestino.getStringValue(), UltimaCarteiraUsada = selConta_Corrente_Carteira.Ide.ToString() });
                // Reloads the grid so the new BoletoExportado values show, then clears the
                // selection to avoid exporting the same rows twice.
                gridControl.RefreshData();
                gridControl.UnselectAll();
                App.DoEvents();
            }
            catch (Exception ex)
            {
                // Every failure, including the validation messages, ends up in the status bar
                // instead of propagating.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnLocalizar_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();

            // The destination changes only when the dialog returns OK.
            if (folder.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
            {
                this.txtDestino.EditValue = folder.SelectedPath;
            }
        }
        #endregion

        public void Dispose()
        {
        }

        private void txtContaCorrenteCarteira_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Down arrow opens the search dialog with the typed text as the starting filter.
            if (e.Key.Equals(Key.Down))
                callSearchContaCorrenteCarteira(txtContaCorrenteCarteira.getStringValue());
        }

        private void txtContaCorrenteCarteira_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Leaving the field looks up the wallet by the integer code typed and replaces the
            // current selection.
            selConta_Corrente_Carteira = ContaBancariaCarteiraBLL.get(txtContaCorrenteCarteira.getIntValue());
            fillContaCorrenteCarteira();
        }

        private void searchContaCorrenteCarteira_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchContaCorrenteCarteira(txtContaCorrenteCarteira.getStringValue());
        }

        private void callSearchContaCorrenteCarteira(string startFiltro)
        {
            using (var child = new ContaBancariaCarteiraUI_Search(startFiltro))
            {
                child.ShowDialog();
                // Whatever the dialog returns replaces the current wallet once it closes.
                selConta_Corrente_Carteira = child.selectedObject;
                fillContaCorrenteCarteira();
            }
        }

        private void fillContaCorrenteCarteira()
        {
            txtContaCorrenteCarteira.EditValue = selConta_Corrente_Carteira.Codigo.emptyIfZero();
            lblContaCorrenteCarteira__Nome.Label = selConta_Corrente_Carteira.getNomeFormat;
        }
        #region CallMethods
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 runs the same export as the ribbon button.
            if (e.Key.Equals(Key.F2))
                callExportar();
        }
        #endregion

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DateRangeVr data = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());
                data.isValid();

                updateGrid(data);
                // Shows the related ribbon group only after a search has bound the grid.
                RibbonRelacionados.IsVisible = true;
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biSelecionarTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                gridControl.UnselectAll();
                gridControl.SelectRange(0, gridControl.VisibleRowCount - 1);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biSelecionarNaoExportados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            gridControl.UnselectAll();
            // Selection is queued on the dispatcher at Background priority, so it runs after this
            // handler returns.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
            {
                // BeginSelection and EndSelection group the individual SelectItem calls into one
                // selection update.
                gridControl.BeginSelection();
                for (int i = 0; i < gridControl.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl.GetRowHandleByVisibleIndex(i);
                    object value = gridControl.GetCellValue(rowHandle, "BoletoExportado");
                    // Rows whose flag value is null are skipped, and only rows whose flag is false
                    // are selected.
                    if (value != null && !value.toBoolObject()) gridControl.SelectItem(rowHandle);
                }
                gridControl.EndSelection();
            }));
        }

        private void biDesmarcarTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => gridControl.UnselectAll();

        private void btnAbrirPasta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Asks the shell to open the destination folder. An empty or invalid path throws,
                // and the error is shown in the status bar.
                Process.Start(txtDestino.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
    }
}
