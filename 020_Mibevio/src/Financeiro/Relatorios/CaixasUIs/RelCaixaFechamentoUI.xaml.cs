/*
 * Collects a filial, an optional caixa, a date range and a date type for a cash-closing report,
 * validates them, and opens a result window with one of two parameter objects chosen by the report
 * type in cbTipo. Both constructors first run initializeWindow, which checks the user and
 * permission, logs the access, fills the combos and preselects the logged-in filial. selFilial and
 * selCaixa hold the current choices; they are set by lost-focus lookups or search dialogs and
 * copied back to the text boxes by fillFilial and fillCaixa. The add/remove favourite buttons
 * reflect whether the current user has a favourite stored for the selected report type.
 */
using MibeVio.Configuracoes;
using MibeVio.Financeiro.CaixaUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using Entity;
using BLL;
using Util.Enumerators;
using Entity.Parameters.Reports.Financeiro;
using CaixaRelatorioParameter = Entity.Parameters.Reports.Financeiro.CaixaRelatorioParameter;
using Entity.Reports.Enums;
using Entity.Reports;
using Entity.Parameters;

namespace MibeVio.Financeiro.Relatorios.CaixasUIs {
    public partial class RelCaixaFechamentoUI : DevExpress.Xpf.Core.ThemedWindow {
        #region Variaveis
        /// <summary>
        /// Set from cbTipo_Data only when Imprimir is clicked, just before validation, and then
        /// read by both report builders.
        /// </summary>
        TipoData tipoData;
        List<Util.CustomClasses.ItemCombobox> loTipo = new List<Util.CustomClasses.ItemCombobox>();
        /// <summary>
        /// Replaced by the login's filial during initializeWindow; a Filial whose Codigo is zero is
        /// rejected by validForm.
        /// </summary>
        Filial selFilial = new Filial();
        /// <summary>
        /// validForm does not check this, so a report can be built with an empty Caixa whose Codigo
        /// is zero.
        /// </summary>
        Caixa selCaixa = new Caixa();

        /// <summary>
        /// Written only by removeFavorito.
        /// </summary>
        FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();

        #endregion

        public RelCaixaFechamentoUI() {
            initializeWindow();
        }
        /// <summary>
        /// Preselects the report type whose item Value equals the number as a string, e.g. 12
        /// matches Value "12". If nothing matches, SelectedItem is null, neither branch in
        /// fillTipoRel fires, and the favourite buttons keep the state set during initialization.
        /// </summary>
        public RelCaixaFechamentoUI(int selectedTipoRelatorio) {
            initializeWindow();

            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        /// <summary>
        /// Refreshes the favourite buttons for the two closing report types; any other selected
        /// type leaves them unchanged.
        /// </summary>
        void fillTipoRel() {
            if (cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCaixaFechamentoComContadoDivergencia.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroCaixaFechamentoComContadoDivergencia.Codigo));
            else if(cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCaixaFechamento.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroCaixaFechamento.Codigo));

        }

        #region Initial config
        /// <summary>
        /// InitializeComponent must come first because every later step touches the window's
        /// controls.
        /// </summary>
        public void initializeWindow() {
            this.InitializeComponent();

            App.valCurrentUserActive(Keys.TIPO_SERIAL.AXWIN32);

            PermissionValidatorBLL.valPermissao(Tela.Caixa_RelFechamento);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Caixa_RelFechamento.logAcessou(), Tela.Caixa_RelFechamento);

            // Runs before cbTipo has items, so the buttons first reflect the plain closing report.
            fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroCaixaFechamento.Codigo));

            cbTipo_Data.fillFrom_TIPO_DATA();
            cbShortcutData.fillShortcutData();

            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.FinanceiroCaixa);

            cbTipo.ItemsSource = loTipo;

            selFilial = Login.get.copyFilial;
            fillFilial();
        }
        #endregion

        #region Validations
        /// <summary>
        /// Each failure throws an ExceptionFP with a message for the user, and btnImprimir_Click
        /// shows it in the status bar. Equal start and end dates pass, since only a start later
        /// than the end is rejected.
        /// </summary>
        void validForm() {
            if (selFilial.Codigo.isZero()) throw new ExceptionFP("Filial é obrigatório.");
            
            if (txtDataIN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data inicial é obrigatória.");
            if (txtDataFN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data final é obrigatória.");
            if (txtDataIN.getDateTimeValue() > txtDataFN.getDateTimeValue()) throw new ExceptionFP("A data inicial não pode ser maior que a data final.");

            // Runs after the field checks, so the filial access check only receives a filial with
            // a non-zero Codigo.
            Login.get.User.checkFilial(Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.Permissao, selFilial);
        }
        #endregion

        #region Events
        void btnImprimir_Click(object sender, RoutedEventArgs e) {
            try {
                // The button is disabled while the report is built; the finally block enables it
                // again on success and on failure.
                btnImprimir.IsEnabled = false; 
                tipoData = (TipoData)cbTipo_Data.getIntValue();
                bStatus.Content = "Aguarde, gerando relatório...";

                App.DoEvents();

                validForm();

                callImprimir();
            
            } catch (Exception ex) {
                // On success the status keeps the "Aguarde" text; only a failure replaces it.
                bStatus.Content = ex.getExceptionMessage();
            }
            finally { 
                btnImprimir.IsEnabled = true; 
                App.DoEvents(); 
            }
        }

        /// <summary>
        /// Any report type other than these two does nothing.
        /// </summary>
        private void callImprimir() {
            if (cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCaixaFechamentoComContadoDivergencia.Codigo))
                callRelatoioFechamentoPagamento();
            else if (cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCaixaFechamento.Codigo))
                callRelFechamento();
        }
        void callRelFechamento() {
            RelCaixaFechamentoParameter obj = new RelCaixaFechamentoParameter(selFilial,
                                                                                new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), tipoData, selCaixa);
            
            RelCaixaFechamentoUIResult window = new RelCaixaFechamentoUIResult(obj);
            window.Show();
        }
        /// <summary>
        /// Takes the same inputs as callRelFechamento but wraps them in a different parameter type,
        /// which is passed to the same result window class.
        /// </summary>
        void callRelatoioFechamentoPagamento() {
            CaixaRelatorioParameter.CaixaFechamentoFormaPagamentoRelatorioParameter obj = new CaixaRelatorioParameter.CaixaFechamentoFormaPagamentoRelatorioParameter(selFilial,
                                                                                new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), tipoData, selCaixa);
            
            RelCaixaFechamentoUIResult window = new RelCaixaFechamentoUIResult(obj);
            window.Show();
        }
        void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();
        /// <summary>
        /// The dialog's selection replaces selFilial, whatever it returns, and fillFilial then
        /// copies it to the text box.
        /// </summary>
        void callFilialSearch(string start_filtro) {
            using (FilialUI_Search window = new FilialUI_Search(start_filtro)) {
                window.ShowDialog();

                selFilial = window.filialSelected;

                fillFilial();
            }
        }
        /// <summary>
        /// The Down arrow opens the search dialog with the typed text as its starting filter.
        /// </summary>
        void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) callFilialSearch(txtFilial.DisplayText); }
        /// <summary>
        /// A typed code is loaded through FilialBLL; an empty field resets the selection to a blank
        /// Filial.
        /// </summary>
        void txtFilial_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;

            if (txtFilial.DisplayText.isNotEmpty()) selFilial = FilialBLL.get(txtFilial.getIntValue());
            else selFilial = new Filial();

            fillFilial();
        }
        void searchFilial_Click(object sender, RoutedEventArgs e) => callFilialSearch(txtFilial.DisplayText);



        #endregion

        #region Methods
        /// <summary>
        /// A zero Codigo shows as empty text, e.g. Codigo 0 gives "" and Codigo 3 gives "3".
        /// </summary>
        void fillFilial() {
            txtFilial.Text = selFilial.Codigo.isNotZero() ? selFilial.Codigo.ToString() : string.Empty;
            lblFilial__Nome.Label = selFilial.Nome;
        }

        /// <summary>
        /// With setDefault set, both fields get the date-only mask no matter what cbTipo_Data
        /// holds.
        /// </summary>
        void changeMaskData(bool setDefault = false) {
            if (setDefault) {
                txtDataIN.Mask = "dd/MM/yyyy";
                txtDataFN.Mask = "dd/MM/yyyy";

                return;
            }

            TipoData tipoDataIndex = (TipoData)cbTipo_Data.getIntValue();

            switch (tipoDataIndex) {
                case TipoData.Data: {
                        txtDataIN.Mask = "dd/MM/yyyy";
                        txtDataFN.Mask = "dd/MM/yyyy";

                        break;
                    }
                // Switching to date-time writes the start-of-day and end-of-day values back into
                // the fields. Fields holding the default date are left alone, so an empty field
                // stays empty.
                case TipoData.DataHora:
                    txtDataIN.Mask = "dd/MM/yyyy HH:mm:ss";
                    txtDataFN.Mask = "dd/MM/yyyy HH:mm:ss";

                    DateTime dtI = txtDataIN.getStartOfDay();
                    DateTime dtF = txtDataFN.getEndOfDay();

                    if (!dtI.Date.isDefaultDate()) txtDataIN.EditValue = dtI;
                    if (!dtF.Date.isDefaultDate()) txtDataFN.EditValue = dtF;

                    break;
            }
        }
        #endregion

        void cbTipo_Data_SelectedIndexChanged(object sender, RoutedEventArgs e) => changeMaskData();
        /// <summary>
        /// The chosen shortcut fills both the start and end date fields.
        /// </summary>
        void cbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutData.setDataEdits(txtDataIN, txtDataFN);

        /// <summary>
        /// Mirrors callFilialSearch: the dialog's selectedObject replaces selCaixa and is copied
        /// back to the text box.
        /// </summary>
        private void callSearchCaixa(string start_filtro) {
            using (CaixaUI_Search _event = new CaixaUI_Search(start_filtro)) {
                _event.ShowDialog();

                this.selCaixa = _event.selectedObject;
                fillCaixa();
            }
        }
        void txtCaixa_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down)) callSearchCaixa(txtCaixa.DisplayText);
        }
        /// <summary>
        /// Same rule as the filial field: a typed code is looked up through CaixaBLL, and an empty
        /// field means no caixa.
        /// </summary>
        void txtCaixa_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;

            if (txtCaixa.DisplayText.isNotEmpty()) selCaixa = CaixaBLL.get(txtCaixa.getIntValue());
            else selCaixa = new Caixa();

            fillCaixa();
        }
        void searchCaixa_Click(object sender, RoutedEventArgs e) => callSearchCaixa(txtCaixa.DisplayText);
        void fillCaixa() {
            txtCaixa.Text = selCaixa.Codigo.isNotZero() ? selCaixa.Codigo.ToString() : string.Empty;
            lblCaixa__Nome.Label = selCaixa.Nome;
        }

        /// <summary>
        /// An empty Ide means no favourite is stored, so exactly one of the two buttons is visible.
        /// </summary>
        void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito) {

            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) => salvaFavorito();
        void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) => removeFavorito();

        /// <summary>
        /// Builds a new record with only the user and report id set; the buttons are then refreshed
        /// from this record.
        /// </summary>
        void salvaFavorito() {        
            try {
                FuncionarioRelatorioFavorito relatorio = new FuncionarioRelatorioFavorito();

                relatorio.Funcionario__Ide = Login.get.copyUser.Ide;
                // Saves and removes the favourite for the selected report type, defaulting to the
                // plain closing report.
                relatorio.RelatorioId = cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCaixaFechamentoComContadoDivergencia.Codigo) ? MenuReportItem.FinanceiroCaixaFechamentoComContadoDivergencia.Codigo : Entity.Reports.MenuReportItem.FinanceiroCaixaFechamento.Codigo;

                FuncionarioRelatorioFavoritoBLL.save(relatorio);

                fillFavorito(relatorio);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reads the stored favourite again for the user and the selected type, deletes it by its
        /// Ide, and then passes a blank record so the add button shows.
        /// </summary>
        void removeFavorito() {
            try {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCaixaFechamentoComContadoDivergencia.Codigo) ? MenuReportItem.FinanceiroCaixaFechamentoComContadoDivergencia.Codigo : MenuReportItem.FinanceiroCaixaFechamento.Codigo);
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);

                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
