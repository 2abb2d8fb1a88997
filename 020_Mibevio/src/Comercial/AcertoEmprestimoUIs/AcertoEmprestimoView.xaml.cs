/*
 * Lists loan settlement and measurement movements in a DevExpress grid that loads pages on demand,
 * and lets the user open, create, print, report on and delete them. Search filters live in the
 * static emprestimoParameter: the constructor resets it with the entry/exit type, updateForSearch
 * fills it from the date and sequence boxes, and the static FetchRows adds sort and paging to it
 * on each page request. Row actions pick measurement windows when the row's Tipo marks a
 * measurement and loan settlement windows otherwise. Handlers catch exceptions and show the
 * message in the principal window's result area instead of rethrowing.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using MibeVio.Comercial.AcertoEmprestimoUIs.Medicao;
using MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs;
using MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs.MedicoesEmprestimoUIs;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using static BLL.MovimentoEmprestimoBLL;
using Util.Extensions;

namespace MibeVio.Comercial.AcertoEmprestimoUIs
{
    /// <summary>
    /// Interaction logic for AcertoEmprestimoView.xaml
    /// </summary>
    public partial class AcertoEmprestimoView : UserControl
    {
        //Variaveis
        static Principal windowsPrincipal;
        /// <summary>
        /// Holds the Unloaded handler attached by the latest updateGrid call, so the next call can
        /// detach it and only one stays attached.
        /// </summary>
        RoutedEventHandler sourceUnloadedHandler;

        /// <summary>
        /// Static, so all instances share it and constructing another view replaces it; the static
        /// FetchRows always reads whichever parameter is current.
        /// </summary>
        public static SuperBuscaAcertoEmprestimoParameter emprestimoParameter = new SuperBuscaAcertoEmprestimoParameter();
        /// <summary>
        /// Copied into emprestimoParameter by every updateForSearch, so it wins over any
        /// TipoOperacao set elsewhere, including by the super search dialog.
        /// </summary>
        public static OperacaoTipoEntradaSaidaEnumerator tipoOperacao;

        public AcertoEmprestimoView(Principal principal, OperacaoTipoEntradaSaidaEnumerator tipoEntradaSaida)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            windowsPrincipal = principal;
            // initializeWindow already sets the parameter's TipoOperacao; tipoOperacao is only
            // assigned afterwards because it is first read later, by updateForSearch.
            initializeWindow(tipoEntradaSaida);
            tipoOperacao = tipoEntradaSaida;
        }

        private void biAbrir_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Rows whose Tipo equals the measurement type open the measurement window; any
                // other value opens the loan settlement window.
                if (gcMovEmprestimos.getValueFromRow<int>("Tipo", -1).Equals(MovimentoEmprestimo.TIPO.Medicao.toInt()))
                    openMedicao();
                else
                    openAcertoEmprestimo();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Saida returns to the exits list; any other operation type returns to the entries
                // list.
                if (emprestimoParameter.TipoOperacao.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida))
                    windowsPrincipal.documentFrame.Navigate(new Saidas_View(windowsPrincipal, Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.Movimento));
                else
                    windowsPrincipal.documentFrame.Navigate(new Estoque.EntradaUIs.Entradas_View(windowsPrincipal));
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biImprimir_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Tipo 1 prints the measurement note for the selected row's Ide; other rows go
                // through printAcertoEmprestimo, which checks a print permission first.
                if (gcMovEmprestimos.getValueFromRow<int>("Tipo", -1).Equals(1))
                    printMedicao(gcMovEmprestimos.getIdeFromSelectedItemAndValidateRow("Ide"));
                else
                    printAcertoEmprestimo();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                newAcertoEmprestimo();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biRelatoriosEmprestimos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new AcertoEmprestimoRelatorioUI(emprestimoParameter.TipoOperacao).Show();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            buscarEmprestimos();
        }

        /// <summary>
        /// Shared by the search button and the super search dialog; wraps updateForSearch so its
        /// errors reach the result area.
        /// </summary>
        public void buscarEmprestimos()
        {
            try
            {
                updateForSearch();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        void initializeWindow(OperacaoTipoEntradaSaidaEnumerator tipoEntradaSaida)
        {
            InitializeComponent();

            // A fresh parameter keeps filters left by an earlier view out of this one.
            emprestimoParameter = new SuperBuscaAcertoEmprestimoParameter();
            emprestimoParameter.TipoOperacao = tipoEntradaSaida;

            // Entrada only relabels the ribbon page; any other type shows the measurement button
            // instead.
            if (emprestimoParameter.TipoOperacao.Equals(OperacaoTipoEntradaSaidaEnumerator.Entrada))
                rpEmprestimo.Caption = "EMPRÉSTIMO ENTRADA";
            else
                biMedicao.IsVisible = true;

            // Both date boxes start at today, so the first search covers only the current day.
            txtSearch_DataIN.EditValue = txtSearch_DataFN.EditValue = DateTime.Now.Date;
        }

        void newAcertoEmprestimo()
        {
            new AcertoEmprestimoUI(AcertoEmprestimoView.emprestimoParameter.TipoOperacao).Show();
        }

        void openAcertoEmprestimo()
        {
            windowsPrincipal.bResult.Content = string.Empty;

            // Throws unless exactly one row is selected; the caller's catch shows the message.
            validSelectedRow();
            // Loads the full movement through the BLL by the selected row's Ide before opening the
            // editor.
            new AcertoEmprestimoUI(BLL.MovimentoEmprestimoBLL.get(gcMovEmprestimos.getValueFromRow<System.Guid>(tblViewMovEmprestimos, "Ide", -1)), AcertoEmprestimoView.emprestimoParameter.TipoOperacao).Show();
        }

        void printAcertoEmprestimo()
        {
            windowsPrincipal.bResult.Content = string.Empty;

            // When the permission check returns false, nothing opens and no message is shown.
            if (BLL.PermissionValidatorBLL.valPermissao(Tela.PermiteImprimirResumoEmprestimo, TipoPermissionEnumerator.Permitir, Login.get.copyUser))
            {
                validSelectedRow();
                new AcertoEmprestimoRelatorioUIResult(gcMovEmprestimos.getValueFromRow<System.Guid>(tblViewMovEmprestimos, "Ide", -1)).Show();
            }
        }

        public void updateForSearch()
        {
            // Period and sequence are rebuilt from the boxes on every search, overwriting values
            // that came from the super search.
            emprestimoParameter.PeriodoPesquisa = new Util.Collections.DateRangeVr(txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue());
            emprestimoParameter.Sequencia = Entity.Extensions.getIntValue(txtSearch_Seq);
            emprestimoParameter.TipoOperacao = AcertoEmprestimoView.tipoOperacao;

            updateGrid();
            // Runs after the new source is in place so the first row of the new result gets
            // selected.
            gcMovEmprestimos.selectFirstItem();
        }

        public void updateGrid()
        {
            windowsPrincipal.bResult.Content = string.Empty;

            try
            {
                // If this check throws, the grid keeps its current source and the message goes to
                // the result area.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarEmprestimo, TipoPermissionEnumerator.Permitir);
                // Captured before replacement so it can be disposed once the grid no longer uses
                // it.
                InfiniteSource oldSource = gcMovEmprestimos.ItemsSource as InfiniteSource;
                InfiniteSource source = new InfiniteSource();
                source.ElementType = typeof(MovimentoEmprestimo);

                // Each call replaces the Unloaded handler and the source; the earlier source is
                // disposed once the grid has the new one.
                if (sourceUnloadedHandler != null)
                    this.Unloaded -= sourceUnloadedHandler;
                // The lambda captures this call's local source, so unloading the control disposes
                // the source that is current at that time.
                sourceUnloadedHandler = (o, e) => source.Dispose();
                this.Unloaded += sourceUnloadedHandler;
                // Every page the grid requests goes through the static FetchRows, which reads the
                // shared emprestimoParameter.
                source.FetchRows += (o, e) => { var result = FetchRows(e); e.Result = result.Rows; e.HasMoreRows = result.HasMoreRows; };
                gcMovEmprestimos.ItemsSource = source;
                // Disposed only after the grid holds the new source, so the grid never points at a
                // disposed source.
                oldSource?.Dispose();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds a comma-separated ORDER BY text from the grid's sort columns, mapping each
        /// property name through the BLL; sorting by two columns, first ascending then descending,
        /// gives "A ASC, B DESC" with A and B the mapped names. No sort columns give an empty
        /// string.
        /// </summary>
        static string customOrderBy(FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length > 0)
            {
                string _customOrderBy = String.Empty;
                foreach (var item in e.SortOrder)
                {
                    string _orderByName = BLL.MovimentoEmprestimoBLL.getCustomOrderByName(item.PropertyName);
                    // The separator is added only after the first column has been written.
                    string _dot = _customOrderBy.isEmpty() ? string.Empty : ", ";
                    _customOrderBy += (
                        item.Direction == System.ComponentModel.ListSortDirection.Ascending ?
                        _dot + _orderByName + " ASC" :
                        _dot + _orderByName + " DESC");
                }
                return _customOrderBy;
            }
            return String.Empty;
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Sort, skip and take are written into the shared parameter, so they persist until the
            // next page request.
            emprestimoParameter.CustomOrderBy = customOrderBy(e);
            emprestimoParameter.Skip = e.Skip;
            emprestimoParameter.Take = Login.get.User.Linhas; // TOP usuario
            List<MovimentoEmprestimo> emprestimos = BLL.MovimentoEmprestimoBLL.list(emprestimoParameter);
            // A full page means more rows may follow: with Linhas 50, 50 rows returned trigger a
            // fetch with Skip 50, while 30 rows end paging; an exactly full last page costs one
            // extra fetch that returns zero rows.
            return new FetchRowsResult(emprestimos.ToArray(), (emprestimos.Count == Login.get.User.Linhas));
        }

        void validSelectedRow()
        {
            if (gcMovEmprestimos.GetSelectedRowHandles().Length != 1)
                throw new ExceptionFP("Selecione um registro.");
        }

        private void tblViewMovEmprestimos_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                // Same choice as the Open button; Tipo 1 opens the measurement window.
                if (gcMovEmprestimos.getValueFromRow<int>("Tipo", -1).Equals(1))
                    openMedicao();
                else
                    openAcertoEmprestimo();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biMedicao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                newMedicao();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        void printMedicao(Guid ide)
        {
            try
            {
                // Catches its own errors so a failed print still shows a message.
                new MedicoesEmprestimoNotaRelatorioPrint(ide).Show();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        void newMedicao()
        {
            // No Ide, so the measurement window starts a new record; openMedicao passes the
            // selected row's Ide instead.
            new MedicaoUI().Show();
        }

        void openMedicao()
        {
            new MedicaoUI(gcMovEmprestimos.getValueFromRow<Guid>("Ide", -1)).Show();
        }

        private void biRelatoriosMedicao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Same report window as the loan report, opened with the measurement report item
                // code.
                new AcertoEmprestimoRelatorioUI(emprestimoParameter.TipoOperacao, MenuReportItem.MedicaoEmprestimo.Codigo).Show();
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biSuperBusca_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The dialog starts from the current filters; only a true dialog result replaces
                // the shared parameter.
                using (AcertoEmprestimoSearchUISuperBusca emprestimoSearch = new AcertoEmprestimoSearchUISuperBusca(emprestimoParameter))
                {
                    if (emprestimoSearch.ShowDialog().Value)
                    {
                        AcertoEmprestimoView.emprestimoParameter = emprestimoSearch.superBuscaAcertoEmprestimoParameter;
                        // The search then overwrites period, sequence and operation type from the
                        // boxes and tipoOperacao, so only the dialog's other filters survive.
                        buscarEmprestimos();
                    }
                }
            }
            catch (Exception ex)
            {
                windowsPrincipal.bResult.setExceptionMessage(ex);
            }
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The bridge mode check and the delete permission run before anything is cleared
                // or confirmed.
                BLL.CommonBLL.verifBlockedByModoBridge();
                BLL.PermissionValidatorBLL.valPermissao(Tela.MedicoesEmprestimo, TipoPermissionEnumerator.Apagar);
                windowsPrincipal.setResult(string.Empty);

                this.gcMovEmprestimos.validRegistroSelecionado();
                MessageBoxResult boxResult = WinUIMessageBox.Show(Window.GetWindow(this), "Medição/empréstimo " + gcMovEmprestimos.getStringValueFromSelectedItem("Sequencia"), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);

                // Deletes only on OK, then reloads with updateGrid, which keeps the current
                // filters and does not reselect the first row.
                if (boxResult.Equals(MessageBoxResult.OK))
                {
                    BLL.MovimentoEmprestimoBLL.del(gcMovEmprestimos.getIdeFromSelectedItemAndValidateRow("Ide"));
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }
    }
}
