/*
 * Collects filters for a bank account movement report and opens a result window with them. On
 * construction it checks the active user and screen permission, logs the access, loads the report
 * types into cbTipo and preloads the login's branch. Branch and account live in selFilial and
 * selContaBancaria, which are replaced by search dialogs (Down key or button) or by typing a code
 * and leaving the field. The fill methods then copy those fields back into the edit box and label.
 * The selected report type decides which parameter object is built on print and which per-user
 * favorite is looked up to toggle the favorite buttons.
 */
namespace MibeVio.Financeiro.Relatorios.ContaBancariaUIs {
    using System;
    using System.Windows;
    using System.Collections.Generic;
    using System.Linq;
    using BLL;
    using Entity;
    using Entity.Enumerators;
    using Entity.Parameters.Reports.Financeiro;
    using Entity.Reports;
    using Entity.Reports.Enums;
    using Util.Collections;
    using Util.CustomClasses;
    using Util.Extensions;
    using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

    public partial class ContaBancariaRelUI : DevExpress.Xpf.Core.ThemedWindow {
        /// <summary>
        /// Replaced by the login's branch in initializeWindow before the window is shown.
        /// </summary>
        private Filial selFilial = new Filial();
        private ContaBancaria selContaBancaria = new ContaBancaria();
        /// <summary>
        /// Assigned only in removeFavorito; salvaFavorito declares a local with the same name
        /// instead.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Report items of the FinanceiroContaBancaria submenu; the int constructor matches against
        /// their string Value.
        /// </summary>
        private List<ItemCombobox> loTipo = new List<ItemCombobox>();
        public ContaBancariaRelUI() => initializeWindow();
        /// <summary>
        /// Selects the item whose Value equals the number as text (5 matches "5"), or clears the
        /// selection if none does. fillTipoRel runs again because initializeWindow already ran it
        /// before this selection existed.
        /// </summary>
        public ContaBancariaRelUI(int selectedTipoRelatorio) {
            initializeWindow();
            this.cbTipo.SelectedItem = this.loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }
        #region main methods
        /// <summary>
        /// Order matters: cbTipo must have its ItemsSource before fillTipoRel reads it, and
        /// selFilial must be set before fillFilial copies it into the controls. The access log is
        /// written after valPermissao returns.
        /// </summary>
        public void initializeWindow() {
            App.valCurrentUserActive();
            this.InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.RelatorioContaBAncaria);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.RelatorioContaBAncaria.logAcessou(), Tela.RelatorioContaBAncaria);
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.FinanceiroContaBancaria);
            this.cbTipo.ItemsSource = loTipo;
            fillTipoRel();
            cbShortcutData.fillShortcutData();
            selFilial = Login.get.copyFilial;
            fillFilial();
            this.cbTipo.Focus();
        }
        /// <summary>
        /// A shortcut choice writes its start and end dates into txtDataIN and txtDataFN.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        /// <summary>
        /// Any report type other than the two known codes raises an exception, which is shown in
        /// bStatus like every other failure here.
        /// </summary>
        private void callImprimirRelatorio() {
            try {
                if (this.cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroContaBancariaPorData.Codigo))
                    callPorData();
                else if (this.cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroContaBancaria.Codigo))
                    callPorConta();
                else
                    throw new Exception("Modelo do relatório não encontrado.");
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void callPorData() {
            // The date range comes straight from the two date edits.
            RelMovContaBancariaPorDataParameter plParameters = new RelMovContaBancariaPorDataParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            plParameters.ContaBancaria = this.selContaBancaria;
            plParameters.Descricao = this.txtDescricao.DisplayText;

            // If validation throws, the result window is never created and the message reaches
            // bStatus through callImprimirRelatorio.
            plParameters.isValid();

            RelMovContaBancariaResult result = new RelMovContaBancariaResult(plParameters);
            result.Show();
        }
        private void callPorConta() {
            RelMovContaBancariaPorContaParameter plParameters = new RelMovContaBancariaPorContaParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            plParameters.ContaBancaria = this.selContaBancaria;
            plParameters.Descricao = this.txtDescricao.DisplayText;
            // Only the by-account report sets MostrarSaldo; the by-date variant leaves it at its
            // default.
            plParameters.MostrarSaldo = Entity.Parameters.Reports.Financeiro.RelMovContaBancariaParameter.MOSTRAR_SALDO.SIM;

            plParameters.isValid();

            RelMovContaBancariaResult result = new RelMovContaBancariaResult(plParameters);
            result.Show();
        }
        /// <summary>
        /// A type matching neither code leaves the favorite buttons as they were.
        /// </summary>
        private void fillTipoRel() {
            if (this.cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroContaBancariaPorData.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroContaBancariaPorData.Codigo));
            else if (this.cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroContaBancaria.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroContaBancaria.Codigo));
        }
        private void btnImprimir_Click(object sender, RoutedEventArgs e) => callImprimirRelatorio();
        private void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();
        private void btnSearchFilial_Click(object sender, RoutedEventArgs e) => callFilialSearch(this.txtFilial.DisplayText);
        private void callFilialSearch(string query_filter) {
            // The using block disposes the dialog once its selection has been read.
            using (Configuracoes.FilialUI_Search filialSearch = new Configuracoes.FilialUI_Search(query_filter)) {
                filialSearch.ShowDialog();
                // Takes whatever the dialog returns as the selection.
                this.selFilial = filialSearch.filialSelected;
                fillFilial();
            }
        }
        private void fillFilial() {
            // A branch code of zero shows as an empty box. The label shows Nome either way.
            this.txtFilial.EditValue = this.selFilial.Codigo.isNotZero() ? this.selFilial.Codigo.ToString() : string.Empty;
            this.lblFilial__Nome.Label = this.selFilial.Nome;
        }
        private void txtFilial_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callFilialSearch(this.txtFilial.DisplayText);
        }
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            // A typed code is looked up again. Clearing the box resets the selection to an empty
            // Filial, so both controls are blanked.
            if (this.txtFilial.DisplayText.isNotEmpty())
                this.selFilial = FilialBLL.get(this.txtFilial.getIntValue());
            else
                this.selFilial = new Filial();
            fillFilial();
        }
        private void callSearchContaCorrente(string start_filtro) {
            // Same flow as the branch search, applied to selContaBancaria.
            using (MibeVio.Financeiro.ContaBancariaUIs.ContaBancariaUISearch contaSearch = new MibeVio.Financeiro.ContaBancariaUIs.ContaBancariaUISearch(start_filtro)) {
                contaSearch.ShowDialog();
                this.selContaBancaria = contaSearch.selectedObject;
                fillContaCorrente();
            }
        }
        private void txtContaCorrente_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            // Unlike the branch field, the status is cleared on every key release here, not only
            // on Down.
            bStatus.Content = string.Empty;
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callSearchContaCorrente(this.txtContaCorrente.DisplayText);
        }
        private void fillContaCorrente() {
            this.txtContaCorrente.EditValue = this.selContaBancaria.Codigo.isNotZero() ? this.selContaBancaria.Codigo.ToString() : string.Empty;
            this.lblContaCorrente__Nome.Label = this.selContaBancaria.Nome;
        }
        private void txtContaCorrente_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            // Same lookup-or-reset rule as the branch field.
            if (this.txtContaCorrente.DisplayText.isNotEmpty())
                this.selContaBancaria = ContaBancariaBLL.get(this.txtContaCorrente.getIntValue(), true);
            else
                this.selContaBancaria = new ContaBancaria();
            fillContaCorrente();
        }
        private void searchContaCorrente_Click(object sender, RoutedEventArgs e) => callSearchContaCorrente(this.txtContaCorrente.DisplayText);
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito) {
            // A favorite exists when its Ide is non-empty; exactly one of the two buttons is
            // visible at a time.
            this.btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            this.btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }
        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) => salvaFavorito();
        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) => removeFavorito();
        private void salvaFavorito() {
            try {
                // A new record is built for the current user and the selected report id.
                FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
                relFavorito.Funcionario__Ide = Login.get.copyUser.Ide;
                relFavorito.RelatorioId = this.cbTipo.getIntValue();

                FuncionarioRelatorioFavoritoBLL.save(relFavorito);
                // fillFavorito reads this same object's Ide, so the buttons switch only if Ide is
                // non-empty after save.
                fillFavorito(relFavorito);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void removeFavorito() {
            try {
                // Fetches the stored favorite again, so the delete uses its Ide rather than the
                // state of the buttons.
                this.relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, this.cbTipo.getIntValue());

                FuncionarioRelatorioFavoritoBLL.del(this.relFavorito.Ide);
                // An empty favorite makes the add button visible again.
                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void CbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e) {
            // Same per-type favorite lookup as fillTipoRel, with the two codes checked in the
            // other order.
            if (this.cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroContaBancaria.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroContaBancaria.Codigo));
            else if (this.cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroContaBancariaPorData.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroContaBancariaPorData.Codigo));
        }
        #endregion
    }
}
