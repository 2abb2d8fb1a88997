/*
 * Window for creating and editing a receivable (a Financeiro_Conta whose Pagar_Receber is always
 * set to RECEBER) and for its follow-up actions: saving, reversal, boleto, receipt and ticket
 * printing, and generating a movement with NFC-e for card or Pix receipts. The record being edited
 * lives in selObj. Lookup fields write branch, cash register, client, account plan, card
 * administrator, bank and boleto account into it on LostFocus or from search dialogs, while
 * saveForm copies the text, date and value fields into it just before handing it to
 * Financeiro_ContaBLL. The fill* methods go the other way and render selObj into the controls, so
 * any code that replaces selObj must call the matching fill methods afterwards.
 * financeiroContaInalterado holds the record as opened or last saved, and the print actions read
 * it rather than the unsaved screen.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MibeVio.Financeiro.CaixaUIs;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using BLL;
using Entity;
using Entity.Factory;
using MibeVio.Configuracoes;
using MibeVio.Financeiro.ContaBancariaUIs;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using Util;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using System.Collections.Generic;
using MibeVio.Financeiro.RecebiveisUIs;
using MibeVio.Comercial;
using Util.CustomClasses;
using Util.Enumerators;
using DevExpress.Xpf.WindowsUI;
using MibeVio.CRM;
using DevExpress.Xpf.Bars;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    public partial class Recebiveis_LancUI : ThemedWindow, IDisposable
    {
        #region Globais
        /// <summary>
        /// Record being edited; lookup handlers assign straight into its navigation properties, so
        /// it can hold unsaved choices long before saveForm runs.
        /// </summary>
        public Financeiro_Conta selObj = new Financeiro_Conta();
        /// <summary>
        /// Record as opened or last saved; boleto and receipt printing read this one, so edits not
        /// yet saved never reach a printout.
        /// </summary>
        public Financeiro_Conta financeiroContaInalterado = new Financeiro_Conta();
        #endregion
        public PlanoConta1 obj = new PlanoConta1();
        /// <summary>
        /// When true, txtValor stays enabled whatever the account state, fillCalculeTotal copies
        /// txtValor into txtValor_Quitado, and a successful save sets DialogResult to true.
        /// </summary>
        private bool herdaCCMov = false;
        public Recebiveis_LancUI(Financeiro_Conta financeiroConta, bool herdaccmov = false)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            initializeWindow();
            selObj = financeiroConta;
            if (Login.get.ModoBridge && selObj.Ide != Guid.Empty) throw new ExceptionFP("Operação bloqueada no modo Bridge.");
            // Taken from the passed record before any control can edit selObj, so it reflects the
            // state at opening.
            financeiroContaInalterado = DeepCopyByExpressionTrees.deepCloneByExpressionTree(financeiroConta);
            // Cash-register entry looked up from the record's Ide_Destino; in the shown code only
            // receipt printing uses it.
            financeiroCaixa = Financeiro_CaixaBLL.get(selObj.Ide_Destino);
            // Rebuilt now that selObj is the real record; the earlier call inside clearForm saw an
            // empty record and so never offered the DINHEIRO option.
            createComboboxParcelamento();
            // Must be assigned before fillForm, because setEnableValoresFields and
            // fillCalculeTotal read it while the form is being filled.
            herdaCCMov = herdaccmov;
            // fillForm acts only on records with an Ide; for a new record the controls keep the
            // cleared state from initializeWindow while selObj holds the passed object.
            fillForm();

            // Registra o evento para todos os TextEdit
            if (!selectAllRegistrado)
            {
                // RegisterClassHandler attaches to the TextEdit type for the whole process, so the
                // static flag makes the first window register once and later windows skip it; the
                // handler then affects every TextEdit in the application.
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    TextEdit textEdit = (TextEdit)s;
                    // SelectAll is queued on the dispatcher instead of being called directly, so
                    // it runs after the current focus handling has finished.
                    textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                }));
            }
        }
        private delegate void SimpleDelegate();
        private static bool selectAllRegistrado;

        #region Métodos

        /// <summary>
        /// This checks the terminal user, requires view permission and logs the access, then resets
        /// every field; the constructor blocks edits in Bridge mode once the record is assigned.
        /// Any exception thrown here aborts construction of the window.
        /// </summary>
        private void initializeWindow()
        {
            // Must come first, since clearForm and everything after it touch the generated
            // controls.
            InitializeComponent();
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.TERMINAL);
            PermissionValidatorBLL.valPermissao(Tela.Recebiveis_Lanc, TipoPermissionEnumerator.Permitir);
            // The access log entry is only written once the permission check above has passed
            // without throwing.
            LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Recebiveis_Lanc.logAcessou(), Tela.Recebiveis_Lanc, false);
            clearForm();
        }
        /// <summary>
        /// Fills cbParcelamento with three fixed installment kinds; a fourth, DINHEIRO, is added
        /// only when selObj already has that Tipo_Conta, so it can be shown for existing records
        /// but not picked for new ones.
        /// </summary>
        private void createComboboxParcelamento()
        {
            List<ItemCombobox> list = new List<ItemCombobox>()
            {
                new ItemCombobox()
                {
                    Text = "Boleto",
                    Value = Financeiro_Conta.TIPO_CONTA.BOLETO.toStringDescription(),
                },
                new ItemCombobox()
                {
                    Text = "Carteira",
                    Value = Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription(),
                },
                new ItemCombobox()
                {
                    Text = "Carnê",
                    Value = Financeiro_Conta.TIPO_CONTA.CARNE.toStringDescription(),
                },
            };
            // Compares against selObj at call time, so the result depends on whether this runs
            // before or after the record is assigned.
            if (selObj.Tipo_Conta.Equals(Financeiro_Conta.TIPO_CONTA.DINHEIRO.toStringDescription()))
                list.Add(new ItemCombobox()
                {
                    Text = "Dinheiro",
                    Value = Financeiro_Conta.TIPO_CONTA.DINHEIRO.toStringDescription(),
                });

            (cbParcelamento.Items).Clear();
            cbParcelamento.Items.AddRange(list.ToArray());
        }
        /// <summary>
        /// Limpar dados dos campos da Tela
        /// </summary>
        private void clearForm()
        {
            // Limpar Campos
            txtDescricao.Text = string.Empty;
            txtEmissao.EditValue = null;
            txtVencimento.EditValue = null;
            txtCompetencia.EditValue = null;
            txtNota.Text = string.Empty;
            txtSequencia.Text = string.Empty;
            txtValor.Text = string.Empty;
            txtValorLiquido.Text = string.Empty;
            txtDesconto.Text = string.Empty;
            txtJuros.Text = string.Empty;
            txtMulta.Text = string.Empty;
            txtBoleto.Text = string.Empty;
            txtValor_Final.EditValue = 0;
            txtValor_Quitado.EditValue = 0;
            cbSituacao.SelectedIndex = 0;
            cbTipo.SelectedIndex = 0;
            cbTipo.IsEnabled = true;
            txtCartao_Numero.Text = string.Empty;
            txtCheque_Agencia.Text = string.Empty;
            txtCheque_Conta.Text = string.Empty;
            txtCheque_Numero.Text = string.Empty;
            txtCheque_Terceiro.Text = string.Empty;
            btnImprimir.IsEnabled = false;
            // selObj is replaced before the fill* calls below because they render whatever selObj
            // holds; choices made through lookups are discarded here.
            selObj = new Financeiro_Conta();
            fillFilial();
            txtFilial.IsEnabled = true;
            fillCaixa();
            txtCaixa.IsEnabled = true;
            fillCliente();
            fillPlano();
            // Recomputes the totals from the value fields that were just emptied, so the net and
            // final values match the blank form.
            fillCalculeTotal();
            fillSituacao();
            fillTipo();
            fillAdminCartao();
            txtAdmin_Cartao.IsEnabled = true;
            fillCheque_Banco();
            fillFuncionario();
            fieldVendedor.clearContent();
            fieldVendedor2.clearContent();
            // Passing true keeps txtValor editable for a fresh entry.
            setEnableValoresFields(true);
            // Rebuilt against the empty record, which drops the DINHEIRO option if it had been
            // offered.
            createComboboxParcelamento();

            txtFilial.focusAndSelectAll();
            // Reversal items start hidden; fillForm turns them back on only for saved records that
            // qualify.
            ribbonEstorno.IsVisible = btnImprimirEstorno.IsVisible = btnEstornar.IsVisible = false;
            // Movement and printing ribbons are likewise hidden for a blank form and re-shown by
            // fillForm.
            ribbonMovimentoRecebimento.IsVisible = biAbrirMovimentoGeradoPorRecebimento.IsVisible = biGerarMovimentoParaRecebimento.IsVisible = ribbonImpressao.IsVisible = false;
            cbParcelamento.IsEnabled = true;
        }
        /// <summary>
        /// Salvar/Atualizar Conta
        /// </summary>
        private void saveForm(bool close)
        {
            // Any exception from parsing, the permission check or the BLL lands in bStatus; the
            // window stays open and Close is skipped.
            try
            {
                // Carregando Dados
                selObj.Descricao = txtDescricao.Text;
                // Emissão is parsed from the display text through App.getDateTimeEdit, while the
                // other date fields use getDateTimeValue.
                selObj.Emissao = App.getDateTimeEdit(txtEmissao.DisplayText);
                selObj.Vencimento = txtVencimento.getDateTimeValue();
                selObj.DataCompetencia = txtCompetencia.getDateTimeValue();
                selObj.Fatura = txtNota.DisplayText;
                selObj.Sequencia = txtSequencia.getIntValue();
                selObj.Valor = App.getDecimalTextBox(txtValor.DisplayText);
                selObj.ValorLiquido = App.getDecimalTextBox(txtValorLiquido.DisplayText);
                selObj.Desconto = App.getDecimalTextBox(txtDesconto.DisplayText);
                selObj.Juros = App.getDecimalTextBox(txtJuros.DisplayText);
                selObj.Multa = App.getDecimalTextBox(txtMulta.DisplayText);
                selObj.Valor_Final = App.getDecimalTextBox(txtValor_Final.DisplayText);
                // Falls back to a new ItemCombobox when nothing is selected, so the situation is
                // read without a null SelectedItem dereference.
                selObj.Situacao = ((cbSituacao.SelectedItem as ItemCombobox)?? new ItemCombobox()).Value.ToString();
                selObj.Quitacao = txtPagamento.getDateTimeValue();
                selObj.Nosso_Numero = txtBoleto.Text;
                // Every record saved from this window is forced to RECEBER, whatever the passed
                // object held.
                selObj.Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription();
                selObj.Tipo = cbTipo.getStringValue();
                // Only the PARCELAMENTO tipo takes its Tipo_Conta from cbParcelamento; every other
                // tipo is stored as UNICA.
                if (selObj.Tipo.Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()))
                    selObj.Tipo_Conta = cbParcelamento.getStringValue();
                else
                    selObj.Tipo_Conta = Financeiro_Conta.TIPO_CONTA.UNICA.toStringDescription(); 
                // Se tipo Cheque
                if (selObj.Tipo.Equals(Financeiro_Conta.TIPO.CHEQUE.toStringDescription()))
                {
                    selObj.Cheque_Agencia = txtCheque_Agencia.DisplayText;
                    selObj.Cheque_Conta = txtCheque_Conta.DisplayText;
                    selObj.Cheque_Numero = txtCheque_Numero.DisplayText;
                    selObj.Cheque_Terceiro = txtCheque_Terceiro.DisplayText;
                }
                else if (selObj.Tipo.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription()))
                {
                    selObj.Cartao_Numero = txtCartao_Numero.DisplayText;
                }
                // Write permission is checked after the form data is copied into selObj but before
                // persisting, so a refusal leaves selObj holding the edits while nothing is saved.
                PermissionValidatorBLL.valPermissao(Tela.Recebiveis_Lanc, TipoPermissionEnumerator.Gravar);
                // Passa para BLL

                selObj = Financeiro_ContaBLL.saveLancamentoCheckAlteracaoTransaction(selObj);

                // Retorno
                bStatus.Content = "Salvo com sucesso!";
                // After a save that yields an Ide, the record is reloaded, Filial and Caixa are
                // locked against change and printing is enabled.
                if (selObj.Ide.isNotEmpty())
                {
                    selObj = Financeiro_ContaBLL.get(selObj.Ide, true);
                    txtFilial.IsEnabled = false;
                    txtCaixa.IsEnabled = false;
                    btnImprimir.IsEnabled = true;
                }
                // The snapshot is refreshed so later printing uses the state just saved.
                financeiroContaInalterado = DeepCopyByExpressionTrees.deepCloneByExpressionTree(selObj);
                //herdaCCMov
                if (herdaCCMov)
                    DialogResult = true;
                // Closing comes last so that the status, the reload and the snapshot are done
                // before the window goes away.
                if (close) Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            saveForm(true);
        }
        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Renders a saved record into the controls and sets which fields and actions are
        /// available; does nothing when selObj has no Ide.
        /// </summary>
        private void fillForm()
        {
            if (selObj.Ide.isNotEmpty())
            {
                fillFilial();
                // Branch cannot be changed once the record exists.
                txtFilial.IsEnabled = false;
                fillCaixa();
                // Cash register stays editable only while the record has no Caixa code.
                txtCaixa.IsEnabled = selObj.Caixa__Codigo == 0;
                fillCliente();
                fillVendedores();
                fillPlano();
                fillAdminCartao();
                fillCheque_Banco();
                fillContaCorrenteBoleto();
                // cbTipo is selected and locked before fillTipo runs, because fillTipo decides
                // which groups are visible from cbTipo and cbParcelamento.
                cbTipo.selectIndexFromStringValue(selObj.Tipo);
                cbTipo.IsEnabled = false;
                // Relies on cbParcelamento items already existing, which the constructor ensures
                // by calling createComboboxParcelamento before fillForm.
                cbParcelamento.selectIndexFromStringValue(selObj.Tipo_Conta);
                fillTipo();
                // Administrator can't be changed when the current one is flagged Pix.
                txtAdmin_Cartao.IsEnabled = !selObj.AdministradoraCartao.Pix;
                txtDescricao.Text = selObj.Descricao;
                txtEmissao.EditValue = selObj.Emissao;
                txtVencimento.EditValue = selObj.Vencimento;
                // Competência stays blank when the record holds the default date.
                if (!selObj.DataCompetencia.isDefaultDate())
                    txtCompetencia.EditValue = selObj.DataCompetencia;
                txtNota.EditValue = selObj.Fatura;
                txtSequencia.EditValue = selObj.Sequencia;
                txtValor.EditValue = selObj.Valor;
                txtValorLiquido.EditValue = selObj.ValorLiquido;
                txtDesconto.EditValue = selObj.Desconto;
                txtJuros.EditValue = selObj.Juros;
                txtMulta.EditValue = selObj.Multa;
                txtValor_Final.EditValue = selObj.Valor_Final;
                txtValor_Quitado.EditValue = selObj.Valor_Quitado;
                txtCheque_Agencia.Text = selObj.Cheque_Agencia;
                txtCheque_Conta.Text = selObj.Cheque_Conta;
                txtCheque_Numero.Text = selObj.Cheque_Numero;
                txtCheque_Terceiro.Text = selObj.Cheque_Terceiro;
                txtCartao_Numero.Text = selObj.Cartao_Numero;
                txtBoleto.Text = selObj.Nosso_Numero;
                txtContaCorrenteBoleto.EditValue = selObj.ContaCorrenteCarteira.Codigo;
                txtPagamento.EditValue = selObj.Quitacao;
                // Payment date is editable only when the negative permission check returns true
                // for this user.
                txtPagamento.IsEnabled = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarDataPagamentoRecebiveis, TipoPermissionEnumerator.Permitir);
                cbSituacao.selectIndexFromStringValue(selObj.Situacao);
                // Situation can't be changed by hand on a saved record.
                cbSituacao.IsEnabled = false;
                txtDataEstorno.EditValue = selObj.DataEstorno;
                fillSituacao();
                fillFuncionario();
                btnImprimir.IsEnabled = true;
                // Only txtValor is affected; with herdaCCMov true it stays enabled even for closed
                // accounts.
                if (selObj.isAberta())
                    setEnableValoresFields(true);
                else
                    setEnableValoresFields(false);
                // Reversal is offered only for paid or renegotiated records that are not yet
                // reversed and that Financeiro_ContaBLL.valExists accepts.
                btnEstornar.IsVisible = selObj.isQuitadoOrRenegociado() && selObj.isNotEstornado() && Financeiro_ContaBLL.valExists(selObj);
                btnImprimirEstorno.IsVisible = selObj.isEstornado();
                // The ribbon is shown when either of its two items is visible.
                ribbonEstorno.IsVisible = btnEstornar.IsVisible || btnImprimirEstorno.IsVisible;
                // Receipt printing is available only for paid records.
                ribbonImpressao.IsVisible = selObj.isQuitado();
                changeMovimentoParaRecebimentoVisibility();
            }
        }

        private void setEnableValoresFields(bool sit)
        {
            // Equivalent to herdaCCMov || sit: herdaCCMov true always enables txtValor, otherwise
            // sit decides.
            txtValor.IsEnabled = herdaCCMov ? herdaCCMov : sit;
        }

        /// <summary>
        /// Recomputes net and final values from the text fields. Example: valor 100, desconto 10,
        /// juros 2, multa 3 gives a final value of (100 − 10) + 2 + 3 = 95.
        /// </summary>
        private void fillCalculeTotal()
        {
            decimal valor = App.getDecimalTextBox(txtValor.DisplayText),
                    desconto = App.getDecimalTextBox(txtDesconto.DisplayText),
                    juros = App.getDecimalTextBox(txtJuros.DisplayText),
                    multa = App.getDecimalTextBox(txtMulta.DisplayText);
            // Card fees apply only when an administrator with a selected installment exists,
            // txtValor is editable and that installment hasTaxas; then the percentage rate is
            // applied through applyDescontoPerc and TaxaFixa is subtracted, otherwise net equals
            // valor.
            if(selObj.AdministradoraCartao != null && selObj.AdministradoraCartao.ParcelaSelecionada != null && txtValor.IsEnabled && selObj.AdministradoraCartao.ParcelaSelecionada.hasTaxas())
                txtValorLiquido.EditValue = (valor.applyDescontoPerc(selObj.AdministradoraCartao.ParcelaSelecionada.Taxa) - selObj.AdministradoraCartao.ParcelaSelecionada.TaxaFixa);
            else
                txtValorLiquido.EditValue = valor;
            // For a record with a card administrator, a net value of zero or less is raised to
            // 0.01.
            if (selObj.AdministradoraCartao.Codigo.isGreaterThanZero() && txtValorLiquido.getDecimalValue().isLessThanEqualToZero())
                txtValorLiquido.EditValue = 0.01m;
            // Desconto is subtracted and juros and multa added to the gross value; the net value
            // plays no part here.
            decimal valorfinal = (valor - desconto) + juros + multa;
            txtValor_Final.EditValue = valorfinal;
            // Zerar valor quitado quando conta aberta
            if (((cbSituacao.SelectedItem as ItemCombobox)?? new ItemCombobox()).Value.Equals(Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()))
                txtValor_Quitado.EditValue = 0;
            // Herdar Lançamento de recebimento de boleto de carne rápido automático
            if (herdaCCMov)
                txtValor_Quitado.EditValue = txtValor.EditValue;
        }
        // Campo Vaalor
        private void txtValor_KeyUp(object sender, KeyEventArgs e)
        {
            // Totals follow every key release in txtValor, not only leaving the field.
            fillCalculeTotal();
        }
        private void txtValor_LostFocus(object sender, RoutedEventArgs e)
        {
            fillCalculeTotal();
        }

        /// <summary>
        /// Situation value "A" hides the payment and reversal groups; any other value shows the
        /// payment group and shows the reversal group only when selObj is reversed.
        /// </summary>
        private void fillSituacao()
        {
            if (((cbSituacao.SelectedItem as ItemCombobox)?? new ItemCombobox()).Value.Equals("A"))
            {
                lgQuitado.Visibility = Visibility.Collapsed;
                lgEstorno.Visibility = Visibility.Collapsed;
            }
            else
            {
                lgQuitado.Visibility = Visibility.Visible;
                lgEstorno.Visibility = selObj.isEstornado() ? Visibility.Visible : Visibility.Collapsed;
            }

            // Both groups are disabled for an unsaved record.
            if (selObj.Ide.Equals(Guid.Empty))
            {
                lgQuitado.IsEnabled = false;
                lgEstorno.IsEnabled = false;
            }
            else
                lgQuitado.IsEnabled = true;
        }
        private void cbSituacao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillSituacao();
        }

        /// <summary>
        /// Hides every type-specific group, then re-shows them from cbTipo: "C" shows the cheque
        /// group, "T" the card group plus the net value, "P" the installment combo, and "B" in that
        /// combo adds the boleto group.
        /// </summary>
        private void fillTipo()
        {
            lgpCartao.Visibility = Visibility.Collapsed;
            lgpCheques.Visibility = Visibility.Collapsed;
            cbParcelamento.Visibility = Visibility.Collapsed;
            lgpBoleto.Visibility = Visibility.Collapsed;
            lliValorLiquido.Visibility = Visibility.Collapsed;
            string tipoconta = cbTipo.getStringValue();
            // Read even when cbParcelamento is hidden; it only matters when cbTipo is "P".
            string tipoparcela = cbParcelamento.getStringValue();
            if (tipoconta.Equals("C"))
            {
                lgpCheques.Visibility = Visibility.Visible;
            }
            else if (tipoconta.Equals("T"))
            {
                lgpCartao.Visibility = Visibility.Visible;
                lliValorLiquido.Visibility = Visibility.Visible;
            }
            else if (tipoconta.Equals("P"))
            {
                cbParcelamento.Visibility = Visibility.Visible;
                if (tipoparcela.Equals("B"))
                {
                    lgpBoleto.Visibility = Visibility.Visible;
                }
            }
        }
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipo();
        }

        /// <summary>
        /// Opens the branch search modally and writes its filialSelected into selObj however the
        /// dialog was closed.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search frm = new FilialUI_Search(start_filtro))
            {
                frm.ShowDialog();
                selObj.Filial = frm.filialSelected;
                fillFilial();
            }
        }
        // Campo Filial (TextEdit)
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down arrow is the keyboard shortcut for the search dialog; the same pattern is used
            // by the other lookup fields.
            if ((e.Key == Key.Down))
                callFilialSearch(txtFilial.Text);
        }
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // A numeric code is looked up through FilialBLL; empty or non-numeric text resets to a
            // new Filial, so typing letters clears the branch.
            if (!string.IsNullOrEmpty(txtFilial.Text))
            {
                if (int.TryParse(txtFilial.Text, out _))
                    selObj.Filial = FilialBLL.get(int.Parse(txtFilial.Text));
                else
                    selObj.Filial = new Filial();
            }
            else
                selObj.Filial = new Filial();

            fillFilial();
        }
        // Campo Filial (Button)
        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.Text);
        }
        private void fillFilial()
        {
            txtFilial.Text = selObj.Filial.Codigo.ToString();
            lblFilial__Nome.Label = selObj.Filial.Nome;
            // Code 0 is shown as an empty box, so an unset branch doesn't display "0".
            if (selObj.Filial.Codigo == 0) txtFilial.Text = string.Empty;
        }

        private void callSearchCaixa(string start_filtro)
        {
            // Same flow as the branch search: modal dialog, result written into selObj.Caixa, then
            // re-rendered.
            using (CaixaUI_Search CaixaUI_Search = new CaixaUI_Search(start_filtro))
            {
                CaixaUI_Search.ShowDialog();
                selObj.Caixa = CaixaUI_Search.selectedObject;
                fillCaixa();
            }
        }
        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Down))
            {
                callSearchCaixa(txtCaixa.Text);
            }
        }
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Numeric text loads the cash register by code; anything else resets it to a new
            // Caixa.
            if (!string.IsNullOrEmpty(txtCaixa.Text))
            {
                if (int.TryParse(txtCaixa.Text, out _))
                    selObj.Caixa = CaixaBLL.get(int.Parse(txtCaixa.Text));
                else
                    selObj.Caixa = new Caixa();
            }
            else
                selObj.Caixa = new Caixa();
            fillCaixa();
        }
        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.Text);
        }
        private void fillCaixa()
        {
            txtCaixa.Text = selObj.Caixa.Codigo.ToString();
            lblCaixa__Nome.Label = selObj.Caixa.Nome;
            // As with the branch, a zero code is displayed as blank.
            if (selObj.Caixa.Codigo == 0) txtCaixa.Text = string.Empty;
        }

        private void fillCliente()
        {
            // Renders the client code and name, blanking the code when it is 0.
            txtCliente.Text = selObj.Cliente.Codigo.ToString();
            lblCliente__Nome.Label = selObj.Cliente.Nome;
            if (selObj.Cliente.Codigo == 0) txtCliente.Text = string.Empty;
        }
        private void callSearchCliente(string start_filtro)
        {
            // Search is limited to records of type CLIENTE with the default search window layout.
            using (MibeVio.CRM.Cliente_SearchUI Cli_ForUI_SearchFor = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Entity.Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO))
            {
                Cli_ForUI_SearchFor.ShowDialog();
                this.selObj.Cliente = Cli_ForUI_SearchFor.selectedObject;
                fillCliente();
            }
        }
        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchCliente(txtCliente.Text);
            }
        }
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCliente.Text))
            {
                // Client codes are parsed as long rather than int, unlike the other lookups here.
                if (long.TryParse(txtCliente.Text, out _))
                    selObj.Cliente = Cli_ForBLL.get(txtCliente.getLongValue());
                else
                    selObj.Cliente = new Cli_For();
            }
            else
                selObj.Cliente = new Cli_For();

            fillCliente();
        }
        /// <summary>
        /// Opens client registration and takes its selectedObject as the record's client.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.CRM.ClienteUI cliente = new MibeVio.CRM.ClienteUI(true))
                {
                    cliente.ShowDialog();
                    this.selObj.Cliente = cliente.selectedObject;
                    fillCliente();
                }
            }
            catch (ExceptionFP ex)
            {
                // Retorno
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            // Uses getStringValue, whereas the keyboard path passes txtCliente.Text.
            callSearchCliente(txtCliente.getStringValue());
        }

        private void FuncionarioComponent_FuncionarioChanged()
        {
            // Changes in the seller component are written into selObj immediately, not at save
            // time.
            selObj.Vendedor = fieldVendedor.Funcionario;
        }

        private void fieldVendedor2_FuncionarioChanged()
        {
            // The second seller is stored through toFuncionarioForComissao; fillVendedores uses
            // fromFuncionarioForComissao for the reverse direction.
            selObj.Vendedor2 = fieldVendedor2.toFuncionarioForComissao();
        }

        private void fillVendedores()
        {
            fieldVendedor.Funcionario = selObj.Vendedor;
            fieldVendedor2.fromFuncionarioForComissao(selObj.Vendedor2);
        }

        private void fillFuncionario()
        {
            // emptyIfZero keeps a zero code from showing in the payment and reversal employee
            // fields.
            txtFuncionarioQuitacao.EditValue = selObj.FuncionarioQuitacao.Codigo.emptyIfZero();
            lblFuncionarioQuitado.Label = selObj.FuncionarioQuitacao.Apelido;
            txtFuncionarioEstorno.EditValue = selObj.FuncionarioEstorno.Codigo.emptyIfZero();
            lblFuncionarioEstorno.Label = selObj.FuncionarioEstorno.Apelido;
        }

        private void fillPlano()
        {
            txtPlano.Text = selObj.Plano_Conta.Codigo.ToString();
            lblPlano__Nome.Label = selObj.Plano_Conta.Nome;
            // The panel background follows the brush of the chosen account plan.
            gbxPlanoContaCor.Background = selObj.Plano_Conta.getBrush;
            if (selObj.Plano_Conta.Codigo == 0) txtPlano.Text = string.Empty;
        }
        private void callSearchPlano(string start_filtro)
        {
            // Search is restricted to PlanoConta3.TIPO.ENTRADA_R, and txtPlano_LostFocus applies
            // the same filter through getTipo.
            using (PlanoConta1UISearch planoConta1UISearch = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.ENTRADA_R))
            {
                planoConta1UISearch.ShowDialog();
                selObj.Plano_Conta = planoConta1UISearch.selObject;
                fillPlano();
            }
        }
        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchPlano(txtPlano.Text);
            }
        }
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtPlano.Text))
            {
                if (int.TryParse(txtPlano.Text, out _))
                    selObj.Plano_Conta = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), PlanoConta3.TIPO.ENTRADA_R);
                else
                    selObj.Plano_Conta = new PlanoConta1();
            }
            else
                selObj.Plano_Conta = new PlanoConta1();

            fillPlano();
        }
        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.Text);
        }
        /// <summary>
        /// Opens plan registration and adopts the plan it returns; errors are reported in the
        /// status bar.
        /// </summary>
        private void newPlanoConta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (PlanoConta1UI planoConta1UI = new PlanoConta1UI())
                {
                    planoConta1UI.ShowDialog();
                    this.selObj.Plano_Conta = planoConta1UI.planoConta;
                    fillPlano();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchAdmin_Cartao(string start_filtro)
        {
            using (AdministradoraCartaoUI_Search Admin_CartaoUI_Search = new AdministradoraCartaoUI_Search(start_filtro))
            {
                Admin_CartaoUI_Search.ShowDialog();
                // The search path sets only the administrator; unlike txtAdmin_Cartao_LostFocus it
                // does not load ParcelaSelecionada, which fillCalculeTotal uses for fees.
                selObj.AdministradoraCartao = Admin_CartaoUI_Search.selectedObject;

                fillAdminCartao();
            }
        }
        private void txtAdmin_Cartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchAdmin_Cartao(txtAdmin_Cartao.Text);
            }
        }
        private void txtAdmin_Cartao_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Reads the code with getIntValue without checking the text first, unlike the other
            // lookups.
            selObj.AdministradoraCartao = AdministradoraCartaoBLL.get(txtAdmin_Cartao.getIntValue());
            // Loads installment 1 of the administrator for the record's current branch, so the
            // branch should be set before the administrator for the right rates.
            selObj.AdministradoraCartao.ParcelaSelecionada = AdministradoraCartaoParcelaBLL.getByAdministradoraComParcela(selObj.AdministradoraCartao.Ide, 1, selObj.Filial__Codigo);
            fillAdminCartao();
        }
        private void searchAdmin_Cartao_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchAdmin_Cartao(txtAdmin_Cartao.Text);
        }
        private void fillAdminCartao()
        {
            txtAdmin_Cartao.Text = selObj.AdministradoraCartao.Codigo.ToString();
            lblAdmin_Cartao__Nome.Label = selObj.AdministradoraCartao.Nome;
            // Empty box for code 0, as with the other lookups.
            if (selObj.AdministradoraCartao.Codigo == 0) txtAdmin_Cartao.Text = string.Empty;
        }

        private void callSearchBanco(string start_filtro)
        {
            using (BancoUISearch bancoUISearch = new BancoUISearch(start_filtro))
            {
                bancoUISearch.ShowDialog();
                // Chosen bank is stored in Cheque_Banco, the bank of the cheque being received.
                selObj.Cheque_Banco = bancoUISearch.bancoSelecionado;
                fillCheque_Banco();
            }
        }
        private void txtBanco_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Status is cleared on every key press in the field, not only on Down.
            bStatus.Content = string.Empty;
            if (e.Key == Key.Down)
            {
                callSearchBanco(txtBanco.Text);
            }
        }
        private void txtBanco_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtBanco.Text))
            {
                if (int.TryParse(txtBanco.Text, out _))
                    selObj.Cheque_Banco = BancoBLL.get(int.Parse(txtBanco.Text));
                else
                    selObj.Cheque_Banco = new Banco();
            }
            else
                selObj.Cheque_Banco = new Banco();
            fillCheque_Banco();
        }
        private void searchBanco_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchBanco(txtBanco.Text);
        }
        private void fillCheque_Banco()
        {
            txtBanco.Text = selObj.Cheque_Banco.Codigo.ToString();
            lblBanco__Nome.Label = selObj.Cheque_Banco.Nome;
            if (selObj.Cheque_Banco.Codigo == 0) txtBanco.Text = string.Empty;
        }

        // Conta corrente boleto
        private void txtContaCorrenteBoleto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key.Equals(Key.Down))
                callSearchContaCorrenteBoleto(txtContaCorrenteBoleto.DisplayText);
        }
        private void txtContaCorrenteBoleto_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtContaCorrenteBoleto.DisplayText.isNotEmpty())
            {
                // A non-zero integer code loads the boleto account; zero or empty resets it to a
                // new ContaBancariaCarteira.
                if (txtContaCorrenteBoleto.getIntValue().isNotZero())
                    selObj.ContaCorrenteCarteira = ContaBancariaCarteiraBLL.get(txtContaCorrenteBoleto.getIntValue());
                else
                    selObj.ContaCorrenteCarteira = new ContaBancariaCarteira();
            }
            else
                selObj.ContaCorrenteCarteira = new ContaBancariaCarteira();
            fillContaCorrenteBoleto();
        }
        private void searchContaCorrenteBoleto_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchContaCorrenteBoleto(txtContaCorrenteBoleto.DisplayText);
        }
        private void callSearchContaCorrenteBoleto(string start_filtro)
        {
            using (MibeVio.Financeiro.ContaBancariaUIs.ContaBancariaCarteiraUI_Search ContaBancariaCarteiraUI_Search = new MibeVio.Financeiro.ContaBancariaUIs.ContaBancariaCarteiraUI_Search(start_filtro))
            {
                ContaBancariaCarteiraUI_Search.ShowDialog();
                selObj.ContaCorrenteCarteira = ContaBancariaCarteiraUI_Search.selectedObject;
                fillContaCorrenteBoleto();
            }
        }
        private void fillContaCorrenteBoleto()
        {
            // The code is shown only when the account has an Ide; the label combines Carteira and
            // Convênio and is blanked when there is no Carteira.
            if (selObj.ContaCorrenteCarteira.Ide.isEmpty())
                txtContaCorrenteBoleto.EditValue = string.Empty;
            else
                txtContaCorrenteBoleto.EditValue = selObj.ContaCorrenteCarteira.Codigo.ToString();

            if (selObj.ContaCorrenteCarteira.Carteira.isNotEmpty())
                lblContaCorrenteBoleto__Nome.Label = "Carteira: " + selObj.ContaCorrenteCarteira.Carteira + " Convênio: " + selObj.ContaCorrenteCarteira.Convenio;
            else
                lblContaCorrenteBoleto__Nome.Label = string.Empty;
        }

        // Eventos
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, F5 clears the form.
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }

        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e)
        {
            saveForm(false);
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Works from the last saved snapshot, so an unsaved record prints nothing and
                // reports that no boletos were found.
                if (financeiroContaInalterado.Ide.isNotEmpty())
                {
                    string html = string.Empty;
                    html = Financeiro_ContaBLL.genHTMLBoleto(financeiroContaInalterado);
                    if (html.isNotEmpty())
                    {
                        // The snapshot's Nosso_Numero is put in txtBoleto before saveForm(false),
                        // so the save below reads that value back into selObj.
                        txtBoleto.EditValue = financeiroContaInalterado.Nosso_Numero;
                        SaidaUI_Boletos SaidaUI_Boletos = new SaidaUI_Boletos(financeiroContaInalterado, html);
                        // The boleto window is shown non-modally, so the save follows immediately
                        // while it stays open.
                        SaidaUI_Boletos.Show();
                        saveForm(false);
                    }
                    else
                        bStatus.Content = ("Boletos não encontrados");
                }
                else
                    bStatus.Content = ("Boletos não encontrados");

            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = (ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void BtnHistorico_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The history dialog receives a fresh reload of the record by Ide, not the
                // in-memory selObj.
                using (Financeiro_ContaUI_Link ucfrm = new Financeiro_ContaUI_Link(Financeiro_ContaBLL.get(selObj.Ide, true)))
                    ucfrm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnEstornar_ItemClick(object sender, ItemClickEventArgs e) => estornarConta();
        public void estornarConta()
        {
            try
            {
                // Nothing happens unless the user confirms; the permission check comes after
                // confirmation.
                if (WinUIMessageBox.Show(Window.GetWindow(this), "Deseja estornar a conta com suas movimentações?", "Tem certeza que deseja prosseguir?", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                {
                    PermissionValidatorBLL.valPermissao(Tela.EstornarFinanceiroConta, TipoPermissionEnumerator.Permitir);
                    // The BLL result replaces selObj and fillForm re-renders it, which hides the
                    // reversal button and shows the reversal print button.
                    selObj = Financeiro_ContaBLL.estornarFinanceiroContaTransaction(selObj);
                    fillForm();
                    bStatus.Content = "Conta estornada com sucesso.";
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void biImprimirContas_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Prints the reversal ticket for the current selObj, not the snapshot.
                TicketBLL.printFinanceiroContaEstornado(selObj);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => System.Diagnostics.Process.Start("https://help.example/publico/post/recebiveis/f06c7320-bb95-490c-ba3a-f9b176f74343");

        public Financeiro_Caixa financeiroCaixa = new Financeiro_Caixa();

        private void biAbrirMovimentoGeradoPorRecebimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opens the movement linked through MovimentoGeradoPorRecebimento__Ide in a modal
                // sale window.
                new SaidaUI(MovimentoBLL.get(selObj.MovimentoGeradoPorRecebimento__Ide, 0), false).ShowDialog();
            }
            catch(Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biGerarMovimentoParaRecebimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Configuration is read before the guard, so a failure loading it is reported even
                // when generation isn't allowed.
                Entity.Configs.Recebiveis_CarneRapido_Config entity = BLL.Configs.Recebiveis_CarneRapido_ConfigBLL.get();
                
                // When canGerarNfceRecebimento is false the click does nothing and shows no
                // message.
                if (selObj.canGerarNfceRecebimento())
                {
                    if (entity.isValidRecebimentoEletronico())
                    {
                        var listrec = new List<Movimento_Financeiro>();

                        // Sempre houver movimentação na conta, haverá o registro para Recebimento, com um único parcelamento (laçado de 1 a 1)

                        #region Seleção de Formas Aceitas
                        if (selObj.isCartao())
                            listrec.Add(MovimentoFinanceiroFactory.createMovimentoFinanceiroCartao(selObj.Valor, selObj.AdministradoraCartao, DateTime.Now.Date, 1, 1 ));
                        else if (selObj.isPix())
                            listrec.Add(MovimentoFinanceiroFactory.createMovimentoFinanceiroPix(selObj.Valor, selObj.AdministradoraCartao, DateTime.Now.Date, 1 ));
                        else
                            throw new ExceptionFP("Parâmetro inválido");
                        #endregion

                        // Cria um movimento com produto, valor e recebimento necessário para emissão eletrônica
                        var entMov = MovimentoBLL.criaMovimentoForRecebimentoEletronico(entity.OperacaoRecebimentoEletronico, entity.ProdutoReferenteRecebimentoEletronico, selObj.Cliente, listrec);

                        // Salva o Movimento e Atualiza o financeiro
                        MovimentoBLL.saveMovimentoParaRecebimentoAndUpdateFinanceiroContaTransaction(entMov, ref selObj);

                        // Emite a NFC-e eletronica
                        new SaidaUI_EnviarNFe(entMov, true, entity.NaoImprimirNfceRecebimentoAutomatico).ShowDialog();

                        // Atualiza se pode gerar recebimento
                        changeMovimentoParaRecebimentoVisibility();
                    }
                    else
                        throw new ExceptionFP("Configuração incompleta para emissão de NFC-e integrada. Por favor, revise a operação e produto");
                } 
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void changeMovimentoParaRecebimentoVisibility()
        {
            // When generation is allowed exactly one of the two items is visible: open if a linked
            // movement Ide exists, generate if not.
            biAbrirMovimentoGeradoPorRecebimento.IsVisible = selObj.canGerarNfceRecebimento() && selObj.MovimentoGeradoPorRecebimento__Ide.isNotEmpty();
            biGerarMovimentoParaRecebimento.IsVisible = selObj.canGerarNfceRecebimento() && selObj.MovimentoGeradoPorRecebimento__Ide.isEmpty();
            ribbonMovimentoRecebimento.IsVisible = biAbrirMovimentoGeradoPorRecebimento.IsVisible || biGerarMovimentoParaRecebimento.IsVisible;
        }

        private void biImprimirRecibo_ItemClick(object sender, ItemClickEventArgs e) => callImprimirRecibo();

        private void callImprimirRecibo()
        {
            try
            {
                // Requires the Imprimir_Contas permission before a layout is chosen.
                PermissionValidatorBLL.valPermissao(Tela.Imprimir_Contas, TipoPermissionEnumerator.Permitir);

                LayoutImpressaoUISearch LayoutImpressaoUISearchForIndividual = new LayoutImpressaoUISearch(Entity.LayoutImpressao.TIPO_IMPRESSAO_TICKET.RECIBO_ASSINATURA) { Owner = this };
                using (LayoutImpressaoUISearch LayoutImpressaoUISearchForIndividuald = LayoutImpressaoUISearchForIndividual)
                {
                    LayoutImpressaoUISearchForIndividuald.ShowDialog();
                    // Prints only when the layout dialog returns true; any other result is
                    // reported as needing a ticket layout.
                    if ((bool)LayoutImpressaoUISearchForIndividuald.DialogResult)
                        TicketBLL.printTicketRecebivel(financeiroCaixa, new List<Financeiro_Conta>() { financeiroContaInalterado }, financeiroContaInalterado.Cliente, 0, 1, false, LayoutImpressaoUISearchForIndividuald.selObj);
                    else
                        throw new ExceptionFP("Selecione um layout de ticket!");
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion
        #region Interface IDisposible
        public void Dispose()
        {

        }
        #endregion

        
        /// <summary>
        /// Lets callers write to the status bar; with no argument it clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
