/*
 * A WPF search dialog that lists movements in a DevExpress grid, filtered by branch, client,
 * salesperson, dates and other fields. When opened as an order search it lists orders instead, and
 * it either returns the chosen rows to the caller through DialogResult or opens a detail window
 * for a row. The constructor checks permission and seeds the filters; callBuscar copies most
 * filter controls into fields and then calls updateGrid. updateGrid installs a paging source whose
 * FetchRows handler reads those fields on every page request. The isEncomenda flag picks the
 * query, the selection path and the layout, and F2, F3 and F4 select, open and search.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.Estoque.TransferenciaUIs;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using Entity.Configs;
using Entity.Models.Input.PedidoInputModels;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using MibeVio.Estoque.IndustriaUIs;
using Entity.Enumerators.EstoqueEnumerators.TransporteEnumerators;
using Entity.Enumerators.MovimentoProdutoEncomendaEnumerators;
using BLL;
using MibeVio.Estoque.Contagem_EstoqueUIs;
using MibeVio.Estoque.EntradaUIs;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Components;
using MibeVio.Configuracoes;
using MibeVio.CRM;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class BuscarMovimentoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Movement date range, rebuilt from the two date fields on each search and read by
        /// FetchRowsAsync.
        /// </summary>
        Util.Collections.DateRangeVr periodo = new Util.Collections.DateRangeVr();
        int sequencia;
        /// <summary>
        /// Expected-delivery range for order searches; setVisibility seeds it and callBuscar
        /// rebuilds it from the delivery date fields.
        /// </summary>
        Util.Collections.DateRangeVr previsaoEntrega = new Util.Collections.DateRangeVr();
        /// <summary>
        /// Replaced as soon as a branch is chosen or looked up, not at search time, so a new branch
        /// also affects later pages of the current grid source.
        /// </summary>
        Filial selFilial = new Filial();
        Cli_For selCliente = new Cli_For();

        /// <summary>
        /// Starts as the constructor argument and is overwritten by a single-row selection.
        /// </summary>
        public BuscaMovimentoViewModel selMovimento;
        public BuscaMovimentoViewModel movimentoSelected;
        /// <summary>
        /// Filled only when multiple selection is allowed; movimentoSelected is filled only on the
        /// order path with a PDV or Gourmet session.
        /// </summary>
        public List<BuscaMovimentoViewModel> selListMovimentos;

        bool isEncomenda;
        /// <summary>
        /// The fields from here to opcaoRomaneio are snapshots taken by callBuscar, so editing a
        /// control changes nothing until the next search.
        /// </summary>
        string tipoEntradaSaida;
        Guid vendedor__Ide;
        string cidade;
        int opcaoEfetivacao;
        int opcaoRomaneio;
        bool permiteSelecaoMultiplaMovimento = false;

        public BuscarMovimentoUI(BuscaMovimentoViewModel movimento, bool permitirMultiplaSelecao, string tipoBuscaEntradaSaida, bool buscarTodasFiliais = false, bool isConsultaEncomenda = false, bool showFilterCidade = false, bool showFiltroRomaneio = false)
        {
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.BuscaVendas, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            // The login branch is the starting filter, and fillFilial shows its code and name.
            selFilial = Entity.Login.get.copyFilial;
            fillFilial();
            if (buscarTodasFiliais)
                Extensions.focusAndSelectAll(txtFilialCodigo);
            else
            {
                // Always false on this branch, so the branch code is locked and focus goes to the
                // client field.
                txtFilialCodigo.IsEnabled = buscarTodasFiliais;
                Extensions.focusAndSelectAll(txtCliente);
            }

            // Preselects the entry/exit type from the string the caller passed.
            cbTipoEntradaSaida.selectIndexFromStringValue(tipoBuscaEntradaSaida);

            cbEfetivacao.fillFrom_TIPO_BUSCA_MOVIMENTO(false, false, true);
            // Efetivated movements are the default effectivation filter.
            cbEfetivacao.selectIndexFromIntValue((int)Entity.Movimento.TIPO_BUSCA_MOVIMENTO.EFETIVADO);

            selMovimento = movimento;

            permiteSelecaoMultiplaMovimento = permitirMultiplaSelecao;
            txtSearch_DataIN.EditValue = DateTime.Now;
            txtSearch_DataFN.EditValue = DateTime.Now;
            // Overwrites the enabled state set above, so the branch field is enabled exactly when
            // this is an order search.
            isEncomenda = txtFilialCodigo.IsEnabled = isConsultaEncomenda;

            if (isEncomenda)
                setVisibility();

            llyCidade.Visibility = showFilterCidade.toVisibility(false);
            lyRomaneio.Visibility = showFiltroRomaneio.toVisibility(false);

            // The romaneio combo is filled only when it is shown; otherwise its value is read from
            // an empty combo.
            if (showFiltroRomaneio)
                cbRomaneio.fillByEnum<TipoRomaneioEnumerator>(false, false, false);
        }

        /// <summary>
        /// Switches the window to order mode: retitles it, relabels the supplier column as client,
        /// puts the login branch code in the branch field, loads the order situations and seeds the
        /// delivery range from the movement date fields.
        /// </summary>
        private void setVisibility()
        {
            this.Title = "Buscar encomendas";

            colFornecedorNome.Header = "Cliente";
            txtFilialCodigo.EditValue = Entity.Login.get.Filial.Codigo;
            // The situations the orders query keeps, in its order; index 1, the open (pending)
            // orders, is the default situation for order searches.
            cbSituacaoEncomenda.Items.AddRange(new[] { SituacaoEncomendaEnumerator.ENTREGUE.getItemFromEnum(), SituacaoEncomendaEnumerator.SEM_STATUS.getItemFromEnum() });
            cbSituacaoEncomenda.SelectedIndex = 1;

            previsaoEntrega.StartDate = txtSearch_DataIN.getDateTimeValue();
            // The end bound is the end field's value plus one day minus one second.
            previsaoEntrega.EndDate = txtSearch_DataFN.getDateTimeValue().AddDays(1).AddSeconds(-1);

            // The delivery fields show the start date at midnight and the end at endOfDay, and
            // callBuscar later reads them back into previsaoEntrega.
            txtSeachPrevisaoDataIN.EditValue = previsaoEntrega.StartDate.Date;
            txtSeachPrevisaoDataFN.EditValue = previsaoEntrega.EndDate.endOfDay();

            // Hides the entry/exit type, the movement dates and the select button, so in order
            // mode selection happens only by double-click or F2.
            cbTipoEntradaSaida.Visibility = lyTipo.Visibility = btnSelecionar.Visibility = cbTipoEntradaSaida.Visibility = lySearch_DataIN.Visibility = lySearch_DataFN.Visibility = txtSearch_DataIN.Visibility = Visibility.Collapsed;
            lgPrevisaoData.Visibility = lyTipoData.Visibility = cbTipoData.Visibility = lySituacaoEncomenda.Visibility = txtSeachPrevisaoDataIN.Visibility = txtSeachPrevisaoDataFN.Visibility = lySeachPrevisaoDataIN.Visibility = lySeachPrevisaoDataFN.Visibility = Visibility.Visible;

            // Total and operation-type columns are hidden and removed from the column chooser, so
            // users can't bring them back.
            colTotal_Final.Visible = colTipoOperacao.Visible = colTipoOperacao.ShowInColumnChooser = colTotal_Final.ShowInColumnChooser = false;
            colPrevisaoEntrega.Visible = true;
        }

        #region FILIAL EVENTs
        /// <summary>
        /// Looks up the typed branch code; on failure the message goes to the status bar and
        /// selFilial keeps its previous value.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selFilial = BLL.FilialBLL.get(txtFilialCodigo.getIntValue());
                fillFilial();
            }
            catch (Exception ex)
            {
                bStatus.Content = Extensions.getExceptionMessage(ex);
            }
        }

        private void fillFilial()
        {
            // A zero code is shown as an empty field.
            txtFilialCodigo.EditValue = selFilial.Codigo.emptyIfZero();
            lblFilialNome.Label = selFilial.Nome;
        }

        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the branch search, prefilled with the typed text.
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilialCodigo.getStringValue());
        }

        private void callFilialSearch(string start_filtro)
        {
            try
            {
                using (var temp = new FilialUI_Search(start_filtro))
                {
                    temp.ShowDialog();
                    // Whatever the search dialog leaves in filialSelected becomes the branch
                    // filter.
                    selFilial = temp.filialSelected;
                    fillFilial();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilialCodigo.getStringValue());
        }

        #endregion FILIAL EVENTs

        #region CLIENTE EVENTs
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Looks up the client by its numeric code; errors go to the status bar and
                // selCliente stays unchanged.
                selCliente = Cli_ForBLL.get(txtCliente.getLongValue());
                fillCliente();
            }
            catch (Exception ex)
            {
                bStatus.Content = Extensions.getExceptionMessage(ex);
            }
        }

        private void fillCliente()
        {
            txtCliente.EditValue = selCliente.Codigo.emptyIfZero();
            lblCliente__Nome.Label = selCliente.Nome;
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchCliente(txtCliente.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchCliente(string start_filtro)
        {
            try
            {
                // Opens the standard search restricted to clients, prefilled with the typed text.
                using (var temp = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.Cliente, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
                {
                    temp.ShowDialog();
                    selCliente = temp.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.getStringValue());
        }

        #endregion CLIENTE EVENTs

        #region Search EVENTs

        /// <summary>
        /// Snapshots every filter into fields before calling updateGrid. Any exception stops the
        /// search, shows its message in the status bar and leaves the current grid source in place.
        /// </summary>
        private void callBuscar()
        {
            try
            {
                periodo = new Util.Collections.DateRangeVr(txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue());
                sequencia = txtSequencia.getIntValue();

                tipoEntradaSaida = cbTipoEntradaSaida.getStringValue();
                previsaoEntrega = new Util.Collections.DateRangeVr(txtSeachPrevisaoDataIN.getDateTimeValue(), txtSeachPrevisaoDataFN.getDateTimeValue());

                // Both ranges are checked before the grid is rebuilt, including the delivery range
                // that only order searches use.
                periodo.isValidRange();
                previsaoEntrega.isValidRange();

                // The salesperson filter is the Ide of the employee chosen in the salesperson
                // component.
                vendedor__Ide = componentVendedor.Funcionario.Ide;

                cidade = txtCidade.getStringValue();
                opcaoEfetivacao = cbEfetivacao.getIntValue(false);
                opcaoRomaneio = cbRomaneio.getIntValue(false);

                updateGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = Extensions.getExceptionMessage(ex);
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }

        #endregion Search EVENTs

        #region Table EMENTs

        /// <summary>
        /// A double-click follows the same path as the select button and F2.
        /// </summary>
        private void tableViewMovimento_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            selecionarMovimento();
        }

        #endregion Table EMENTs

        #region Abrir Movimento

        /// <summary>
        /// In order mode opening a row goes through the same path as selecting it; otherwise the
        /// detail window for the movement type is opened.
        /// </summary>
        private void abrirMovimento()
        {
            try
            {
                if (isEncomenda)
                    selecionarMovimentoWithEncomenda();
                else
                    abrirTela();
            }
            catch (Exception ex)
            {
                Extensions.getExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Reloads the selected movement by its Ide and opens the matching window modally. Order
        /// matters: NFe adjustment or complementary notes are checked before exit and entry, so
        /// such a note opens the adjustment window. Industry and production share the
        /// production-order window, and any other type throws, which puts "Movimento não possui
        /// detalhamento" in the status bar.
        /// </summary>
        private void abrirTela()
        {
            try
            {
                Movimento tempMov = BLL.MovimentoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                if (tempMov.isNFeAjusteOuComplementarEntradaSaida())
                {
                    // The adjustment window gets the movement's entry/exit value converted to the
                    // operation enum.
                    var temp = new NotaAjusteComplementarUI(tempMov, (OperacaoTipoEntradaSaidaEnumerator)tempMov.Operacao.Entrada_Saida.toEnumValue<OperacaoTipoEntradaSaidaEnumerator>());
                    temp.ShowDialog();
                }
                else if (tempMov.isSaida())
                {
                    var temp = new SaidaUI(tempMov, false);
                    temp.ShowDialog();
                }
                else if (tempMov.isEntrada())
                {
                    var temp = new MibeVio.Estoque.EntradaUIs.EntradaUI(tempMov, false);
                    temp.ShowDialog();
                }
                else if (tempMov.isTransferencia())
                {
                    // Transfers open from the transfer record linked by Transferencia__Ide, not
                    // from the movement itself.
                    var temp = new MibeVio.Estoque.TransferenciaUIs.TransferenciaUI(BLL.TransferenciaBLL.get(tempMov.Transferencia__Ide));
                    temp.ShowDialog();
                }
                else if (tempMov.isContagem())
                {
                    var temp = new MibeVio.Estoque.Contagem_EstoqueUIs.Contagem_EstoqueUI(tempMov);
                    temp.ShowDialog();
                }
                else if (tempMov.isIndustria() || tempMov.isProducao())
                {
                    // Production orders are looked up by the movement's Ide.
                    var temp = new MibeVio.Estoque.IndustriaUIs.Ordem_ProducaoUI(BLL.ProducaoBLL.getByMovimento(tempMov.Ide));
                    temp.ShowDialog();
                }
                else
                    throw new Util.Exceptions.ExceptionFP("Movimento não possui detalhamento");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion Abrir Movimento        

        #region DATAGRID

        private void updateGrid()
        {
            var source = new InfiniteAsyncSource();
            source.ElementType = typeof(BuscaMovimentoViewModel);
            source.FetchRows += delegate (object o, FetchRowsAsyncEventArgs e)
            {
                // The query is chosen at each page request from isEncomenda.
                e.Result = this.isEncomenda ? this.FetchRowsAsyncEncomenda(e) : this.FetchRowsAsync(e);
            };
            var sourceAnterior = gridControl.ItemsSource as IDisposable;
            gridControl.ItemsSource = source;
            // The previous source is disposed when replaced, and the current one when the window
            // unloads. The Unloaded handler is added by the first search only.
            if (sourceAnterior != null)
                sourceAnterior.Dispose();
            else
                this.Unloaded += (o, e) =>
                {
                    (gridControl.ItemsSource as IDisposable)?.Dispose();
                };
        }

        /// <summary>
        /// Requests one page of Login.get.User.Linhas rows starting at e.Skip, using the fields
        /// callBuscar stored. A full page signals more rows: with Linhas = 50, a 50-row page makes
        /// the grid ask again with Skip = 50, while a 37-row page ends paging.
        /// </summary>
        async private Task<FetchRowsResult> FetchRowsAsync(FetchRowsAsyncEventArgs e)
        {
            var issues = BLL.MovimentoBLL.listMovimentos(customOrderBy(e), e.Skip, Login.get.User.Linhas, periodo, selFilial.Codigo, tipoEntradaSaida, selCliente.Ide, sequencia, "", vendedor__Ide, cidade, opcaoEfetivacao, opcaoRomaneio);

            var result = issues.ToArray();
            bool hasMoreRows = issues.Count.Equals(Login.get.User.Linhas);
            return new FetchRowsResult(result, hasMoreRows);
        }

        async private Task<FetchRowsResult> FetchRowsAsyncEncomenda(FetchRowsAsyncEventArgs e)
        {
            // Unlike the movement query, the situation and date-type filters are read from their
            // combos at each page request, not from snapshots.
            var issues = BLL.MovimentoProdutoEncomendaBLL.listMovimentosByEncomenda(customOrderBy(e), e.Skip, Login.get.User.Linhas, previsaoEntrega, selFilial.Codigo, cbSituacaoEncomenda.getIntValue(false), cbTipoData.getIntValue(false), selCliente.Ide, sequencia, vendedor__Ide, opcaoEfetivacao);

            var result = issues.ToArray();
            bool hasMoreRows = issues.Count.Equals(Login.get.User.Linhas);
            return new FetchRowsResult(result, hasMoreRows);
        }

        /// <summary>
        /// Builds the ORDER BY text from the grid's sort columns, each mapped through
        /// getCustomOrderBySaidasView. Example: a descending sort on A and then an ascending sort
        /// on B gives "mapA DESC, mapB ASC". With no sort the result is empty.
        /// </summary>
        private static string customOrderBy(FetchRowsAsyncEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                string result = string.Empty;

                foreach (var item in e.SortOrder)
                {
                    string propertyName = BLL.MovimentoBLL.getCustomOrderBySaidasView(item.PropertyName);
                    var separator = string.IsNullOrEmpty(result) ? string.Empty : ", ";

                    result += item.Direction == ListSortDirection.Ascending ? separator + propertyName + " ASC" : separator + propertyName + " DESC";
                }

                return result;
            }
            else
                return string.Empty;
        }

        #endregion DatGrid 

        #region Selecionar EVENTs

        /// <summary>
        /// Routes selection by mode; any exception, including a missing row selection, lands in the
        /// status bar and the dialog stays open.
        /// </summary>
        private void selecionarMovimento()
        {
            try
            {
                if (isEncomenda)
                    selecionarMovimentoWithEncomenda();
                else
                    selectMovimentoAndCloseDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// With a PDV or Gourmet session the row is returned in movimentoSelected and the dialog
        /// closes. Otherwise the movement opens in the exit window, owned by this dialog, which
        /// stays open for more lookups.
        /// </summary>
        private void selecionarMovimentoWithEncomenda()
        {
            try
            {
                if(Login.get.PDV != null || Login.get.Gourmet != null)
                {
                    gridControl.validSelectedRow();
                    this.movimentoSelected = gridControl.getSelectedItem<BuscaMovimentoViewModel>();

                    this.DialogResult = true;
                    this.Close();
                }
                else
                {
                    SaidaUI temp = new SaidaUI(BLL.MovimentoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")), false);
                    temp.Owner = this;
                    temp.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = Extensions.getExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The row validation runs before any result is stored, so a failed check leaves the
        /// results untouched and the dialog open. Setting DialogResult to true tells the caller to
        /// read selMovimento or selListMovimentos.
        /// </summary>
        private void selectMovimentoAndCloseDialog()
        {
            if (permiteSelecaoMultiplaMovimento)
            {
                gridControl.validSelectedRows();
                this.selListMovimentos = gridControl.getListSelectedItens<BuscaMovimentoViewModel>();
            }
            else
            {
                gridControl.validSelectedRow();
                this.selMovimento = gridControl.getSelectedItem<BuscaMovimentoViewModel>();
            }

            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Key shortcuts: F2 selects, F3 opens the row, F4 runs the search.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                selecionarMovimento();
            else if (e.Key.Equals(Key.F3))
                abrirMovimento();
            else if (e.Key.Equals(Key.F4))
                callBuscar();
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e)
        {
            selecionarMovimento();
        }

        private void btnAbrirMovimento_Click(object sender, RoutedEventArgs e)
        {
            abrirMovimento();
        }

        #endregion Selecionar EVENTs

        /// <summary>
        /// Lets other code write to the status bar; with no argument it clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
