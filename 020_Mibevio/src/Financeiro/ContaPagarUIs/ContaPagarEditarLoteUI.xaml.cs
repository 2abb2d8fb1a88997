/*
 * Lets the user change one field across a list of payable accounts handed in by a parent
 * ContaPagar_View. The user picks a campo in cbCampo, and callAtualizaCampo shows only the panel
 * for that field. saveForm then runs isValid and sends the value to
 * Financeiro_ContaBLL.updateCamposEmLote, or, for Valor, to the business layer's recalculation on
 * a filtered list. For centroCusto and planoConta, the user picks both a replacement value and the
 * value being replaced, either by typed code or through a search window. All errors end up in the
 * bStatus bar, and closing the window refreshes the parent grid.
 */
using BLL;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.FinanceiroContaEnumerators;
using MibeVio.Financeiro.CentroCustoUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Financeiro.ContaPagarUIs
{
    #region Constructor

    public partial class ContaPagarEditarLoteUI : ThemedWindow
    {
        #region Variables
        /// <summary>
        /// Parent screen whose grid is refilled when this window closes; it may be null, which
        /// win_Closed checks.
        /// </summary>
        private ContaPagar_View formPai;
        /// <summary>
        /// Replacement centro de custo; it starts as an empty instance so Ide checks in isValid
        /// never meet null.
        /// </summary>
        private CentroCusto centroCusto = new CentroCusto();
        private PlanoConta1 planoConta = new PlanoConta1();
        /// <summary>
        /// The centro de custo being replaced; its Ide is passed to the business layer next to the
        /// new one.
        /// </summary>
        private CentroCusto centroCustoOld = new CentroCusto();
        private PlanoConta1 planoContaOld = new PlanoConta1();
        /// <summary>
        /// The caller's list is kept by reference, not copied, and is used both to fill cbCampo and
        /// as the update target.
        /// </summary>
        private List<Financeiro_Conta> listContasPagar;
        /// <summary>
        /// Mirrors the cbCampo selection; saveForm and isValid branch on it, and Nenhum means
        /// nothing is chosen yet.
        /// </summary>
        private CamposForEdicaoLoteContaPagarEnumerator campo = CamposForEdicaoLoteContaPagarEnumerator.Nenhum;
        #endregion
        #region Build
        /// <summary>
        /// initializeWindow runs before listContasPagar is set, so its clearForm must not touch the
        /// list. preencherComboCampo needs the list and therefore comes last.
        /// </summary>
        public ContaPagarEditarLoteUI(ContaPagar_View pai, List<Financeiro_Conta> contaPagarAlterar)
        {
            initializeWindow();
            formPai = pai;
            this.listContasPagar = contaPagarAlterar;
            preencherComboCampo();
        }

        /// <summary>
        /// The bridge check and the user validation run before InitializeComponent, so a refused
        /// open never builds the controls. The permission check and access log run next. clearForm
        /// comes last because it needs cbCampo and the panels.
        /// </summary>
        private void initializeWindow()
        {
            if (Login.get.ModoBridge)
                throw new ExceptionFP("Não foi possível abrir no modo bridge.");

            App.valCurrentUserActive(Entity.Login.get.TipoSerial);

            InitializeComponent();

            PermissionValidatorBLL.valPermissao(Tela.AcessarTelaEdicaoLoteContaPagar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, null);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.AcessarTelaEdicaoLoteContaPagar.logAcessou(), Tela.AcessarTelaEdicaoLoteContaPagar);

            clearForm();
        }

        /// <summary>
        /// Resets the screen to "no field chosen" by hiding every field panel and clearing the
        /// status bar. Typed values and the selected centroCusto/planoConta objects are left as
        /// they are.
        /// </summary>
        private void clearForm(bool resetCampo = true)
        {
            // callAtualizaCampo passes false here so that the choice the user just made in cbCampo
            // is not overwritten back to Nenhum.
            if (resetCampo)
                cbCampo.selectIndexFromStringValue(((int)CamposForEdicaoLoteContaPagarEnumerator.Nenhum).ToString());

            // llyCentralCustoOld and llyPlanoContaOld are not in this chain; callAtualizaCampo
            // sets them together with their new-value panels.
            this.llyNovaLabel.Visibility =
            this.llyLabel.Visibility =
            this.llyCentralCusto.Visibility =
            this.llyEntregue.Visibility =
            this.llyPlanoConta.Visibility =
            this.llyFornecedor.Visibility =
            this.llyCompetencia.Visibility =
            this.llyVencimento.Visibility =
            this.llyEmissao.Visibility =
            this.llyDescricao.Visibility =
            this.llyFatura.Visibility =
            this.llySequencia.Visibility =
            this.llyNota.Visibility =
            this.llyControle.Visibility =
            this.llyValor.Visibility = Visibility.Collapsed;

            this.bStatus.resetContent();
        }

        /// <summary>
        /// Validation errors, business-layer errors and the Valor cancel all surface as exceptions
        /// and are caught at the bottom. That catch shows them in bStatus, so "Atualizado." appears
        /// only when no step threw.
        /// </summary>
        private void saveForm()
        {
            try
            {
                isValid();

                // For CentroCusto and PlanoConta, the old Ide goes as the fourth argument, so the
                // business layer receives both the value to replace and its replacement. The other
                // fields pass only the new value.
                if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.CentroCusto))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, centroCusto.Ide, listContasPagar, centroCustoOld.Ide);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Controle))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, chkConfirmacaoEntregue.IsChecked.Value, listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.PlanoConta))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, planoConta.Ide, listContasPagar, planoContaOld.Ide);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Fornecedor))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, componenteFornecedor.Pessoa, listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Competencia))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, txtCompetencia.getDateTimeValue(), listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Vencimento))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, txtVencimento.getDateTimeValue(), listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Emissao))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, txtEmissao.getDateTimeValue(), listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Descricao))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, txtDescricao.getStringValue(), listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Fatura))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, txtFatura.getStringValue(), listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Sequencia))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, txtSequencia.getIntValue(), listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Nota))
                    Financeiro_ContaBLL.updateCamposEmLote(campo, txtNotaEntrada.getIntValue(), listContasPagar);
                else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Valor))
                {
                    // Valor is changed only on accounts that are open (isAberta) or renegotiated
                    // (isRenegociado), even when the prompt is not shown. For example, with three
                    // accounts, one aberta, one quitado and one renegociado, the prompt appears,
                    // and Yes recalculates two accounts.
                    if (listContasPagar.Any(i => i.isEstornado() || i.isQuitado()))
                    {
                        // Answering No throws "Cancelado", which the outer catch shows in bStatus
                        // instead of the success text.
                        if (MessageBox.Show("Existem contas quitadas e/ou estornadas que não podem alterar o valor, deseja continuar a edição em lote?", "Edição em lote - valor", MessageBoxButton.YesNo, MessageBoxImage.Question).Equals(MessageBoxResult.Yes))
                            alteracaoEmLoteValor(listContasPagar.Where(i => i.isAberta() || i.isRenegociado()).ToList());
                        else
                            throw new ExceptionFP("Cancelado");
                    }
                    else
                        alteracaoEmLoteValor(listContasPagar.Where(i => i.isAberta() || i.isRenegociado()).ToList());

                }

                bStatus.Content = "Atualizado.";
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The combo items come from Financeiro_ContaBLL.fillGridAlterarLote, based on the given
        /// accounts. Nenhum is selected again after the items exist, because the clearForm call
        /// during construction ran on an empty combo.
        /// </summary>
        private void preencherComboCampo()
        {
            this.cbCampo.Items.AddRange(Financeiro_ContaBLL.fillGridAlterarLote(listContasPagar));
            cbCampo.selectIndexFromStringValue(((int)CamposForEdicaoLoteContaPagarEnumerator.Nenhum).ToString());
        }
        #endregion

        #region Methods

        #region TopBarControll

        private void CbCampo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            callAtualizaCampo();
        }

        private void callAtualizaCampo()
        {
            // The selected item's integer value is converted to the enum, so the item values must
            // match CamposForEdicaoLoteContaPagarEnumerator numbers.
            this.campo = cbCampo.getIntValue(false).toEnum<CamposForEdicaoLoteContaPagarEnumerator>();
            // Everything is hidden first, and the lines below show back only the panels that match
            // campo. For example, choosing Vencimento leaves llyVencimento and llyNovaLabel
            // visible and everything else collapsed.
            clearForm(false);

            // llyLabel is shown only for the two fields that have an old/new pair.
            this.llyLabel.Visibility = (this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.CentroCusto) || this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.PlanoConta)).toVisibility();
            // The inverse mapping of the Nenhum check, so this label follows any chosen campo.
            this.llyNovaLabel.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Nenhum).toVisibilityInverse();

            this.llyCentralCusto.Visibility = llyCentralCustoOld.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.CentroCusto).toVisibility();
            this.llyEntregue.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Controle).toVisibility();

            this.llyPlanoConta.Visibility = llyPlanoContaOld.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.PlanoConta).toVisibility();
            this.llyFornecedor.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Fornecedor).toVisibility();
            this.llyCompetencia.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Competencia).toVisibility();
            this.llyVencimento.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Vencimento).toVisibility();
            this.llyEmissao.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Emissao).toVisibility();
            this.llyDescricao.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Descricao).toVisibility();
            this.llyFatura.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Fatura).toVisibility();
            this.llySequencia.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Sequencia).toVisibility();
            this.llyNota.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Nota).toVisibility();
            this.llyValor.Visibility = this.campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Valor).toVisibility();
        }

        /// <summary>
        /// Throws ExceptionFP on the first failed rule. Because campo holds a single value, at most
        /// one check applies. CentroCusto and PlanoConta require both the new and the old
        /// selection, and Valor must be greater than zero.
        /// </summary>
        private void isValid()
        {
            if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Nenhum))
                throw new ExceptionFP("Informe o campo que deseja alterar.");
            else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.CentroCusto) && (centroCusto.Ide.isEmpty() || centroCustoOld.Ide.isEmpty()))
                throw new ExceptionFP("Informe o centro de custo para edição em lote.");
            else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.PlanoConta) && (planoConta.Ide.isEmpty() || planoContaOld.Ide.isEmpty()))
                throw new ExceptionFP("Informe o plano de contas para edição em lote.");
            else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Fornecedor) && componenteFornecedor.Pessoa.Ide.isEmpty())
                throw new ExceptionFP("Informe o fornecedor para edição em lote.");
            else if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Valor) && txtValor.getDecimalValue().isLessThanEqualToZero())
                throw new ExceptionFP("Informe um valor maior que zero para edição em lote.");

            // Descricao, Emissao and Vencimento each require a non-empty value; an unset date is
            // recognised by isDefaultDate.
            if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Descricao) && txtDescricao.getStringValue().isEmpty()) throw new ExceptionFP("Descrição é obrigatório");
            if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Emissao) && txtEmissao.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Emissão é obrigatório");
            if (campo.Equals(CamposForEdicaoLoteContaPagarEnumerator.Vencimento) && txtVencimento.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Vencimento é obrigatório");
        }

        #endregion

        #region Form

        private void btnEditarLote_Click(object sender, RoutedEventArgs e)
        {
            saveForm();
        }

        /// <summary>
        /// F3 saves like the button does, and F5 resets like btnNovo.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F3))
                saveForm();
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }

        /// <summary>
        /// Refills the parent grid so that the batch changes show there after the window closes.
        /// </summary>
        private void win_Closed(object sender, EventArgs e)
        {
            if (formPai != null)
                formPai.fillGrid();
        }

        private void btnNovo_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        #endregion

        private void alteracaoEmLoteValor(List<Financeiro_Conta> contas)
        {
            try
            {
                // The new amount and the field are handed to the business layer, which
                // recalculates each account's final value. Errors are shown in the status bar and
                // passed on to the caller.
                Financeiro_ContaBLL.recalculandoValorFinalEmLote(contas, this.campo, this.txtValor.getDecimalValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
                // Rethrowing stops saveForm before it writes "Atualizado."; its own catch then
                // sets the same message again.
                throw;
            }
        }
        #region centroCusto

        /// <summary>
        /// Shows the selected code and name. Code zero, as in a new empty CentroCusto, is shown as
        /// blank text instead of "0".
        /// </summary>
        private void fillCentroCusto()
        {
            this.txtCentroCusto.EditValue = centroCusto.Codigo.ToString();
            this.lblCentroCusto__Nome.Label = centroCusto.Nome;

            if (centroCusto.Codigo.isZero())
                this.txtCentroCusto.EditValue = String.Empty;
        }

        private void txtCentroCusto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A typed code is looked up through CentroCustoBLL.get; blank text resets to an
                // empty instance, which isValid then rejects. If the lookup throws, the assignment
                // never happens, so the previous centroCusto stays and only the error is shown.
                if (txtCentroCusto.getStringValue().isNotEmpty())
                    centroCusto = CentroCustoBLL.get(txtCentroCusto.getIntValue(), false);
                else
                    centroCusto = new CentroCusto();
                fillCentroCusto();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Opens the search window as a modal dialog, seeded with the typed text. The ShowDialog
        /// result is not consulted, and selectedObject is taken as it is.
        /// </summary>
        private void callSearchCentroCusto(string start_filtro)
        {
            using (var form = new CentroCustoUISearch(start_filtro, true))
            {
                bool? _res = form.ShowDialog();
                this.centroCusto = form.selectedObject;

                fillCentroCusto();
            }
        }

        private void txtCentroCusto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The Down arrow opens the search with the current text as the starting filter;
                // other keys pass through untouched.
                if (e.Key.Equals(Key.Down))
                    callSearchCentroCusto(txtCentroCusto.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void searchCentroCusto_Click(object sender, RoutedEventArgs e)
        {
            callSearchCentroCusto(txtCentroCusto.getStringValue());
        }

        #endregion
        #region PlanoConta

        /// <summary>
        /// Unlike fillCentroCusto, the blank-text rule here checks Ide instead of Codigo.
        /// </summary>
        private void fillPlanoConta()
        {
            this.txtPlanoConta.EditValue = planoConta.Codigo.ToString();
            this.lblPlanoConta__Nome.Label = planoConta.Nome;
            if (planoConta.Ide.isEmpty())
                this.txtPlanoConta.EditValue = String.Empty;
        }

        private void txtPlanoConta_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern as the centro de custo lookup, through PlanoConta1BLL.get; a failed
                // lookup keeps the previous planoConta.
                if (txtPlanoConta.getStringValue().isNotEmpty())
                    planoConta = PlanoConta1BLL.get(txtPlanoConta.getIntValue());
                else
                    planoConta = new PlanoConta1();

                fillPlanoConta();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void callSearchPlanoConta(string start_filtro)
        {
            // The search window receives PlanoConta3.TIPO.Debito together with the typed text, and
            // selObject is read whatever the dialog returns.
            using (var form = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.Debito))
            {
                bool? _res = form.ShowDialog();
                this.planoConta = form.selObject;

                fillPlanoConta();
            }
        }

        private void txtPlanoConta_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchPlanoConta(txtPlanoConta.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void searchPlanoConta_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlanoConta(txtPlanoConta.getStringValue());
        }

        #endregion
        #region CentroCustoOld

        /// <summary>
        /// Mirror of fillCentroCusto for the value being replaced, with the blank-text rule based
        /// on Ide.
        /// </summary>
        private void fillCentroCustoOld()
        {
            this.txtCentroCustoOld.EditValue = centroCustoOld.Codigo.ToString();
            this.lblCentroCustoOld__Nome.Label = centroCustoOld.Nome;

            if (centroCustoOld.Ide.isEmpty())
                this.txtCentroCustoOld.EditValue = String.Empty;
        }

        private void txtCentroCustoOld_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A typed code loads the old centro de custo, and blank text resets it to empty;
                // errors leave the previous value in place.
                if (txtCentroCustoOld.getStringValue().isNotEmpty())
                    centroCustoOld = CentroCustoBLL.get(txtCentroCustoOld.getIntValue(), false);
                else
                    centroCustoOld = new CentroCusto();
                fillCentroCustoOld();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void callSearchCentroCustoOld(string start_filtro)
        {
            // Same search window and flags as the new-value search, but the choice is stored in
            // centroCustoOld.
            using (var form = new CentroCustoUISearch(start_filtro, true))
            {
                bool? _res = form.ShowDialog();
                this.centroCustoOld = form.selectedObject;

                fillCentroCustoOld();
            }
        }

        private void txtCentroCustoOld_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchCentroCustoOld(txtCentroCustoOld.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void searchCentroCustoOld_Click(object sender, RoutedEventArgs e)
        {
            callSearchCentroCustoOld(txtCentroCustoOld.getStringValue());
        }

        #endregion
        #region PlanoContaOld

        /// <summary>
        /// Mirror of fillPlanoConta for the plano de contas being replaced.
        /// </summary>
        private void fillPlanoContaOld()
        {
            this.txtPlanoContaOld.EditValue = planoContaOld.Codigo.ToString();
            this.lblPlanoContaOld__Nome.Label = planoContaOld.Nome;
            if (planoContaOld.Ide.isEmpty())
                this.txtPlanoContaOld.EditValue = String.Empty;
        }

        private void txtPlanoContaOld_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A typed code loads the old plano de contas, and blank text resets it; errors
                // leave the previous value.
                if (txtPlanoContaOld.getStringValue().isNotEmpty())
                    planoContaOld = PlanoConta1BLL.get(txtPlanoContaOld.getIntValue());
                else
                    planoContaOld = new PlanoConta1();

                fillPlanoContaOld();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void callSearchPlanoContaOld(string start_filtro)
        {
            // Same Debito-filtered search as the new plano de contas, but the choice goes to
            // planoContaOld.
            using (var form = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.Debito))
            {
                bool? _res = form.ShowDialog();
                this.planoContaOld = form.selObject;

                fillPlanoContaOld();
            }
        }

        private void txtPlanoContaOld_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchPlanoContaOld(txtPlanoContaOld.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void searchPlanoContaOld_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlanoContaOld(txtPlanoContaOld.getStringValue());
        }

        #endregion
        #endregion

        /// <summary>
        /// Lets other code write to bStatus; calling it without an argument clears the status text.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }

    #endregion
}
