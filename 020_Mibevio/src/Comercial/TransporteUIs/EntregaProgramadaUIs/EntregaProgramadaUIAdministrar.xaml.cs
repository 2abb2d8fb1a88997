/*
 * Manages scheduled product deliveries in a grid. The constructor checks access and sets which
 * columns can be edited from permissions, and fillGrid loads rows from MovimentoProdutoEntregaBLL
 * using the date type, date range and sequence fields. Cell edits are saved at once, one row at a
 * time, through a BLL call chosen by the column's field name. Bulk actions work either on the
 * selected rows or on every row in source with a non-zero QtdeMovimentar, and they report errors
 * in the status bar. The shared source list backs the grid, and the filter buttons swap
 * ItemsSource between it and filtered views without reloading.
 */
using BLL;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Enumerators.MovimentoProdutoEncomendaEnumerators;
using Entity.Enumerators.MovimentoProdutoEntregaEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.MovimentoProdutoEntregaViewModels;
using Entity.Parameter;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.Estoque.ProdutoUIs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs
{
    public partial class EntregaProgramadaUIAdministrar : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Options for the delivery type picker used by the bulk change, built from
        /// TipoEntregaEnumerator and reached by bindings because DataContext is this window.
        /// </summary>
        public List<ItemCombobox> TiposEntrega { get; set; }
        /// <summary>
        /// Filter sent to the BLL. fillGrid overwrites TipoData, DateRangeFiltro and Sequencia on
        /// every search, while anything else set through the advanced search dialog stays in place.
        /// </summary>
        private EntregaProgramadaAdministrarParameter parameter = new EntregaProgramadaAdministrarParameter();
        /// <summary>
        /// Rows from the last search. Bulk actions read this list, not the grid's current view, so
        /// rows hidden by the filled or unfilled filters are still included.
        /// </summary>
        List<AdministrarEntregaProgramadaViewModel> source = new List<AdministrarEntregaProgramadaViewModel>();
        /// <summary>
        /// Backing fields for the bulk change values. While they are null, biAlterarSelecionados
        /// uses fallback values instead.
        /// </summary>
        private ItemCombobox _tipoEntregaSelected;
        private DateTime? _dataEntregaSelected = null;
        /// <summary>
        /// Running weight totals for the custom summary. They are set to zero at the start of each
        /// summary pass so earlier passes do not add up.
        /// </summary>
        decimal sumPesoLiquido = 0, sumPesoBruto = 0;

        /// <summary>
        /// The block and access checks run before the access is logged and before any grid setup.
        /// </summary>
        public EntregaProgramadaUIAdministrar()
        {
            InitializeComponent();
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.EntregaProgramada);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.EntregaProgramada.logAcessou(), Tela.EntregaProgramada, false);
            this.TiposEntrega = EnumExtends<TipoEntregaEnumerator>.getRangeItemComboBoxByEnum().ToList();
            cbTipoData.ItemsSource = EnumExtends<TipoDataMovimentoProdutoEntregaEnumerator>.getRangeItemComboBoxByEnum(false, false).ToList();
            // Delivery date and type edits share one permission. The pending and delivered
            // quantity columns each have their own permission.
            gcDataEntrega.AllowEditing = gcTipoEntrega.AllowEditing = Extensions.toDevExpressDefaultBoolean(PermissionValidatorBLL.valPermissaoBool(Tela.PermitirAlterarDadosEntregaProgramada, TipoPermissionEnumerator.Permitir));
            gcQtdePendenteReservar.AllowEditing = Extensions.toDevExpressDefaultBoolean(PermissionValidatorBLL.valPermissaoBool(Tela.PermitirAlteraraPendenciaEntregaProgramada, TipoPermissionEnumerator.Permitir));
            gcQtdeEntregue.AllowEditing = Extensions.toDevExpressDefaultBoolean(PermissionValidatorBLL.valPermissaoBool(Tela.PermitirAlteraraEntregaEntregaProgramada, TipoPermissionEnumerator.Permitir));
  
            // Both ends of the range start at today, so a search with no changes covers only the
            // current day.
            txtDataFN.EditValue = txtDataIn.EditValue = DateTime.Now.Date;
            source = new List<AdministrarEntregaProgramadaViewModel>();
            // Binds the window to itself so the picker sees TiposEntrega, tipoEntregaSelected and
            // dataEntregaSelected.
            this.DataContext = this;
        }

        /// <summary>
        /// Copies the form fields into parameter, replaces source and points the grid at the whole
        /// new list, which also clears any filled or unfilled filter. If the BLL call throws,
        /// source keeps its old rows and the error goes to the status bar.
        /// </summary>
        private void fillGrid()
        {
            try {
                bStatus.resetContent();
                parameter.TipoData = cbTipoData.getIntValue();
                parameter.DateRangeFiltro = new DateRangeVr(txtDataIn.getDateTimeValue(), txtDataFN.getDateTimeValue());
                parameter.Sequencia = txtSequencia.getIntValue();
                source = MovimentoProdutoEntregaBLL.listForAdministrarEntrega(parameter);
                gridControl.ItemsSource = source;
                gridControl.RefreshData();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biAlterarSelecionados_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                bStatus.resetContent();
                // The permission is checked again here even though it also controls column
                // editing, because this action changes rows without going through those columns.
                // Answering No exits before the selection is read.
                PermissionValidatorBLL.valPermissao(Tela.PermitirAlterarDadosEntregaProgramada, TipoPermissionEnumerator.Permitir);
                if (MessageBox.Show("Tem certeza de que deseja alterar todos os selecionados?", "Alterar selecionados", MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    return;

                var list = gridControl.getListSelectedItensAndValidateRows<AdministrarEntregaProgramadaViewModel>();
                // Empty choices fall back: no date gives Tool.getDefaultDateTime() and no type
                // gives Programada. For example, picking only a date sends that date with the
                // Programada type.
                MovimentoProdutoEntregaBLL.alterarEntregaAndSave(list, this.dataEntregaSelected ?? Tool.getDefaultDateTime(), this.tipoEntregaSelected?.ValueInt ?? TipoEntregaProgramadaEnumerator.Programada.toInt());

                gridControl.RefreshData();
                bStatus.Content = "Concluído.";
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biRetornarItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                bStatus.resetContent();
                // Commits any cell still being edited so a QtdeMovimentar value typed just now is
                // stored on the row before the filter below reads it.
                tableView.CommitEditing();

                PermissionValidatorBLL.valPermissao(Tela.PermitirRetornarItemEntregaProgramada, TipoPermissionEnumerator.Permitir);
                if (MessageBox.Show("Tem certeza de que deseja retornar o estoque de todas as movimentações informadas?", "Retornar estoque das movimentações", MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    return;

                App.initializeSplashScreen("Aguarde...");
                // Only rows in source with a non-zero QtdeMovimentar are sent, whatever is
                // selected or shown. For example, three loaded rows with quantities 0, 2 and 5
                // send two rows.
                MovimentoProdutoEntregaBLL.retornarItemParaEstoqueTransaction(source.Where(i => i.QtdeMovimentar.toDecimal().isNotZero()).ToList());
                bStatus.Content = "Concluído.";
            } catch (Exception ex) {
                // Hides the splash before the error is shown. The finally block also hides it and
                // refreshes the grid after success, failure or an early return.
                CommonVr.hideSplashScreen();
                bStatus.setExceptionMessage(ex);
            } finally {
                CommonVr.hideSplashScreen();
                gridControl.RefreshData();
            }
        }

        private void biBaixarPendente_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                bStatus.resetContent();
                // Same order as the return action: commit the edit, check permission, confirm,
                // then send the non-zero QtdeMovimentar rows in source.
                tableView.CommitEditing();

                PermissionValidatorBLL.valPermissao(Tela.PermitrBaixarPendenciaEntregaProgramada, TipoPermissionEnumerator.Permitir);
                if (MessageBox.Show("Tem certeza de que deseja baixar as pendências de todas as movimentações informadas?", "Baixar estoque das entregas pendentes", MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    return;

                App.initializeSplashScreen("Aguarde...");
                MovimentoProdutoEntregaBLL.baixarPendencias(source.Where(i => i.QtdeMovimentar.toDecimal().isNotZero()).ToList());
                bStatus.Content = "Concluído.";
            } catch (Exception ex) {
                CommonVr.hideSplashScreen();
                bStatus.setExceptionMessage(ex);
            } finally {
                CommonVr.hideSplashScreen();
                gridControl.RefreshData();
            }
        }

        private void biGerarMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                bStatus.resetContent();
                tableView.CommitEditing();

                //valida se tem certeza
                if (MessageBox.Show("Tem certeza de que deseja gerar as movimentações informadas?", "Gerar movimento das movimentações", MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    return;

                Operacao operacao = new Operacao();
                // The operation search is limited to exit (Saida) operations. The dialog must be
                // confirmed with a non-zero Codigo, otherwise the ExceptionFP ends the action in
                // the catch block before any movement is generated.
                using(var UI = new OperacaoSearchUI(string.Empty, OperacaoTipoEntradaSaidaEnumerator.Saida.toString(), "", true, null, false)) {
                    if (UI.ShowDialog().Value && UI.selectedObject.Codigo.isNotZero())
                        operacao = UI.selectedObject;
                    else
                        throw new ExceptionFP("É necessário informar uma operação de saída.");
                }

                App.initializeSplashScreen("Aguarde...");
                List<Entity.Movimento> movimentos = MovimentoProdutoEntregaBLL.generateMovimentoTransaction(source.Where(i => i.QtdeMovimentar.toDecimal().isNotZero()).ToList(), operacao);

                // Hides the splash before the modal result window opens so it does not cover that
                // window.
                CommonVr.hideSplashScreen();
                var UIM = new EntregaProgramadaUIMovimentoGerado(movimentos);
                UIM.ShowDialog();
            } catch (Exception ex) {
                CommonVr.hideSplashScreen();
                bStatus.setExceptionMessage(ex);
            } finally {
                CommonVr.hideSplashScreen();
                gridControl.RefreshData();
            }
        }

        #region //formulario

        private void biBuscaAvancadaSaidas_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                bStatus.resetContent();
                // The current parameter goes into the dialog and is replaced only when the dialog
                // is confirmed. The grid is reloaded even after a cancel, and fillGrid then puts
                // the form's date type, range and sequence back over the dialog's values.
                var UI = new EntregaProgramadaUIAdministrarSuperBusca(parameter);
                if (UI.ShowDialog().Value)
                    this.parameter = UI.parameter;

                fillGrid();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => CommonBLL.openLinkBrowser("https://help.example/publico/post/entrega-programada/15ebdf6c-75f4-497e-97b0-3a990e504019");
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => fillGrid();
        /// <summary>
        /// Pressing Enter in the layout runs the search. txtSequencia sends its key presses here.
        /// </summary>
        private void LayoutControl_KeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Return)) fillGrid(); }
        private void txtSequencia_KeyUp(object sender, KeyEventArgs e) => LayoutControl_KeyUp(sender, e);

        /// <summary>
        /// Builds total-summary values from the selected rows rather than all rows. At Start both
        /// weight sums are reset. At Finalize each summary item is matched by field name: product
        /// code shows the number of selected rows, the two weight columns add up their selected
        /// cells, and sequence counts distinct Sequencia values across all of source.
        /// </summary>
        private void gridControl_CustomSummary(object sender, CustomSummaryEventArgs e)
        {
            if (e.IsTotalSummary) {
                if (e.SummaryProcess.Equals(CustomSummaryProcess.Start)) {
                    sumPesoLiquido = sumPesoBruto = 0;
                } else if (e.SummaryProcess.Equals(CustomSummaryProcess.Finalize)) {
                    if (((DevExpress.Xpf.Grid.GridSummaryItem)e.Item).FieldName.Equals(gcProdutoCodigo.FieldName)) {
                        e.TotalValue = tableView.Grid.GetSelectedRowHandles().Length;
                    }
                    if (((DevExpress.Xpf.Grid.GridSummaryItem)e.Item).FieldName.Equals(gcPesoBruto.FieldName)) {
                        // Each cell is unboxed straight to decimal. For example, selected rows
                        // with PesoBruto 2.5 and 1.5 give a total of 4.0.
                        tableView.Grid.GetSelectedRowHandles().ToList().ForEach(i => sumPesoBruto += ((decimal)tableView.Grid.GetCellValue(i, ((DevExpress.Xpf.Grid.GridSummaryItem)e.Item).FieldName)));
                        e.TotalValue = sumPesoBruto;
                    } else if (((DevExpress.Xpf.Grid.GridSummaryItem)e.Item).FieldName.Equals(gcPesoLiquido.FieldName)) {
                        tableView.Grid.GetSelectedRowHandles().ToList().ForEach(i => sumPesoLiquido += ((decimal)tableView.Grid.GetCellValue(i, ((DevExpress.Xpf.Grid.GridSummaryItem)e.Item).FieldName)));
                        e.TotalValue = sumPesoLiquido;
                    }

                    if (((DevExpress.Xpf.Grid.GridSummaryItem)e.Item).FieldName.Equals(gcSequencia.FieldName) && source.isNotEmpty()) {
                        // Counts distinct sequences among loaded rows, not selected ones. For
                        // example, rows with Sequencia 10, 10 and 12 give 2.
                        e.TotalValue = source.GroupBy(i => i.Sequencia).Count();
                    }
                }
            }
        }

        #endregion
        #region //grade

        private void tableView_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            try {
                bStatus.resetContent();
                AdministrarEntregaProgramadaViewModel item = (e.Row as AdministrarEntregaProgramadaViewModel);
                // The row is saved only when the value changed. A null old value counts as a
                // change, because null?.Equals gives null, which is not true.
                if (e.OldValue?.Equals(e.Value) != true) {
                    if (e.Column.FieldName.Equals("DataEntrega") || (e.Column.FieldName.Equals("TipoEntrega"))) {
                        MovimentoProdutoEntregaBLL.updateDataAndTipoEntrega(item);
                    } else if (e.Column.FieldName.Equals("Obs")) {
                        // A cleared Obs or Localizacao is stored as an empty string before saving.
                        // Both columns share one update call.
                        if (e.Value == null)
                            item.Obs = string.Empty;
                        MovimentoProdutoEntregaBLL.updateLocalizacaoObs(item);
                    } else if (e.Column.FieldName.Equals("Localizacao")) {
                        if (e.Value == null)
                            item.Localizacao = string.Empty;
                        MovimentoProdutoEntregaBLL.updateLocalizacaoObs(item);
                    } else if (e.Column.FieldName.Equals("getQtdePendenteReservar")) {
                        // The previous quantity is parsed with both comma and dot separators and
                        // passed along with the edited row.
                        MovimentoProdutoEntregaBLL.updateQtdePendente(item, e.OldValue.toDecimal(",", "."));
                    } else if (e.Column.FieldName.Equals("getQtdeEntregue")) {
                        MovimentoProdutoEntregaBLL.updateQtdeEntregue(item, e.OldValue.toDecimal(",", "."));
                    }
                    // Runs after any changed column, including those with no branch above such as
                    // QtdeMovimentar. Those values stay only on the row object until a bulk action
                    // reads them.
                    gridControl.RefreshData();
                }
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void tableView_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {
            try {
                // Opening an editor on the gcMovimentar column only clears the status bar.
                if (e.Column.Name.Equals(gcMovimentar.Name)) {
                    bStatus.resetContent();
                    var item = e.Row as AdministrarEntregaProgramadaViewModel;
                }
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biApenasPreenchidos_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.resetContent();
            // Shows only rows whose QtdeMovimentar is non-zero. The rows still come from source,
            // so nothing is reloaded and edits stay on the same objects.
            gridControl.ItemsSource = source.Where(i => i.QtdeMovimentar.toDecimal().isNotZero());
            gridControl.RefreshData();
        }

        private void biApenasNaoPreenchidos_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.resetContent();
            // Complement of the filled filter: only rows with QtdeMovimentar equal to zero.
            gridControl.ItemsSource = source.Where(i => i.QtdeMovimentar.toDecimal().isZero());
            gridControl.RefreshData();
        }

        private void biTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.resetContent();
            // Puts the full loaded list back without searching again.
            gridControl.ItemsSource = source;
            gridControl.RefreshData();
        }

        /// <summary>
        /// Bound to the bulk change picker. Raising PropertyChanged keeps bindings in step when the
        /// value is set from code.
        /// </summary>
        public ItemCombobox tipoEntregaSelected {
            get { return _tipoEntregaSelected; }
            set {
                _tipoEntregaSelected = value;
                OnPropertyChanged("tipoEntregaSelected");
            }
        }

        public DateTime? dataEntregaSelected {
            get { return _dataEntregaSelected; }
            set {
                _dataEntregaSelected = value;
                OnPropertyChanged("dataEntregaSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void biSelecionarTodos_ItemClick(object sender, ItemClickEventArgs e) => gridControl.SelectAll();

        private void biMarcarMovimentacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                // Sends the selected rows straight to the BLL without a confirmation step, then
                // redraws the grid to show the changes.
                MovimentoProdutoEntregaBLL.marcarParaMovimentar(gridControl.getListSelectedItensAndValidateRows<AdministrarEntregaProgramadaViewModel>());
                gridControl.RefreshData();
                bStatus.Content = "Operação finalizada com sucesso!";
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biHistorico_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                App.initializeSplashScreen("Aguarde...");

                // Works on one selected row. The splash text changes while the result window is
                // built and is hidden before the modal dialog opens.
                var movimentos = MovimentoProdutoEntregaBLL.listMovimentosGerados(gridControl.getSelectedItemAndValidateRow<AdministrarEntregaProgramadaViewModel>());
                CommonVr.setSplashScreenState("Carregando romaneios...");
                var movimentoGeradoUI = new EntregaProgramadaUIMovimentoGerado(movimentos);

                CommonVr.hideSplashScreen();
                movimentoGeradoUI.ShowDialog();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            } finally {
                CommonVr.hideSplashScreen();
            }
        }

        private void biTrocarGrade_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                bStatus.resetContent();
                // Order matters: permission, one selected row, fetch the product, then reject
                // products without a grade or with a final balance of zero or less. For example,
                // QtdeSaldoFinal 0 stops with the no-units message before the grade picker opens.
                PermissionValidatorBLL.valPermissao(Tela.EntregaProgramadaPermiteTrocarGrade, TipoPermissionEnumerator.Permitir);

                var rowSelected = gridControl.getSelectedItemAndValidateRow<AdministrarEntregaProgramadaViewModel>();
                var produto = MovimentoProdutoEntregaBLL.getProdutoComGrade(rowSelected);
                if (rowSelected.Produto.ProdutoGrade__Ide.isEmpty())
                    throw new ExceptionFP("Este produto não possui grade.");
                if (rowSelected.QtdeSaldoFinal.isLessThanEqualToZero())
                    throw new ExceptionFP("Não existem mais unidades deste produto a entregar");

                using(var UI = new ProdutosUI_SearchGrade(produto, false, 0, true)) {
                    if (UI.ShowDialog().Value) {
                        produto = UI.selProduto;
                        // The transaction runs only when the grade dialog is confirmed. Cancelling
                        // leaves the row unchanged.
                        MovimentoProdutoEntregaBLL.trocarGradeTransaction(rowSelected, produto);
                        gridControl.RefreshData();
                    }
                }
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biAbrirMovimentoOriginal_ItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                bStatus.resetContent();
                var rowSelected = gridControl.getSelectedItemAndValidateRow<AdministrarEntregaProgramadaViewModel>();
                // Loads the movement the selected row came from and opens it in a non-modal exit
                // window, so this window stays usable.
                Entity.Movimento movimento = MovimentoBLL.get(rowSelected.Movimento__Ide);

                var UI = new SaidaUI(movimento, false);
                UI.Show();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biSelecionarNenhum_ItemClick(object sender, ItemClickEventArgs e) => gridControl.UnselectAll();

        #endregion

        /// <summary>
        /// The custom summary depends on which rows are selected, so totals are rebuilt on every
        /// selection change.
        /// </summary>
        private void gridControl_SelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e) => gridControl.UpdateTotalSummary();
    }
}
