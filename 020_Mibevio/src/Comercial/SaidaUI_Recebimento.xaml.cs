/*
 * Runs the payment (recebimento) window for a sale movement: the cashier splits the amount due
 * across cash, cheques, cards, instalments, customer credit, bank-account entries and PIX, and
 * then closes the sale. Each tab fills its own pending list or field. Every change calls
 * calculeRecebidos, which sums all of them against the final total and shows what is still missing
 * and the change owed. confirmarForm validates, turns the screen state into Movimento_Financeiro
 * entries on the movement, checks credit limits and change, and calls
 * MovimentoBLL.fechamentoVenda. Exactly one of two configs is set, depending on the constructor:
 * the sale-screen config or the service-order config. Every setting read uses whichever one is
 * present. Closing without confirming asks before removing the payment entries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using Entity.Enumerators;
using Entity.Factory;
using Util.Exceptions;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Financeiro.ContaBancariaUIs;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using MibeVio.Financeiro.RecebiveisUIs.FomaPagamentoUIs;
using Entity;
using Entity.Configs;
using MibeVio.Comercial.SaidaUIs;
using System.Windows.Input;
using System.Linq;
using Util.Extensions;
using System.Windows.Controls;
using Util.Enumerators;
using DevExpress.Xpf.Editors;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using FormaPagamentoEnumerators = Entity.Enumerators.FormaPagamentoEnumerators;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;

namespace MibeVio.Comercial
{
    public partial class SaidaUI_Recebimento : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// Movement being paid; its Financeiro collection is rebuilt from the screen state when the
        /// user confirms.
        /// </summary>
        public Movimento selObject;
        /// <summary>
        /// Selected cash register. Codigo 0 means none is chosen, and validForm rejects that.
        /// </summary>
        Caixa selCaixa;
        Banco selBanco;
        AdministradoraCartao selAdmin_Cartao;
        /// <summary>
        /// Administrator used for PIX. It is kept apart from selAdmin_Cartao so the card and PIX
        /// tabs do not overwrite each other.
        /// </summary>
        AdministradoraCartao selAdminCartaoPix;
        /// <summary>
        /// Bank account for the conta-corrente tab; an empty Ide means none is selected.
        /// </summary>
        ContaBancaria selConta_Corrente;
        /// <summary>
        /// Account/carteira for boleto instalments; an empty Ide makes validParc reject instalment
        /// type "B".
        /// </summary>
        ContaBancariaCarteira selConta_Corrente_Carteira;
        /// <summary>
        /// Flags from the constructor: block term sales to clients in arrears, allow paying with
        /// credit, ask how to give change when change is owed, and check stock on close.
        /// </summary>
        bool blnClienteContaAtraso;
        bool blnCredito;
        bool blnTrocoCredito;
        bool blnVerificarEstoque;
        /// <summary>
        /// Pending cheque, card and instalment entries. They are shown in the grids and appended to
        /// selObject.Financeiro only in confirmarForm.
        /// </summary>
        List<Movimento_Financeiro> selCheques;
        List<Movimento_Financeiro> selCartoes;
        List<Movimento_Financeiro> selParcelas;
        /// <summary>
        /// Only one of these two is non-null; the constructor decides which, and each setting read
        /// falls back from configTela to ordemServicoConfig.
        /// </summary>
        Saida_Config configTela;
        OrdemServicoConfig ordemServicoConfig;
        /// <summary>
        /// Sum of every payment field as last computed by calculeRecebidos; completaValorRestante
        /// reads it without recomputing.
        /// </summary>
        Decimal totalRecebido;

        public void Dispose()
        {
        }

        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so the GotFocus class handler below is registered once per process and not once
        /// per window; class handlers accumulate each time they are registered.
        /// </summary>
        private static bool selectAllRegistrado;
        /// <summary>
        /// Stays true until confirmarForm reaches the final close. While true, closing the window
        /// asks before discarding the payment entries.
        /// </summary>
        private bool cancelaRecebimentoAoFechar = true;
        /// <summary>
        /// PIX entry created through TEF in callTef. Its Ide stays empty until then, and
        /// confirmarForm reuses it instead of building a new PIX entry.
        /// </summary>
        private Movimento_Financeiro financeiroPix = new Movimento_Financeiro();

        /// <summary>
        /// Constructor for the sale screen: the Saida_Config supplies the settings, and the boolean
        /// flags are passed in by the caller.
        /// </summary>
        public SaidaUI_Recebimento(Movimento movimento, Boolean cliente_atraso, Boolean credito, Boolean trococredito, Boolean verificarestoque, Saida_Config configtela)
        {
            this.configTela = configtela;
            this.initializeComponent(movimento, cliente_atraso, credito, trococredito, verificarestoque);

            this.fillForm();
        }

        /// <summary>
        /// Constructor for service orders: the credit, change-in-credit and stock flags come from
        /// the OrdemServicoConfig itself, and configTela stays null.
        /// </summary>
        public SaidaUI_Recebimento(Movimento movimento, Boolean cliente_atraso, OrdemServicoConfig servicoConfig)
        {
            this.ordemServicoConfig = servicoConfig;
            this.initializeComponent(movimento, cliente_atraso, servicoConfig.PermiteCredito, servicoConfig.TrocoEmCredito, servicoConfig.VerificarEstoque);

            this.fillForm();
        }

        /// <summary>
        /// Guards, loads the XAML controls, stores the flags and resets the selections. Because it
        /// is called from the constructors, a thrown ExceptionFP means the window is never created.
        /// </summary>
        public void initializeComponent(Movimento movimento, Boolean cliente_atraso, Boolean credito, Boolean trococredito, Boolean verificarestoque)
        {
            // Bridge-mode guards. A not-yet-effectivated EMITIDO movement is blocked when this
            // machine is the bridge server outside bridge mode and the movement is liberated. In
            // bridge mode, a liberated movement must first have its liberation cancelled on the
            // server.
            if (movimento.isNotEfetivado() && movimento.Status.Equals(Util.Enumerators.Registro.Status.EMITIDO.toInt()) && Login.get.isNotModoBridge && Login.get.BridgeServer && !movimento.isNotLiberado())
                throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge.");
            else if (movimento.isNotEfetivado() && Login.get.ModoBridge && movimento.isLiberado())
                throw new ExceptionFP("Necessário cancelar a liberação no servidor para poder editar o movimento.");
            //bloqueio
            if (movimento.isNotEfetivado() && movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento__Ide.isNotEmpty()))
                throw new ExceptionFP("Não é possível efetivar no MibeVio um movimento recebido no Gourmet ou PDV nesta tela. Utilize o tipo de recebimento como PDV nas configurações desta tela.");

            // Control access below depends on this call, so it has to come after the guards and
            // before any control is touched.
            InitializeComponent();
            bStatus.Content = string.Empty;

            selObject = movimento;
            blnClienteContaAtraso = cliente_atraso;
            blnCredito = credito;
            blnTrocoCredito = trococredito;
            blnVerificarEstoque = verificarestoque;

            selCaixa = new Caixa();
            selBanco = new Banco();
            selAdmin_Cartao = new AdministradoraCartao();
            selAdminCartaoPix = new AdministradoraCartao();
            selConta_Corrente = new ContaBancaria();
            selConta_Corrente_Carteira = new ContaBancariaCarteira();
            //list
            selCheques = new List<Movimento_Financeiro>();
            selCartoes = new List<Movimento_Financeiro>();
            selParcelas = new List<Movimento_Financeiro>();

            txtDinheiro.Focus();
            txtDinheiro.SelectAll();
            txtCredito.EditValue = 0.0M;
            txtAdministradoraCartaoPix.EditValue = string.Empty;
            // TEF buttons for card and PIX are visible only when the active config enables TEF.
            this.btnEnviarTef.Visibility = btnEnviarTefPix.Visibility = (this.configTela?.UtilizarTef ?? this.ordemServicoConfig.UtilizarTef).toVisibility();

            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            // Once the movement's financial side is effectivated, the entry fields and the confirm
            // and TEF buttons are disabled, so the window only displays the payment.
            txtDinheiro.IsEnabled = txtCredito.IsEnabled = txtPix.IsEnabled = txtAdministradoraCartaoPix.IsEnabled = btnConfirmar.IsEnabled = btnEnviarTef.IsEnabled = this.selObject.isNotEfetivadoFinanceiro();
            //setup
            if (((object)this.configTela == null ? this.ordemServicoConfig.TipoParcelamentoPadrao : this.configTela.TipoParcelamentoPadrao).isNotEquals(FinanceiroContaEnumerators.TipoContaEnumerator.BOLETO.toString()))
                Entity.Extensions.selectIndexFromStringValue(this.cbParc_Tipo, (string)((object)this.configTela == null ? this.ordemServicoConfig.TipoParcelamentoPadrao : this.configTela.TipoParcelamentoPadrao));
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                // Every TextEdit selects its whole text on focus. SelectAll is queued through the
                // Dispatcher so it runs after WPF finishes its own focus handling, which would
                // otherwise reset the selection.
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, (RoutedEventHandler)((s, e) => {
                    TextEdit temp = (TextEdit)s;
                    temp.Dispatcher.BeginInvoke((Delegate)new SimpleDelegate(temp.SelectAll));
                }));
            }
        }

        /// <summary>
        /// Escape closes the window; the Closing handler still decides whether the close goes
        /// ahead.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// F2 confirms the payment, the same as the confirm button; Escape closes.
        /// </summary>
        void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                this.confirmarForm();
            }
            else if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Checks run before any entry is built: a cash register is chosen, lblFalta is exactly
        /// zero (from the last calculeRecebidos), cash, credit and bank values are not negative,
        /// and a non-zero PIX has an administrator. MovimentoBLL then validates the movement's own
        /// state.
        /// </summary>
        void validForm()
        {
            if (selCaixa.Codigo == 0) { throw new ExceptionFP("Caixa é obrigatório"); }
            if (decimal.Parse(lblFalta.Label.ToString()) != 0) { throw new ExceptionFP("Falta receber " + lblFalta.Label); }

            if (this.txtDinheiro.getDecimalValue() < 0)
                throw new ExceptionFP("Dinheiro não pode ser negativo.");
            if (this.txtCredito.getDecimalValue() < 0)
                throw new ExceptionFP("Crédito não pode ser negativo.");
            if (this.txtContaValor.getDecimalValue() < 0)
                throw new ExceptionFP("Conta corrente não pode ser negativo.");
            if (this.txtPix.getDecimalValue().isNotZero() && (this.txtAdministradoraCartaoPix.getIntValue().isZero()))
                throw new ExceptionFP("Selecione uma administradora para receber o pix");

            MovimentoBLL.validMovimentoEfetivadoOuMesclado(selObject);
        }

        /// <summary>
        /// Converts the screen into financial entries and closes the sale. Order matters: the
        /// existing entries are cleared first, then client checks run, each payment kind is added,
        /// change is resolved, and fechamentoVenda runs last. Any exception is shown in the status
        /// bar and the window stays open.
        /// </summary>
        void confirmarForm()
        {
            try
            {
                bStatus.Content = string.Empty;
                this.validForm();
                // Called before the entries are rebuilt from the screen, so a retried confirmation
                // does not add the same payments twice.
                MovimentoBLL.removeAllFinanceiro(this.selObject);
                // Term payments (instalments or cheques) are blocked for clients with overdue
                // accounts, checked through the bridge. This applies only when arrears blocking is
                // on and the sale was not released by hand.
                if (this.blnClienteContaAtraso && (!this.selObject.Liberou_Saida && (this.selParcelas.Count > 0 || this.selCheques.Count > 0) && Cli_ForBLL.checkEmAtrasoByBridge(this.selObject.Cli_For, (object)this.configTela == null ? this.ordemServicoConfig.ClientePadrao : this.configTela.ClientePadrao)))
                    throw new ExceptionFP("Cliente possui contas em atraso, não é permitido vender a prazo para clientes com conta em atraso");
                bool? nullable1 = this.configTela == null ? this.ordemServicoConfig.VerificarLimiteCredito : this.configTela.VerificarLimiteCredito;
                bool? nullable2 = this.configTela == null ? this.ordemServicoConfig.NaoVenderSemLimite : this.configTela.NaoVenderSemLimite;
                if (Login.get.ModoBridge)
                    App.initializeSplashScreen("Verificando as informações de crédito do cliente no servidor...");
                // Operator precedence groups this as: not released AND limit check enabled, AND
                // (client limit above zero OR NaoVenderSemLimite), AND there are instalments or
                // cheques, AND the new term total plus the server debt exceeds the limit. Example:
                // limit 1000, server debt 800, instalments 300 gives 1100, which is over the
                // limit.
                if ((!this.selObject.Liberou_Saida & nullable1.GetValueOrDefault() && this.selObject.Cli_For.Limite_Credito > 0M | nullable2.GetValueOrDefault() && (this.selParcelas.Count > 0 || this.selCheques.Count > 0)) && this.selParcelas.Sum(p => p.Valor) + this.selCheques.Sum(i => i.Valor) + Financeiro_ContaBLL.getTotalDebitoServer(this.selObject.Cli_For) > this.selObject.Cli_For.Limite_Credito)
                    throw new ExceptionFP("O total em aberto ultrapassará o limite de crédito disponível do cliente");
                // Hides the splash opened above. If an exception is thrown in between, the catch
                // block hides it.
                if (Login.get.ModoBridge)
                    CommonVr.hideSplashScreen();
                // Change owed, taken from the label that calculeRecebidos last filled.
                Decimal num = App.getDecimalTextBox(this.lblTroco.Label.ToString());
                Decimal dinheiro = App.getDecimalTextBox(this.txtDinheiro.DisplayText);
                // Cash becomes a single entry of type "D" due today; a zero amount adds nothing.
                if (dinheiro > 0)
                {
                    Movimento_Financeiro movimento_Financeiro = new Movimento_Financeiro();
                    movimento_Financeiro.Ide = Guid.NewGuid();
                    movimento_Financeiro.Movimento__Ide = this.selObject.Ide;
                    movimento_Financeiro.Tipo = "D";
                    movimento_Financeiro.Linha = 1;
                    movimento_Financeiro.Total_Linhas = 1;
                    movimento_Financeiro.Vencimento = DateTime.Now.Date;
                    movimento_Financeiro.Valor = dinheiro;
                    selObject.Financeiro.Add(movimento_Financeiro);
                }
                if (selCheques.Count > 0)
                {
                    // Each entry records how many entries of its kind exist, so a set of three
                    // cheques gives Total_Linhas 3 on each.
                    foreach (Movimento_Financeiro tmp in selCheques)
                    {
                        tmp.Total_Linhas = selCheques.Count;
                    }
                    selObject.Financeiro.AddRange(selCheques);
                }
                if (selCartoes.Count > 0)
                {
                    foreach (Movimento_Financeiro tmp in selCartoes)
                    {
                        tmp.Total_Linhas = selCartoes.Count;
                    }
                    selObject.Financeiro.AddRange(selCartoes);
                }
                if (selParcelas.Count > 0)
                {
                    foreach (Movimento_Financeiro tmp in selParcelas)
                    {
                        tmp.Total_Linhas = selParcelas.Count;
                    }
                    selObject.Financeiro.AddRange(selParcelas);
                }
                Decimal credito = App.getDecimalTextBox(this.txtCredito.DisplayText);
                // Customer credit becomes a single entry of type "L". Except for client code 1,
                // the amount may not exceed the available credit shown.
                if (credito > 0)
                {
                    Movimento_Financeiro movimento_Financeiro = new Movimento_Financeiro();
                    movimento_Financeiro.Ide = Guid.NewGuid();
                    movimento_Financeiro.Movimento__Ide = selObject.Ide;
                    movimento_Financeiro.Tipo = "L";
                    movimento_Financeiro.Linha = 1;
                    movimento_Financeiro.Total_Linhas = 1;
                    movimento_Financeiro.Vencimento = DateTime.Now.Date;
                    movimento_Financeiro.Valor = credito;
                    if (!selObject.Cli_For.Codigo.Equals(1) && App.getDecimalTextBox(txtCreditoDisponivel.DisplayText) < credito)
                        throw new ExceptionFP("Valor informado no crédito é superior ao crédito disponível");
                    selObject.Financeiro.Add(movimento_Financeiro);
                }
                Decimal Conta_Valor = App.getDecimalTextBox(this.txtContaValor.DisplayText);
                // The bank-account fields are validated only when a value was entered. The entry
                // of type "I" uses the typed date as its due date.
                if (Conta_Valor > 0)
                {
                    this.validContaCorrente();
                    Movimento_Financeiro movimento_Financeiro = new Movimento_Financeiro();
                    movimento_Financeiro.Ide = Guid.NewGuid();
                    movimento_Financeiro.Movimento__Ide = selObject.Ide;
                    movimento_Financeiro.Tipo = "I";
                    movimento_Financeiro.Linha = 1;
                    movimento_Financeiro.Total_Linhas = 1;
                    movimento_Financeiro.Vencimento = App.getDateTimeEdit(this.txtContaData.DisplayText);
                    movimento_Financeiro.Valor = Conta_Valor;
                    movimento_Financeiro.Conta_Corrente = this.selConta_Corrente;
                    selObject.Financeiro.Add(movimento_Financeiro);
                }
                var totalPix = this.txtPix.getDecimalValue();
                if (totalPix.isGreaterThanZero())
                {
                    // If TEF already produced the PIX entry, that entry is added as is. Otherwise
                    // a PIX entry with the typed amount and the chosen administrator is created.
                    if (financeiroPix.Ide.isNotEmpty())
                        this.selObject.Financeiro.Add(this.financeiroPix);
                    else
                    {
                        Movimento_Financeiro movimento_Financeiro = new Movimento_Financeiro();
                        movimento_Financeiro.Ide = Guid.NewGuid();
                        movimento_Financeiro.Movimento__Ide = this.selObject.Ide;
                        movimento_Financeiro.Tipo = Financeiro_Conta.TIPO.PIX.toStringDescription();
                        movimento_Financeiro.Linha = 1;
                        movimento_Financeiro.Total_Linhas = 1;
                        movimento_Financeiro.Vencimento = DateTime.Now.Date;
                        movimento_Financeiro.Valor = totalPix;
                        movimento_Financeiro.AdministradoraCartao = selAdminCartaoPix;
                        selObject.Financeiro.Add(movimento_Financeiro);
                    }
                }

                // Change is generated only when there are active payments, change is owed, and any
                // product exchange (troca) does not exceed the sale total.
                if (this.selObject.FinanceiroOnlyAtivos.Any() && num.isGreaterThanZero() && this.selObject.getTroca__Total_Final <= this.selObject.Total_Final)
                    MovimentoBLL.createTroco(this.selObject, this.selObject.getTrocoValor(), true);
                // A troca worth more than the sale leaves nothing to receive, so entering any
                // payment is rejected.
                if (this.selObject.Troca__Ide.isNotEmpty() && this.selObject.getTroca__Total_Final > this.selObject.Total_Final && this.selObject.FinanceiroOnlyAtivos.Any())
                    throw new ExceptionFP("Valor da troca é maior do que a venda não há o que receber");
                // Server-side check of credit limit, arrears and SPC for the term amount (cheques
                // plus instalments), using whichever config is active.
                Cli_ForBLL.verificaLimiteCreditoAndAtrasoAndSpcNoServidor(this.selObject, new FormaPagamento(), this.selCheques.Sum(i => i.Valor) + this.selParcelas.Sum(i => i.Valor), this.configTela ?? this.ordemServicoConfig, this.selCheques.isNotEmpty() || this.selParcelas.isNotEmpty());
                Movimento_Financeiro.TIPO tipoTroco = Movimento_Financeiro.TIPO.DINHEIRO;
                // When change is owed and change in credit is allowed, the user picks the change
                // type. If they cancel, the added entries are reverted and the confirmation fails.
                if (num.isGreaterThanZero() && this.blnTrocoCredito)
                {
                    using (TrocaSimplificadaPagamentoUI trocoUI = new TrocaSimplificadaPagamentoUI())
                    {
                        trocoUI.Owner = this;
                        if (trocoUI.ShowDialog().Value)
                            tipoTroco = trocoUI.TipoPagamento;
                        else
                        {
                            Movimento_FinanceiroBLL.revertFinanceiroAdicionado(this.selObject, this.selObject.FinanceiroOnlyAtivos, true);
                            throw new ExceptionFP("Escolha uma opção de troco.");
                        }
                    }
                }
                // The chosen cash register is stored on the movement and on its troca, if there is
                // one, before closing.
                this.selObject.Caixa = this.selCaixa;
                if (this.selObject.hasTroca())
                    this.selObject.Troca.Caixa = this.selCaixa;
                MovimentoBLL.isValidTrocoMaiorQueDinheiro(this.selObject, tipoTroco, num, 0M, null, false);
                // Cleared just before closing, so the Closing handler does not ask to discard
                // payments that fechamentoVenda has just processed.
                this.cancelaRecebimentoAoFechar = false;
                // The dialog result is what fechamentoVenda returns, so the caller learns whether
                // the sale was closed.
                this.DialogResult = new Boolean?(MovimentoBLL.fechamentoVenda(this.selObject, tipoTroco, this.blnVerificarEstoque, false, true));
                this.Close();
            }
            catch (Exception ex)
            {
                // Restores the discard prompt, because the sale was not closed.
                this.cancelaRecebimentoAoFechar = true;
                if (Login.get.ModoBridge)
                    CommonVr.hideSplashScreen();
                // A refused connection gets an extra message box that points to manually releasing
                // the sale, since the server checks could not run.
                if (ex.getExceptionMessage().Equals("O computador remoto recusou a conexão de rede"))
                    System.Windows.MessageBox.Show("Não foi possível verificar limite de crédito e contas em atraso no servidor.\nUtilize a opção \"Liberar Venda\" caso necessário");
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A movement that already has a cash register keeps it. Otherwise a non-zero default from
        /// the config is loaded. In both cases the field is locked; with neither, the field stays
        /// editable and empty.
        /// </summary>
        private void fillCaixasPadrao(int caixaPadrao)
        {
            if (this.selObject.Caixa.Codigo.isGreaterThanZero())
            {
                this.selCaixa = this.selObject.Caixa;
                this.txtCaixa.IsEnabled = false;
            }
            else if (caixaPadrao.isNotZero())
            {
                this.selCaixa = CaixaBLL.get(caixaPadrao);
                this.txtCaixa.IsEnabled = false;
            }
            this.fillCaixa();
        }

        /// <summary>
        /// Resets the pending lists and reloads the form from the movement's active financial
        /// entries, so reopening a movement that already has entries shows them again. Entries are
        /// grouped by their Tipo code into the matching tab.
        /// </summary>
        void fillForm()
        {
            selCheques = new List<Movimento_Financeiro>();
            selCartoes = new List<Movimento_Financeiro>();
            selAdminCartaoPix = new AdministradoraCartao();
            selParcelas = new List<Movimento_Financeiro>();
            this.selCaixa = new Caixa();
            fillCaixasPadrao(this.configTela?.CaixaPadrao ?? this.ordemServicoConfig.CaixaPadrao);
            lblTotal_Final.Label = selObject.Total_Final.ToString("n");
            // All active "D" entries are summed into the cash field.
            txtDinheiro.EditValue = selObject.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("D")).Sum(i => i.Valor);
            this.selCheques.AddRange((IEnumerable<Movimento_Financeiro>)this.selObject.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("C")));
            this.selCartoes.AddRange((IEnumerable<Movimento_Financeiro>)this.selObject.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("T")));
            this.selParcelas.AddRange((IEnumerable<Movimento_Financeiro>)this.selObject.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("P")));
            if (this.selObject.FinanceiroOnlyAtivos.Where(i => i.isPix()).Any())
            {
                // The PIX field shows the sum of the PIX entries, and the administrator is taken
                // from the first one.
                this.txtPix.EditValue = this.selObject.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals(Financeiro_Conta.TIPO.PIX.toStringDescription())).Sum(i => i.Valor);
                this.selAdminCartaoPix = this.selObject.FinanceiroOnlyAtivos.Where(i => i.isPix()).FirstOrDefault().AdministradoraCartao;
            }
            // Only the first "I" entry is loaded into the bank-account tab.
            if (this.selObject.FinanceiroOnlyAtivos.Any(i => i.Tipo.Equals("I")))
            {
                Movimento_Financeiro movimento_Financeiro = this.selObject.FinanceiroOnlyAtivos.FirstOrDefault(i => i.Tipo.Equals("I"));
                this.selConta_Corrente = movimento_Financeiro.Conta_Corrente;
                this.fillContaCorrente();
                this.txtContaValor.EditValue = (object)movimento_Financeiro.Valor;
                this.txtContaData.EditValue = (object)movimento_Financeiro.Vencimento;
            }
            if (!this.selObject.Troca__Ide.Equals(Guid.Empty))
                this.txtTroca.EditValue = (object)this.selObject.getTroca__Total_Final;
            // Credit shows both "L" and CREDITO_RAPIDO entries. When that sum is positive, the
            // troca total is subtracted; for example, 150 of credit with a troca of 50 shows 100.
            this.txtCredito.EditValue = (object)this.selObject.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("L") || i.Tipo.Equals(Financeiro_Conta.TIPO.CREDITO_RAPIDO.toStringDescription())).Sum(i => i.Valor);
            if (this.txtCredito.getDecimalValue() > 0.0M)
                this.txtCredito.EditValue = (object)(this.txtCredito.getDecimalValue() - this.selObject.getTroca__Total_Final);
            // Without credit permission the field is disabled. For a client other than code 1, the
            // available credit comes from the server and caps the field while the financial side
            // is open (a negative balance gives 0). Client code 1 gets a read-only field with the
            // code-bar credit button disabled.
            if (!this.blnCredito)
            {
                this.txtCredito.IsEnabled = false;
            }
            else if (this.blnCredito && !this.selObject.Cli_For.Codigo.Equals(1))
            {
                Decimal totalCreditoServer = Financeiro_ContaBLL.getTotalCreditoServer(this.selObject.Cli_For);
                this.txtCreditoDisponivel.EditValue = (object)totalCreditoServer;
                if (this.selObject.isNotEfetivadoFinanceiro())
                    this.txtCredito.MaxValue = new Decimal?(totalCreditoServer < 0.0M ? 0.0M : totalCreditoServer);
            }
            else
            {
                this.txtCredito.IsReadOnly = true;
                this.compCreditoCodebar.IsEnabled = false;
            }
            // Each grid refresh also calls calculeRecebidos, so the totals match the reloaded
            // lists.
            this.fillListCheques();
            this.fillListCartao();
            this.fillListParc();
            this.fillAdministradoraCartaoPix();
        }

        #region Dinheiro
        /// <summary>
        /// Shows the selected cash register; Codigo 0 leaves the code box empty instead of showing
        /// "0".
        /// </summary>
        void fillCaixa()
        {
            this.txtCaixa.Text = selCaixa.Codigo.ToString();
            this.lblCaixa__Nome.Label = this.selCaixa.Nome;
            if (selCaixa.Codigo == 0)
            {
                this.txtCaixa.Text = string.Empty;
            }
        }

        /// <summary>
        /// Whatever the search returns becomes the selection. A result with Codigo 0 leaves the box
        /// empty.
        /// </summary>
        void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search search = new CaixaUI_Search(start_filtro))
            {
                search.ShowDialog();
                selCaixa = search.selectedObject;
                this.txtCaixa.Text = selCaixa.Codigo.ToString();
                this.lblCaixa__Nome.Label = this.selCaixa.Nome;
                if (search.selectedObject.Codigo == 0)
                {
                    this.txtCaixa.Text = string.Empty;
                }
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchCaixa(this.txtCaixa.Text);
            }
        }

        /// <summary>
        /// A numeric code is looked up through CaixaBLL; an unknown code blanks the box.
        /// Non-numeric or empty input clears the selection.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(this.txtCaixa.Text))
            {
                int i;
                if (int.TryParse(this.txtCaixa.Text, out i))
                {
                    selCaixa = CaixaBLL.get(int.Parse(this.txtCaixa.Text));
                    this.lblCaixa__Nome.Label = this.selCaixa.Nome;
                    if (selCaixa.Codigo == 0)
                    {
                        this.txtCaixa.Text = string.Empty;
                    }
                }
                else
                {
                    selCaixa = new Caixa();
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
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(this.txtCaixa.Text);
        }

        /// <summary>
        /// Recomputes the received total from every payment field and every pending list, then
        /// splits the difference into missing amount and change. Example: total 100, cash 50, cards
        /// 30, PIX 30 gives 110 received, so the difference is -10, change 10 and missing 0,00.
        /// </summary>
        private void calculeRecebidos()
        {
            decimal total = this.lblTotal_Final.Label.toDecimal();
            decimal Dinheiro = this.txtDinheiro.getDecimalValue();
            decimal troca = this.txtTroca.getDecimalValue();
            decimal Credito = this.txtCredito.getDecimalValue();
            decimal Conta_Valor = this.txtContaValor.getDecimalValue();
            decimal pix = this.txtPix.getDecimalValue();
            decimal Cheque_Valor = 0;
            foreach (Movimento_Financeiro tmp in selCheques)
            {
                Cheque_Valor += tmp.Valor;
            }
            decimal Cartao_Valor = 0;
            foreach (Movimento_Financeiro tmp in selCartoes)
            {
                Cartao_Valor += tmp.Valor;
            }
            decimal Parc_Valor = 0;
            foreach (Movimento_Financeiro tmp in selParcelas)
            {
                Parc_Valor += tmp.Valor;
            }
            this.totalRecebido = Dinheiro + Cheque_Valor + Cartao_Valor + Parc_Valor + troca + Credito + Conta_Valor + pix;
            this.lblRecebido.Label = this.totalRecebido.ToString("n");
            decimal num1 = total - this.totalRecebido;
            if (num1 >= 0)
            {
                this.lblFalta.Label = num1.ToString("n");
                this.lblTroco.Label = "0,00";
            }
            else
            {
                this.lblTroco.Label = (num1 * -1).ToString("n");
                this.lblFalta.Label = "0,00";
            }
        }
        /// <summary>
        /// Amount still due, used by the fill buttons. It relies on totalRecebido from the last
        /// calculeRecebidos and never goes below zero: total 100 with 70 received gives "30.00",
        /// and an overpaid sale gives "0.00".
        /// </summary>
        string completaValorRestante()
        {
            Decimal val = this.selObject.Total_Final - this.totalRecebido;
            if (val <= 0)
                val = 0;
            return (val).ToString("n2");
        }

        /// <summary>
        /// Recomputes first so lblFalta is current, then adds the missing amount to the cash
        /// already typed. For example, cash 30 with 20 missing becomes 50. With nothing missing,
        /// the field is reset to zero.
        /// </summary>
        private void compDinheiro_Click(object sender, RoutedEventArgs e)
        {
            this.calculeRecebidos();
            decimal num = decimal.Parse(this.lblFalta.Label.ToString());
            if (num.Equals(new decimal()))
            {
                this.txtDinheiro.EditValue = (object)"0,00";
            }
            else
            {
                decimal decimalTextBox = App.getDecimalTextBox(this.txtDinheiro.DisplayText);
                var result = decimalTextBox + num;

                this.txtDinheiro.EditValue = result.ToString("n");
            }
            this.calculeRecebidos();
        }

        private void txtDinheiro_LostFocus(object sender, RoutedEventArgs e)
        {
            this.calculeRecebidos();
        }

        private void txtDinheiro_KeyUp(object sender, KeyEventArgs e)
        {
            this.calculeRecebidos();
        }

        #endregion

        #region Cheques

        void callSearchBanco(string start_filtro)
        {
            using (BancoUISearch search = new BancoUISearch(start_filtro))
            {
                search.ShowDialog();
                selBanco = search.bancoSelecionado;
                this.txtBanco.Text = selBanco.Codigo.ToString();
                this.lblBanco__Nome.Label = selBanco.Nome;
                if (search.bancoSelecionado.Codigo == 0)
                {
                    this.txtBanco.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// The Down arrow opens the bank search, pre-filtered by the typed text.
        /// </summary>
        private void txtBanco_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key == Key.Down)
            {
                this.callSearchBanco(this.txtBanco.Text);
            }
        }

        /// <summary>
        /// Same lookup rules as the cash register field: a numeric code goes through BancoBLL, an
        /// unknown code blanks the box, and anything else clears the bank.
        /// </summary>
        private void txtBanco_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(this.txtBanco.Text))
            {
                int i;
                if (int.TryParse(this.txtBanco.Text, out i))
                {
                    selBanco = BancoBLL.get(int.Parse(this.txtBanco.Text));
                    this.lblBanco__Nome.Label = selBanco.Nome;
                    if (selBanco.Codigo == 0)
                    {
                        this.txtBanco.Text = string.Empty;
                    }
                }
                else
                {
                    selBanco = new Banco();
                    this.lblBanco__Nome.Label = string.Empty;
                    this.txtBanco.Text = string.Empty;
                }

            }
            else
            {
                this.selBanco = new Banco();
                this.lblBanco__Nome.Label = string.Empty;
                this.txtBanco.Text = string.Empty;
            }
        }

        private void searchBanco_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            this.callSearchBanco(this.txtBanco.Text);
        }

        /// <summary>
        /// Fills the cheque value with the remaining amount; the user then launches it.
        /// </summary>
        private void compCheque_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            this.txtCheque_Valor.EditValue = this.completaValorRestante();
        }

        /// <summary>
        /// A bank is required, the value must be positive, and a due date must be present and not
        /// in the past. 1900-01-01 from App.getDateTimeEdit is treated as no date entered.
        /// </summary>
        void validCheques()
        {
            if (selBanco.Codigo == 0) { throw new ExceptionFP("Selecione o banco"); }
            if (Entity.Extensions.getDecimalValue(this.txtCheque_Valor) <= 0) { throw new ExceptionFP("Valor deve ser maior que zero"); }
            if (App.getDateTimeEdit(this.txtCheque_Vencimento.DisplayText) == new DateTime(1900, 1, 1)) { throw new ExceptionFP("Vencimento é obrigatório"); }
            if (App.getDateTimeEdit(this.txtCheque_Vencimento.DisplayText) < DateTime.Now.Date) { throw new ExceptionFP("Vencimento é anterior a data atual"); }


        }

        /// <summary>
        /// Splits the typed value into the requested number of cheques. Line numbers continue after
        /// the existing cheques, and cheque numbers count up from the typed number (default 1). The
        /// first due date is the typed date passed through FeriadoBLL.proximoDiaUtil; each later
        /// one is shifted by (index-1) times the interval, in months for "M" and in days otherwise.
        /// </summary>
        private void btnChequeLancar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                validCheques();
                int Cheque_Qtde = string.IsNullOrEmpty(this.txtCheque_Qtde.Text) ? 1 : int.Parse(this.txtCheque_Qtde.Text);
                decimal Cheque_Valor = App.getDecimalTextBox(this.txtCheque_Valor.DisplayText);
                decimal Cheque_Value;
                Cheque_Value = 0;
                decimal Cheque_ValueLast = Cheque_Valor;
                // The division is rounded through the "n" format, and the rounding remainder goes
                // to the first cheque. Example: 100 in 3 cheques gives 33.33 each, which totals
                // 99.99, so the first cheque is 33.34.
                if (Cheque_Qtde > 1)
                {
                    Cheque_Value = decimal.Parse((Cheque_Valor / Cheque_Qtde).ToString("n"));
                    Cheque_ValueLast = decimal.Parse(Cheque_Value.ToString("n"));
                    decimal totalCalculadoUnitario = decimal.Parse(Cheque_Value.ToString("n")) * Cheque_Qtde;
                    decimal resto = Cheque_Valor - totalCalculadoUnitario;
                    if (resto != 0)
                        Cheque_ValueLast += resto;
                }
                int Cheque_Intervalo = string.IsNullOrEmpty(this.txtCheque_Intervalo.Text) ? 1 : int.Parse(this.txtCheque_Intervalo.Text);
                string Cheque_Type = this.cbCheque_Intervalo.getStringValue();
                short linha = short.Parse(this.selCheques.Count.ToString());
                int num1 = string.IsNullOrEmpty(this.txtCheque_Numero.Text) ? 1 : int.Parse(this.txtCheque_Numero.Text);

                DateTime procDataInicial = this.txtCheque_Vencimento.toDateTime();
                for (int index = 1; index <= Cheque_Qtde; ++index)
                {
                    Movimento_Financeiro movimento_Financeiro = new Movimento_Financeiro();
                    movimento_Financeiro.Ide = Guid.NewGuid();
                    movimento_Financeiro.Movimento__Ide = this.selObject.Ide;
                    movimento_Financeiro.Tipo = "C";
                    movimento_Financeiro.Linha = (int)short.Parse((linha + (long)index).ToString());
                    movimento_Financeiro.Banco = this.selBanco;
                    movimento_Financeiro.Cheque_Agencia = this.txtCheque_Agencia.Text;
                    movimento_Financeiro.Cheque_Conta = this.txtCheque_Conta.Text;
                    movimento_Financeiro.Cheque_Terceiro = this.txtCheque_Terceiro.Text;
                    if (index == 1)
                    {
                        // Six-digit cheque numbers: a typed 123 gives "000123", "000124",
                        // "000125".
                        movimento_Financeiro.Cheque_Numero = num1.ToString("000000");
                        movimento_Financeiro.Valor = Cheque_ValueLast;
                        movimento_Financeiro.Vencimento = FeriadoBLL.proximoDiaUtil(procDataInicial);
                    }
                    else
                    {
                        movimento_Financeiro.Cheque_Numero = ((long)(num1 + (index - 1))).ToString("000000");
                        movimento_Financeiro.Valor = Cheque_Value;
                        int Days = (index - 1) * Cheque_Intervalo;
                        if (Cheque_Type.Equals("M")) movimento_Financeiro.Vencimento = FeriadoBLL.proximoDiaUtil(procDataInicial.AddMonths(Days)); else movimento_Financeiro.Vencimento = FeriadoBLL.proximoDiaUtil(procDataInicial.AddDays(Days));

                    }
                    this.selCheques.Add(movimento_Financeiro);
                }
                this.fillListCheques();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void fillListCheques()
        {
            this.gridControl_Cheque.DataContext = selCheques;
            this.gridControl_Cheque.RefreshData();
            calculeRecebidos();
        }

        void recalculeLinhas_ListCheques()
        {
            int i = 1;
            foreach (Movimento_Financeiro item in selCheques)
            {
                item.Linha = i;
                i++;
            }
        }

        /// <summary>
        /// Popup_Remove returns a 1-based line, where 0 means remove all. A line beyond the list is
        /// ignored, but the lines are still renumbered and the totals refreshed.
        /// </summary>
        private void btnChequeRemove_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            using (Popup_Remove popup = new Popup_Remove())
            {
                if (popup.ShowDialog().Value == true)
                {
                    int linha = popup.Linha;
                    if (linha == 0)
                    {
                        selCheques.Clear();
                    }
                    else if (linha <= selCheques.Count)
                    {
                        selCheques.RemoveAt(linha - 1);
                    }
                    this.recalculeLinhas_ListCheques();
                    this.fillListCheques();
                }
            }
        }

        #endregion

        #region Cartão

        /// <summary>
        /// The search is limited to card administrators; whatever it returns, including an empty
        /// object, becomes the selection.
        /// </summary>
        void callSearchAdmin_Cartao(string start_filtro)
        {
            try
            {
                using (AdministradoraCartaoUI_Search search = new AdministradoraCartaoUI_Search(start_filtro, FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.CARTAO))
                {
                    search.ShowDialog();
                    selAdmin_Cartao = search.selectedObject;
                    this.fillAdminCartao();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtAdmin_Cartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                this.callSearchAdmin_Cartao(this.txtAdmin_Cartao.Text);
            }
        }

        /// <summary>
        /// The typed code goes through the card-only lookup. Errors show in the status bar instead
        /// of leaving the focus handler.
        /// </summary>
        private void txtAdmin_Cartao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                this.selAdmin_Cartao = AdministradoraCartaoBLL.get(this.txtAdmin_Cartao.getIntValue(), FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.CARTAO);
                this.fillAdminCartao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        void fillAdminCartao()
        {
            this.txtAdmin_Cartao.EditValue = this.selAdmin_Cartao.Codigo.emptyIfZero();
            this.lblAdmin_Cartao__Nome.Label = this.selAdmin_Cartao.Nome;
        }

        private void searchAdmin_Cartao_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            this.callSearchAdmin_Cartao(this.txtAdmin_Cartao.Text);
        }

        private void compCartao_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;

            this.txtCartao_Valor.EditValue = this.completaValorRestante();
        }

        /// <summary>
        /// The TEF path calls this with false, so no card administrator is needed there. A positive
        /// card value or a positive PIX value is enough, which lets the same check serve both card
        /// and PIX TEF.
        /// </summary>
        void validCartoes(Boolean validAdmCartao = true)
        {
            this.bStatus.resetContent();
            if (validAdmCartao && this.selAdmin_Cartao.Codigo.isZero())
                throw new ExceptionFP("Selecione um cartão");
            if (this.txtCartao_Valor.getDecimalValue().isLessThanEqualToZero() && this.txtPix.getDecimalValue().isLessThanEqualToZero())
                throw new ExceptionFP("Valor deve ser maior que 0 (zero)");
        }

        void fillListCartao()
        {
            this.gridControl_Cartao.DataContext = (object)this.selCartoes;
            this.gridControl_Cartao.RefreshData();
            this.calculeRecebidos();
        }

        /// <summary>
        /// Adds one card entry of type "T" due today, with line number count+1 and a quantity
        /// defaulting to 1.
        /// </summary>
        private void btnCartaoLancar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                this.validCartoes();
                Movimento_Financeiro movimento_Financeiro = new Movimento_Financeiro();
                movimento_Financeiro.Ide = Guid.NewGuid();
                movimento_Financeiro.Movimento__Ide = this.selObject.Ide;
                movimento_Financeiro.Tipo = "T";
                movimento_Financeiro.Linha = this.selCartoes.Count + 1;
                movimento_Financeiro.AdministradoraCartao = this.selAdmin_Cartao;
                movimento_Financeiro.Cartao_Qtde = string.IsNullOrEmpty(this.txtCartao_Qtde.Text) ? 1 : int.Parse(this.txtCartao_Qtde.Text);
                movimento_Financeiro.Cartao_Numero = this.txtCartao_Numero.DisplayText;
                movimento_Financeiro.Valor = App.getDecimalTextBox(this.txtCartao_Valor.DisplayText);
                movimento_Financeiro.Vencimento = DateTime.Now.Date;
                this.selCartoes.Add(movimento_Financeiro);
                this.fillListCartao();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void recalculeLinhas_ListCartoes()
        {
            int i = 1;
            foreach (Movimento_Financeiro it in selCartoes)
            {
                it.Linha = i;
                i++;
            }
        }

        private void btnCartaoRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                using (Popup_Remove popup = new Popup_Remove())
                {
                    if (popup.ShowDialog().Value)
                    {
                        var linha = popup.Linha;
                        if (linha.isZero())
                        {
                            if (!selCartoes.Any(i => i.Forma_Pagamento.isTef()) || Login.get.Filial.isTefNotConfigurado() || CommonBLL.callMessageBox(this, "Deseja realmente remover uma transação TEF?", "ATENÇÃO: Valores pagos pelo TEF não serão estornados"))
                            {
                                selCartoes.Clear();
                            }
                        }
                        else if (linha <= selCartoes.Count)
                        {
                            var selected = selCartoes[linha - 1];
                            if (selected.Forma_Pagamento.isNotTef() || Login.get.Filial.isTefNotConfigurado() || CommonBLL.callMessageBox(this, "Deseja realmente remover uma transação TEF?", "ATENÇÃO: Valores pagos pelo TEF não serão estornados"))
                            {
                                selCartoes.Remove(selected);
                            }
                        }
                        this.recalculeLinhas_ListCartoes();
                        this.fillListCartao();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        #endregion

        #region Parcelas

        /// <summary>
        /// Fills the instalment value with the remaining amount.
        /// </summary>
        private void compParc_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;

            this.txtParc_Valor.EditValue = this.completaValorRestante();
        }

        /// <summary>
        /// An instalment type, a positive value and a due date that is present and not in the past
        /// are required. Type "B" also needs the boleto account/carteira.
        /// </summary>
        void validParc()
        {
            if (string.IsNullOrEmpty(Entity.Extensions.getStringValue(this.cbParc_Tipo))) { throw new ExceptionFP("Selecione o tipo de parcelamento"); }
            if (Entity.Extensions.getDecimalValue(this.txtParc_Valor) <= 0) { throw new ExceptionFP("Valor deve ser maior que zero"); }
            if (App.getDateTimeEdit(this.txtParc_Vencimento.DisplayText) == new DateTime(1900, 1, 1)) { throw new ExceptionFP("Vencimento é obrigatório"); }
            if (App.getDateTimeEdit(this.txtParc_Vencimento.DisplayText) < DateTime.Now.Date) { throw new ExceptionFP("Vencimento é anterior a data atual"); }
            if (Entity.Extensions.getStringValue(this.cbParc_Tipo).Equals("B") && this.selConta_Corrente_Carteira.Ide == Guid.Empty) { throw new ExceptionFP("A Conta Corrente do Boleto é obrigatória"); }
        }

        /// <summary>
        /// Works like the cheque split, but rounds with Math.Round(2, AwayFromZero) and records the
        /// instalment type and the boleto account Ide on each entry. Example: 100 in 3 instalments
        /// gives 33.33 each, and the first one is 33.34. With a 30-day interval, instalment 3 falls
        /// 60 days after the first due date before the business-day adjustment.
        /// </summary>
        private void btnParcLancar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                validParc();
                int Parc_Qtde = string.IsNullOrEmpty(this.txtParc_Qtde.Text) ? 1 : int.Parse(this.txtParc_Qtde.Text);
                decimal Parc_Valor = App.getDecimalTextBox(this.txtParc_Valor.DisplayText);
                decimal Parc_Value;
                Parc_Value = 0;
                decimal Parc_ValueLast = Parc_Valor;
                if (Parc_Qtde > 1)
                {
                    Parc_Value = Math.Round(Parc_Valor / Parc_Qtde, 2, MidpointRounding.AwayFromZero);
                    Parc_ValueLast = Parc_Value;
                    decimal Parc_ValueTotal = Parc_Value * Parc_Qtde;
                    decimal Parc_ValueRest = Parc_Valor - Parc_ValueTotal;
                    if (Parc_ValueRest != 0)
                        Parc_ValueLast = Math.Round(Parc_ValueLast + Parc_ValueRest, 2, MidpointRounding.AwayFromZero);
                }
                int Parc_Intervalo = string.IsNullOrEmpty(this.txtParc_Intervalo.Text) ? 1 : int.Parse(this.txtParc_Intervalo.Text);
                string Parc_Type = this.cbParc_Intervalo.getStringValue();
                short linha = short.Parse(this.selParcelas.Count.ToString());
                DateTime procDataInicial = this.txtParc_Vencimento.toDateTime();
                for (int index = 1; index <= Parc_Qtde; ++index)
                {
                    Movimento_Financeiro movimento_Financeiro = new Movimento_Financeiro();
                    movimento_Financeiro.Ide = Guid.NewGuid();
                    movimento_Financeiro.Movimento__Ide = this.selObject.Ide;
                    movimento_Financeiro.Tipo = "P";
                    movimento_Financeiro.Linha = (int)short.Parse((linha + (long)index).ToString());
                    movimento_Financeiro.Tipo_Parcelamento = Entity.Extensions.getStringValue(this.cbParc_Tipo);
                    movimento_Financeiro.Conta_Corrente_Carteira__Ide = this.selConta_Corrente_Carteira.Ide;
                    if (index == 1)
                    {
                        movimento_Financeiro.Valor = Parc_ValueLast;
                        movimento_Financeiro.Vencimento = FeriadoBLL.proximoDiaUtil(procDataInicial);
                    }
                    else
                    {
                        movimento_Financeiro.Valor = Parc_Value;
                        int days = (index - 1) * Parc_Intervalo;
                        if (Parc_Type.Equals("M"))
                            movimento_Financeiro.Vencimento = FeriadoBLL.proximoDiaUtil(procDataInicial.AddMonths(days));
                        else
                            movimento_Financeiro.Vencimento = FeriadoBLL.proximoDiaUtil(procDataInicial.AddDays(days));
                    }
                    this.selParcelas.Add(movimento_Financeiro);
                }
                this.fillListParc();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Rebinds the instalment grid and recomputes the totals.
        /// </summary>
        void fillListParc()
        {
            this.gridControl_Parc.DataContext = selParcelas;
            this.gridControl_Parc.RefreshData();
            calculeRecebidos();
        }

        void recalculeLinhas_ListParc()
        {
            int i = 1;
            foreach (Movimento_Financeiro item in selParcelas)
            {
                item.Linha = i;
                i++;
            }
        }

        /// <summary>
        /// Same removal rules as cheques: 0 clears the list, an out-of-range line is ignored, and
        /// the lines are renumbered.
        /// </summary>
        private void btnParcRemove_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            using (Popup_Remove popup = new Popup_Remove())
            {
                if (popup.ShowDialog().Value == true)
                {
                    int linha = popup.Linha;
                    if (linha == 0)
                    {
                        selParcelas.Clear();
                    }
                    else if (linha <= selParcelas.Count)
                    {
                        selParcelas.RemoveAt(linha - 1);
                    }
                    this.recalculeLinhas_ListParc();
                    this.fillListParc();
                }
            }
        }

        private void txtContaCorrenteBoleto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key == Key.Down)
            {
                this.callSearchContaCorrenteBoleto(this.txtContaCorrenteBoleto.Text);
            }
        }

        /// <summary>
        /// A numeric code loads the account through ContaBancariaCarteiraBLL; anything else clears
        /// it. The display is refreshed either way.
        /// </summary>
        private void txtContaCorrenteBoleto_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(this.txtContaCorrenteBoleto.Text))
            {
                int i;
                if (int.TryParse(this.txtContaCorrenteBoleto.Text, out i))
                    this.selConta_Corrente_Carteira = ContaBancariaCarteiraBLL.get(int.Parse(this.txtContaCorrenteBoleto.Text));
                else
                    this.selConta_Corrente_Carteira = new ContaBancariaCarteira();
            }
            else
                this.selConta_Corrente_Carteira = new ContaBancariaCarteira();
            fillContaCorrenteBoleto();
        }

        private void searchContaCorrenteBoleto_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            this.callSearchContaCorrenteBoleto(this.txtContaCorrenteBoleto.Text);
        }

        void callSearchContaCorrenteBoleto(string start_filtro)
        {
            using (ContaBancariaCarteiraUI_Search search = new ContaBancariaCarteiraUI_Search(start_filtro))
            {
                search.ShowDialog();
                selConta_Corrente_Carteira = search.selectedObject;
                fillContaCorrenteBoleto();
            }
        }

        /// <summary>
        /// The code box is empty when no account is selected. The label shows carteira and convênio
        /// only when Carteira is not an empty string.
        /// </summary>
        void fillContaCorrenteBoleto()
        {
            if (selConta_Corrente_Carteira.Ide.Equals(Guid.Empty))
            {
                this.txtContaCorrenteBoleto.Text = string.Empty;
            }
            else
            {
                this.txtContaCorrenteBoleto.Text = this.selConta_Corrente_Carteira.Codigo.ToString();
            }
            if (selConta_Corrente_Carteira.Carteira != "")
                this.lblContaCorrenteBoleto__Nome.Label = "Carteira: " + this.selConta_Corrente_Carteira.Carteira + " - " +
                "Convênio: " + this.selConta_Corrente_Carteira.Convenio;
            else
                this.lblContaCorrenteBoleto__Nome.Label = string.Empty;


        }

        #endregion

        #region Crédito

        private void txtCredito_LostFocus(object sender, RoutedEventArgs e)
        {
            this.calculeRecebidos();
        }

        /// <summary>
        /// Disabled for client code 1. Otherwise adds the missing amount to the current credit,
        /// capped at the available credit when that is not negative. Example: missing 50, credit 10
        /// and available 40 give 60, which is capped to 40.
        /// </summary>
        private void compCredito_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (selObject.Cli_For.Codigo.Equals(1)) throw new ExceptionFP("Essa opção está desabilitada para o cliente 1. Utilize o PDV ou Gourmet.");

                this.calculeRecebidos();
                decimal num = decimal.Parse(this.lblFalta.Label.ToString());
                if (num.Equals(new decimal()))
                {
                    this.txtCredito.EditValue = (object)0.0M;
                }
                else
                {
                    decimal decimalTextBox = this.txtCreditoDisponivel.DisplayText.toDecimal();
                    decimal Credito = this.txtCredito.getDecimalValue();
                    decimal num2 = Credito + num;
                    if ((decimalTextBox >= 0) && (num2 > decimalTextBox))
                        this.txtCredito.EditValue = decimalTextBox;
                    else
                        this.txtCredito.EditValue = num2;
                }
                this.calculeRecebidos();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)((Exception)ex).getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the customer-credit screen as a child window. Only a confirmed dialog replaces the
        /// credit field with the value it paid.
        /// </summary>
        private void compCreditoCodebar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var tela = new Venda_RapidaUI_CreditoCliente(this.selObject, 0, false);
                var window = App.criaWindow(tela, this);
                bool showDialog = window.ShowDialog().Value;
                if (showDialog)
                {
                    this.txtCredito.EditValue = (object)tela.valorPago;
                    this.calculeRecebidos();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)((Exception)ex).getExceptionMessage();
            }
        }
        #endregion

        #region Conta corrente

        /// <summary>
        /// Whatever the search returns becomes the bank account and is shown through
        /// fillContaCorrente.
        /// </summary>
        void callSearchContaCorrente(string start_filtro)
        {
            using (ContaBancariaUISearch search = new ContaBancariaUISearch(start_filtro))
            {
                search.ShowDialog();
                selConta_Corrente = search.selectedObject;
                fillContaCorrente();
            }
        }

        private void txtContaCorrente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key == Key.Down)
            {
                this.callSearchContaCorrente(this.txtContaCorrente.Text);
            }
        }

        /// <summary>
        /// An empty Ide leaves the code box empty; the name label always follows the selection.
        /// </summary>
        void fillContaCorrente()
        {
            if (selConta_Corrente.Ide.Equals(Guid.Empty))
            {
                this.txtContaCorrente.Text = string.Empty;
            }
            else
            {
                this.txtContaCorrente.Text = this.selConta_Corrente.Codigo.ToString();
            }
            lblContaCorrente__Nome.Label = this.selConta_Corrente.Nome;
        }

        /// <summary>
        /// Numeric input is looked up through ContaBancariaBLL; empty or non-numeric input clears
        /// the account.
        /// </summary>
        private void txtContaCorrente_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(this.txtContaCorrente.Text))
            {
                int i;
                if (int.TryParse(this.txtContaCorrente.Text, out i))
                    this.selConta_Corrente = ContaBancariaBLL.get(int.Parse(this.txtContaCorrente.Text), true);
                else
                    this.selConta_Corrente = new ContaBancaria();
            }
            else
                this.selConta_Corrente = new ContaBancaria();
            fillContaCorrente();
        }

        private void searchContaCorrente_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            this.callSearchContaCorrente(this.txtContaCorrente.Text);
        }

        /// <summary>
        /// Fills the bank-account value with the remaining amount.
        /// </summary>
        private void compContaValor_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            this.txtContaValor.EditValue = this.completaValorRestante();
        }

        /// <summary>
        /// Called from confirmarForm only when a bank value was entered. It needs an account, a
        /// positive value and a date, where 1900-01-01 means no date.
        /// </summary>
        void validContaCorrente()
        {
            if (selConta_Corrente.Ide.Equals(Guid.Empty)) { throw new ExceptionFP("Informe a conta bancária"); }
            if (Entity.Extensions.getDecimalValue(this.txtContaValor) <= 0) { throw new ExceptionFP("Valor de conta bancária deve ser maior que zero"); }
            if (App.getDateTimeEdit(this.txtContaData.DisplayText) == new DateTime(1900, 1, 1)) { throw new ExceptionFP("Informe uma data para o lançamento bancario"); }
        }

        private void txtContaValor_LostFocus(object sender, RoutedEventArgs e)
        {
            this.calculeRecebidos();
        }

        private void txtContaValor_KeyUp(object sender, KeyEventArgs e)
        {
            this.calculeRecebidos();
        }

        #endregion

        #region PIX
        /// <summary>
        /// Same pattern as the cash button: the missing amount is added to the typed PIX value, or
        /// the field is reset when nothing is missing.
        /// </summary>
        private void compPix_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.calculeRecebidos();
                decimal num = this.lblFalta.Label.toDecimal();
                if (num.isZero())
                {
                    this.txtPix.EditValue = "0,00";
                }
                else
                {
                    decimal decimalTextBox = this.txtPix.getDecimalValue();
                    var result = decimalTextBox + num;

                    this.txtPix.EditValue = result.ToString("n");
                }
                this.calculeRecebidos();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtAdministradoraCartaoPix_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callSearchAdminCartaoPix(this.txtAdministradoraCartaoPix.getStringValue());
        }

        /// <summary>
        /// The search is limited to PIX administrators; the result becomes the PIX selection and is
        /// shown in the form.
        /// </summary>
        void callSearchAdminCartaoPix(string start_filtro)
        {
            try
            {
                using (AdministradoraCartaoUI_Search search = new AdministradoraCartaoUI_Search(start_filtro, FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.PIX))
                {
                    search.ShowDialog();
                    selAdminCartaoPix = search.selectedObject;
                    this.fillAdministradoraCartaoPix();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Looks up only when something was typed. Clearing the box keeps the previous PIX
        /// administrator.
        /// </summary>
        private void txtAdministradoraCartaoPix_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                if (this.txtAdministradoraCartaoPix.getStringValue().isNotEmpty())
                {
                    this.selAdminCartaoPix = AdministradoraCartaoBLL.getFull(this.txtAdministradoraCartaoPix.getIntValue(), FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.PIX);
                    this.fillAdministradoraCartaoPix();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchAdministradoraCartaoPix_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                this.callSearchAdminCartaoPix(this.txtAdministradoraCartaoPix.getStringValue());
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        void fillAdministradoraCartaoPix()
        {
            this.txtAdministradoraCartaoPix.EditValue = this.selAdminCartaoPix.Codigo.emptyIfZero();
            this.lblAdminCartaoNomePix.Label = this.selAdminCartaoPix.Nome;
        }
        #endregion

        /// <summary>
        /// Focus is queued at ContextIdle, so it is applied after the tab switch finishes; an
        /// immediate Focus call could be overridden by the tab control.
        /// </summary>
        private void tabDinheiro_GotFocus(object sender, RoutedEventArgs e)
        {
            txtDinheiro.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
            new Action(delegate ()
            {
                txtDinheiro.Focus();
            }));
        }

        private void tabCheque_GotFocus(object sender, RoutedEventArgs e)
        {
            txtBanco.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
            new Action(delegate ()
            {
                txtBanco.Focus();
            }));
        }

        private void tabCartao_GotFocus(object sender, RoutedEventArgs e)
        {
            txtAdmin_Cartao.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
            new Action(delegate ()
            {
                txtAdmin_Cartao.Focus();
            }));
        }

        /// <summary>
        /// When the due date is empty and the client has a base day, the date is pre-filled from
        /// the client's base due date before the field gets focus.
        /// </summary>
        private void tabFinanceiro_GotFocus(object sender, RoutedEventArgs e)
        {
            txtParc_Vencimento.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
            new Action(delegate ()
            {
                if (txtParc_Vencimento.Text == string.Empty)
                    if (selObject.Cli_For.Dia_Base != 0)
                        this.txtParc_Vencimento.EditValue = this.selObject.Cli_For.getDataVencimentoBase;
                txtParc_Vencimento.Focus();
            }));
        }

        private void tabMovConta_GotFocus(object sender, RoutedEventArgs e)
        {
            txtContaCorrente.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
            new Action(delegate ()
            {
                txtContaCorrente.Focus();
            }));
        }

        /// <summary>
        /// The boleto account group is shown only for instalment type "B".
        /// </summary>
        private void cbParc_Tipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (this.cbParc_Tipo.getStringValue().Equals("B"))
                this.LayoutGroupCedente.Visibility = System.Windows.Visibility.Visible;
            else
                this.LayoutGroupCedente.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void tabCredito_GotFocus(object sender, RoutedEventArgs e)
        {
            txtCredito.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
            new Action(delegate ()
            {
                txtCredito.Focus();
            }));
        }

        private void tabPix_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.txtAdministradoraCartaoPix.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                new Action(delegate ()
                {
                    this.txtAdministradoraCartaoPix.selectAllAndFocus();
                }));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region Financeiro PDV
        /// <summary>
        /// Validates without requiring a card administrator, lets the user pick a payment form
        /// filtered to card or PIX, and hands it to callTef. Any failure, including a TEF refusal,
        /// ends in the status bar, and nothing is added.
        /// </summary>
        void callEmiteTef(FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator filtroCartaoPix)
        {
            try
            {
                validCartoes(false);

                using (var search = new FormaPagamentoUISearch(string.Empty, true, filtroCartaoPix))
                {
                    search.Owner = this;
                    search.ShowDialog();

                    if (search.selectedObject.Ide.isEmpty())
                        throw new ExceptionFP("Não foi selecionado uma forma de pagamento para o TEF.");

                    callTef(search.selectedObject);
                }
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Builds a card entry (value and quantity, at least 1) or a PIX entry from the chosen
        /// payment form. When TEF is configured, a card on a POS-PC branch goes through the
        /// integrated POS and anything else through the TEF window. Either one throws on failure,
        /// which skips the add below.
        /// </summary>
        void callTef(FormaPagamento formaPagamento)
        {
            var financeiroAdicionar = formaPagamento.isCartao() ?
                        Movimento_FinanceiroBLL.fillRecebimentoCartao(selObject,
                                                               formaPagamento,
                                                               txtCartao_Valor.getDecimalValue(),
                                                               txtCartao_Qtde.getIntValue().atLeastOne())
                    : MovimentoFinanceiroFactory.pixFromRecebimentoSaidas(this.selObject.Ide, this.txtPix.getDecimalValue(), formaPagamento);
            financeiroAdicionar.Linha = financeiroAdicionar.isCartao() ? selCartoes.Count + 1 : financeiroAdicionar.Linha;
            if (Login.get.Filial.isTefConfigurado())
            {
                if (Login.get.Filial.isTefPosPc() && financeiroAdicionar.isNotPix())
                    callPosIntegrado(financeiroAdicionar);
                else
                    callTefAndShowAdm(financeiroAdicionar, formaPagamento);
            }

            // Cards go into the card list. PIX is kept in financeiroPix for confirmarForm, and the
            // PIX fields are locked so the amount cannot drift from the authorised transaction.
            if (financeiroAdicionar.isCartao())
            {
                this.selCartoes.Add(financeiroAdicionar);
                this.fillListCartao();
            }
            else
            {
                financeiroPix = financeiroAdicionar;
                this.selAdminCartaoPix = financeiroAdicionar.AdministradoraCartao;
                this.fillAdministradoraCartaoPix();
                this.txtPix.IsEnabled = this.txtAdministradoraCartaoPix.IsEnabled = btnEnviarTefPix.IsEnabled = false;
            }
        }

        /// <summary>
        /// Change sent to the TEF window is the entry value minus what is still due on the sale;
        /// for example, 120 against 100 due gives 20. The change type is CREDITO_RAPIDO when the
        /// config allows change in credit, otherwise cash.
        /// </summary>
        private void callTefAndShowAdm(Movimento_Financeiro financeiro, FormaPagamento formaPagamento)
        {
            bool trococredito_ = (this.configTela != null ? this.configTela.TrocoEmCredito : this.ordemServicoConfig.TrocoEmCredito);
            bool clientesSemCadastro_ = (this.configTela != null ? this.configTela.ClienteAtraso : this.ordemServicoConfig.ClienteAtraso);

            Movimento_Financeiro.TIPO tipo = trococredito_ ? Movimento_Financeiro.TIPO.CREDITO_RAPIDO : Movimento_Financeiro.TIPO.DINHEIRO;
            decimal troco = financeiro.Valor - this.selObject.getValorRestanteVenda;
            var tela = new SaidaUI_EnviarTEF(selObject, formaPagamento, financeiro.Valor, tipo, clientesSemCadastro_, true, troco, false, false, financeiro);
            var window = App.criaWindow(tela, this);
            bool operacaoTef = window.ShowDialog().Value;
            if (!operacaoTef)
                throw new ExceptionFP("Operação de TEF não autorizada." + Environment.NewLine + tela.strStatus);
        }

        /// <summary>
        /// If the POS dialog does not return true, the exception it recorded is rethrown to the
        /// caller.
        /// </summary>
        private void callPosIntegrado(Movimento_Financeiro financeiroAdicionar)
        {
            var tela = new PagamentoPosIntegradoUI(financeiroAdicionar, selObject) { Owner = this };
            bool loggedIn = tela.ShowDialog().Value;
            if (!loggedIn)
                throw tela.exception;
        }

        private void btnEnviarTef_Click(object sender, RoutedEventArgs e)
        {
            this.callEmiteTef(filtroCartaoPix: FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.CARTAO);
        }

        private void btnEnviarTefPix_Click(object sender, RoutedEventArgs e)
        {
            this.callEmiteTef(filtroCartaoPix: FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.PIX);
        }
        #endregion

        /// <summary>
        /// While the discard prompt is active and the movement is not effectivated, the user must
        /// confirm. Yes removes all financial entries and closes; No cancels the close. The warning
        /// mentions TEF when TEF is enabled.
        /// </summary>
        private void ThemedWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = false;
            if (this.cancelaRecebimentoAoFechar && this.selObject.isNotEfetivado())
            {

                string informacao = "Todas as informações de pagamento serão perdidas." + (this.configTela?.UtilizarTef ?? this.ordemServicoConfig.UtilizarTef ? "\nATENÇÃO: Valores pagos pelo TEF não serão estornados" : string.Empty);
                if (BLL.CommonBLL.callMessageBox(this, "Deseja realmente cancelar o recebimento?", informacao))
                {
                    MovimentoBLL.removeAllFinanceiro(this.selObject);
                    e.Cancel = false;
                }
                else
                    e.Cancel = true;
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            this.confirmarForm();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
