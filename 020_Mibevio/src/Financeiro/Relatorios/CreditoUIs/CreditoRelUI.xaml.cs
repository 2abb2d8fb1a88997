/*
 * Lets the user pick and print one of two credit reports: a statement for one client over a date
 * range, or a current balance with a chosen ordering. Construction checks the active user and the
 * screen permission, logs the access, loads the report types into cbTipo and defaults the branch
 * to the logged-in user's. Changing the type switches which panels and favourite buttons are
 * shown. Printing validates the form, builds the matching parameter object from selFilial and
 * selCliente, and opens a result window. Those two fields are set by search dialogs or typed
 * codes, and the fill methods write their code and name back into the edits.
 */
using Entity;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Financeiro;
using Util.Collections;
using Util.CustomClasses;
using Util.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BLL;
using MibeVio.CRM;
using MibeVio.Configuracoes;
using Entity.Reports;
using Util.Extensions;
using Entity.Reports.Enums;
using PermissaoAcessoFilial = Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace MibeVio.Financeiro.Relatorios.CreditoUIs
{
    public partial class CreditoRelUI
    {
        /// <summary>
        /// Only assigned in removeFavorito, where it holds the favourite row looked up just before
        /// it is deleted.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Starts as an empty entity; a zero Codigo means no branch is chosen, and fillFilial shows
        /// that as an empty edit.
        /// </summary>
        private Filial selFilial;
        /// <summary>
        /// A zero Codigo means no client is chosen; validForm rejects that for the statement
        /// report.
        /// </summary>
        private Cli_For selCliente;
        private List<ItemCombobox> loTipo = new List<ItemCombobox>();

        public CreditoRelUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// Preselects the item whose Value string equals the code, so 12 matches an item with Value
        /// "12". fillTipoRel is called explicitly so the panels and favourite buttons match the
        /// preselection.
        /// </summary>
        public CreditoRelUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        /// <summary>
        /// selFilial is first set to an empty Filial and then replaced by a copy of the login
        /// branch, so the fillFilial call at the end shows the user's own branch.
        /// </summary>
        public void initializeWindow()
        {
            App.valCurrentUserActive();
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.Rel_Credito_Cliente);
            LogBLL.save(default(TipoPermissionEnumerator), Tela.Rel_Credito_Cliente.logAcessou(), Tela.Rel_Credito_Cliente, false);
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.FINANCEIRO_CREDITO);
            cbTipo.ItemsSource = loTipo;
            selFilial = new Filial();
            selCliente = new Cli_For();
            fillTipoRel();
            cbShortcutData.fillShortcutData();
            selFilial = Login.get.copyFilial;
            fillFilial();
            cbTipo.Focus();
        }

        /// <summary>
        /// The chosen date shortcut writes its range into the start and end date edits.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutData.setDataEdits(txtDataIN, txtDataFN);

        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e) => fillTipoRel();

        /// <summary>
        /// Only the two credit report codes are handled; any other selection leaves the panels and
        /// favourite buttons as they were. The statement shows the date and shortcut panels and
        /// hides ordering, and the balance report does the reverse. The favourite is looked up per
        /// user and per report code.
        /// </summary>
        private void fillTipoRel()
        {
            if (cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCreditoExtrato.Codigo))
            {
                llyData.Visibility = lliAtalho.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Collapsed;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroCreditoExtrato.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCreditoSaldoAtual.Codigo))
            {
                llyData.Visibility = lliAtalho.Visibility = Visibility.Collapsed;
                llyOrdem.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.FinanceiroCreditoSaldoAtual.Codigo));
            }
        }

        /// <summary>
        /// The client and both dates are required only for the statement. The branch permission
        /// check applies to both types. Exceptions propagate to btnImprimir_Click, which shows
        /// their message.
        /// </summary>
        private void validForm()
        {
            if (cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCreditoExtrato.Codigo))
            {
                if (selCliente.Codigo.isZero()) throw new ExceptionFP("Selecione um cliente");
                if (txtDataIN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data inicial é obrigatória.");
                if (txtDataFN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data final é obrigatória.");
            }
            Login.get.User.checkFilial(PermissaoAcessoFilial.Todas, selFilial);
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cleared first so an earlier error does not stay on screen after a successful
                // print.
                bStatus.Content = string.Empty;
                validForm();
                if (cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCreditoExtrato.Codigo))
                    callExtrato();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.FinanceiroCreditoSaldoAtual.Codigo))
                    callSaldo();
            }
            catch (Exception ex)
            {
                // Any validation, permission or report-building failure ends up here as status
                // text instead of closing the window.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callExtrato()
        {
            // The date range is taken from the two edits, which validForm has already checked are
            // not default dates.
            RelCreditoExtratoParameter parameter = new RelCreditoExtratoParameter(selFilial, selCliente)
            { Data = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()) };
            CreditoRelUIResult uiResp = new CreditoRelUIResult(parameter);
            uiResp.Show();
        }

        private void callSaldo()
        {
            RelCreditoSaldoAtualParameter parameter = new RelCreditoSaldoAtualParameter(selFilial, selCliente)
            { Ordem = (RelCreditoParameter.ORDEM)cbOrdem.getIntValue() };
            CreditoRelUIResult uiResp = new CreditoRelUIResult(parameter);
            uiResp.Show();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => Close();

        /// <summary>
        /// The dialog is modal. After it closes, filialSelected replaces selFilial and the edit and
        /// name label are refreshed.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search util = new FilialUI_Search(start_filtro))
            {
                util.ShowDialog();
                selFilial = util.filialSelected;
                fillFilial();
            }
        }

        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the search with the typed text as its starting filter.
            if (e.Key.Equals(Key.Down)) callFilialSearch(txtFilial.DisplayText);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // The typed code is looked up. Empty text resets to a blank Filial, so fillFilial
            // clears both the edit and the name.
            if (txtFilial.DisplayText.isNotEmpty()) selFilial = FilialBLL.get(txtFilial.getIntValue(), false);
            else selFilial = new Filial();
            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e) => callFilialSearch(txtFilial.DisplayText);

        private void fillFilial()
        {
            // A zero code is shown as empty text rather than "0".
            txtFilial.EditValue = selFilial.Codigo.isNotZero() ? selFilial.Codigo.ToString() : string.Empty;
            lblFilial__Nome.Label = selFilial.Nome;
        }

        private void fillCliente()
        {
            txtCliente.EditValue = selCliente.Codigo.isNotZero() ? selCliente.Codigo.ToString() : string.Empty;
            lblCliente__Nome.Label = selCliente.Nome;
        }

        private void callSearchCliente(string start_filtro)
        {
            // The typed text is passed through as the initial filter of the client search.
            using (Cliente_SearchUI util = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.FISICA_JURIDICA, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.CRM_VIEW, null, true))
            {
                util.ShowDialog();
                selCliente = util.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchCliente(txtCliente.DisplayText);
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Unlike the branch handler, this one does not clear bStatus before the lookup.
            if (txtCliente.DisplayText.isNotEmpty()) selCliente = Cli_ForBLL.get(txtCliente.getLongValue());
            else selCliente = new Cli_For();
            fillCliente();
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e) => callSearchCliente(txtCliente.DisplayText);

        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            // An empty Ide means no favourite exists for this user and report, so exactly one of
            // the add and remove buttons is visible.
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) => salvaFavorito();

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) => removeFavorito();

        private void salvaFavorito()
        {
            try
            {
                // The favourite is built from the current user and the selected report code. The
                // buttons are then refreshed from the saved object's Ide.
                FuncionarioRelatorioFavorito relatorioFavorito = new FuncionarioRelatorioFavorito();
                relatorioFavorito.Funcionario__Ide = Login.get.copyUser.Ide;
                relatorioFavorito.RelatorioId = cbTipo.getIntValue();
                FuncionarioRelatorioFavoritoBLL.save(relatorioFavorito);
                fillFavorito(relatorioFavorito);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void removeFavorito()
        {
            try
            {
                // The row is read again by user and report so its Ide can be passed to del. A
                // blank favourite then brings the add button back.
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue());
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
