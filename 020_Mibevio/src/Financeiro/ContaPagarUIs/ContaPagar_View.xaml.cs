/*
 * Lists accounts payable in a DevExpress grid, filtered by a due-date range taken from two date
 * editors, a multi-select of situations, and the remaining criteria held in a
 * ContasPagarSuperBuscaParameter that the advanced search dialog edits in place. fillGrid is the
 * single query path: it checks a negative permission and the bridge-mode block, copies the
 * on-screen dates and situations into the parameter, and asks Financeiro_ContaBLL for "Pagar"
 * accounts of type Normal. Toolbar handlers open editors, reports and related views; they catch
 * exceptions and show the message in the host window's status. The grid's custom total summaries
 * count and sum only the selected rows.
 */
using BLL;
using BLL.Configs;
using BLL.GridConfig;
using DevExpress.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.PlanoContaEnumerators;
using Entity.Parameter;
using MibeVio.Financeiro.CentroCustoUIs;
using MibeVio.Financeiro.Relatorios.AnaliseFinanceiraUIs;
using MibeVio.Financeiro.Relatorios.ContaPagarUIs;
using MibeVio.Financeiro.Relatorios.ContasPagasUIs;
using MibeVio.Financeiro.RecebiveisUIs;
using System;
using Util.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MibeVio.Financeiro.MoedaUIs;

namespace MibeVio.Financeiro.ContaPagarUIs {
    public partial class ContaPagar_View : UserControl {

        /// <summary>
        /// Host window, used for status messages (bResult, setResult), as owner of the
        /// configuration dialog and for documentFrame navigation.
        /// </summary>
        private Principal winPai;

        /// <summary>
        /// Grid layout settings for the ContaPagarView window, loaded once in the constructor and
        /// applied by configureGrid.
        /// </summary>
        private MovimentoConfig configFields;
        /// <summary>
        /// Holds every search filter; fillGrid overwrites its due dates and situations from the
        /// on-screen controls on each search, while the other filters keep whatever the advanced
        /// search dialog last set.
        /// </summary>
        private ContasPagarSuperBuscaParameter contasPagarSuperBuscaParameter;

        public ObservableCollection<Financeiro_Conta> Selection {
            get { return this.selection; }
        }
        readonly ObservableCollection<Financeiro_Conta> selection = new ObservableCollection<Financeiro_Conta>();
        /// <summary>
        /// Running total for the Valor custom summary; reset at Start and accumulated at Finalize
        /// of each summary pass.
        /// </summary>
        decimal sum = 0;

        /// <summary>
        /// winPai must be assigned before configureGrid runs, because configureGrid reports its
        /// errors through it.
        /// </summary>
        public ContaPagar_View(Principal p) {
            App.valCurrentUserActive();
            this.InitializeComponent();
            this.winPai = p;
            // Both editors start at today, so the first search covers a single day even though the
            // parameter below is initialised to the past year; fillGrid replaces that year range
            // with the editor values.
            this.txtSearch_DataIN.EditValue = DateTime.Now.Date;
            this.txtSearch_DataFN.EditValue = DateTime.Now.Date;

            this.contasPagarSuperBuscaParameter                 = new ContasPagarSuperBuscaParameter();
            this.contasPagarSuperBuscaParameter.DataVencimento.StartDate = DateTime.Now.Date.AddYears(-1);
            this.contasPagarSuperBuscaParameter.DataVencimento.EndDate = DateTime.Now.Date;
            this.contasPagarSuperBuscaParameter.Filial          = Login.get.copyFilial;

            // The configuration must be loaded before configureGrid, which applies it to the grid.
            this.configFields = MovimentoConfigBLL.get(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.ContaPagarView);
            this.configureGrid();

        }

        /// <summary>
        /// Precondition for single-record actions: throws a user-facing ExceptionFP when no row or
        /// more than one row is selected (e.g. 3 rows gives "Selecione apenas um registro."), and
        /// clears the status message on success.
        /// </summary>
        void validSelectedRow() {
            CommonBLL.verifBlockedByModoBridge();

            if (this.tableView1.Grid.GetSelectedRowHandles().Length.isZero())
                throw new Util.Exceptions.ExceptionFP("Selecione um registro.");

            if (this.tableView1.Grid.GetSelectedRowHandles().Length > 1)
                throw new Util.Exceptions.ExceptionFP("Selecione apenas um registro.");

            this.winPai.setResult(String.Empty);
        }

        /// <summary>
        /// Reloads the selected account from the BLL by its "Ide" Guid instead of editing the grid
        /// row object, then opens the editor without blocking; any failure goes to the status bar.
        /// </summary>
        void callEdit() {
            try {
                this.validSelectedRow();

                ContaPagar_LancUI v = new ContaPagar_LancUI(Financeiro_ContaBLL.get(gridControl.getGuidValueFromSelectedItem("Ide"), true), false);
                v.Show();
            } catch (Exception e) {
                this.winPai.bResult.Content = e.getExceptionMessage();
            }
        }

        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.callEdit();
        }

        /// <summary>
        /// Unlike the handlers, this throws instead of reporting, so every caller must catch:
        /// btnBuscar_Click, callBuscar and biDelete_ItemClick do.
        /// </summary>
        public void fillGrid() {
            try {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarContasPagar);

                CommonBLL.verifBlockedByModoBridge();

                // The date editors take priority over any due dates stored in the parameter.
                this.contasPagarSuperBuscaParameter.DataVencimento.StartDate = this.txtSearch_DataIN.getDateTimeValue();
                this.contasPagarSuperBuscaParameter.DataVencimento.EndDate = this.txtSearch_DataFN.getDateTimeValue();
                this.contasPagarSuperBuscaParameter.ListSituacao = this.cbSituacao.getStringValues();
                // An empty situation selection is rejected before any query is made.
                if (!this.contasPagarSuperBuscaParameter.ListSituacao.Any())
                    throw new Util.Exceptions.ExceptionFP("A situação é obrigatório");

                // The account kind (Pagar) and type (Normal) are fixed here; every other filter
                // comes from the shared parameter.
                this.gridControl.ItemsSource = Financeiro_ContaBLL.listAllFinanceiro(
                    this.contasPagarSuperBuscaParameter.Filial.Codigo,
                    this.contasPagarSuperBuscaParameter.DataVencimento,
                    Financeiro_Conta.PAGAR_RECEBER.Pagar,
                    this.contasPagarSuperBuscaParameter.ListSituacao,
                    this.contasPagarSuperBuscaParameter.Cliente.Ide,
                    Financeiro_Conta.TIPO.Normal.toStringDescription(),
                    this.contasPagarSuperBuscaParameter.Emissao,
                    this.contasPagarSuperBuscaParameter.Entrada,
                    this.contasPagarSuperBuscaParameter.Cfop.Codigo,
                    this.contasPagarSuperBuscaParameter.Nota,
                    this.contasPagarSuperBuscaParameter.Fatura,
                    this.contasPagarSuperBuscaParameter.PlanoConta.Codigo,
                    this.contasPagarSuperBuscaParameter.Controle,
                    this.contasPagarSuperBuscaParameter.Caixa.Codigo,
                    this.contasPagarSuperBuscaParameter.CentroCusto,
                    this.contasPagarSuperBuscaParameter.Descricao
                );
            } catch (Exception) {
                throw;
            }
        }

        private void btnBuscar_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                this.fillGrid();
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the entry editor on a new, empty Financeiro_Conta.
        /// </summary>
        private void biLancamento_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                Financeiro_Conta v = new Financeiro_Conta();

                ContaPagar_LancUI ContaPagar_LancUI = new ContaPagar_LancUI(v, false);
                ContaPagar_LancUI.Show();
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biManutenção_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            this.callManutencao();
        }

        /// <summary>
        /// Same checks as validSelectedRow except that several rows are allowed, as deletion works
        /// on the whole selection.
        /// </summary>
        void validSelectedRowExclusao() {
            CommonBLL.verifBlockedByModoBridge();
            if (this.tableView1.Grid.GetSelectedRowHandles().Length.isZero())
                throw new Util.Exceptions.ExceptionFP("Selecione ao menos um registro.");

            this.winPai.setResult(String.Empty);
        }

        /// <summary>
        /// Passes the selected items, validated by the grid extension, together with this view to
        /// the maintenance window.
        /// </summary>
        void callManutencao() {
            try {
                ContaPagar_ManutencaoUI ContaCtaPagarLancUIPagar_ManutencaoUI = new ContaPagar_ManutencaoUI(this.gridControl.getListSelectedItensAndValidateRows<Financeiro_Conta>(), this);
                ContaCtaPagarLancUIPagar_ManutencaoUI.Show();
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEditar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            this.callEdit();
        }

        private void biRelatoriosPago_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {

                ContaPagasRelUI ContaPagasRelUI = new ContaPagasRelUI();
                ContaPagasRelUI.Show();
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Order of checks: bridge-mode and selection, then the Apagar permission, then user
        /// confirmation.
        /// </summary>
        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                this.validSelectedRowExclusao();
                PermissionValidatorBLL.valPermissao(Tela.Conta_Pagar, TipoPermissionEnumerator.Apagar);

                List<Financeiro_Conta> lstDel = this.gridControl.getListSelectedItens<Financeiro_Conta>();
                String desc = String.Empty;

                // The detail text is built only for a single row; with several rows the message
                // box body is empty and only its title asks the question.
                if (lstDel.Count.Equals(1))
                    desc = string.Format("Data: {0} - Fornecedor: {1} - Valor: {2}", lstDel[0].Vencimento, lstDel[0].Cliente__Nome, lstDel[0].Valor);

                MessageBoxResult x = WinUIMessageBox.Show(Window.GetWindow(this), desc, "Deseja apagar os registros selecionados?", MessageBoxButton.OKCancel);

                if (x.Equals(MessageBoxResult.OK)) {
                    // All selected accounts are deleted in one call by Ide; if it throws, nothing
                    // is logged and the grid is not reloaded.
                    Financeiro_ContaBLL.delList(lstDel.Select(i => i.Ide).ToList());

                    // One log entry is written per deleted account, carrying its Ide, due date,
                    // supplier and value.
                    foreach (Financeiro_Conta i in lstDel)
                        LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Conta_Pagar.logApagou(string.Format("Ide: {0} - Data: {1} - Fornecedor: {2} - Valor: {3}", i.Ide, i.Vencimento, i.Cliente__Nome, i.Valor)), Tela.Conta_Pagar);

                    // Reloads with the current filters so the deleted rows disappear from the
                    // grid.
                    this.fillGrid();
                    this.winPai.bResult.Content = "Registro removido com sucesso";
                }
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biCentroCusto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                this.winPai.documentFrame.Navigate(new CentroCustoView(this.winPai));
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The three chart-of-accounts levels each open with ContasAPagar as their origin.
        /// </summary>
        private void biPlanoContas1_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                this.winPai.documentFrame.Navigate(new PlanoConta1View(this.winPai, PlanoContaTelaOrigem.ContasAPagar));
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biPlanoContas2_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                this.winPai.documentFrame.Navigate(new PlanoConta2View(this.winPai, PlanoContaTelaOrigem.ContasAPagar));
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biPlanoContas3_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                this.winPai.documentFrame.Navigate(new PlanoConta3View(this.winPai, PlanoContaTelaOrigem.ContasAPagar));
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void bbiAnalFinanc_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {

                RelAnaliseFinanceiraUI RelAnaliseFinanceiraUI = new RelAnaliseFinanceiraUI();
                RelAnaliseFinanceiraUI.Show();
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The custom totals depend on the selection, not on the data, so they must be recalculated
        /// by hand whenever the selection changes.
        /// </summary>
        private void TableView1_SelectionChanged(object sender, GridSelectionChangedEventArgs e) {
            this.gridControl.UpdateTotalSummary();
        }

        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            this.callOpenConfiguracao();
        }

        /// <summary>
        /// Opens the search configuration modally, owned by the host window.
        /// </summary>
        public void callOpenConfiguracao() {
            try {
                ContaPagarUISearchConfig p = new ContaPagarUISearchConfig();
                p.Owner = this.winPai;
                p.ShowDialog();
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Handles total summaries only; group summaries are ignored. All work happens at Finalize,
        /// reading the selected row handles directly, so the per-row Calculate step is unused.
        /// </summary>
        private void GridControl_CustomSummary(object sender, CustomSummaryEventArgs e) {
            if (!e.IsTotalSummary)
                return;

            // Resetting at Start keeps totals from accumulating across recalculations.
            if (e.SummaryProcess.Equals(CustomSummaryProcess.Start))
                this.sum = 0;
            else if (e.SummaryProcess.Equals(CustomSummaryProcess.Finalize)) {
                // The Vencimento summary shows the number of selected rows, not a date aggregate.
                if (((GridSummaryItem)e.Item).FieldName.Equals("Vencimento"))
                    e.TotalValue = this.tableView1.Grid.GetSelectedRowHandles().Length;
                else if (((GridSummaryItem)e.Item).FieldName.Equals("Valor")) {
                    // Sums the Valor cell of each selected row; e.g. selecting rows worth 100.00
                    // and 50.50 gives a count of 2 and a total of 150.50. The cast needs each
                    // Valor cell to hold a decimal.
                    this.tableView1.Grid.GetSelectedRowHandles().ToList().ForEach(x => {
                        this.sum += (Decimal)this.tableView1.Grid.GetCellValue(x, ((GridSummaryItem)e.Item).FieldName);
                    });
                    e.TotalValue = this.sum;
                }
            }
        }

        private void biRelatorios_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {

                ContaPagarRelUI ContaPagarRelUI = new ContaPagarRelUI();
                ContaPagarRelUI.Show();
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biGerarContas_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            this.callGerar();
        }

        /// <summary>
        /// Opens the window for generating accounts, without blocking.
        /// </summary>
        void callGerar() {
            try {
                ContaPagarGerarLancUI ContaPagarGerarLancUI = new ContaPagarGerarLancUI();
                ContaPagarGerarLancUI.Show();
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Navigates the host frame to the currency list, passing false as its second argument.
        /// </summary>
        private void biMoeda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                this.winPai.documentFrame.Navigate(new MoedaView(this.winPai, false));
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens currency quotations with ContasAPagar as their origin.
        /// </summary>
        private void BiMoedaCotacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                this.winPai.documentFrame.Navigate(new MoedaCotacaoView(this.winPai, MoedaCotacao.ORIGEM.ContasAPagar));
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Clears the status first so that a successful search leaves it empty; errors are shown
        /// through setResult.
        /// </summary>
        void callBuscar() {
            this.winPai.bResult.Content = String.Empty;

            try {
                CommonBLL.verifBlockedByModoBridge();
                this.fillGrid();
            } catch (Exception ex) {
                this.winPai.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// The dialog edits the shared parameter object in place; a true result runs the search
        /// with the new filters, and the dialog is disposed afterwards.
        /// </summary>
        private void biBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                using (ContaPagar_SuperBuscaUI p = new ContaPagar_SuperBuscaUI(this.contasPagarSuperBuscaParameter)) {
                    if (p.ShowDialog().Value)
                        this.callBuscar();
                }
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Requires exactly one selected row, reloads that account by its Ide and shows it modally
        /// in the link dialog with TIPO.Link.
        /// </summary>
        private void biOrigem_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                this.validSelectedRow();

                using (Financeiro_ContaUI_Link p = new Financeiro_ContaUI_Link(Financeiro_ContaBLL.get(gridControl.getValueFromRow<Guid>(tableView1, "Ide"), true), Entity.Keys.TIPO.Link))
                    p.ShowDialog();

            } catch (Exception ex) {
                this.winPai.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Applies configFields to gridControl; a failure is reported in the status bar instead of
        /// aborting construction.
        /// </summary>
        private void configureGrid() {
            try {
                GridContaPagarConfigBLL.configureGrid(this.configFields, this.gridControl);
            } catch (Exception ex) {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biGraficosFinanceiro_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                GraficoFinanceiroUI graficoFinanceiroUI = new GraficoFinanceiroUI();
                graficoFinanceiroUI.Show();
            } catch (Exception ex) {
                this.winPai.bResult.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Batch edit of the selected accounts; apart from the bridge-mode block no selection count
        /// is checked here, and this view is passed along with the items.
        /// </summary>
        private void biEditarLote_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                CommonBLL.verifBlockedByModoBridge();
                ContaPagarEditarLoteUI peditar = new ContaPagarEditarLoteUI(this, gridControl.getListSelectedItens<Financeiro_Conta>());
                peditar.Show();
            } catch (Exception ex) {
                this.winPai.bResult.setExceptionMessage(ex);
            }
        }
    }
}
