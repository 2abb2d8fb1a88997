/*
 * Receives one or more receivable accounts in a single payment dialog, splitting the amount across
 * cash, credit, bank account, Pix, cheques, cards and new instalments. initializeWindow copies the
 * accounts into lo and fills client, seller, plan and cash register, and refreshValores derives
 * the totals from lo. Every payment field then feeds calculeRecebidos, which compares what has
 * been entered with the final total to show the amount still missing or the change. confirmForm
 * builds the Pix movement and, when allowed, an electronic receipt movement, then hands everything
 * to one BLL transaction call. DialogResult becomes true only when that call returns, and the
 * public fields Troco, financeiroCaixa, pagoComCredito and blnTrocoCredito hold the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.CRM;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Financeiro.ContaBancariaUIs;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using AdministradoraCartaoEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    public partial class Recebiveis_ManutencaoUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Each lookup field starts as an empty entity and is replaced by its search dialog or
        /// LostFocus handler; validators test its Codigo or Ide, so an empty entity means nothing
        /// has been chosen.
        /// </summary>
        Caixa selCaixa = new Caixa();
        Cli_For selCli_For = new Cli_For();
        Funcionario selVendedor = new Funcionario();
        PlanoConta1 selPlano_Conta = new PlanoConta1();
        Banco selBanco = new Banco();
        AdministradoraCartao selAdmin_Cartao = new AdministradoraCartao();
        AdministradoraCartao selAdminCartaoPix = new AdministradoraCartao();
        ContaBancariaCarteira selConta_Corrente_Carteira = new ContaBancariaCarteira();
        /// <summary>
        /// Unlike the other lookups this one starts null and is set only by callSearchContaCorrente
        /// or txtContaCorrente_LostFocus; confirmForm passes it as it stands.
        /// </summary>
        private ContaBancaria selConta_Corrente;
        /// <summary>
        /// Working list of accounts: discount and interest edits, the payment date and the receipt
        /// itself all act on lo, and every total on screen is summed from it.
        /// </summary>
        List<Financeiro_Conta> lo = new List<Financeiro_Conta>();
        /// <summary>
        /// Payment lines from the instalment, cheque and card tabs; calculeRecebidos adds their
        /// Valor to the received amount, and their Linha values are kept 1-based in list order.
        /// </summary>
        List<Movimento_Financeiro> selParcelas = new List<Movimento_Financeiro>();
        List<Movimento_Financeiro> selCheques = new List<Movimento_Financeiro>();
        List<Movimento_Financeiro> selCartoes = new List<Movimento_Financeiro>();
        /// <summary>
        /// Filled from the Pix fields only by fillMovimentoFinanceiroPix at the start of
        /// confirmForm; before that its values do not follow the screen.
        /// </summary>
        Movimento_Financeiro selPix = new Movimento_Financeiro();
        Recebiveis_CarneRapido_Config configTela;
        /// <summary>
        /// Change read from lblTroco when confirming; the user's answer to the change-to-credit
        /// question is passed with it as blnTrocoCredito.
        /// </summary>
        public decimal Troco;
        Recebiveis_View winPai;
        public Financeiro_Caixa financeiroCaixa = new Financeiro_Caixa();
        /// <summary>
        /// Set only by compCredito_Click, true when the credit field holds a non-zero value after
        /// that button fills it; typing in the credit field alone leaves it unchanged.
        /// </summary>
        public bool pagoComCredito = false;
        public bool blnTrocoCredito = false;

        public void Dispose()
        {
        }

        #region CONSTRUTOR

        /// <summary>
        /// Used when the caller supplies the config and plan; winPai stays null, so closing
        /// refreshes no parent view.
        /// </summary>
        public Recebiveis_ManutencaoUI(List<Financeiro_Conta> list, Recebiveis_CarneRapido_Config configTela, Entity.Keys.TIPO tipo, PlanoConta1 planoConta) =>
            initializeWindow(list, configTela, tipo, planoConta);


        /// <summary>
        /// Loads the carne config itself and passes the field's own new PlanoConta1, so the plan
        /// falls to the code-zero check in initializeWindow; winPai is assigned only after
        /// initialization.
        /// </summary>
        public Recebiveis_ManutencaoUI(Recebiveis_View winPai, List<Financeiro_Conta> list, Entity.Keys.TIPO tipo = Entity.Keys.TIPO.NORMAL)
        {
            initializeWindow(list, BLL.Configs.Recebiveis_CarneRapido_ConfigBLL.get(), tipo, selPlano_Conta);
            this.winPai = winPai;
        }

        void initializeWindow(List<Financeiro_Conta> list, Recebiveis_CarneRapido_Config configTela, Entity.Keys.TIPO tipo, PlanoConta1 planoConta1)
        {
            // The theme is set before InitializeComponent so the controls are built with it.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            this.configTela = configTela;
            // Later steps edit and sum lo; the account validation below still receives the
            // caller's list.
            lo = DeepCopyByExpressionTrees.deepCloneByExpressionTree(list, null);
            // The active-user check is skipped in bridge mode; the same flag, negated, is passed
            // to the credit lookup below.
            if (!Login.get.ModoBridge)
                App.valCurrentUserActive(tipo);

            // Account validation, the permission check and the access log run before any field is
            // filled; if one of them throws, construction stops there.
            BLL.Financeiro_ContaBLL.isValidContasParaManutencao(list);
            BLL.PermissionValidatorBLL.valPermissao(Tela.Conta_Pagar_Manutencao, TipoPermissionEnumerator.Gravar);
            BLL.LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Conta_Pagar_Manutencao.logAcessou(), Tela.Conta_Pagar_Manutencao);

            // All is true when every account has the first one's client Ide; an empty list
            // reaching here makes lo.First() throw. With one client the field is locked and the
            // credit tab shows that client's available credit, which also caps txtCredito; with
            // mixed clients credit is hidden and zeroed.
            if (lo.All(x => x.Cliente.Ide == lo.First().Cliente.Ide))
            {
                selCli_For = lo.First().Cliente;
                fillCliente();
                txtCliente.IsEnabled = false;
                tabCredito.Visibility = System.Windows.Visibility.Visible;
                decimal dec = BLL.Financeiro_ContaBLL.getTotalCreditoServer(lo.First().Cliente,!Login.get.ModoBridge);
                txtCreditoDisponivel.EditValue = dec;
                txtCredito.MaxValue = dec;
            }
            else
            {
                selCli_For = new Cli_For();
                txtCliente.IsEnabled = true;
                tabCredito.Visibility = System.Windows.Visibility.Collapsed;
                txtCredito.EditValue = 0;
                txtCreditoDisponivel.EditValue = 0;
            }
            
            // The seller is kept only when every account has the same seller Ide; otherwise the
            // Ide of a new Funcionario is looked up and whatever FuncionarioBLL.get returns for it
            // is shown.
            selVendedor = BLL.FuncionarioBLL.get((lo.All(x =>  x.Vendedor.Ide.Equals( lo.First().Vendedor.Ide)) ? lo.First().Vendedor : new Funcionario()).Ide);
            fillVendedor();
            // A plan whose code is zero is replaced by the config's PlanoPadrao, looked up as a
            // RECEITA plan.
            selPlano_Conta = planoConta1.Codigo.isZero() ? BLL.PlanoConta1BLL.getTipo(configTela.PlanoPadrao, Entity.PlanoConta3.TIPO.RECEITA) : planoConta1;
            fillPlano();
            txtPagamento.EditValue = DateTime.Now;
            // Whether the payment date can be edited comes from valPermissaoNegativaBoolean for
            // Tela.NaoPermiteAlterarDataPagamentoRecebiveis.
            txtPagamento.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarDataPagamentoRecebiveis, TipoPermissionEnumerator.Permitir);

            // The user's open cash register movement wins over the user's default register, and
            // either one locks the field. With neither, selCaixa stays empty and txtCaixa stays
            // editable.
            Financeiro_Caixa_Mov xxx = BLL.Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User);
            if (Login.get.User.hasCaixaPadrao() || xxx.Ide.isNotEmpty())
            {
                selCaixa = xxx.Ide.isNotEmpty() ? xxx.CaixaObj : Login.get.User.CaixaPadrao;
                txtCaixa.IsEnabled = false;
                fillCaixa();
            }
            // refreshValores ends with calculeRecebidos, so the missing amount is shown from the
            // start.
            refreshValores();

            // Opens on the second tab (index 1).
            tabRecebimento.SelectedIndex = 1;
            // Registered for every TextEdit in the application, not just this window, and
            // registered only when the first dialog is built. Selecting all text is deferred
            // through the dispatcher because selecting inside GotFocus itself is undone by the
            // click that gave focus.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) => ((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll))));
            }
        }
        /// <summary>
        /// Parameterless delegate used to hand TextEdit.SelectAll to Dispatcher.BeginInvoke.
        /// </summary>
        delegate void SimpleDelegate();
        private static bool selectAllRegistrado;
        #endregion

        #region MÉTODOS CONTROLE DA JANELA
        /// <summary>
        /// F2 confirms, F4 cancels interest and fine, Escape closes; being on the window, these
        /// keys work from any child control that lets KeyUp bubble up.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) confirmForm();
            else if (e.Key.Equals(Key.F4)) biCancelarJurosMulta();
            else if (e.Key.Equals(Key.Escape)) Close();
        }
        #endregion

        #region MÉTODOS CONTROLE DO FORM
        private void btnCancelar_Click(object sender, RoutedEventArgs e) => fecharJanela();

        /// <summary>
        /// Setting DialogResult on a window shown with ShowDialog closes it by itself; close false
        /// is used from the Closing handler, where the window is already closing.
        /// </summary>
        private void fecharJanela(bool close = true)
        {
            DialogResult = false;
            if (close)
                Close();
        }

        /// <summary>
        /// Sums every payment entered: cash, credit, bank account value and Pix from their editors,
        /// plus the Valor of each cheque, card and instalment line. The final total is parsed back
        /// from lblTotal_Final, so refreshValores must have filled it first. Example: total 150,
        /// cash 100 and Pix 70 give 170 received, 0,00 missing and 20,00 change; cash 100 alone
        /// gives 50,00 missing and 0,00 change.
        /// </summary>
        private void calculeRecebidos()
        {
            decimal fina = lblTotal_Final.Label.toDecimal(",", ".");
            decimal dinheiro = txtDinheiro.getDecimalValue();
            decimal credito = txtCredito.getDecimalValue();
            decimal contaValor = txtContaValor.getDecimalValue();
            decimal pix = txtPix.getDecimalValue();


            decimal cheque;
            cheque = 0;
            foreach (var item in selCheques)
                cheque += item.Valor;
            decimal cartao;
            cartao = 0;
            foreach (var item in selCartoes)
                cartao += item.Valor;
            decimal parc;
            parc = 0;
            foreach (var item in selParcelas)
                parc += item.Valor;

            decimal result = dinheiro + cheque + cartao + parc + credito + contaValor +pix;
            lblRecebido.Label = result.ToString("n");
            decimal total = fina - result;
            // A zero difference counts as nothing missing and no change.
            if (total >= 0)
            {
                lblFalta.Label = total.ToString("n");
                lblTroco.Label = "0,00";
            }
            else
            {

                lblTroco.Label = (total * -1).ToString("n");
                lblFalta.Label = "0,00";
            }
        }

        /// <summary>
        /// Rebuilds the header totals from lo: count, sum of value-or-net, final calculated sum,
        /// and discount, interest and fine over the instalment accounts only. Runs after every
        /// change to the accounts (discount spread, interest cancel, payment date) and ends with
        /// calculeRecebidos, so missing and change follow the new final total.
        /// </summary>
        void refreshValores()
        {            
            txtQtde_Contas.EditValue = lo.Count;
            txtTotalContas.EditValue = lo.Sum(x => x.getValorOrLiquido);
            txtTotalFinal.EditValue = lo.Sum(x => x.getValor_Final_Calculado);
            // lblTotal_Final is the value calculeRecebidos parses, so it has to be set before that
            // call.
            lblTotal_Final.Label = txtTotalFinal.getDecimalValue().ToString("n");
            txtTotalDesconto.EditValue = lo.Where(x => x.isParcelado()).Sum(x => x.getDesconto_Calculado);
            txtTotalJuros.EditValue = lo.Where(x => x.isParcelado()).Sum(x => x.getJuros_Calculado);
            txtTotalMulta.EditValue = lo.Where(x => x.isParcelado()).Sum(x => x.getMulta_Calculado);
            calculeRecebidos();
        }

        /// <summary>
        /// Shared LostFocus handler for discount, fine and interest. A changed discount, or a changed
        /// fine plus interest, is spread over the instalment accounts by their share
        /// (recalculaValorContas; one kind zeroes the other, the fine goes with the interest), so the
        /// receipt settles them at it; the totals are then refilled from the accounts. Example: 100
        /// and 50 with 15 of discount typed give 10 and 5, finals 90 and 45.
        /// </summary>
        private void txtTotalDesconto_LostFocus(object sender, RoutedEventArgs e)
        {
            decimal txtTotalDesconto = App.getDecimalTextBox(this.txtTotalDesconto.DisplayText);
            decimal txtTotalMulta = App.getDecimalTextBox(this.txtTotalMulta.DisplayText);
            decimal txtTotalJuros = App.getDecimalTextBox(this.txtTotalJuros.DisplayText);

            var parcelados = lo.Where(x => x.isParcelado()).ToList();
            // The discount is compared first: when it differs from the accounts' sum it alone is
            // spread, and a fine or interest edit made in the same pass waits for the next
            // LostFocus. With no instalment account neither branch runs, and the refresh puts the
            // accounts' sums back into the fields.
            if (parcelados.Any() && txtTotalDesconto != parcelados.Sum(x => x.getDesconto_Calculado))
                BLL.Financeiro_ContaBLL.recalculaValorContas(parcelados, 0, txtTotalDesconto, TipoCalculo.Descontos);
            else if (parcelados.Any() && txtTotalMulta + txtTotalJuros != parcelados.Sum(x => x.getJurosTotais))
                BLL.Financeiro_ContaBLL.recalculaValorContas(parcelados, 0, txtTotalMulta + txtTotalJuros, TipoCalculo.JurosMulta);
            // Refilling from lo replaces the typed figures with what the accounts now hold, so any
            // rounding from the spread shows here.
            refreshValores();
        }

        /// <summary>
        /// Adds the missing amount to the cash already typed, after a recalculation that makes
        /// lblFalta current. Example: 30 missing and 20 typed become 50, then missing shows 0,00.
        /// When change is showing, missing is 0,00 and the cash stays as it is.
        /// </summary>
        private void compDinheiro_Click(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
            decimal falta = decimal.Parse(lblFalta.Label.ToString());
            decimal dinheiro = App.getDecimalTextBox(txtDinheiro.DisplayText);
            decimal formula = dinheiro + falta;
            txtDinheiro.Text = formula.ToString("n");
            calculeRecebidos();
        }

        private void txtDinheiro_LostFocus(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        private void txtDinheiro_KeyUp(object sender, KeyEventArgs e)
        {
            calculeRecebidos();
        }
        #endregion

        #region CHEQUE

        /// <summary>
        /// Replaces the cheque value with the whole missing amount; no cheque is posted until the
        /// post button is used.
        /// </summary>
        private void compCheque_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            txtCheque_Valor.EditValue = lblFalta.Label.toDecimal(",", ".");
        }

        /// <summary>
        /// Throws ExceptionFP for the first rule broken, which btnChequeLancar_Click shows in the
        /// status bar. The date 1900-01-01 is the value treated as no date; a due date of today
        /// passes, yesterday fails.
        /// </summary>
        void validCheques()
        {
            if (selBanco.Codigo == 0) throw new ExceptionFP("Selecione o banco");
            if (App.getDecimalTextBox(txtCheque_Valor.DisplayText) == 0) throw new ExceptionFP("Valor deve ser maior que zero");
            if (App.getDateTimeEdit(txtCheque_Vencimento.DisplayText) == new DateTime(1900,1,1)) throw new ExceptionFP("Vencimento é obrigatório");
            if (App.getDateTimeEdit(txtCheque_Vencimento.DisplayText) < DateTime.Now.Date) throw new ExceptionFP("Vencimento é anterior a data atual");
        }

        /// <summary>
        /// Posts one or more cheques from the form. An empty quantity, interval or number each
        /// defaults to 1; text that is not a number makes int.Parse throw, which ends in the
        /// message box rather than the status bar.
        /// </summary>
        private void btnChequeLancar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                validCheques();
                int qtde = string.IsNullOrEmpty(txtCheque_Qtde.Text) == true ? 1 : int.Parse(txtCheque_Qtde.Text);
                decimal valor_cheque = App.getDecimalTextBox(txtCheque_Valor.DisplayText);
                decimal result;
                result = 0;
                decimal resultFinal = valor_cheque;
                // Splits the value so the cheques add up exactly, the first one taking the
                // remainder. Example: 100 in 3 gives 33.33 each via the "n" format, 99.99 in all,
                // so the first becomes 33.34. With one cheque result stays 0 and the loop runs
                // once, with the full value.
                if (qtde > 1)
                {
                    result = decimal.Parse((valor_cheque / qtde).ToString("n"));
                    resultFinal = decimal.Parse(result.ToString("n"));
                    decimal a = decimal.Parse(result.ToString("n")) * qtde;
                    decimal d = valor_cheque - a;
                    if (d != 0) resultFinal += d;
                }
                int intervalo = string.IsNullOrEmpty(txtCheque_Intervalo.Text) == true ? 1 : int.Parse(txtCheque_Intervalo.Text);
                string tipo_intervalo = cbCheque_Intervalo.getStringValue();
                // New lines continue after those already listed: with 2 cheques in the list, the
                // new ones get 3, 4 and so on.
                short linha = short.Parse(selCheques.Count.ToString());
                int numero_cheque = string.IsNullOrEmpty(txtCheque_Numero.Text) == true ? 1 : int.Parse(txtCheque_Numero.Text);
                DateTime txtCheque_Vencimento = this.txtCheque_Vencimento.toDateTime();                
                // Each date is counted from the typed due date, not from the previous cheque.
                // Interval "M" adds (i - 1) times the interval in months, anything else in days;
                // AddMonths keeps the day inside the month, so 31 January monthly gives the last
                // day of February, then 31 March. Every date then goes through
                // FeriadoBLL.proximoDiaUtil.
                for (int i = 1; i <= qtde; i++)
                {
                    Movimento_Financeiro movFinanceiro = new Movimento_Financeiro();
                    movFinanceiro.Filial = Login.get.Filial.Codigo;
                    movFinanceiro.Movimento__Ide = Guid.Empty;
                    movFinanceiro.Tipo = 'C'.ToString();
                    movFinanceiro.Linha = short.Parse((linha + i).ToString());
                    movFinanceiro.Banco = selBanco;
                    movFinanceiro.Cheque_Agencia = txtCheque_Agencia.Text;
                    movFinanceiro.Cheque_Conta = txtCheque_Conta.Text;
                    movFinanceiro.Cheque_Terceiro = txtCheque_Terceiro.Text;
                    // The token is taken from the first account whose non-empty TokenBridge equals
                    // the one from getPrivateTokenBridgeGalnoViaForLogin, or Guid.Empty with no
                    // match; cards, instalments and Pix repeat the same lookup.
                    movFinanceiro.TokenBridge = lo.FirstOrDefault(j=> j.TokenBridge.isNotEmpty() && j.TokenBridge.Equals(BLL.Configs.Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))?.TokenBridge ?? Guid.Empty;
                    if (i == 1)
                    {
                        // Cheque numbers count up from the typed number and are padded to six
                        // digits: 123 gives 000123, 000124, 000125.
                        movFinanceiro.Cheque_Numero = numero_cheque.ToString("000000");
                        movFinanceiro.Valor = resultFinal;
                        movFinanceiro.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(txtCheque_Vencimento);
                    }
                    else
                    {
                        movFinanceiro.Cheque_Numero = (numero_cheque + (i - 1)).ToString("000000");
                        movFinanceiro.Valor = result;
                        int mm = ((i - 1) * intervalo);
                        if (tipo_intervalo.Equals("M"))
                            movFinanceiro.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(txtCheque_Vencimento.AddMonths(mm));
                        else
                            movFinanceiro.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(txtCheque_Vencimento.AddDays(mm));

                    }
                    selCheques.Add(movFinanceiro);
                }
                fillListCheques();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Rebinds the grid to the same list and refreshes it, then recomputes missing and change;
        /// every post or removal on this tab ends here.
        /// </summary>
        void fillListCheques()
        {
            gridControl_Cheque.DataContext = selCheques;
            gridControl_Cheque.RefreshData();
            calculeRecebidos();
        }

        /// <summary>
        /// Renumbers Linha 1, 2, 3 in list order after a removal, so line numbers stay consecutive
        /// for the next removal or post.
        /// </summary>
        void recalculeLinhas_ListCheques()
        {
            int linha = 1;
            foreach (var item in selCheques)
            {
                item.Linha = linha;
                linha++;
            }
        }

        /// <summary>
        /// Popup_Remove returns a line number: 0 clears every cheque, 1 to Count removes that
        /// cheque counting from 1, and a larger number removes nothing. Every confirmed removal
        /// renumbers the lines and refreshes the totals.
        /// </summary>
        private void btnChequeRemove_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            using (Popup_Remove form = new Popup_Remove(false))
            {
                if (form.ShowDialog().Value)
                {
                    int linha = form.Linha;
                    if (linha == 0)
                        selCheques.Clear();
                    else
                    if (linha <= selCheques.Count)
                        selCheques.RemoveAt((linha - 1));
                    recalculeLinhas_ListCheques();
                    fillListCheques();
                }
            }
        }
        #endregion

        #region CARTÃO

        /// <summary>
        /// As with cheques, the card value is replaced with the whole missing amount.
        /// </summary>
        private void compCartao_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            txtCartao_Valor.EditValue = lblFalta.Label.toDecimal(",", ".");
        }

        /// <summary>
        /// A card needs an administrator with a non-zero code, a non-zero value and a non-zero
        /// quantity.
        /// </summary>
        void validCartoes()
        {
            if (selAdmin_Cartao.Codigo == 0) throw new ExceptionFP("Selecione um cartão");
            if (App.getDecimalTextBox(txtCartao_Valor.DisplayText) == 0) throw new ExceptionFP("Valor deve ser maior que zero");
            if (txtCartao_Qtde.getIntValue().isZero()) throw new ExceptionFP("Recebimento tipo cartão e com qtde zerada");
        }

        void fillListCartao()
        {
            gridControl_Cartao.DataContext = selCartoes;
            gridControl_Cartao.RefreshData();
            calculeRecebidos();
        }

        /// <summary>
        /// Unlike cheques and instalments, a card is one line whatever its quantity; quantity and
        /// card number are stored on it and its due date is today. Linha is Count + 1, which stays
        /// consecutive because removals renumber.
        /// </summary>
        private void btnCartaoLancar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                validCartoes();
                Movimento_Financeiro movFinanceiro = new Movimento_Financeiro();
                movFinanceiro.Filial = Login.get.Filial.Codigo;
                movFinanceiro.Movimento__Ide = Guid.Empty;
                movFinanceiro.Tipo = 'T'.ToString();
                movFinanceiro.Linha = (selCartoes.Count + 1);
                movFinanceiro.AdministradoraCartao = selAdmin_Cartao;
                movFinanceiro.Cartao_Qtde = txtCartao_Qtde.getIntValue();
                movFinanceiro.Cartao_Numero = txtCartao_Numero.Text;
                movFinanceiro.Valor = App.getDecimalTextBox(txtCartao_Valor.DisplayText);
                movFinanceiro.Vencimento = DateTime.Now.Date;
                movFinanceiro.TokenBridge = lo.FirstOrDefault(i => i.TokenBridge.isNotEmpty() && i.TokenBridge.Equals(BLL.Configs.Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))?.TokenBridge ?? Guid.Empty;
                selCartoes.Add(movFinanceiro);
                fillListCartao();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void recalculeLinhas_ListCartoes()
        {
            int linha = 1;
            foreach (var item in selCartoes)
            {
                item.Linha = linha;
                linha++;
            }
        }

        /// <summary>
        /// Same removal rules as for cheques: 0 clears all cards, a number above Count removes
        /// nothing.
        /// </summary>
        private void btnCartaoRemove_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            using (Popup_Remove form = new Popup_Remove(false))
            {
                if (form.ShowDialog().Value)
                {
                    int linha = form.Linha;
                    if (linha == 0)
                        selCartoes.Clear();
                    else
                    if (linha <= selCartoes.Count)
                        selCartoes.RemoveAt((linha - 1));
                    recalculeLinhas_ListCartoes();
                    fillListCartao();
                }
            }
        }

        #endregion

        #region PARCELADO

        private void compParc_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            txtParc_Valor.EditValue = lblFalta.Label.toDecimal(",", ".");
        }

        /// <summary>
        /// No bank is required here, and a past due date is accepted, unlike cheques.
        /// </summary>
        void validParc()
        {            
            if (App.getDecimalTextBox(txtParc_Valor.DisplayText) == 0) throw new ExceptionFP("Valor deve ser maior que zero");
            if (string.IsNullOrEmpty(cbParc_Tipo.getStringValue())) throw new ExceptionFP("Selecione o tipo de parcelamento");
            if (App.getDateTimeEdit(txtParc_Vencimento.DisplayText) == new DateTime(1900,1,1)) throw new ExceptionFP("Vencimento é obrigatório");
        }

        /// <summary>
        /// Posts instalments like cheques, with type 'P', no numbers, and rounding with
        /// decimal.Round to two places away from zero. Example: 200 in 3 gives 66.67 each, 200.01
        /// in all, so the first becomes 66.66; 100 in 3 gives 33.34 first and 33.33 for the rest.
        /// </summary>
        private void btnParcLancar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                validParc();
                int qtde = string.IsNullOrEmpty(txtParc_Qtde.Text) == true ? 1 : int.Parse(txtParc_Qtde.Text);
                decimal valorParcelar = App.getDecimalTextBox(txtParc_Valor.DisplayText);
                decimal result;
                result = 0;
                decimal resultFinal = valorParcelar;
                if (qtde > 1)
                {
                    result = decimal.Round(valorParcelar / qtde, 2, MidpointRounding.AwayFromZero);
                    resultFinal = result;
                    decimal a = (result * qtde);
                    decimal d = valorParcelar - a;
                    if (d != 0) resultFinal = decimal.Round(resultFinal + d, 2, MidpointRounding.AwayFromZero);
                }
                int intervalo = string.IsNullOrEmpty(txtParc_Intervalo.Text) == true ? 1 : int.Parse(txtParc_Intervalo.Text);
                string tipo_intervalo = cbParc_Intervalo.getStringValue();
                short linha = short.Parse(selParcelas.Count.ToString());
                DateTime txtParc_Vencimento = this.txtParc_Vencimento.toDateTime();
                for (int i = 1; i <= qtde; i++)
                {
                    Movimento_Financeiro movFinanceiro = new Movimento_Financeiro();
                    movFinanceiro.Filial = Login.get.Filial.Codigo;
                    movFinanceiro.Movimento__Ide = Guid.Empty;
                    movFinanceiro.Tipo = 'P'.ToString();
                    movFinanceiro.Linha = short.Parse((linha + i).ToString());
                    movFinanceiro.Tipo_Parcelamento = cbParc_Tipo.getStringValue();
                    // The chosen carteira Ide goes on every instalment whatever its type, so one
                    // picked for a boleto stays on later non-boleto instalments unless the field
                    // is cleared.
                    movFinanceiro.Conta_Corrente_Carteira__Ide = selConta_Corrente_Carteira.Ide;
                    movFinanceiro.TokenBridge = lo.FirstOrDefault(j => j.TokenBridge.isNotEmpty() && j.TokenBridge.Equals(BLL.Configs.Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))?.TokenBridge ?? Guid.Empty;
                    if (i == 1)
                    {
                        movFinanceiro.Valor = resultFinal;
                        movFinanceiro.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(txtParc_Vencimento);
                    }
                    else
                    {
                        movFinanceiro.Valor = result;
                        int mm = ((i - 1) * intervalo);
                        if (tipo_intervalo.Equals("M"))
                            movFinanceiro.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(txtParc_Vencimento.AddMonths(mm));
                        else
                            movFinanceiro.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(txtParc_Vencimento.AddDays(mm));

                    }
                    selParcelas.Add(movFinanceiro);
                }
                fillListParc();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void fillListParc()
        {
            gridControl_Parc.DataContext = selParcelas;
            gridControl_Parc.RefreshData();
            calculeRecebidos();
        }


        void recalculeLinhas_ListParc()
        {
            int linha = 1;
            foreach (var item in selParcelas)
            {
                item.Linha = linha;
                linha++;
            }
        }
        /// <summary>
        /// Same removal rules as for cheques; the line number is used only when the dialog returns
        /// true.
        /// </summary>
        private void btnParcRemove_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            using (Popup_Remove form = new Popup_Remove(false))
            {
                bool result = form.ShowDialog().Value;
                int linha = form.Linha;
                if (result)
                {
                    if (linha == 0)
                        selParcelas.Clear();
                    else
                    if (linha <= selParcelas.Count)
                        selParcelas.RemoveAt((linha - 1));
                    recalculeLinhas_ListParc();
                    fillListParc();
                }
            }
        }

        #endregion

        #region CREDITO
        /// <summary>
        /// Recomputes only; pagoComCredito is not changed here.
        /// </summary>
        private void txtCredito_LostFocus(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        /// <summary>
        /// Adds the missing amount to the typed credit, capped at the available credit. Example: 60
        /// missing, 0 typed and 40 available give 40, leaving 20 missing; with 10 missing it gives
        /// 10. The available figure is parsed from the field's display text.
        /// </summary>
        private void compCredito_Click(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
            decimal falta = decimal.Parse(lblFalta.Label.ToString());
            decimal disponivel = decimal.Parse(txtCreditoDisponivel.DisplayText);
            decimal credito = App.getDecimalTextBox(txtCredito.DisplayText);
            decimal formula = credito + falta;
            if (formula > disponivel)
                txtCredito.EditValue = disponivel;
            else
                txtCredito.EditValue = formula;
            pagoComCredito = txtCredito.getDecimalValue().isNotZero();
            calculeRecebidos();
        }
        #endregion
        #region CONTA CORRENTE
        /// <summary>
        /// The account is taken from the dialog whatever ShowDialog returned, so closing the dialog
        /// sets whatever selectedObject holds then.
        /// </summary>
        void callSearchContaCorrente(string start_filtro)
        {
            using (ContaBancariaUISearch frm = new ContaBancariaUISearch(start_filtro))
            {
                bool? result = frm.ShowDialog();
                selConta_Corrente = frm.selectedObject;
                fillContaCorrente();
            }
        }

        /// <summary>
        /// The Down arrow opens the search with the typed text as the starting filter; every lookup
        /// field of this window uses the same key.
        /// </summary>
        private void txtContaCorrente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key == Key.Down)
            {
                callSearchContaCorrente(txtContaCorrente.Text);
            }
        }

        /// <summary>
        /// An empty Ide blanks the code field; the name label is set either way.
        /// </summary>
        void fillContaCorrente()
        {
            if (selConta_Corrente.Ide.Equals(Guid.Empty)) txtContaCorrente.Text = string.Empty;
            else txtContaCorrente.Text = selConta_Corrente.Codigo.ToString();

            lblContaCorrente__Nome.Label = selConta_Corrente.Nome;
        }

        /// <summary>
        /// Text that is not a whole number resets the account to a new, empty one; a number is
        /// looked up with ContaBancariaBLL.get.
        /// </summary>
        private void txtContaCorrente_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtContaCorrente.Text))
            {
                if (int.TryParse(txtContaCorrente.Text, out var valor)) selConta_Corrente = BLL.ContaBancariaBLL.get(int.Parse(txtContaCorrente.Text));
                else selConta_Corrente = new ContaBancaria();
            }
            else
            {
                selConta_Corrente = new ContaBancaria();
            }

            fillContaCorrente();
        }

        private void searchContaCorrente_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchContaCorrente(txtContaCorrente.Text);
        }

        /// <summary>
        /// Adds the missing amount to the bank account value, the same way the cash button does.
        /// </summary>
        private void compContaValor_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            calculeRecebidos();
            decimal falta = decimal.Parse(lblFalta.Label.ToString());
            decimal contaCorrente = App.getDecimalTextBox(txtContaValor.DisplayText);
            decimal formula = contaCorrente + falta;
            txtContaValor.Text = formula.ToString("n");
            calculeRecebidos();
        }

        void validContaCorrente()
        {
            if (selConta_Corrente.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Informe a conta bancária");
            if (App.getDecimalTextBox(txtContaValor.DisplayText) == 0) throw new ExceptionFP("Valor de conta bancária deve ser maior que zero");
            if (App.getDateTimeEdit(txtContaData.DisplayText) == new DateTime(1900,1,1)) throw new ExceptionFP("Informe uma data para o lançamento bancario");
        }

        private void txtContaValor_LostFocus(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        private void txtContaValor_KeyUp(object sender, KeyEventArgs e)
        {
            calculeRecebidos();
        }
        #endregion

        #region PIX

        private void txtPix_KeyUp(object sender, KeyEventArgs e) => calculeRecebidos();

        /// <summary>
        /// When nothing is missing the Pix value is reset to zero rather than kept; otherwise the
        /// missing amount is added to it. Example: 40 missing and 10 typed give 50.
        /// </summary>
        private void compPix_Click(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
            decimal falta = lblFalta.Label.toDecimal(",", ".");
            if (falta.isZero())
                txtPix.EditValue = 0.00m;
            else
            {
                decimal pix = txtPix.getDecimalValue();
                decimal formula = pix + falta;
                txtPix.EditValue = formula;
            }
            calculeRecebidos();
        }
        /// <summary>
        /// The Pix picker filters with PIX_PERMITIDO while the card picker uses PIX_NAO_PERMITIDO;
        /// errors go to the status bar.
        /// </summary>
        void callSearchAdminCartaoPix(string filtroCartao)
        {
            try
            {
                using (AdministradoraCartaoUI_Search frm = new AdministradoraCartaoUI_Search(filtroCartao, AdministradoraCartaoEnumerators.FiltrarTipoPix.PIX_PERMITIDO, true, true))
                {
                    frm.ShowDialog();
                    selAdminCartaoPix = frm.selectedObject;
                    fillAdministradoraCartaoPix();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        void fillAdministradoraCartaoPix()
        {
            txtAdministradoraCartaoPix.EditValue = selAdminCartaoPix.Codigo.emptyIfZero();
            lblAdminCartaoPixNome.Label = selAdminCartaoPix.Nome;
        }

        private void searchAdministradoraCartaoPix_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                callSearchAdminCartaoPix(txtAdministradoraCartaoPix.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtAdministradoraCartaoPix_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchAdminCartaoPix(txtAdministradoraCartaoPix.getStringEditValue());
        }

        /// <summary>
        /// An empty code keeps the current Pix administrator; a code is loaded with getFull under
        /// the Pix filter.
        /// </summary>
        private void txtAdministradoraCartaoPix_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                if (txtAdministradoraCartaoPix.getStringValue().isNotEmpty())
                {
                    selAdminCartaoPix = BLL.AdministradoraCartaoBLL.getFull(txtAdministradoraCartaoPix.getIntValue(), AdministradoraCartaoEnumerators.FiltrarTipoPix.PIX_PERMITIDO);
                    fillAdministradoraCartaoPix();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Rewrites selPix from the screen with a new Ide, one line of one, the current time and
        /// the Pix type description. It runs at every confirmation, even with a zero value;
        /// confirmForm puts it in the electronic list only above zero but always passes it to the
        /// transaction.
        /// </summary>
        void fillMovimentoFinanceiroPix()
        {
            selPix.Filial = Login.get.Filial.Codigo;
            selPix.Movimento__Ide = Guid.Empty;
            selPix.Ide = Guid.NewGuid();
            selPix.Tipo = Financeiro_Conta.TIPO.PIX.toStringDescription();
            selPix.Linha = 1;
            selPix.Total_Linhas = 1;
            selPix.Vencimento = DateTime.Now;
            selPix.AdministradoraCartao = selAdminCartaoPix;
            selPix.Valor = txtPix.getDecimalValue();
            selPix.TokenBridge = lo.FirstOrDefault(j => j.TokenBridge.isNotEmpty() && j.TokenBridge.Equals(BLL.Configs.Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))?.TokenBridge ?? Guid.Empty;
        }

        #endregion
        /// <summary>
        /// ContextIdle defers the focus move until the tab's own focus handling has run, so the
        /// bank account field ends up focused.
        /// </summary>
        private void tabMovConta_GotFocus(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() => { txtContaCorrente.Focus(); }));
        }

        /// <summary>
        /// Confirms the receipt: works out change, builds the Pix and any electronic receipt
        /// movement, runs the BLL transaction and, once it returns, sets DialogResult true. Any
        /// exception leaves the window open, with the message in the status bar and the
        /// credit-change flag reset.
        /// </summary>
        void confirmForm()
        {
            try
            {
                // Moving focus to the confirm button makes the field being edited raise LostFocus
                // first, so discount spreads, lookups and recalculations finish before values are
                // read; if focus cannot move, the receipt stops here.
                if (!biConfirmar.Focus()) throw new ExceptionFP("Registro inválido");
                bStatus.Content = string.Empty;

                blnTrocoCredito = false;
                // Change comes from the label calculeRecebidos last wrote; only a positive value
                // asks whether to keep it as credit.
                Troco = lblTroco.Label.ToString().toDecimal();
                if (Troco.isGreaterThanZero())
                {
                    var result = MessageBox.Show("Deseja transformar o troco em crédito?", "Confirmar troco", MessageBoxButton.YesNo);
                    if (result.Equals(MessageBoxResult.Yes))
                        blnTrocoCredito = true;
                }

                fillMovimentoFinanceiroPix();
                DXSplashScreen.Show<SplashScreen_View>();
                Movimento movimentoRecebimento = new Movimento();
                // An electronic receipt movement is made only when the config allows it and there
                // are cards or a positive Pix; it covers a new list of the cards plus the Pix, and
                // each item in that list gets the movement's Ide before the transaction.
                if (configTela.isValidRecebimentoEletronico()
                    && (selCartoes.isNotEmpty() || selPix.Valor.isGreaterThanZero()))
                {
                    List<Movimento_Financeiro> ListFinanceirosRecebiveisEletronico = new List<Movimento_Financeiro>(this.selCartoes);
                    if (this.selPix.Valor.isGreaterThanZero())
                        ListFinanceirosRecebiveisEletronico.Add(this.selPix);

                    movimentoRecebimento = BLL.MovimentoBLL.criaMovimentoForRecebimentoEletronico(configTela.OperacaoRecebimentoEletronico, configTela.ProdutoReferenteRecebimentoEletronico, this.selCli_For, ListFinanceirosRecebiveisEletronico);
                    ListFinanceirosRecebiveisEletronico.ForEach(i => i.MovimentoGeradoPorRecebimento__Ide = movimentoRecebimento.Ide);
                }

                // lo and financeiroCaixa go by ref, so the call can replace them; the missing
                // amount is read from lblFalta at this moment.
                BLL.Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lo, ref financeiroCaixa, blnTrocoCredito, txtCredito.getDecimalValue(), selConta_Corrente,
                    this.txtContaData.getDateTimeValue(), txtContaValor.getDecimalValue(), txtCreditoDisponivel.getDecimalValue(), selCheques,
                    selCartoes, selParcelas, selCli_For, selVendedor, selPlano_Conta, selCaixa, this.txtPagamento.getDateTimeValue(), txtDinheiro.getDecimalValue(), Troco, lblFalta.Label.toDecimal(",", "."),
                    selPix, movimentoRecebimento);


                // movimentoRecebimento is replaced only in the electronic branch; when its Ide is
                // set, the splash is hidden and the NFe window opens modally over this one, and
                // DialogResult is set only after it closes.
                if (movimentoRecebimento.Ide.isNotEmpty())
                {
                    CommonVr.hideSplashScreen();
                    new SaidaUI_EnviarNFe(movimentoRecebimento, true, configTela.NaoImprimirNfceRecebimentoAutomatico) { Owner = this }.ShowDialog();
                }
                // Setting DialogResult true closes the modal window; the Closing handler then
                // leaves the result as it is.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // The flag is cleared so it reads false while the window stays open after a
                // failure.
                blnTrocoCredito = false;
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Also closes the splash on the success path when no NFe window was shown to hide
                // it.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
            }
        }

        private void biConfirmar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => confirmForm();

        /// <summary>
        /// A code of zero blanks the code field; the name label shows whatever Nome holds.
        /// </summary>
        void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            if (selCaixa.Codigo == 0) txtCaixa.Text = string.Empty;
        }

        /// <summary>
        /// Takes the dialog's selection whatever ShowDialog returned.
        /// </summary>
        void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search frm = new CaixaUI_Search(start_filtro))
            {
                bool? result = frm.ShowDialog();
                selCaixa = frm.selectedObject;
                txtCaixa.Text = selCaixa.Codigo.ToString();
                lblCaixa__Nome.Label = selCaixa.Nome;
                if (frm.selectedObject.Codigo == 0) txtCaixa.Text = string.Empty;
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchCaixa(txtCaixa.Text);
            }
        }

        /// <summary>
        /// A number loads the register with CaixaBLL.get and blanks the code when the result has
        /// code zero; other text or an empty field resets to a new Caixa.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtCaixa.Text))
            {
                if (int.TryParse(txtCaixa.Text, out var valor))
                {
                    selCaixa = BLL.CaixaBLL.get(int.Parse(txtCaixa.Text));
                    lblCaixa__Nome.Label = selCaixa.Nome;
                    if (selCaixa.Codigo == 0) txtCaixa.Text = string.Empty;
                }
                else
                {
                    selCaixa = new Caixa();
                    lblCaixa__Nome.Label = string.Empty;
                    txtCaixa.Text = string.Empty;
                }
            }
            else
            {
                selCaixa = new Caixa();
                lblCaixa__Nome.Label = string.Empty;
                txtCaixa.Text = string.Empty;
            }
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.Text);
        }

        void fillCliente()
        {
            txtCliente.Text = selCli_For.Codigo.ToString();
            lblCliente__Nome.Label = selCli_For.Nome;
            if (selCli_For.Codigo == 0) txtCliente.Text = string.Empty;
        }

        /// <summary>
        /// Searches with Cli_For.TIPO.FIS_JUR and takes the selection whatever ShowDialog returned.
        /// </summary>
        void callSearchCliente(string start_filtro)
        {
            using (Cliente_SearchUI frm = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.FIS_JUR, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.CRM_VIEW, null, true))
            {
                bool? result = frm.ShowDialog();
                selCli_For = frm.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchCliente(txtCliente.Text);
            }
        }

        /// <summary>
        /// Client codes are parsed as long, unlike the int lookups; non-numeric or empty text
        /// resets to a new Cli_For.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCliente.Text))
            {
                if (long.TryParse(txtCliente.Text, out var valor))
                    selCli_For = BLL.Cli_ForBLL.get(txtCliente.getLongValue());
                else
                    selCli_For = new Cli_For();
            }
            else
            {
                selCli_For = new Cli_For();
            }

            fillCliente();
        }

        /// <summary>
        /// Opens the client form and takes its selectedObject as the client; ExceptionFP goes to
        /// the status bar, other errors to a message box.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClienteUI frm = new ClienteUI(true))
                {
                    bool? result = frm.ShowDialog();
                    selCli_For = frm.selectedObject;
                    fillCliente();
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }

        void fillVendedor()
        {
            txtVendedor.EditValue = selVendedor.Codigo.emptyIfZero();
            lblVendedorNome.Label = selVendedor.Nome;
        }
        
        void callSearchVendedor(string filtro)
        {

            using (MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search frm = new MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search(filtro, true, MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO))
            {
                frm.ShowDialog();
                selVendedor = frm.selectedObject;
                fillVendedor();
            }
        }

        private void txtVendedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchVendedor(txtVendedor.DisplayText);
        }

        /// <summary>
        /// Always reloads from the code field, so an empty or invalid code gives whatever
        /// FuncionarioBLL.get returns for getIntValue's result.
        /// </summary>
        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            selVendedor = BLL.FuncionarioBLL.get(txtVendedor.getIntValue());
            fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e) => callSearchVendedor(txtVendedor.DisplayText);

        void fillPlano()
        {
            txtPlano.Text = selPlano_Conta.Codigo.ToString();
            lblPlano__Nome.Label = selPlano_Conta.Nome;
            if (selPlano_Conta.Codigo == 0) txtPlano.Text = string.Empty;
        }

        /// <summary>
        /// Only RECEITA plans are offered, the same type used for the default plan in
        /// initializeWindow.
        /// </summary>
        void callSearchPlano(string start_filtro)
        {
            using (PlanoConta1UISearch frm = new PlanoConta1UISearch(start_filtro, Entity.PlanoConta3.TIPO.RECEITA))
            {
                bool? result = frm.ShowDialog();
                selPlano_Conta = frm.selObject;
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

        /// <summary>
        /// A number loads the plan through getTipo with RECEITA; anything else resets to a new
        /// PlanoConta1.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtPlano.Text))
            {
                if (int.TryParse(txtPlano.Text, out var valor))
                    selPlano_Conta = BLL.PlanoConta1BLL.getTipo(txtPlano.getIntValue(), Entity.PlanoConta3.TIPO.RECEITA);
                else
                    selPlano_Conta = new PlanoConta1();
            }
            else
            {
                selPlano_Conta = new PlanoConta1();
            }

            fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.Text);
        }

        /// <summary>
        /// The bank chosen here is required by validCheques, which checks its Codigo.
        /// </summary>
        void callSearchBanco(string start_filtro)
        {
            using (BancoUISearch frm = new BancoUISearch(start_filtro))
            {
                bool? result = frm.ShowDialog();
                selBanco = frm.bancoSelecionado;
                txtBanco.Text = selBanco.Codigo.ToString();
                lblBanco__Nome.Label = selBanco.Nome;
                if (frm.bancoSelecionado.Codigo == 0) txtBanco.Text = string.Empty;
            }
        }

        private void txtBanco_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key == Key.Down)
            {
                callSearchBanco(txtBanco.Text);
            }
        }

        /// <summary>
        /// Same rules as the cash register field: a number is looked up, anything else resets to a
        /// new Banco.
        /// </summary>
        private void txtBanco_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtBanco.Text))
            {
                if (int.TryParse(txtBanco.Text, out var valor))
                {
                    selBanco = BLL.BancoBLL.get(int.Parse(txtBanco.Text));
                    lblBanco__Nome.Label = selBanco.Nome;
                    if (selBanco.Codigo == 0) txtBanco.Text = string.Empty;
                }
                else
                {
                    selBanco = new Banco();
                    lblBanco__Nome.Label = string.Empty;
                    txtBanco.Text = string.Empty;
                }
            }
            else
            {
                selBanco = new Banco();
                lblBanco__Nome.Label = string.Empty;
                txtBanco.Text = string.Empty;
            }
        }

        private void searchBanco_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchBanco(txtBanco.Text);
        }

        /// <summary>
        /// Card administrators use PIX_NAO_PERMITIDO both in this search and in the LostFocus
        /// lookup.
        /// </summary>
        void callSearchAdmin_Cartao(string start_filtro)
        {
            using (AdministradoraCartaoUI_Search frm = new AdministradoraCartaoUI_Search(start_filtro, AdministradoraCartaoEnumerators.FiltrarTipoPix.PIX_NAO_PERMITIDO, true))
            {
                frm.ShowDialog();
                selAdmin_Cartao = frm.selectedObject;
                fillAdminCartao();
            }
        }

        void fillAdminCartao()
        {
            txtAdmin_Cartao.Text = selAdmin_Cartao.Codigo.emptyIfZero();
            lblAdmin_Cartao__Nome.Label = selAdmin_Cartao.Nome;
        }

        private void txtAdmin_Cartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchAdmin_Cartao(txtAdmin_Cartao.Text);
            }
        }

        /// <summary>
        /// Always reloads from the code field, even when it is empty.
        /// </summary>
        private void txtAdmin_Cartao_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            selAdmin_Cartao = BLL.AdministradoraCartaoBLL.get(txtAdmin_Cartao.getIntValue(), AdministradoraCartaoEnumerators.FiltrarTipoPix.PIX_NAO_PERMITIDO);
            fillAdminCartao();
        }

        private void searchAdmin_Cartao_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchAdmin_Cartao(txtAdmin_Cartao.Text);
        }

        /// <summary>
        /// A close without DialogResult true (Escape, Cancel, the title bar) sets it to false; the
        /// parent view, when there is one, is refreshed on every close, confirmed or not.
        /// </summary>
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!DialogResult.toBool()) fecharJanela(false);
            this.winPai?.updateLinq();
        }

        /// <summary>
        /// The cedente group shows only when the instalment type equals the BOLETO description;
        /// hiding it does not clear the chosen carteira.
        /// </summary>
        private void cbParc_Tipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (cbParc_Tipo.getStringValue().Equals(Financeiro_Conta.TIPO_CONTA.BOLETO.toStringDescription()))
                LayoutGroupCedente.Visibility = Visibility.Visible;
            else
                LayoutGroupCedente.Visibility = Visibility.Collapsed;
        }

        private void txtContaCorrenteBoleto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key.Equals(Key.Down))
                callSearchContaCorrenteBoleto(txtContaCorrenteBoleto.Text);
        }

        /// <summary>
        /// A code of zero or an empty field resets the carteira to a new ContaBancariaCarteira; any
        /// other code is loaded with ContaBancariaCarteiraBLL.get.
        /// </summary>
        private void txtContaCorrenteBoleto_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtContaCorrenteBoleto.DisplayText.isNotEmpty())
            {
                if (txtContaCorrenteBoleto.getIntValue().isNotZero())
                    selConta_Corrente_Carteira = BLL.ContaBancariaCarteiraBLL.get(txtContaCorrenteBoleto.getIntValue());
                else
                    selConta_Corrente_Carteira = new ContaBancariaCarteira();
            }
            else
            {
                selConta_Corrente_Carteira = new ContaBancariaCarteira();
            }
            fillContaCorrenteBoleto();
        }

        private void searchContaCorrenteBoleto_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchContaCorrenteBoleto(txtContaCorrenteBoleto.Text);
        }

        void callSearchContaCorrenteBoleto(string start_filtro)
        {
            using (ContaBancariaCarteiraUI_Search frm = new ContaBancariaCarteiraUI_Search(start_filtro))
            {
                frm.ShowDialog();
                selConta_Corrente_Carteira = frm.selectedObject;
                fillContaCorrenteBoleto();
            }
        }
        /// <summary>
        /// The label shows carteira and convênio only when Carteira is not empty.
        /// </summary>
        void fillContaCorrenteBoleto()
        {
            if (selConta_Corrente_Carteira.Ide.isEmpty()) txtContaCorrenteBoleto.EditValue = string.Empty;
            else txtContaCorrenteBoleto.EditValue = selConta_Corrente_Carteira.Codigo.ToString();

            if (selConta_Corrente_Carteira.Carteira.isNotEmpty())
                lblContaCorrenteBoleto__Nome.Label = "Carteira: " + selConta_Corrente_Carteira.Carteira + " - Convênio: " + selConta_Corrente_Carteira.Convenio;
            else
                lblContaCorrenteBoleto__Nome.Label = String.Empty;
        }

        private void biCancelarJuros_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => biCancelarJurosMulta();

        /// <summary>
        /// Without the Cancelar_Juros permission the user must authorize through
        /// callLiberarPassword, and a refusal returns with nothing changed. Otherwise
        /// cancelarJurosEDescontos acts on lo and refreshValores shows the new totals.
        /// </summary>
        void biCancelarJurosMulta()
        {
            bStatus.Content = string.Empty;
            try
            {
                if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Juros, TipoPermissionEnumerator.Permitir, Login.get.User) == false)
                    if (callLiberarPassword(Tela.Cancelar_Juros, TipoPermissionEnumerator.Permitir) == false) return;
                BLL.Financeiro_ContaBLL.cancelarJurosEDescontos(lo);
                refreshValores();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// With a PDV that uses barcode passwords the PDV popup is shown and given Permitir rather
        /// than type; otherwise the user popup receives type. Either way the popup's blnValidado is
        /// returned after it closes.
        /// </summary>
        public bool callLiberarPassword(Tela telaPermissao, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            try
            {
                if (Login.get.PDV != null && Login.get.PDV.UsarSenhaBarras)
                {

                    Venda_RapidaUI_ExigeSenha popup = new Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa, TipoPermissionEnumerator.Permitir)
                    {
                        Owner = this
                    };
                    popup.ShowDialog();
                    return popup.blnValidado;
                }
                else
                {
                    Venda_RapidaUI_ExigeSenhaUser popup = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa)
                    {
                        Owner = this
                    };
                    popup.ShowDialog();
                    return popup.blnValidado;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Stamps the new date as Quitacao on every account, then refreshValores recomputes the
        /// totals with it, so missing and change follow the new date.
        /// </summary>
        private void txtPagamento_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.lo.ForEach(lo => lo.Quitacao = e.NewValue.toDateTime());
            refreshValores();
        }
    }
}
