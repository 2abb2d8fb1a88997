/*
 * Settles a list of payable accounts in one step: the constructor checks the list, totals it, and
 * pre-fills the supplier, expense plan and cash register when the accounts share them or the user
 * has one. The user then covers the final total (accounts minus discount plus fine and interest)
 * with cash, a bank account, supplier credit, selected cheques and new installments. Every input
 * handler funnels into calculeRecebidos, which compares the sum of those means with the
 * final-total label and writes the received, missing and change labels. efetivarForm requires
 * missing and change to be zero, passes everything to one BLL transaction, optionally prints
 * tickets and closes, and closing refreshes the parent list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Util.Extensions;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Financeiro.ContaBancariaUIs;
using Util.Exceptions;
using static Entity.LayoutImpressao;

namespace MibeVio.Financeiro.ContaPagarUIs
{
    public partial class ContaPagar_ManutencaoUI : ThemedWindow
    {
        /// <summary>
        /// Cash register the payment is booked against; Codigo 0 means none chosen, which validForm
        /// rejects.
        /// </summary>
        Caixa selCaixa = new Caixa();

        /// <summary>
        /// Supplier for new installments; left blank (Codigo 0) when the accounts belong to
        /// different owners, so the user must choose one.
        /// </summary>
        Cli_For selCli_For = new Cli_For();

        /// <summary>
        /// Expense plan for new installments; only pre-filled when every account has the same plan
        /// code.
        /// </summary>
        PlanoConta1 selPlano_Conta = new PlanoConta1();

        /// <summary>
        /// Sum of Valor over the accounts being paid, before discount, fine or interest.
        /// </summary>
        decimal dcmTotal;

        /// <summary>
        /// Initialised here but not read anywhere in this window.
        /// </summary>
        List<Financeiro_Conta> selFinanceiroContas = new List<Financeiro_Conta>();

        /// <summary>
        /// Installments created in the installment tab; their Valor counts as received in
        /// calculeRecebidos and they go to the payment transaction.
        /// </summary>
        List<Movimento_Financeiro> selParcelas = new List<Movimento_Financeiro>();

        /// <summary>
        /// Cheques picked through ContaPagarChequeView; kept free of duplicate Ide values by
        /// btnListarCheques_Click.
        /// </summary>
        List<Financeiro_Conta> chequesClienteSelecionados = new List<Financeiro_Conta>();

        /// <summary>
        /// The same list instance passed to the constructor, not a copy, so the caller's list and
        /// this window refer to the same accounts.
        /// </summary>
        List<Financeiro_Conta> contasParaQuitar = new List<Financeiro_Conta>();

        /// <summary>
        /// Stays null until a bank account is looked up; validContaCorrente is only reached when a
        /// bank value above zero was entered.
        /// </summary>
        ContaBancaria selConta_Corrente;

        /// <summary>
        /// Optional owner list whose grid is reloaded when this window closes.
        /// </summary>
        ContaPagar_View winPai;

        string currentTab = string.Empty;

        /// <summary>
        /// Signature used to queue TextEdit.SelectAll through the dispatcher.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so the select-all-on-focus class handler is registered once per process rather
        /// than once per window instance.
        /// </summary>
        private static bool selectAllRegistrado;

        public ContaPagar_ManutencaoUI(List<Financeiro_Conta> contasParaBaixar, ContaPagar_View winPai = null)
        {
            // Access checks and the access log run before any state is built, so a failing check
            // stops construction before any account is read.
            BLL.CommonBLL.verifBlockedByModoBridge();
            //
            App.valCurrentUserActive();
            //
            InitializeComponent();
            //
            BLL.PermissionValidatorBLL.valPermissao(Tela.Conta_Pagar_Manutencao);
            // Records that the user opened this screen.
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Conta_Pagar_Manutencao.logAcessou(), Tela.Conta_Pagar_Manutencao);
            //
            this.winPai = winPai;
            //
            selCaixa = new Caixa();
            // Reset here as well as in the field initialisers; the branches below overwrite them
            // when the accounts share a value.
            selCli_For = new Cli_For();
            selPlano_Conta = new PlanoConta1();
            //
            contasParaQuitar = contasParaBaixar;
            //
            BLL.Financeiro_ContaBLL.isValidContasParaManutencao(contasParaQuitar);
            //
            dcmTotal = contasParaQuitar.Sum(i => i.Valor);
            //
            if (contasParaQuitar.All(i => i.Cliente.Ide.Equals(contasParaQuitar.First().Cliente.Ide)))
            {
                // Example: three accounts all with the same Cliente.Ide prefill that supplier and
                // load its available credit; if any differs the supplier stays blank.
                selCli_For = contasParaQuitar.First().Cliente;
                //
                fillCliente();
            }
            else selCli_For = new Cli_For();
            //
            if (contasParaQuitar.All(i => i.Plano_Conta.Codigo.Equals(contasParaQuitar.First().Plano_Conta.Codigo)))
            {
                // The plan is reloaded through the BLL by code instead of reusing the account's
                // object, so the full record is shown.
                selPlano_Conta = BLL.PlanoConta1BLL.get(contasParaQuitar.First().Plano_Conta.Codigo);
                //
                fillPlano();
            }
            else selPlano_Conta = new PlanoConta1();
            //
            txtQtde_Contas.EditValue = contasParaQuitar.Count;
            //
            txtTotalContas.EditValue = dcmTotal;
            //
            txtTotalFinal.EditValue = dcmTotal;
            // calculeRecebidos reads the total back from this label, so it must be set before the
            // first recalculation below.
            lblTotal_Final.Label = dcmTotal.ToString("n");
            //
            txtPagamento.EditValue = DateTime.Now;
            // The payment date is editable only when the user does not hold the restriction named
            // by NaoPermiteAlterarDataPagamentoContaPagar.
            txtPagamento.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarDataPagamentoContaPagar);
            //
            calculeRecebidos();
            //
            tabRecebimento.SelectedIndex = 1;
            //
            Financeiro_Caixa_Mov c = BLL.Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Todos);
            //
            if (Login.get.User.hasCaixaPadrao() || c.Ide.isNotEmpty())
            {
                // A register already open for the user wins over the user's default register;
                // either way the field is locked so the payment cannot move to another register.
                this.selCaixa = c.Ide.isNotEmpty() ? c.CaixaObj : Login.get.User.CaixaPadrao;
                txtCaixa.IsEnabled = false;
                fillCaixa();
            }
            //
            if (!selectAllRegistrado)
            {
                // The flag is set before registering so a second window never adds a second
                // handler.
                selectAllRegistrado = true;
                // Class handlers apply to every TextEdit instance, not only the ones in this
                // window, for the rest of the process.
                EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    var tb = (s as DevExpress.Xpf.Editors.TextEdit);

                    // SelectAll is queued rather than called directly so it runs after the focus
                    // change finishes; called immediately, the click that gave focus would place
                    // the caret and clear the selection.
                    tb.Dispatcher.BeginInvoke(new SimpleDelegate(tb.SelectAll));
                }));
            }
            //
            this.PreviewKeyDown += HandleEsc;
        }

        /// <summary>
        /// Escape hides the window instead of closing it, so DXWindow_Closed and the parent refresh
        /// do not run on this path.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Hide();
        }

        /// <summary>
        /// F2 confirms the payment from anywhere in the window, the same as the confirm button.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
                efetivarForm();
        }

        void validForm()
        {
            // Moving focus to the confirm button first makes the editor that had focus lose it, so
            // its LostFocus recalculation runs before the labels below are read; if focus cannot
            // move, the form is rejected.
            if (!this.biConfirmar.Focus())
                throw new ExceptionFP("Registro inválido");
            //
            if (this.selCaixa.Codigo == 0) throw new ExceptionFP("Caixa é obrigatório");
            // 
            if (decimal.Parse(lblFalta.Label.ToString()) != 0) throw new ExceptionFP("Falta receber " + lblFalta.Label.ToString());
            // Any change left over means more was entered than the final total; the payment must
            // match exactly.
            if (decimal.Parse(lblTroco.Label.ToString()) != 0) throw new ExceptionFP("Recebimento não pode ser maior que o valor das contas");
            //
            if (selParcelas.Count > 0)
            {
                // New installments need a plan and supplier, and focus is moved to the empty field
                // so the user can fix it directly.
                if (selPlano_Conta.Codigo == 0) { txtPlano.Focus(); throw new ExceptionFP("Selecione um Plano de Contas para as novas parcelas"); }
                if (selCli_For.Codigo == 0) { txtCliente.Focus(); throw new ExceptionFP("Selecione um Fornecedor para as novas parcelas"); }
            }
            //
            if (txtContaValor.getDecimalValue() > 0)
                validContaCorrente();
        }

        /// <summary>
        /// Order matters: validation, then splash, then the single transaction call, then optional
        /// printing, then close. Any exception from these steps leaves the window open with its
        /// message in the status bar, and the finally block closes the splash in every case.
        /// </summary>
        void efetivarForm()
        {
            try
            {
                // Throws ExceptionFP on the first rule broken, before the splash is shown or
                // anything is saved.
                validForm();
                //
                DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen, null, SplashScreenClosingMode.None);
                //
                Financeiro_Caixa c = BLL.Financeiro_ContaBLL.efetivaPagamentoContaPagarTransaction(contasParaQuitar, selConta_Corrente, txtContaValor.getDecimalValue(), txtContaData.getDateTimeValue(),
                    chequesClienteSelecionados, selParcelas, selCli_For, Login.get.copyUser, selPlano_Conta, selCaixa, txtPagamento.getDateTimeValue(), txtDinheiro.getDecimalValue(), txtCreditoPagamento.getDecimalValue(), txtTotalContas.getDecimalValue(), txtTotalDesconto.getDecimalValue(), txtTotalMulta.getDecimalValue(), txtTotalJuros.getDecimalValue());
                //
                if (chkImprimirRecibo.getBoolValue())
                {
                    // The splash is closed before the layout dialog so the dialog is not covered.
                    CommonVr.hideSplashScreen();
                    //
                    using (var r = new LayoutImpressaoUISearch(TIPO_IMPRESSAO_TICKET.Recebimento_Recebivel) { Owner = this })
                    {
                        // Printing happens after the payment call has returned, so cancelling the
                        // layout choice leaves the window open with a message but does not undo
                        // that call.
                        r.ShowDialog();
                        if (r.DialogResult.Value)
                        {
                            // One ticket is printed per group of accounts sharing Cli_For__Ide;
                            // for example, five accounts from two owners print two tickets, each
                            // with the number of copies typed in txtNumeroVias.
                            foreach (var v in contasParaQuitar.GroupBy(i => i.Cli_For__Ide))
                                BLL.TicketBLL.printTicketRecebivel(c, v.ToList(), selCli_For, 0, txtNumeroVias.EditValue.toInt(), false, r.selObj);
                        }
                        else throw new ExceptionFP("Selecione um layout de ticket!");
                    }
                }
                //
                this.Close();
            }
            catch (Exception ex)
            {
                // Both business and unexpected errors end up in the status bar instead of a
                // message box here.
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Checked because validation can fail before the splash was ever shown.
                if (DXSplashScreen.IsActive) DXSplashScreen.Close();
            }
        }

        private void biConfirmar_ItemClick(object sender, ItemClickEventArgs e)
        {
            efetivarForm();
        }

        private void biCancelar_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Central recalculation called by every payment input. Received is cash + installments +
        /// bank + cheques + credit. Example: final total 500, cash 200, installments 100 gives
        /// received 300, missing 200, change 0,00; cash 500 and installments 100 gives received
        /// 600, missing 0,00, change 100,00.
        /// </summary>
        void calculeRecebidos()
        {
            // The total comes from the label rather than from dcmTotal so discount, fine and
            // interest set in txtTotalDesconto_LostFocus are included.
            decimal total = lblTotal_Final.Label.toDecimal();
            //
            decimal din = txtDinheiro.getDecimalValue();
            decimal cp = txtContaValor.getDecimalValue();
            decimal che = chequesClienteSelecionados.Sum(i => i.Valor);
            decimal parc = selParcelas.Sum(i => i.Valor);
            decimal cre = txtCreditoPagamento.getDecimalValue();
            //
            decimal rec = din + parc + cp + che + cre;
            //
            lblRecebido.Label = rec.ToString("n");
            //
            decimal fal = total - rec;
            //
            if (fal >= 0) { lblFalta.Label = fal.ToString("n"); lblTroco.Label = "0,00"; }
            else { lblTroco.Label = (fal * -1).ToString("n"); lblFalta.Label = "0,00"; }
        }

        /// <summary>
        /// Final total is (accounts - discount) + fine + interest; for 1000 with discount 50, fine
        /// 20 and interest 10 it becomes 980, shown in both the editor and the label before
        /// recalculating.
        /// </summary>
        private void txtTotalDesconto_LostFocus(object sender, RoutedEventArgs e)
        {
            decimal totalCont = App.getDecimalTextBox(txtTotalContas.DisplayText);
            decimal totalDesc = App.getDecimalTextBox(txtTotalDesconto.DisplayText);
            decimal totalMult = App.getDecimalTextBox(txtTotalMulta.DisplayText);
            decimal totalJuro = App.getDecimalTextBox(txtTotalJuros.DisplayText);
            //
            decimal totalFinal = (totalCont - totalDesc) + totalMult + totalJuro;
            //
            txtTotalFinal.EditValue = totalFinal;
            lblTotal_Final.Label = totalFinal.ToString("n");
            //
            calculeRecebidos();
        }

        /// <summary>
        /// Fills cash with whatever is still missing: recalculates first so the missing label is
        /// current, then cash 100 with 200 missing becomes 300, and recalculates again so missing
        /// drops to 0,00.
        /// </summary>
        private void compDinheiro_Click(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
            //
            decimal falta = decimal.Parse(lblFalta.Label.ToString());
            decimal finDinheiro = App.getDecimalTextBox(txtDinheiro.DisplayText);
            decimal text = (finDinheiro + falta);
            //
            txtDinheiro.Text = text.ToString("n");
            //
            calculeRecebidos();
        }

        /// <summary>
        /// Cash is recalculated both on key release and on losing focus so the labels follow
        /// typing.
        /// </summary>
        private void txtDinheiro_LostFocus(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        private void txtDinheiro_KeyUp(object sender, KeyEventArgs e)
        {
            calculeRecebidos();
        }

        /// <summary>
        /// Copies the missing amount into the installment value; no installment is created until
        /// Lançar is clicked.
        /// </summary>
        private void compParc_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            //
            txtParc_Valor.EditValue = lblFalta.Label.toDecimal();
        }

        /// <summary>
        /// Rejects a zero value and a due date equal to the fixed date returned for an empty date
        /// editor.
        /// </summary>
        void validParc()
        {
            if (App.getDecimalTextBox(txtParc_Valor.DisplayText) == 0)
                throw new ExceptionFP("Valor deve ser maior que zero");
            //
            if (App.getDateTimeEdit(txtParc_Vencimento.DisplayText) == new DateTime(1900, 1, 1))
                throw new ExceptionFP("Vencimento é obrigatório");
        }

        /// <summary>
        /// Splits the entered value into the requested number of installments and appends them
        /// after any already in the list. An empty quantity or interval means 1; text that is not a
        /// number throws and reaches the generic message box.
        /// </summary>
        private void btnParcLancar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                //
                validParc();
                //
                int vezes = string.IsNullOrEmpty(txtParc_Qtde.Text) ? 1 : int.Parse(txtParc_Qtde.Text);
                decimal valat = App.getDecimalTextBox(txtParc_Valor.DisplayText);
                //
                decimal valparc = 0; var vallast = valat;
                //
                if (vezes > 1)
                {
                    // Each installment is the value divided by the count, rounded to cents; the
                    // rounding difference goes to the first installment. Example: 100 over 3 gives
                    // 33.33 each, 99.99 in total, difference 0.01, so the first is 33.34.
                    valparc = decimal.Round(valat / vezes, 2, MidpointRounding.AwayFromZero);
                    //
                    vallast = valparc;
                    //
                    decimal soma = valparc * vezes;
                    decimal calc = valat - soma;
                    //
                    if (calc != 0) vallast = decimal.Round(vallast + calc, 2, MidpointRounding.AwayFromZero);
                }
                //
                int intervalo = string.IsNullOrEmpty(txtParc_Intervalo.Text) ? 1 : int.Parse(txtParc_Intervalo.Text);
                // "M" spaces due dates by months; any other value spaces them by days.
                string tipo = cbParc_Intervalo.getStringValue();
                //
                short linhaAnterior = short.Parse(selParcelas.Count.ToString());
                //
                DateTime dt = txtParc_Vencimento.getDateTimeValue();
                //
                for (int i = 1; i <= vezes; i++)
                {
                    // Each installment is tied to the logged-in branch and starts with no movement
                    // id.
                    Movimento_Financeiro cp = new Movimento_Financeiro();
                    cp.Filial = Login.get.Filial.Codigo;

                    cp.Movimento__Ide = Guid.Empty;
                    cp.Tipo = Financeiro_Conta.TIPO.Normal.toStringDescription();
                    cp.Linha = (linhaAnterior + i).toShort();
                    cp.Tipo_Parcelamento = Financeiro_Conta.TIPO_CONTA.Pagar.toStringDescription();

                    // Reuses the bridge token of the first account whose token matches the one
                    // configured for this login; with no match the installment gets an empty
                    // token.
                    cp.TokenBridge = contasParaQuitar.FirstOrDefault(j => j.TokenBridge.isNotEmpty() && j.TokenBridge.Equals(BLL.Configs.Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))?.TokenBridge ?? Guid.Empty;

                    if (i == 1)
                    {
                        cp.Valor = vallast;
                        // The first installment falls on the entered date, moved to the next
                        // business day when needed.
                        cp.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(dt);
                    }
                    else
                    {
                        cp.Valor = valparc;
                        // Installment i lands (i-1)*interval units after the first date; with
                        // interval 1 and "M", installment 3 is due two months later, then adjusted
                        // to a business day.
                        int qtd = (i - 1) * intervalo;
                        if (tipo.Equals("M"))
                            cp.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(dt.AddMonths(qtd));
                        else
                            cp.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(dt.AddDays(qtd));
                    }
                    //
                    selParcelas.Add(cp);
                }
                //
                fillListParc();
            }
            catch (ExceptionFP ex)
            {
                // Validation messages go to the status bar; other errors, such as a quantity that
                // does not parse, go to a message box.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Rebinding and refreshing the grid shows the list's current contents, then the received
        /// totals include the new installments.
        /// </summary>
        private void fillListParc()
        {
            gridControl_Parc.DataContext = selParcelas;
            gridControl_Parc.RefreshData();
            //
            calculeRecebidos();
        }

        /// <summary>
        /// Renumbers installments from 1 with no gaps after a removal, overwriting the numbers
        /// assigned when they were created.
        /// </summary>
        void recalculeLinhas_ListParc()
        {
            int _cont = 1;
            foreach (var i in selParcelas)
            {
                i.Linha = _cont;
                _cont++;
            }
        }

        private void btnParcRemove_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            //
            using (Comercial.Popup_Remove pop = new Comercial.Popup_Remove(false))
            {
                if (pop.ShowDialog().Value)
                {
                    // Line is 1-based: 0 clears every installment, a line past the end removes
                    // nothing, otherwise that single installment is removed.
                    var remove = pop.Linha;
                    //
                    if (remove == 0) selParcelas.Clear();
                    else if (remove <= selParcelas.Count)
                        selParcelas.RemoveAt(remove - 1);
                    //
                    recalculeLinhas_ListParc();
                    //
                    fillListParc();
                }
            }
        }

        #region Caixa

        /// <summary>
        /// A register code of 0 shows an empty field instead of "0".
        /// </summary>
        void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            if (selCaixa.Codigo == 0) txtCaixa.Text = string.Empty;
        }

        void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search c = new CaixaUI_Search(start_filtro))
            {
                // Whatever the search returns replaces the current register, including an empty
                // one when nothing was picked.
                c.ShowDialog();
                //
                this.selCaixa = c.selectedObject;
                this.txtCaixa.Text = this.selCaixa.Codigo.ToString();
                this.lblCaixa__Nome.Label = this.selCaixa.Nome;
                if (c.selectedObject.Codigo == 0) this.txtCaixa.Text = string.Empty;

            }
        }

        /// <summary>
        /// Down arrow opens the search pre-filtered with the typed text, like the other lookup
        /// fields.
        /// </summary>
        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchCaixa(this.txtCaixa.Text);
            }
        }

        /// <summary>
        /// Typed text that is not a whole number, or a code the BLL does not find (Codigo 0),
        /// clears the register.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            //
            if (!string.IsNullOrEmpty(this.txtCaixa.Text))
            {
                int codigo;
                if (int.TryParse(this.txtCaixa.Text, out codigo))
                {
                    // The code is parsed a second time here although the TryParse result is
                    // already in codigo.
                    this.selCaixa = BLL.CaixaBLL.get(int.Parse(this.txtCaixa.Text));
                    this.lblCaixa__Nome.Label = this.selCaixa.Nome;
                    if (this.selCaixa.Codigo == 0) this.txtCaixa.Text = string.Empty;
                    //
                }
                else
                {
                    this.selCaixa = new Caixa();
                    this.lblCaixa__Nome.Label = string.Empty;
                    this.txtCaixa.Text = string.Empty;
                }
            }
            else
            {
                this.selCaixa = new Caixa();
                this.lblCaixa__Nome.Label = string.Empty;
                this.txtCaixa.Text = string.Empty;
            }
            //
            fillCheque();
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(this.txtCaixa.Text);
        }

        #endregion

        #region Cliente

        /// <summary>
        /// Besides showing the supplier, loads its credit from the server and caps the
        /// credit-payment editor at that amount, so credit used can never exceed what is available.
        /// </summary>
        void fillCliente()
        {
            this.txtCliente.Text = this.selCli_For.Codigo.ToString();
            this.lblCliente__Nome.Label = this.selCli_For.Nome;
            if (this.selCli_For.Codigo == 0) this.txtCliente.Text = string.Empty;
            //
            txtCreditoDisponivel.EditValue = BLL.Financeiro_ContaBLL.getTotalCreditoServer(selCli_For, true);
            //
            txtCreditoPagamento.MaxValue = txtCreditoDisponivel.getDecimalValue();
        }

        /// <summary>
        /// The picked supplier replaces the current one and its credit is reloaded at once.
        /// </summary>
        void callSearchCliente(string start_filtro)
        {
            using (MibeVio.CRM.Cliente_SearchUI c = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.Todos, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
            {
                c.ShowDialog();
                //
                this.selCli_For = c.selectedObject;
                this.fillCliente();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchCliente(this.txtCliente.Text);
            }
        }

        /// <summary>
        /// A non-numeric or empty code resets to a blank supplier, which also resets the available
        /// credit through fillCliente.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtCliente.Text))
            {
                long codigo;
                if (long.TryParse(this.txtCliente.Text, out codigo))
                {
                    this.selCli_For = BLL.Cli_ForBLL.get(this.txtCliente.getLongValue());
                    //
                }
                else
                {
                    this.selCli_For = new Cli_For();
                }
            }
            else this.selCli_For = new Cli_For();
            //
            fillCliente();
        }

        /// <summary>
        /// Creates a new supplier in a dialog and uses it immediately for the new installments.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CRM.ClienteUI cWin = new CRM.ClienteUI(true))
                {
                    cWin.ShowDialog();
                    this.selCli_For = cWin.selectedObject;
                    //
                    this.fillCliente();
                }
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(this.txtCliente.Text);
        }

        #endregion

        #region Plano

        /// <summary>
        /// A plan code of 0 shows an empty field instead of "0".
        /// </summary>
        void fillPlano()
        {
            this.txtPlano.Text = this.selPlano_Conta.Codigo.ToString();
            this.lblPlano__Nome.Label = this.selPlano_Conta.Nome;
            if (this.selPlano_Conta.Codigo == 0) this.txtPlano.Text = string.Empty;
        }

        /// <summary>
        /// The search is limited to subaccounts of expense type.
        /// </summary>
        void callSearchPlano(string start_filtro)
        {
            using (PlanoConta1UISearch win = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.Subconta, Keys.TIPO.Despesa))
            {
                win.ShowDialog();
                //
                this.selPlano_Conta = win.selObject;
                this.fillPlano();
            }
        }

        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchPlano(this.txtPlano.Text);
            }
        }

        /// <summary>
        /// Typed codes are looked up as subaccounts only, matching the search filter.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtPlano.Text))
            {
                int codigo;
                if (int.TryParse(this.txtPlano.Text, out codigo))
                {
                    this.selPlano_Conta = BLL.PlanoConta1BLL.getTipo(this.txtPlano.getIntValue(), PlanoConta3.TIPO.Subconta);
                    //
                }
                else this.selPlano_Conta = new PlanoConta1();
            }
            else this.selPlano_Conta = new PlanoConta1();
            //
            fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(this.txtPlano.Text);
        }

        #endregion

        /// <summary>
        /// The selected bank account replaces the current one, even when the search returns an
        /// empty one.
        /// </summary>
        private void callSearchContaCorrente(String start_filtro)
        {
            using (ContaBancariaUISearch c = new ContaBancariaUISearch(start_filtro))
            {
                c.ShowDialog();
                //
                this.selConta_Corrente = c.selectedObject;
                this.fillContaCorrente();
            }
        }

        /// <summary>
        /// An empty Ide means no account, shown as a blank field.
        /// </summary>
        void fillContaCorrente()
        {
            if (this.selConta_Corrente.Ide.Equals(Guid.Empty))
                this.txtContaCorrente.Text = string.Empty;
            else this.txtContaCorrente.Text = this.selConta_Corrente.Codigo.ToString();
            this.lblContaCorrente__Nome.Label = this.selConta_Corrente.Nome;
        }

        /// <summary>
        /// Focus is moved at ContextIdle priority so it happens after the tab finishes its own
        /// focus handling, landing on the bank-account field.
        /// </summary>
        private void tabMovConta_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate ()
            {
                this.txtContaCorrente.Focus();
            }));

        }

        private void txtContaCorrente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            //
            if (e.Key == Key.Down)
            {
                callSearchContaCorrente(txtContaCorrente.Text);
            }
        }

        /// <summary>
        /// A code that is not a number or is empty resets to an empty account, which
        /// validContaCorrente later rejects if a bank value was entered.
        /// </summary>
        private void txtContaCorrente_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            //
            if (!string.IsNullOrEmpty(this.txtContaCorrente.Text))
            {
                int codigo;
                if (int.TryParse(this.txtContaCorrente.Text, out codigo))
                    this.selConta_Corrente = BLL.ContaBancariaBLL.get(int.Parse(this.txtContaCorrente.Text), true);
                else this.selConta_Corrente = new ContaBancaria();
            }
            else this.selConta_Corrente = new ContaBancaria();
            //
            fillContaCorrente();
        }

        private void searchContaCorrente_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            //
            callSearchContaCorrente(txtContaCorrente.Text);
        }

        /// <summary>
        /// Credit used is recalculated on both key release and focus loss.
        /// </summary>
        private void txtCreditoPagamento_LostFocus(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        private void txtCreditoPagamento_KeyUp(object sender, KeyEventArgs e)
        {
            calculeRecebidos();
        }

        /// <summary>
        /// Adds the missing amount to the credit already entered; the editor's MaxValue from
        /// fillCliente limits the result to the available credit.
        /// </summary>
        private void compCreditoPagamento_Click(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
            decimal falta = lblFalta.Label.toDecimal();
            txtCreditoPagamento.EditValue = txtCreditoPagamento.getDecimalValue() + falta;
            //
            calculeRecebidos();
        }

        private void txtContaValor_LostFocus(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        private void txtContaValor_KeyUp(object sender, KeyEventArgs e)
        {
            calculeRecebidos();
        }

        /// <summary>
        /// Same as the cash shortcut but for the bank value: recalculate, add what is missing,
        /// recalculate again.
        /// </summary>
        private void compContaValor_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            //
            calculeRecebidos();
            decimal falta = decimal.Parse(lblFalta.Label.ToString());
            decimal finContaValor = App.getDecimalTextBox(txtContaValor.DisplayText);
            decimal text = (finContaValor + falta);
            //
            txtContaValor.Text = text.ToString("n");
            //
            calculeRecebidos();
        }

        /// <summary>
        /// Only called when a bank value was entered: then the account, a value above zero and a
        /// date other than the empty-date value are all required.
        /// </summary>
        void validContaCorrente()
        {
            if (this.selConta_Corrente.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Informe a conta bancária");
            if (App.getDecimalTextBox(this.txtContaValor.DisplayText) == 0)
                throw new ExceptionFP("Valor de conta bancária deve ser maior que zero");
            //
            if (App.getDateTimeEdit(this.txtContaData.DisplayText) == new DateTime(1900, 1, 1))
                throw new ExceptionFP("Informe uma data para o lançamento bancario");
        }

        /// <summary>
        /// Reloads the parent grid after closing so the paid accounts drop out of its list; Escape
        /// only hides the window and skips this.
        /// </summary>
        private void DXWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                if (winPai != null) winPai.fillGrid();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Cheques change the received total, so rebinding always recalculates.
        /// </summary>
        void fillCheque()
        {
            gridCheque.ItemsSource = chequesClienteSelecionados;
            gridCheque.RefreshData();
            //
            calculeRecebidos();
        }

        private void gridCheque_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    // Removes the cheque whose Ide matches the selected row; the helper throws
                    // when no valid row is selected, and that message goes to the status bar.
                    chequesClienteSelecionados.RemoveAll(i => i.Ide.Equals(gridCheque.getIdeFromSelectedItemAndValidateRow("Ide")));
                    //
                    fillCheque();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }

        }

        private void tabRecebimento_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // The cheque list button and its ribbon group are visible only while the cheque tab is
            // selected.
            btnListarCheques.IsVisible = rpgCheques.IsVisible = (e.NewSelectedItem as DXTabItem).Name.Equals(tiChequeCliente.Name);
        }

        private void btnListarCheques_Click(object sender, ItemClickEventArgs e)
        {
            ContaPagarChequeView win = new Financeiro.ContaPagarUIs.ContaPagarChequeView();
            win.ShowDialog();
            if (win.DialogResult.HasValue && win.DialogResult.Value)
            {
                // Cheques already in the list are skipped by Ide, so choosing the same cheque
                // twice does not count its value twice.
                chequesClienteSelecionados.AddRange(win.chequesSelecionados.Where(i => !chequesClienteSelecionados.Select(j => j.Ide).Contains(i.Ide)).ToList());
                //
                fillCheque();
            }
        }

        private void chkImprimirRecibo_EditValueChanged(object sender, RoutedEventArgs e)
        {
            // Read at Render priority so the checkbox value has been updated before the copies
            // field is enabled or disabled to match.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(delegate ()
            {
                txtNumeroVias.IsEnabled = chkImprimirRecibo.getBoolValue();
            }));
        }

    }
}
