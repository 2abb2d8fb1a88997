/*
 * Lists incoming stock movements in a DevExpress grid that pages its rows through an
 * InfiniteAsyncSource backed by MovimentoBLL.listMovimentosEntrada, and opens windows for the
 * selected rows: editing, reports, labels, conference, cloning and configuration. The search
 * criteria live in the static entradaParameter. The constructor creates it, callBuscar and the
 * advanced search fill it, and the static FetchRowsAsync callback adds the paging and sort values
 * to it before each query. Each search builds a new source and disposes the previous one. User
 * actions catch their exceptions and show the message in the parent window's result area.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL.Configs;
using BLL.GridConfig;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.EntradaUIs.PedidoUIs;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.Relatorios.EntradasUIs;
using MibeVio.Estoque.Relatorios.EstoqueUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Parameter;
using DevExpress.Xpf.Data;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;
using BLL;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Estoque.Entrada.FiscalUIs;
using MibeVio.Estoque.EntradaUIs.EntradaViewConfigUIs;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class Entradas_View : UserControl
    {
        public String ENTRADA;
        /// <summary>
        /// Parent window, used to show status and error messages and as owner of the configuration
        /// dialog.
        /// </summary>
        private Principal winPai;
        private static SaidasViewSuperBuscaParameter buscaMovimentoParameter = new SaidasViewSuperBuscaParameter();
        private DateRangeVr dateRangeMovimento = new DateRangeVr();
        /// <summary>
        /// Static, so every instance of this view and the static FetchRowsAsync share one filter
        /// object; constructing another view replaces it.
        /// </summary>
        private static SuperBuscaEntradaViewParameter entradaParameter;
        private static InfiniteAsyncSource source;
        /// <summary>
        /// Holds the most recently fetched page; it is overwritten on every fetch.
        /// </summary>
        private static List<Movimento> issues;

        #region Eventos

        /// <summary>
        /// Starts with today's date in both date fields and a matching range in the parameter. The
        /// column config fields must be loaded before configureGrid, which reads them from
        /// entradaParameter.
        /// </summary>
        public Entradas_View(Principal p)
        {
            InitializeComponent();
            ENTRADA = 'E'.ToString();
            winPai = p;
            txtSearch_DataIN.EditValue = DateTime.Now.Date;
            txtSearch_DataFN.EditValue = DateTime.Now.Date;
            entradaParameter = new SuperBuscaEntradaViewParameter();
            entradaParameter.DateRange.StartDate = DateTime.Now.Date;
            // Makes the end bound inclusive of the whole day: for today 00:00:00 it yields today
            // 23:59:59.
            entradaParameter.DateRange.EndDate   = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            entradaParameter.ConfigFields        = MovimentoConfigBLL.get(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.EntradaView);
            configureGrid();

            // Rows are not loaded until a search runs, so the loading panel stays hidden until
            // AsyncOperationStarted turns it on.
            gridControl.ShowLoadingPanel = false;
            // Disposes whichever source the static field holds at unload time, which is the one
            // built by the latest search.
            this.Unloaded += delegate { source?.Dispose(); };
        }

        /// <summary>
        /// Throws unless exactly one row is selected, so zero or several selected rows both stop
        /// the caller with the same message.
        /// </summary>
        private void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        #endregion

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Opens an empty entry window for a new movement.
                var ent = new EntradaUI();

                ent.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callEdit()
        {
            try
            {
                validSelectedRow();
                // Takes the first selected row handle and reads the display text of its "Ide"
                // column; Guid.Parse then throws if that text is not a GUID, and the catch shows
                // the message.
                var idMovimento = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Ide"]).ToString();

                Movimento movimento = MovimentoBLL.get(Guid.Parse(idMovimento), 0);

                // Adjustment or complementary entries open in the adjustment window in entry mode;
                // every other movement opens in the regular entry editor.
                if (movimento.isAjusteOuComplementarEntrada())
                {
                    var saida = new NotaAjusteComplementarUI(movimento, OperacaoTipoEntradaSaidaEnumerator.ENTRADA);
                    saida.Show();
                }
                else
                {
                    var ent = new EntradaUI(movimento, false);
                    ent.Show();
                    ent.blnAlterado = false;
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the purchase-order report for the single selected row; distribuicao is false from
        /// the order report button and true from the distribution report button.
        /// </summary>
        private void callVisualizaReport(Boolean distribuicao) 
        {
            try
            {
                validSelectedRow();
                var idMovimento = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Ide"]).ToString();

                Movimento movimento = MovimentoBLL.get(Guid.Parse(idMovimento), 0);

                // Compares the operation type string with the description of PEDIDO_COMPRA, so any
                // other movement type is rejected with a user-facing message.
                if (!movimento.Operacao.Tipo.Equals((Operacao.TIPO.PEDIDO_COMPRA).toStringDescription()))
                    throw new ExceptionFP("O movimento selecionado não é um pedido de compra");

                var viewreport = new EstoqueRelUIResult(movimento, distribuicao);

                viewreport.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEdit();
        }

        #region Grid

        /// <summary>
        /// Turns the loading panel off and sets the status text: "Nenhum registro localizado" when
        /// no rows are visible, otherwise an empty message.
        /// </summary>
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;

            if (gridControl.VisibleRowCount == 0)
                winPai.setResult("Nenhum registro localizado");
            else
                winPai.setResult(String.Empty);
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }

        #endregion

        #region BUSCA

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }

        private void callBuscar()
        {
            try
            {
                // Runs the permission check first; any exception it throws reaches the catch
                // before the filter or the grid source change.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarEntradas, TipoPermissionEnumerator.Permitir);

                entradaParameter.Filial              = Login.get.Filial.Codigo;
                entradaParameter.DateRange.StartDate = txtSearch_DataIN.getDateTimeValue();
                // The end date gets the same whole-day extension as in the constructor, so a
                // one-day range from the fields covers 00:00:00 to 23:59:59.
                entradaParameter.DateRange.EndDate   = txtSearch_DataFN.getDateTimeValue().AddDays(1).AddSeconds(-1);
                entradaParameter.Sequencia           = txtSearch_Seq.getIntValue();
                // The config fields are read again on every search, so changes saved in the
                // configuration dialog reach the query without rebuilding the view.
                entradaParameter.ConfigFields        = MovimentoConfigBLL.get(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.EntradaView);

                // A new source is created on every search, replacing the grid's items; the previous
                // source is disposed once replaced, and the single Unloaded handler disposes whatever
                // source the static field holds at unload time.
                var previousSource = source;
                source = new InfiniteAsyncSource { ElementType = typeof(Movimento) };
                // The grid calls FetchRows for each page it needs; the handler hands back the task
                // from FetchRowsAsync without waiting for it.
                source.FetchRows += delegate (object o, FetchRowsAsyncEventArgs e) { e.Result = FetchRowsAsync(e); };
                gridControl.ItemsSource = source;
                previousSource?.Dispose();
                // Starts loading from the first page with the new filter.
                source.RefreshRows();
            }
            catch (Exception ex)
            {
                String message = ex.getExceptionMessage();
                // Matches part of the overflow message for a sequence too large for Int32 and
                // shows a short "Sequência inválida" message instead.
                if (message.Contains("pequeno para Int32"))
                    winPai.setResult("Sequência inválida");
                else
                    winPai.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Writes the sort, skip and page size into the shared entradaParameter, then runs the
        /// query on a worker thread. Example: with Linhas = 50, a full page of 50 rows reports more
        /// rows, so the grid asks again with Skip = 50. A page of 37 rows ends the paging. A last
        /// page of exactly 50 rows leads to one more fetch that returns nothing.
        /// </summary>
        static async Task<FetchRowsResult> FetchRowsAsync(FetchRowsAsyncEventArgs e)
        {
            entradaParameter.OrderBy = customOrderBy(e);
            entradaParameter.Skip    = e.Skip;
            // The page size comes from the logged-in user's Linhas setting, not from the grid's
            // request.
            entradaParameter.Take    = Login.get.User.Linhas;

            issues = await Task.Run(() => MovimentoBLL.listMovimentosEntrada(entradaParameter));

            object[] result = issues.ToArray();
            return new FetchRowsResult(result, issues.Count.Equals(Login.get.User.Linhas));
        }

        /// <summary>
        /// Builds the ORDER BY text from the grid's sort definitions in order, mapping each
        /// property through MovimentoBLL.getCustomOrderBySaidasView. Example: sorting by A
        /// ascending, then B descending, gives "mappedA ASC, mappedB DESC". It returns an empty
        /// string when nothing is sorted.
        /// </summary>
        private static string customOrderBy(FetchRowsAsyncEventArgs e)
        {
            if (e.SortOrder.Length != 0)
            {
                var stringOrderBy = String.Empty;
                foreach (var sortDefinition in e.SortOrder)
                {
                    var propertyNameOrderByWithAlias = MovimentoBLL.getCustomOrderBySaidasView(sortDefinition.PropertyName);
                    // The separator is only added after the first term, so the result never starts
                    // with a comma.
                    var separator = String.IsNullOrEmpty(stringOrderBy) ? String.Empty : ", ";
                    stringOrderBy += sortDefinition.Direction == System.ComponentModel.ListSortDirection.Ascending ? separator + propertyNameOrderByWithAlias + " ASC" : separator + propertyNameOrderByWithAlias + " DESC";
                }
                return stringOrderBy;
            }
            return String.Empty;
        }

        #endregion

        /// <summary>
        /// Opens the scheduled product price-adjustment window; it does not depend on the grid
        /// selection.
        /// </summary>
        private void biReajusteSchedule_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ProdutoUI_ReajusteSchedule sched = new ProdutoUI_ReajusteSchedule();
                sched.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        
        private void biEtiqueta_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                GerenciarEtiquetasUI ei = new GerenciarEtiquetasUI();
                ei.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Loads the selected movements and opens the product-label window without blocking. The
        /// splash screen is hidden on success and in the catch, so a failed load does not leave it
        /// on screen.
        /// </summary>
        private void callPrintEtiquetasProduto()
        {
            try
            {
                // Reads the ids of all selected rows, not just one; the helper's row validation
                // can throw before the splash screen appears.
                var listIdes = gridControl.listIdesFromSelectedItemsAndValidateRow();
                App.initializeSplashScreen("Carregando movimentos para impressão de etiquetas: ");

                var listMovimentos = MovimentoBLL.listMovimentosToEtiquetaEntrega(listIdes);

                CommonVr.hideSplashScreen();

                var etiq = new EtiquetaUIGerenciarEtiquetaPerguntaAbertura(winPai, listMovimentos);
                etiq.Show();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same loading steps as callPrintEtiquetasProduto, but the delivery-label window opens as
        /// a modal dialog.
        /// </summary>
        private void callPrintEtiquetasEntrega()
        {
            try
            {
                var listIdes = gridControl.listIdesFromSelectedItemsAndValidateRow();
                App.initializeSplashScreen("Carregando movimentos para impressão de etiquetas: ");

                var listMovimentos = MovimentoBLL.listMovimentosToEtiquetaEntrega(listIdes);

                CommonVr.hideSplashScreen();

                var eti = new SaidaUIEtiquetaEntrega(listMovimentos, winPai, false);
                eti.ShowDialog();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biGerarEtiquetaEntrega_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callPrintEtiquetasEntrega();

        /// <summary>
        /// F5 prints product labels and F6 prints delivery labels for the current selection.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F5))
                callPrintEtiquetasProduto();
            else if (e.Key.Equals(Key.F6))
                callPrintEtiquetasEntrega();
        }

        private void biGerarEtiquetaProduto_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callPrintEtiquetasProduto();

        private void biRelatorios_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var telaRel = new RelEntradasUI();
                telaRel.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biRelatorioPedido_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callVisualizaReport(false);
        }

        private void biRelatorioDistribuicao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callVisualizaReport(true);
        }

        private void biNotaAjusteComplementar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => abrirTelaNotaAjusteComplementar();

        /// <summary>
        /// Opens a blank adjustment or complementary note in entry mode, without using the grid
        /// selection.
        /// </summary>
        private void abrirTelaNotaAjusteComplementar()
        {
            try
            {
                var telaSaida = new NotaAjusteComplementarUI(OperacaoTipoEntradaSaidaEnumerator.ENTRADA);
                telaSaida.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biPedidoCompra_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                PedidoUI telaVenda = new PedidoUI();
                telaVenda.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Modal configuration dialog owned by the parent window; the next search picks up its
        /// saved field settings through callBuscar.
        /// </summary>
        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var entradaViewConfigUI = new EntradaViewConfigUI() { Owner = winPai };
                entradaViewConfigUI.ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biManifestoDestinatario_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var manifesto = new EntradaUIManifestoDestinatario();
                manifesto.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callSuperBusca();
        }

        /// <summary>
        /// Seeds the advanced search with the dates currently in the fields. If the dialog is
        /// confirmed, its parameter object replaces the shared one and its dates are written back
        /// to the fields before searching. callBuscar then sets the branch, date range, sequence
        /// and config fields from the screen, so those values override the dialog's.
        /// </summary>
        private void callSuperBusca()
        {
            try
            {
                entradaParameter.DateRange = new DateRangeVr(txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue());

                using (var superbusca = new EntradaUI_SuperBusca(entradaParameter))
                {
                    if (superbusca.ShowDialog().Value)
                    {
                        entradaParameter = superbusca.entradaParameter;
                        txtSearch_DataIN.EditValue = entradaParameter.DateRange.StartDate;
                        txtSearch_DataFN.EditValue = entradaParameter.DateRange.EndDate;
                        callBuscar();
                    }
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biConferencia_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Fetches the single selected movement through the validating getter before
                // opening the conference window.
                Movimento movimento = MovimentoBLL.getAndValidMovimento(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"), true);
                var telaConferencia = new EntradaUIConferencia(movimento);
                telaConferencia.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void abrirConferenciaPedido()
        {
            try
            {
                // The order conference window receives the selected row's id and the parent
                // window, not a loaded movement.
                var telaConferencia = new PedidoConferenciaUI(winPai, gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                telaConferencia.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biConferenciaPedido_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => abrirConferenciaPedido();

        private void biAjusteCfopCst_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var tela = new CfopCstFieldConfigUI();
                tela.ShowDialog();
            }
            catch (Exception ex)
            {
                // Unlike the other actions, this one shows the error with an "Erro: " prefix
                // through setResult.
                winPai.setResult("Erro: " + ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Applies the column layout from the loaded config fields using GridSaidasConfigBLL. This
        /// runs only from the constructor, so it needs entradaParameter.ConfigFields to be set
        /// already.
        /// </summary>
        private void configureGrid()
        {
            try
            {
                GridSaidasConfigBLL.configureGrid(entradaParameter.ConfigFields, gridControl);
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        #region KeyUp 
        
        /// <summary>
        /// Pressing Enter inside the search layout runs the same search as the search button.
        /// </summary>
        private void LayoutControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
                callBuscar();
        }


        #endregion

        #region Clonar Movimento

        /// <summary>
        /// Loads the selected movement and opens the clone dialog. When the dialog is confirmed,
        /// the new movement opens in the exit editor if it is an exit, otherwise in the entry
        /// editor, both with false as the second argument.
        /// </summary>
        private void callClonarMovimento()
        {
            try
            {
                var movimento = MovimentoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"), 0);
                var clonarMovimentoUI = new ClonarMovimentoUI(movimento, true);
                if (clonarMovimentoUI.ShowDialog().Value)
                {
                    if (clonarMovimentoUI.movimentoNovo.isSaida())
                        new Comercial.SaidaUI(clonarMovimentoUI.movimentoNovo, false).Show();
                    else
                        new EntradaUI(clonarMovimentoUI.movimentoNovo, false).Show();
                }
            }
            catch (Exception ex)
            {
                // Reports the failure through setExceptionMessage on the result control, rather
                // than assigning its content as the other actions do.
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        #endregion

        private void biClonarMovimento_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callClonarMovimento();
    }
}
