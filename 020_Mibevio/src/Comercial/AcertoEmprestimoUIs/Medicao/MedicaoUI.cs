/*
 * Window for creating or editing a "medição" of loaned items for one client. The user picks a
 * client and a date range, and Prosseguir or F3 loads matching items into the grid. Edits to unit
 * value or days in the grid are saved row by row at once. Gravar or F2 copies the form into the
 * shared `medicao` entity and saves it in one BLL transaction. The fields `medicao`, `selCliFor`,
 * `medicaoItensGrid` and `selDateRange` carry state between these steps. The Guid constructor
 * loads a saved record instead of starting empty.
 */
using BLL;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using static Entity.Keys;
using MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs.MedicoesEmprestimoUIs;
using MibeVio.CRM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Util;
using Util.Collections;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Util.CustomClasses.AbrirNavegador;
using static Util.Enumerators.Registro;
using static Util.Extensions.BoolExtension;
using static Util.Extensions.DateTimeExtension;
using static Util.Extensions.DecimalExtensions;
using static Util.Extensions.EnumExtension;
using static Util.Extensions.GuidExtension;
using static Util.Extensions.IntExtension;
using static Util.Extensions.LongExtension;
using static Util.Extensions.ObjectExtension;
using static Util.Extensions.ListGeneric;

namespace MibeVio.Comercial.AcertoEmprestimoUIs.Medicao
{
    public partial class MedicaoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Grid source. `clearForm` and `fillForm` replace it instead of clearing it, and
        /// `listMedicao` receives it by ref, so `gcProduto.ItemsSource` is reassigned after each
        /// replacement.
        /// </summary>
        ObservableCollection<MedicaoItem> medicaoItensGrid = new ObservableCollection<MedicaoItem>();
        /// <summary>
        /// Starts as an empty client so `fillCliente` can run before any selection; its code 0 is
        /// shown as an empty text.
        /// </summary>
        Cli_For selCliFor = new Cli_For();
        /// <summary>
        /// Written to `UsuarioAcerto` on save. Here it is only set from a loaded record or reset by
        /// `clearForm`.
        /// </summary>
        Funcionario selFuncionario = new Funcionario();
        /// <summary>
        /// Entity being edited; an empty `Ide` means it has not been loaded. Save updates it by
        /// ref, and its `Sequencia` is then shown.
        /// </summary>
        MovimentoEmprestimo medicao = new MovimentoEmprestimo();
        Produto selProduto = new Produto();
        /// <summary>
        /// Built from the two date edits, with the end moved to end of day so the whole last day is
        /// included.
        /// </summary>
        DateRangeVr selDateRange;
        /// <summary>
        /// Only assigned here, so the item search always uses `EMPRESTIMO`.
        /// </summary>
        Operacao.TIPO selTipoOperacao = Operacao.TIPO.EMPRESTIMO;

        /// <summary>
        /// `initializeWindow` must run first because it creates the controls that `fillForm` writes
        /// into.
        /// </summary>
        public MedicaoUI(Guid ideMovimentoEmprestimo)
        {
            initializeWindow();
            medicao = MovimentoEmprestimoBLL.get(ideMovimentoEmprestimo);
            fillForm();
        }

        public MedicaoUI()
        {
            initializeWindow();
        }

        #region EVENTS
        private void biGravar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callSaveTransaction();
        private void biImprimir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => print();
        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();
        private void biProsseguir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => fillMedicaoItens();
        private void searchCliente_Click(object sender, RoutedEventArgs e) => callSearchCliente(txtCliente.DisplayText);

        private void txtCalcular_LostFocus(object sender, RoutedEventArgs e) => UpdateTotal();
        /// <summary>
        /// Looks up the client by the typed code. If the lookup throws, `selCliFor` keeps its
        /// previous value and the status bar shows the message.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selCliFor = Cli_ForBLL.get(((TextEdit)txtCliente).getLongValue());
                fillCliente();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Down arrow opens the search dialog pre-filtered with the typed text.
        /// </summary>
        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) callSearchCliente(txtCliente.DisplayText); }

        private void DXRibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F2 saves only while `biPesquisar` is visible. F5 and F12 go through the
                // confirmation in `resultMsgBox`, while the Novo button clears without asking.
                if (biPesquisar.IsVisible && e.Key.Equals(Key.F2)) callSaveTransaction();
                else if (e.Key.Equals(Key.F3)) fillMedicaoItens();
                else if (e.Key.Equals(Key.F4)) print();
                else if (e.Key.Equals(Key.F5)) callClearForm();
                else if (e.Key.Equals(Key.F12)) callClose();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void tblViewProduto_LostFocus(object sender, RoutedEventArgs e) => UpdateTotal();
        private void tblViewProduto_RowUpdated(object sender, DevExpress.Xpf.Grid.RowEventArgs e) => UpdateTotal();
        /// <summary>
        /// For the `ValorUnitario` and `Dias` columns, applies the new value to the bound item,
        /// recomputes its total and persists it immediately. On any exception the edit is cancelled
        /// and the old value and total are restored. Other columns only refresh the total.
        /// </summary>
        private void tblViewProduto_ValidateCell(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e)
        {
            var tble = sender as DevExpress.Xpf.Grid.TableView;

            if (((DevExpress.Xpf.Grid.GridColumn)e.Column).Equals(tble.Grid.Columns["ValorUnitario"]))
            {
                var item = tble.toObjectFromRowIndex<MedicaoItem>(e.RowHandle);
                var valorAntigo = item.ValorUnitario;
                try
                {
                    item.ValorUnitario = e.Value.toDecimal();
                    item.recalculaTotalFromValorUnit(e.Value.toDecimal());

                    MedicaoItemBLL.save(item);
                }
                catch (Exception ex)
                {
                    tble.CancelRowEdit();
                    item.ValorUnitario = valorAntigo;
                    item.recalculaTotalFromValorUnit(valorAntigo);
                    bStatus.Content = ex.getExceptionMessage();
                }
            }
            else if (((DevExpress.Xpf.Grid.GridColumn)e.Column).Equals(tble.Grid.Columns["Dias"]))
            {
                var item = tble.toObjectFromRowIndex<MedicaoItem>(e.RowHandle);
                // Kept as decimal so it can be passed to `recalculaTotalFromDias` on rollback,
                // then cast back to int for `Dias`.
                var valorAntigo = (Decimal)item.Dias;
                try
                {
                    item.Dias = e.Value.toInt();
                    item.recalculaTotalFromDias(e.Value.toDecimal());

                    MedicaoItemBLL.save(item);
                }
                catch (Exception ex)
                {
                    tble.CancelRowEdit();
                    item.Dias = (int)valorAntigo;
                    item.recalculaTotalFromDias(valorAntigo);
                    bStatus.Content = ex.getExceptionMessage();
                }
            }

            // Runs for every column and also after a rollback, so the footer total matches the
            // items.
            UpdateTotal();
        }
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => padrao("https://help.example/publico/post/medicao/e817ec49-91b8-4c6d-a878-a72dea26ae73");
        #endregion

        #region METHODS

        void callClearForm() { if (resultMsgBox()) clearForm(); }
        void callClose() { if (resultMsgBox()) this.Close(); }
        /// <summary>
        /// Does nothing, with no message, while the grid is empty. `CommitEditing` pushes a pending
        /// cell edit into its item before `UpdateTotal`, so the `TotalFinal` read from the label
        /// includes it.
        /// </summary>
        void callSaveTransaction()
        {
            try
            {
                bStatus.Content = string.Empty;
                if (medicaoItensGrid.ToList().isNotEmpty())
                {
                    gcProduto.View.CommitEditing();

                    UpdateTotal();

                    medicao.UsuarioAcerto = selFuncionario;
                    medicao.Tipo = (int)MovimentoEmprestimo.TIPO.MEDICAO;
                    // Both dates get the same timestamp.
                    medicao.DataAlteracao = medicao.DataAcerto = System.DateTime.Now;
                    medicao.Obra = txtObra.Text;
                    medicao.Observacao = txtObservacao.Text;
                    medicao.DataInicial = txtSearch_DataIN.getDateTimeValue();
                    medicao.DataFinal = txtSearch_DataFN.getDateTimeValue();
                    medicao.AVista = chkAVista.IsChecked.toBool();
                    medicao.Desconto = txtDesc_Valor.getDecimalValue();
                    medicao.OutroTexto = txtOutrosTexto.Text;
                    medicao.OutroValor = txtOutrosValor.getDecimalValue();
                    // Parsed back from the label text, so it depends on the format written by
                    // `UpdateTotal`.
                    medicao.TotalFinal = lblTotal_Final.Label.toDecimal();
                    medicao.DataVencimento = txtSearch_DataVencimento.getDateTimeValue();
                    medicao.DataEmissao = txtSearch_DataEmissao.getDateTimeValue();
                    medicao.PessoaMedicao = selCliFor;

                    // Validation runs before the transaction. An exception from either call lands
                    // in the catch. The form values already copied into `medicao` stay there for
                    // the next attempt.
                    MovimentoEmprestimoBLL.validMedicao(ref medicao, selCliFor, medicaoItensGrid.ToList());
                    MovimentoEmprestimoBLL.saveMedicaoTransaction(ref medicao, selCliFor, medicaoItensGrid);

                    txtSequencia.EditValue = medicao.Sequencia;
                    // Locks the client after saving so the saved items are not mixed with another
                    // client.
                    txtCliente.IsEnabled = false;
                    bStatus.Content = "Medição do empréstimo salvo com sucesso.";
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        void callSearchCliente(string start_filtro)
        {
            try
            {
                // After the modal search closes, its `selectedObject` replaces `selCliFor` and the
                // code and name fields are refreshed.
                using(Cliente_SearchUI ui = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.EXTERNO, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS, null, true))
                {
                    ui.ShowDialog();
                    selCliFor = ui.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Writes the chosen preset range into the start and end date edits.
        /// </summary>
        private void cbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                cbShortcutData.setDataEdits(txtSearch_DataIN, txtSearch_DataFN);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Resets state to a new, unsaved measurement. A new collection is created and the grid
        /// detached, so `UpdateTotal` stops at its null check until items load. Focus is queued at
        /// ContextIdle so it runs after the dispatcher has finished pending work.
        /// </summary>
        void clearForm()
        {
            bStatus.Content = string.Empty;
            medicao = new MovimentoEmprestimo();
            selFuncionario = new Funcionario();
            selCliFor = new Cli_For();
            fillCliente();
            txtCliente.IsEnabled = true;
            txtSequencia.EditValue = txtObra.EditValue = txtObservacao.EditValue = txtSearch_DataEmissao.EditValue = txtSearch_DataVencimento.EditValue = txtOutrosTexto.EditValue = string.Empty;
            chkAVista.IsChecked = false;
            txtOutrosValor.EditValue = txtDesc_Valor.EditValue = 0.00M;

            // Both ends use the default date until a search builds a real range.
            selDateRange = new DateRangeVr(Tool.getDefaultDateTime(), Tool.getDefaultDateTime());

            // Literal uses a comma as decimal separator.
            lblTotal_Final.Label = "0,00";
            medicaoItensGrid = new ObservableCollection<MedicaoItem>();
            gcProduto.ItemsSource = null;
            gcProduto.RefreshData();

            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate { txtCliente.Focus(); }));
        }
        void fillCliente()
        {
            txtCliente.EditValue = selCliFor.Codigo.emptyIfZero();
            lblCliente__Nome.Label = selCliFor.Nome;
        }
        /// <summary>
        /// Only acts when the loaded record has an `Ide`. The dates are written to the edits before
        /// `selDateRange` is built from them. The saved items are fetched first, then rebuilt
        /// against that range by `listMedicaoItemMedicaoJaGravada`.
        /// </summary>
        void fillForm()
        {
            if (medicao.Ide.isNotEmpty())
            {
                selCliFor = medicao.PessoaMedicao;
                fillCliente();
                txtCliente.IsEnabled = false;

                gcProduto.ItemsSource = null;
                gcProduto.RefreshData();

                List<MedicaoItem> originais = MovimentoEmprestimoBLL.listMedicaoItensForViewOrEdit(medicao);


                txtSearch_DataIN.EditValue = medicao.DataInicial;
                txtSearch_DataFN.EditValue = medicao.DataFinal;
                selDateRange = new DateRangeVr(txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue().endOfDay());

                txtSequencia.EditValue = medicao.Sequencia;
                selFuncionario = medicao.UsuarioAcerto;
                txtObra.EditValue = medicao.Obra;
                txtObservacao.EditValue = medicao.Observacao;
                chkAVista.IsChecked = medicao.AVista;
                txtDesc_Valor.EditValue = medicao.Desconto;
                txtOutrosTexto.EditValue = medicao.OutroTexto;
                txtOutrosValor.EditValue = medicao.OutroValor;

                // A default date means none was stored, so the edit is cleared instead of showing
                // it.
                if (medicao.DataVencimento.isNotDefaultDate()) txtSearch_DataVencimento.EditValue = medicao.DataVencimento;
                else txtSearch_DataVencimento.Clear();

                if (medicao.DataEmissao.isNotDefaultDate()) txtSearch_DataEmissao.EditValue = medicao.DataEmissao;
                else txtSearch_DataEmissao.Clear();

                medicaoItensGrid = MovimentoEmprestimoBLL.listMedicaoItemMedicaoJaGravada(originais, selDateRange);
                gcProduto.ItemsSource = medicaoItensGrid;
                gcProduto.RefreshData();
                UpdateTotal();
            }
        }
        /// <summary>
        /// Builds the range, validates the search fields against client and current `Ide`, then
        /// lists products moved for the client in that range. `listMedicao` merges them into the
        /// grid collection by ref.
        /// </summary>
        void fillMedicaoItens()
        {
            try
            {
                bStatus.Content = string.Empty;
                selDateRange = new DateRangeVr(txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue().endOfDay());
                MovimentoEmprestimoBLL.validCamposBuscaMedicao(selDateRange, selCliFor, medicao.Ide);

                List<MedicaoItem> medicaoItens = MovimentoEmprestimoBLL.listMovimentoProdutoForMedicao(selTipoOperacao, selDateRange, selCliFor);

                MovimentoEmprestimoBLL.listMedicao(ref medicaoItensGrid, medicaoItens, selDateRange);

                // The client can be changed again only while the grid is empty.
                txtCliente.IsEnabled = !medicaoItensGrid.Any();
                gcProduto.ItemsSource = medicaoItensGrid;
                UpdateTotal();
                gcProduto.RefreshData();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Order: active user check, control creation, bridge block check, permission check, access
        /// log, shortcut combo fill. None of these calls is caught here, so an exception propagates
        /// out of the constructor.
        /// </summary>
        void initializeWindow()
        {
            App.valCurrentUserActive(TIPO_SERIAL.TRIAL_MODE);

            InitializeComponent();
            CommonBLL.verifBlockedByModoBridge();

            PermissionValidatorBLL.valPermissao(Entity.Tela.MedicoesEmprestimo, TipoPermissionEnumerator.Acessar, null);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Entity.Tela.MedicoesEmprestimo.logAcessou(), Entity.Tela.MedicoesEmprestimo, false);

            cbShortcutData.fillShortcutData();
        }
        /// <summary>
        /// Opens the report for the current `Ide`, so it reflects the last saved or loaded record,
        /// not unsaved edits.
        /// </summary>
        void print()
        {
            try
            {
                new MedicoesEmprestimoNotaRelatorioPrint(medicao.Ide).Show();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Returns true unless the measurement is `NaoEfetivado` and the user answers anything
        /// other than Yes.
        /// </summary>
        bool resultMsgBox()
        {
            if (medicao.NaoEfetivado)
                if (medicao.NaoEfetivado)
                    if (!MessageBox.Show("O empréstimo atual ainda não foi efetivado. Deseja realmente fecha-lo?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(MessageBoxResult.Yes))
                        return false;

            return true;
        }

        void UpdateTotal()
        {
            // Before any items are loaded the label is left unchanged.
            if (gcProduto.ItemsSource == null) return;

            try
            {
                // An empty action at Background priority lets queued dispatcher work, such as
                // pending binding updates, finish before summing. Exceptions are ignored.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
            }
            catch { }

            decimal valor = medicaoItensGrid.Sum(i => i.ValorTotal);

            // Item totals plus other value minus discount. Example: items 100.00, other 15.00,
            // discount 5.00 gives 110, formatted with two decimals.
            lblTotal_Final.Label = (valor + (txtOutrosValor.getDecimalValue() - txtDesc_Valor.getDecimalValue())).toStringOrZeroToEmpty(2).ToString();
        }

        /// <summary>
        /// Throws when no row is selected. All selected handles are turned into items before any
        /// removal, because removing from the collection changes row handles. Each item is marked
        /// `EXCLUIDO`, saved, then removed from the collection by `Ide`.
        /// </summary>
        private void delRow(DevExpress.Xpf.Grid.TableView table)
        {
            if (((DevExpress.Xpf.Grid.DataControlBase)table.Grid).GetSelectedRowHandles().Length.isLessThanEqualToZero()) throw new Util.Exceptions.ExceptionFP("Selecione ao menos um registro.");

            foreach (var item in ((DevExpress.Xpf.Grid.DataControlBase)table.Grid).GetSelectedRowHandles().Select(index => table.toObjectFromRowIndex<MedicaoItem>(index)).ToList())
            {
                item.Status = (int)Status.EXCLUIDO;

                MedicaoItemBLL.save(item);
                medicaoItensGrid.RemoveAt(medicaoItensGrid.ToList().FindIndex(i => i.Ide.Equals(item.Ide)));
            }
        }

        /// <summary>
        /// Delete removes rows only when no cell is being edited and a valid row has focus. Inside
        /// a cell editor the key keeps its normal text behaviour.
        /// </summary>
        private void tblViewProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            var tableView = sender as DevExpress.Xpf.Grid.TableView;

            if (e.Key.Equals(System.Windows.Input.Key.Delete))
                if (!((DevExpress.Xpf.Grid.DataViewBase)tableView).IsEditing && !((DevExpress.Xpf.Grid.DataViewBase)tableView).FocusedRowHandle.Equals(DevExpress.Xpf.Grid.DataControlBase.InvalidRowHandle))
                    try
                    {
                        delRow(tableView);
                    }
                    catch (Exception ex)
                    {
                        bStatus.Content = ex.getExceptionMessage();
                    }
        }
        #endregion




    }
}
