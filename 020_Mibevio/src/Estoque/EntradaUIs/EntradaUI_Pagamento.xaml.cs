/*
 * Records how a stock entry (Movimento) is paid, for either its order or its freight, depending on
 * the finalidade given to the constructor. The constructor loads the entry configuration and picks
 * the default plano de conta, then fillForm spreads the entry's active financial lines of that
 * finalidade across the cash, credit, installment and bank fields. Every edit or "complete" button
 * calls calculeRecebidos, which rewrites the Recebido, Falta and Troco labels; validForm later
 * re-reads lblFalta, so those labels carry state between steps. On confirmation, confirmForm
 * rebuilds the financial lines from the fields and from selParcelas. For PEDIDO it also assigns
 * caixa, plano and centro de custo, effectuates the entry and reloads selObject.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using Util.Extensions;
using MibeVio.Financeiro.ContaBancariaUIs;
using MibeVio.Comercial;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class EntradaUI_Pagamento : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Freight plano de conta code from the configuration, passed to
        /// preencherPlanoContaAndCentroCusto on confirmation regardless of the window's finalidade.
        /// </summary>
        private int contaFrete;
        /// <summary>
        /// Bank account chosen by search, by code on LostFocus, or taken from an existing bank
        /// line; an Ide equal to Guid.Empty is treated as no account selected.
        /// </summary>
        private ContaBancaria selConta_Corrente;
        private Entity.Configs.Entrada_Config config;

        /// <summary>
        /// Public so callers can read it after the window closes; after a PEDIDO confirmation it is
        /// replaced by the entry reloaded from BLL.MovimentoBLL.get.
        /// </summary>
        public Movimento selObject = new Movimento();
        private Caixa selCaixa = new Caixa();
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so it is shared by every instance: once set, later windows skip the
        /// class-handler registration for the rest of the process.
        /// </summary>
        private static bool selectAllHandlerRegistered;
        /// <summary>
        /// Installment lines of this finalidade, either cloned from the entry or generated by
        /// btnParcLancar_Click; only the active ones are counted, shown and copied into
        /// selObject.Financeiro.
        /// </summary>
        private List<Movimento_Financeiro> selParcelas = new List<Movimento_Financeiro>();
        /// <summary>
        /// Decides which existing lines are loaded and deleted, which Finalidade new lines get, and
        /// whether totals use the freight value or Total_Final.
        /// </summary>
        private Movimento_Financeiro.FINALIDADE finalidade = Movimento_Financeiro.FINALIDADE.PEDIDO;
        private bool ignorarDescontoCusto = false;
        private bool adicionarDifalAntecipacaoIcmsCusto = false;
        private PlanoConta1 planoConta = new PlanoConta1();
        private CentroCusto centroCusto = new CentroCusto();

        public EntradaUI_Pagamento(Movimento obj, Movimento_Financeiro.FINALIDADE finalidadeTela, bool ignorarDescontoCusto,bool adicionarDifalAntecipacaoIcmsCusto)
        {
            InitializeComponent();
            bStatus.Content = string.Empty;
            selObject = obj;
            this.ignorarDescontoCusto = ignorarDescontoCusto;
            this.adicionarDifalAntecipacaoIcmsCusto = adicionarDifalAntecipacaoIcmsCusto;
            finalidade = finalidadeTela;
            // The configuration is read once here and reused for the plano defaults, contaFrete
            // and the call to efetivarEntrada.
            config = BLL.Configs.Entrada_ConfigBLL.get();
            contaFrete = config.PlanoContaFrete__Codigo;

            // A freight window uses the configured freight plano code, falling back to the default
            // plan when that code is zero; otherwise the configured PlanoConta1 object is used as
            // is unless its code is zero.
            if (finalidadeTela.Equals(Movimento_Financeiro.FINALIDADE.FRETE))
                planoConta = config.PlanoContaFrete__Codigo.isZero() ? BLL.PlanoConta1BLL.get(Financeiro_Conta.Plano_Conta__Padrao.PlanoConta1.toInt()) : BLL.PlanoConta1BLL.get(config.PlanoContaFrete__Codigo);
            else
                planoConta = config.PlanoConta1.Codigo.isZero() ? BLL.PlanoConta1BLL.get(Financeiro_Conta.Plano_Conta__Padrao.PlanoConta1.toInt()) : config.PlanoConta1;
            centroCusto = config.CentroCusto;

            // Focus and select-all on the cash field happen before fillForm, so the value fillForm
            // writes there replaces the selection.
            txtDinheiro.Focus();
            txtDinheiro.SelectAll();
            fillForm();
            // An entry that is already effectuated can be viewed but not confirmed again from this
            // window.
            biConfirmar.IsEnabled = !selObject.Efetivado;
            // Registers a class-level GotFocus handler for every DevExpress TextEdit; SelectAll is
            // queued on the dispatcher so it runs after the focus event has been handled.
            if (!selectAllHandlerRegistered)
                EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    ((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll));
                }));
            selectAllHandlerRegistered = true;
        }

        /// <summary>
        /// Throws ExceptionFP with the first rule that fails; confirmForm shows the message in the
        /// status bar and leaves the window open.
        /// </summary>
        private void validForm()
        {
            if (selCaixa.Codigo == 0)
                throw new Util.Exceptions.ExceptionFP("Caixa é obrigatório");
            // The label holds text formatted with "n" by calculeRecebidos and is parsed with the
            // current culture. Payment must cover the total exactly, but overpayment passes,
            // because the surplus goes to Troco while Falta shows "0,00".
            if (decimal.Parse(lblFalta.Label.ToString()) != decimal.Zero)
                throw new Util.Exceptions.ExceptionFP("Falta receber " + lblFalta.Label.ToString());
            BLL.MovimentoBLL.validMovimentoEfetivadoOuMesclado(selObject, false);
            // Blocks effectuating an entry with no order conference when the permission check
            // returns true for EfetivarEntradaSemConferenciaPedido; already effectuated entries
            // skip this rule.
            if (selObject.isNotEfetivado() && BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.EfetivarEntradaSemConferenciaPedido) && selObject.MovimentoConferenciaPedido__Ide.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Não é possível efetivar entrada sem conferência de pedido");
        }

        /// <summary>
        /// Rebuilds the entry's financial lines for this finalidade from the form, in the order
        /// cash, generated credit, credit payment, installments, change, then bank. Any exception
        /// stops the sequence, shows its message in bStatus and keeps the window open.
        /// </summary>
        private void confirmForm()
        {
            try
            {
                bStatus.Content = string.Empty;
                validForm();

                // Existing active lines of this finalidade are handed to delAll before new lines
                // are added, so the rebuilt set takes their place instead of adding to them.
                BLL.Movimento_FinanceiroBLL.delAll(selObject.FinanceiroOnlyAtivosByFinalidade(finalidade));
                decimal dinheiro = App.getDecimalTextBox(txtDinheiro.DisplayText);
                // The change amount comes from the label written by calculeRecebidos, not from a
                // field.
                decimal valTroco = App.getDecimalTextBox(lblTroco.Label.ToString());
                if (dinheiro > 0)
                {
                    Movimento_Financeiro fv = new Movimento_Financeiro();
                    fv.Movimento__Ide = selObject.Ide;
                    fv.Tipo = Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription();
                    fv.Tipo_Recebimento = Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription();
                    fv.Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription();
                    fv.Tipo_Parcelamento = Financeiro_Conta.TIPO_CONTA.AVISTA.toStringDescription();
                    fv.Linha = 1;
                    fv.Total_Linhas = 1;
                    fv.Vencimento = DateTime.Now.Date;
                    fv.Finalidade = finalidade.toInt();
                    // The cash line absorbs the change. Example: total 100, cash 50, credit 80
                    // gives Troco 30; 30 < 50, so the cash line is 20 and troco becomes 0. If
                    // troco is not below the cash value, the full cash amount is kept and the
                    // change is recorded separately below.
                    if (valTroco < dinheiro)
                    {
                        fv.Valor = dinheiro - valTroco;
                        valTroco = 0;
                    }
                    else
                        fv.Valor = dinheiro;
                    selObject.Financeiro.Add(fv);
                }

                // Generated-credit line; the txtCredito field is only shown for "DEV" operations.
                decimal valCredito = this.txtCredito.getDecimalValue();
                if (valCredito.isGreaterThanZero())
                {
                    Movimento_Financeiro fv = new Movimento_Financeiro();
                    fv.Movimento__Ide = selObject.Ide;
                    fv.Tipo = Movimento_Financeiro.TIPO.GERAR_CREDITO.toStringDescription();
                    fv.Tipo_Recebimento = Movimento_Financeiro.TIPO.GERAR_CREDITO.toStringDescription();
                    fv.Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription();
                    fv.Linha = 1;
                    fv.Total_Linhas = 1;
                    fv.Vencimento = DateTime.Now.Date;
                    fv.Valor = valCredito;
                    fv.Finalidade = finalidade.toInt();
                    selObject.Financeiro.Add(fv);
                }

                // Line paying with the supplier's existing credit, entered in txtCreditoPagamento.
                decimal valCreditoPagamento = this.txtCreditoPagamento.getDecimalValue();
                if (valCreditoPagamento.isGreaterThanZero())
                {
                    Movimento_Financeiro fv = new Movimento_Financeiro();
                    fv.Movimento__Ide = selObject.Ide;
                    fv.Tipo = Movimento_Financeiro.TIPO.CREDITO.toStringDescription();
                    fv.Tipo_Recebimento = Movimento_Financeiro.TIPO.CREDITO.toStringDescription();
                    fv.Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription();
                    fv.Linha = 1;
                    fv.Total_Linhas = 1;
                    fv.Vencimento = DateTime.Now.Date;
                    fv.Valor = valCreditoPagamento;
                    fv.Finalidade = finalidade.toInt();
                    selObject.Financeiro.Add(fv);
                }

                // Every active installment gets Total_Linhas equal to the active count, and deep
                // copies are added so selObject does not share objects with the window's list.
                if (selParcelas.onlyAtivos().Count > 0)
                {
                    foreach (var p in selParcelas.onlyAtivos())
                        p.Total_Linhas = selParcelas.onlyAtivos().Count;
                    selObject.Financeiro.AddRange(Util.CustomClasses.DeepCopyByExpressionTrees.deepCloneByExpressionTree(selParcelas, null));
                }

                // Whatever change was not absorbed by the cash line is stored as its own line with
                // Tipo "H".
                if (valTroco > 0)
                {
                    Movimento_Financeiro fv = new Movimento_Financeiro();
                    fv.Movimento__Ide = selObject.Ide;
                    fv.Tipo = "H";
                    fv.Linha = 1;
                    fv.Total_Linhas = 1;
                    fv.Vencimento = DateTime.Now.Date;
                    fv.Valor = valTroco;
                    fv.Finalidade = finalidade.toInt();
                    selObject.Financeiro.Add(fv);
                }

                var valorMovContaBanco = App.getDecimalTextBox(txtContaValor.DisplayText);
                // The bank line is only built when a value is typed; validContaCorrente then
                // requires an account and a date or aborts the whole confirmation.
                if (valorMovContaBanco > 0)
                {
                    validContaCorrente();
                    Movimento_Financeiro fv = new Movimento_Financeiro();
                    fv.Movimento__Ide = selObject.Ide;
                    fv.Tipo = "N";
                    fv.Linha = 1;
                    fv.Total_Linhas = 1;
                    fv.Vencimento = App.getDateTimeEdit(txtContaData.DisplayText);
                    fv.Valor = valorMovContaBanco;
                    fv.Conta_Corrente = selConta_Corrente;
                    fv.Finalidade = finalidade.toInt();
                    fv.Descricao = txtDescricaoContaBancaria.DisplayText;
                    selObject.Financeiro.Add(fv);
                }

                // Only an order payment is effectuated here; for other finalidades the rebuilt
                // lines are left only on selObject when the window closes.
                if (finalidade.Equals(Movimento_Financeiro.FINALIDADE.PEDIDO))
                {
                    BLL.Movimento_FinanceiroBLL.preencherPlanoContaAndCentroCusto(selObject.Financeiro, planoConta, contaFrete, centroCusto);
                    selObject.Caixa = selCaixa;
                    // An existing caixa movement is kept; otherwise the open movement for the
                    // chosen caixa and the entry's filial is looked up.
                    selObject.Caixa_MovIde = selObject.Caixa_MovIde.isEmpty() ? BLL.Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(selObject.Caixa.Codigo, selObject.Filial.Codigo, Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Filial) : selObject.Caixa_MovIde;
                    BLL.MovimentoBLL.efetivarEntrada(selObject, this.ignorarDescontoCusto, this.adicionarDifalAntecipacaoIcmsCusto, config, this.txtFatura.getStringValue());
                    // Reloads the entry so selObject reflects the stored state after effectuation.
                    selObject = BLL.MovimentoBLL.get(selObject.Ide);
                }
                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }

        }
        /// <summary>
        /// The entry's own caixa has priority, then the user's default caixa; either one locks the
        /// field, otherwise the field stays empty and editable.
        /// </summary>
        private void fillCaixasPadrao()
        {
            if (selObject.Caixa.Codigo > 0)
            {
                selCaixa = selObject.Caixa;
                txtCaixa.IsEnabled = false;
            }
            else if (Login.get.User.CaixaPadrao.Codigo.isNotZero())
            {
                selCaixa = Login.get.User.CaixaPadrao;
                txtCaixa.IsEnabled = false;
            }
            fillCaixa();
        }


        private bool isWindowForFrete()
        {
            return finalidade.Equals(Movimento_Financeiro.FINALIDADE.FRETE);
        }

        /// <summary>
        /// Sets up the visible groups and tabs, then loads the existing active lines into the
        /// fields. It finishes by refreshing the installment grid (which recalculates the totals)
        /// and filling the plano and centro de custo fields.
        /// </summary>
        private void fillForm()
        {
            // "DEV" operations show the credit-generation group; all others show the
            // credit-payment group along with the available credit.
            if (selObject.Operacao.Tipo.Equals("DEV"))
            {
                lgpCreditoGerar.Visibility = System.Windows.Visibility.Visible;
                lgpCreditoPagamento.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
                fillCreditoCliente();

            // The freight tab is hidden in a freight window or when the entry has no freight
            // value.
            if (isWindowForFrete() || selObject.getValor_Frete.Equals(0))
                tabFrete.Visibility = System.Windows.Visibility.Collapsed;
            else
                tabFrete.Visibility = System.Windows.Visibility.Visible;

            // Resets the installments and caixa so that filling from the entry starts from an
            // empty state.
            selParcelas = new List<Movimento_Financeiro>();
            selCaixa = new Caixa();
            this.fillCaixasPadrao();

            if (isWindowForFrete())
                lblTotal_Final.Label = selObject.getValor_Frete.ToString("n");
            else
                lblTotal_Final.Label = selObject.Total_Final.ToString("n");

            decimal valFrete = 0;
            // Lines of the window's own finalidade go to the form fields. In an order window,
            // freight lines are netted into valFrete, with "H" lines subtracted: a 50 freight line
            // and a 10 "H" line give 40.
            foreach (var fv in selObject.FinanceiroOnlyAtivos)
            {
                if ((!isWindowForFrete() && fv.Finalidade.Equals(Movimento_Financeiro.FINALIDADE.PEDIDO.toInt())) || (isWindowForFrete() && fv.Finalidade.Equals(Movimento_Financeiro.FINALIDADE.FRETE.toInt())))
                    fillFormByFormas(fv);
                else if (!isWindowForFrete() && fv.Finalidade.Equals(Movimento_Financeiro.FINALIDADE.FRETE.toInt()))
                    valFrete += fv.Valor * (fv.Tipo.Equals("H") ? -1 : 1);
            }

            // The freight value is counted as already received by calculeRecebidos.
            txtFrete.EditValue = valFrete;
            this.txtParcCompetencia.EditValue = selObject.getDataCompetenciaNotaEntrada();
            fillListParc();
            fillCentroCustoEntrada();
            fillPlanoEntrada();
            // The delivered column is shown only while the entry is not effectuated.
            colEntregue.Visible = selObject.Efetivado == false;
        }

        /// <summary>
        /// Routes one existing line to the field for its kind. Cash values are assigned, so with
        /// several such lines the last one remains. Credit values are added to whatever the field
        /// already holds.
        /// </summary>
        private void fillFormByFormas(Movimento_Financeiro obj)
        {
            if (obj.isDevolveDinheiro())
                txtDinheiro.Text = obj.Valor.ToString("n");
            else if (obj.isContaPagar())
            {
                // A payable with Tipo_Parcelamento "D" is shown as cash; any other payable is
                // cloned into selParcelas as an installment.
                if (obj.Tipo_Parcelamento.Equals("D"))
                    txtDinheiro.Text = obj.Valor.ToString("n");
                else
                    selParcelas.Add((Movimento_Financeiro)obj.Clone());
            }
            else if (obj.isCreditoCliente() || obj.isGerarCredito() || obj.isCreditoTroca() || obj.isCreditoDevolucao())
                txtCredito.EditValue = this.txtCredito.getDecimalValue() + obj.Valor;
            else if (obj.isPagamentoFornecedorCredito())
                txtCreditoPagamento.EditValue = this.txtCreditoPagamento.getDecimalValue() + obj.Valor;
            else if (obj.isContaBancariaEntrada())
            {
                // A bank line restores the account, its value and the line's Vencimento as the
                // bank date.
                this.selConta_Corrente = obj.Conta_Corrente;
                this.fillContaCorrente();
                txtContaValor.EditValue = obj.Valor;
                txtContaData.EditValue = obj.Vencimento;
            }
        }

        /// <summary>
        /// Shows the selected caixa; code 0 leaves the code field blank instead of showing "0".
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            if (selCaixa.Codigo == 0)
                txtCaixa.Text = string.Empty;
        }

        /// <summary>
        /// Opens the caixa search filtered by the typed text and takes its selectedObject whatever
        /// ShowDialog returned.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (Financeiro.CaixaUIs.CaixaUI_Search form = new Financeiro.CaixaUIs.CaixaUI_Search(start_filtro))
            {
                var ret = form.ShowDialog();
                selCaixa = form.selectedObject;
                txtCaixa.Text = selCaixa.Codigo.ToString();
                lblCaixa__Nome.Label = selCaixa.Nome;
                if (form.selectedObject.Codigo == 0)
                    txtCaixa.Text = string.Empty;
            }
        }

        /// <summary>
        /// The Down arrow opens the search using the current text as the filter.
        /// </summary>
        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callSearchCaixa(txtCaixa.Text);
        }

        /// <summary>
        /// A numeric code is looked up; a lookup returning code 0, non-numeric text or an empty
        /// field all leave no caixa selected and a blank field.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtCaixa.Text))
            {
                int tryValue;
                if (int.TryParse(txtCaixa.Text, out tryValue))
                {
                    selCaixa = BLL.CaixaBLL.get(int.Parse(txtCaixa.Text));
                    lblCaixa__Nome.Label = selCaixa.Nome;
                    if (selCaixa.Codigo == 0)
                        txtCaixa.Text = string.Empty;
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

        private void searchCaixa_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.Text);
        }

        /// <summary>
        /// Recomputes the received, missing and change labels from the fields. Example: total 500,
        /// cash 200, active installments 250 gives Recebido 450, Falta 50,00 and Troco 0,00; with
        /// cash 300, Recebido is 550, Falta 0,00 and Troco 50,00.
        /// </summary>
        private void calculeRecebidos()
        {
            decimal total = isWindowForFrete() ? selObject.getValor_Frete : selObject.Total_Final;

            decimal valor_dinheiro = txtDinheiro.getDecimalValue();
            var valor_credito = txtCredito.getDecimalValue() + txtCreditoPagamento.getDecimalValue(); ;
            var valorMovContaBanco = txtContaValor.getDecimalValue();
            // The freight field counts toward the received total.
            var valorFrete = txtFrete.getDecimalValue();
            var valor_parc = selParcelas.onlyAtivos().Sum(i => i.Valor);
            var valTotalRecebido = (valor_dinheiro + valor_credito + valor_parc + valorMovContaBanco + valorFrete);

            lblRecebido.Label = valTotalRecebido.ToString("n");
            decimal val_falta = total - (valTotalRecebido);

            if (val_falta >= 0)
            {
                lblFalta.Label = val_falta.ToString("n");
                lblTroco.Label = "0,00";
            }
            else
            {
                lblTroco.Label = Math.Abs(val_falta).ToString("n");
                lblFalta.Label = "0,00";
            }
        }

        /// <summary>
        /// Recalculates first so Falta is current, then adds it to the cash value (70 cash with 30
        /// missing becomes 100) and recalculates so Falta becomes zero.
        /// </summary>
        private void compDinheiro_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            calculeRecebidos();
            decimal valFalta = decimal.Parse(lblFalta.Label.ToString());
            decimal valCompDinheiro = App.getDecimalTextBox(txtDinheiro.DisplayText);
            decimal val = valCompDinheiro + valFalta;
            txtDinheiro.Text = val.ToString("n");
            calculeRecebidos();
        }

        private void txtDinheiro_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        private void txtDinheiro_KeyUp(object sender, KeyEventArgs e)
        {
            calculeRecebidos();
        }

        /// <summary>
        /// Proposes the missing amount as the value to split into installments.
        /// </summary>
        private void compParc_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            txtParc_Valor.EditValue = lblFalta.Label.toDecimal(",", ".");
        }

        /// <summary>
        /// Requires a non-zero value and a due date; the date 1900-01-01 is compared against as "no
        /// date", and a date before today is rejected.
        /// </summary>
        private void validParc()
        {
            if (App.getDecimalTextBox(txtParc_Valor.DisplayText) == 0)
                throw new Util.Exceptions.ExceptionFP("Valor deve ser maior que zero");
            if (App.getDateTimeEdit(txtParc_Vencimento.DisplayText) == new DateTime(1900, 1, 1))
                throw new Util.Exceptions.ExceptionFP("Vencimento é obrigatório");
            if (App.getDateTimeEdit(txtParc_Vencimento.DisplayText) < DateTime.Now.Date)
                throw new Util.Exceptions.ExceptionFP("Vencimento é anterior a data atual");
        }

        /// <summary>
        /// Splits the entered value into installments. A non-numeric quantity or interval makes
        /// int.Parse throw, and that goes to the MessageBox branch rather than the status bar.
        /// </summary>
        private void btnParcLancar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                validParc();
                int qtdeParc = string.IsNullOrEmpty(txtParc_Qtde.Text) ? 1 : int.Parse(txtParc_Qtde.Text);
                decimal valParc = App.getDecimalTextBox(this.txtParc_Valor.DisplayText);
                decimal valor_parc_normal = 0;
                decimal valor_parc_final = valParc;
                if (qtdeParc > 1)
                {
                    // The first installment takes the rounding difference. Example: 100 in 3 gives
                    // 33.33 each, 99.99 in total, diff 0.01, so the first is 33.34 and the others
                    // 33.33.
                    valor_parc_normal = decimal.Round(valParc / qtdeParc, 2, MidpointRounding.AwayFromZero);
                    valor_parc_final = valor_parc_normal;
                    decimal valorCalcNormal = valor_parc_normal * qtdeParc;
                    decimal diff = valParc - valorCalcNormal;
                    if (diff != 0)
                        valor_parc_final = decimal.Round(valor_parc_final + diff, 2, MidpointRounding.AwayFromZero);
                }
                // An empty interval means 1; "M" counts the interval in months, and any other
                // value counts it in days.
                int qtdeDias = string.IsNullOrEmpty(txtParc_Intervalo.Text) ? 1 : int.Parse(txtParc_Intervalo.Text);
                string tipoIntervalo = this.cbParc_Intervalo.getStringValue();
                short lastLinhaParc = short.Parse(selParcelas.onlyAtivos().Count.ToString());
                DateTime datePaiParc = txtParc_Vencimento.toDateTime();
                for (int i = 1; i <= qtdeParc; i++)
                {
                    Movimento_Financeiro fv = new Movimento_Financeiro();
                    fv.Movimento__Ide = selObject.Ide;
                    fv.Tipo = "G";
                    fv.Linha = short.Parse((lastLinhaParc + i).ToString());
                    fv.Tipo_Parcelamento = "O";
                    fv.Finalidade = finalidade.toInt();
                    fv.Descricao = this.txtDescricaoParcelamento.DisplayText;
                    fv.DataCompetencia = txtParcCompetencia.getDateTimeValue();
                    fv.Entregue = chkEntregue.IsChecked.Value;
                    // The first installment falls due on the base date; installment i falls due
                    // (i-1)×interval later. Each date is moved by proximoDiaUtil, so with a 30-day
                    // interval and 3 installments the dates are day 0, +30 and +60, each adjusted.
                    if (i == 1)
                    {
                        fv.Valor = valor_parc_final;
                        fv.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(datePaiParc);
                    }
                    else
                    {
                        fv.Valor = valor_parc_normal;
                        int qtdeDiasCalc = ((i - 1) * qtdeDias);
                        if (tipoIntervalo.Equals("M"))
                            fv.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(datePaiParc.AddMonths(qtdeDiasCalc));
                        else
                            fv.Vencimento = BLL.FeriadoBLL.proximoDiaUtil(datePaiParc.AddDays(qtdeDiasCalc));
                    }
                    selParcelas.Add(fv);
                }

                fillListParc();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Rebinds the grid to the active installments and recalculates the totals, so every change
        /// to selParcelas should end with this call.
        /// </summary>
        private void fillListParc()
        {
            gridControl_Parc.DataContext = selParcelas.onlyAtivos();
            gridControl_Parc.RefreshData();
            calculeRecebidos();
        }

        /// <summary>
        /// Asks for a line number and passes it with the active installments to delByLinha, then
        /// refreshes the grid and totals.
        /// </summary>
        private void btnParcRemove_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                using (Comercial.Popup_Remove form = new Comercial.Popup_Remove(false))
                {
                    if (form.ShowDialog().Value)
                    {
                        BLL.Movimento_FinanceiroBLL.delByLinha(selParcelas.onlyAtivos(), form.Linha);
                        fillListParc();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biConfirmar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            confirmForm();
        }

        /// <summary>
        /// Adds the current missing amount to the generated-credit field, recalculating before and
        /// after as compDinheiro_Click does.
        /// </summary>
        private void compCredito_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            calculeRecebidos();
            decimal valFalta = decimal.Parse(lblFalta.Label.ToString());
            decimal valorCredito = App.getDecimalTextBox(txtCredito.DisplayText);
            decimal val = valorCredito + valFalta;
            txtCredito.EditValue = val;
            calculeRecebidos();
        }

        private void txtCredito_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        private void txtCredito_KeyUp(object sender, KeyEventArgs e)
        {
            calculeRecebidos();
        }

        /// <summary>
        /// Takes the search's selectedObject whatever the dialog returned and shows it.
        /// </summary>
        private void callSearchContaCorrente(string start_filtro)
        {
            using (Financeiro.ContaBancariaUIs.ContaBancariaUISearch form = new Financeiro.ContaBancariaUIs.ContaBancariaUISearch(start_filtro))
            {
                var ret = form.ShowDialog();
                selConta_Corrente = form.selectedObject;
                fillContaCorrente();
            }
        }
        private void txtContaCorrente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key == Key.Down)
            {
                this.callSearchContaCorrente(txtContaCorrente.Text);
            }
        }
        /// <summary>
        /// An account with an empty Ide shows a blank code; the name label is always taken from the
        /// selected object.
        /// </summary>
        private void fillContaCorrente()
        {
            if (selConta_Corrente.Ide.Equals(System.Guid.Empty))
                txtContaCorrente.Text = string.Empty;
            else
                txtContaCorrente.Text = selConta_Corrente.Codigo.ToString();
            lblContaCorrente__Nome.Label = selConta_Corrente.Nome;
        }

        /// <summary>
        /// A numeric code is looked up; empty or non-numeric text leaves a new, empty ContaBancaria
        /// as the selection.
        /// </summary>
        private void txtContaCorrente_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtContaCorrente.Text))
            {
                int tryValue;
                if (int.TryParse(txtContaCorrente.Text, out tryValue))
                    selConta_Corrente = BLL.ContaBancariaBLL.get(int.Parse(txtContaCorrente.Text), true);
                else
                    selConta_Corrente = new ContaBancaria();
            }
            else
                selConta_Corrente = new ContaBancaria();
            fillContaCorrente();
        }

        private void searchContaCorrente_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchContaCorrente(txtContaCorrente.Text);
        }

        /// <summary>
        /// Reads lblFalta as last computed, without recalculating first, adds it to the bank value
        /// and then recalculates.
        /// </summary>
        private void compContaValor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            bStatus.Content = string.Empty;
            decimal valFalta = decimal.Parse(lblFalta.Label.ToString());
            decimal valCompDinheiro = App.getDecimalTextBox(txtContaValor.DisplayText);
            decimal val = valCompDinheiro + valFalta;
            txtContaValor.Text = val.ToString("n");
            calculeRecebidos();
        }

        /// <summary>
        /// Used only by confirmForm when a bank value is present; throws the first missing
        /// requirement.
        /// </summary>
        private void validContaCorrente()
        {
            if (selConta_Corrente.Ide.Equals(System.Guid.Empty))
                throw new Util.Exceptions.ExceptionFP("Informe a conta bancária");
            if (App.getDecimalTextBox(txtContaValor.DisplayText) == 0)
                throw new Util.Exceptions.ExceptionFP("Valor de conta bancária deve ser maior que zero");
            if (App.getDateTimeEdit(txtContaData.DisplayText) == new DateTime(1900, 1, 1))
                throw new Util.Exceptions.ExceptionFP("Informe uma data para o lançamento bancario");
        }

        private void txtContaValor_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            calculeRecebidos();
        }

        private void txtContaValor_KeyUp(object sender, KeyEventArgs e)
        {
            calculeRecebidos();
        }

        /// <summary>
        /// Focus is moved at ContextIdle priority so it runs after the tab switch has finished
        /// processing.
        /// </summary>
        private void tabMovConta_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
              () =>
              {
                  txtContaCorrente.Focus();
              }));
        }

        private void txtCreditoPagamento_LostFocus(object sender, RoutedEventArgs e) => calculeRecebidos();

        /// <summary>
        /// Adds the missing amount to the credit-payment field, parsing the label with "," as the
        /// decimal separator.
        /// </summary>
        private void compCreditoPagamento_Click(object sender, RoutedEventArgs e)
        {
            calculeRecebidos();
            var falta = lblFalta.Label.toDecimal(",", ".");
            var totalCredito = this.txtCreditoPagamento.getDecimalValue();
            txtCreditoPagamento.EditValue = totalCredito + falta;
            calculeRecebidos();
        }

        /// <summary>
        /// F2 confirms like the toolbar button; Escape closes the window without rebuilding any
        /// lines.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                this.confirmForm();
            else if (e.Key.Equals(Key.Escape))
                Close();
        }

        /// <summary>
        /// Shows the credit-payment group and the total credit available for the entry's client or
        /// supplier.
        /// </summary>
        private void fillCreditoCliente()
        {
            lgpCreditoGerar.Visibility = System.Windows.Visibility.Collapsed;
            lgpCreditoPagamento.Visibility = System.Windows.Visibility.Visible;
            txtCreditoDisponivel.EditValue = BLL.Financeiro_ContaBLL.getTotalCreditoServer(selObject.Cli_For);
        }

        private void txtPlanoEntrada_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchPlanoEntrada(txtPlanoEntrada.getStringValue());
        }

        /// <summary>
        /// Replaces the plano with the lookup result for the typed code and redisplays it;
        /// confirmForm uses whatever is selected at that moment.
        /// </summary>
        private void txtPlanoEntrada_LostFocus(object sender, RoutedEventArgs e)
        {
            planoConta = BLL.PlanoConta1BLL.get(txtPlanoEntrada.getIntValue());
            this.fillPlanoEntrada();
        }

        private void searchPlanoEntrada_Click(object sender, RoutedEventArgs e) => callSearchPlanoEntrada(txtPlanoEntrada.getStringValue());

        /// <summary>
        /// Shows errors from the search in the status bar instead of letting them escape the event
        /// handler.
        /// </summary>
        public void callSearchPlanoEntrada(string startFiltro)
        {
            try
            {
                using (Financeiro.PlanoConta1UISearch form = new Financeiro.PlanoConta1UISearch(startFiltro, PlanoConta3.TIPO.TODOS, Keys.TIPO.Visao))
                {
                    form.ShowDialog();
                    planoConta = form.selObject;
                    this.fillPlanoEntrada();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Code 0 is shown as an empty field.
        /// </summary>
        private void fillPlanoEntrada()
        {
            txtPlanoEntrada.EditValue = planoConta.Codigo.emptyIfZero();
            lblPlanoEntrada__Nome.Label = planoConta.Nome;
        }

        private void txtCentroCustoEntrada_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCentroCusto(txtCentroCustoEntrada.getStringValue());
        }

        /// <summary>
        /// Replaces the centro de custo with the lookup result for the typed code and redisplays
        /// it.
        /// </summary>
        private void txtCentroCustoEntrada_LostFocus(object sender, RoutedEventArgs e)
        {
            centroCusto = BLL.CentroCustoBLL.get(txtCentroCustoEntrada.getIntValue(), false);
            this.fillCentroCustoEntrada();
        }

        private void searchCentroCustoEntrada_Click(object sender, RoutedEventArgs e) => callSearchCentroCusto(txtCentroCustoEntrada.getStringValue());

        /// <summary>
        /// Takes the search's selectedObject after the dialog closes and shows it; errors go to the
        /// status bar.
        /// </summary>
        public void callSearchCentroCusto(string startFiltro)
        {
            try
            {
                using (Financeiro.CentroCustoUIs.CentroCustoUISearch form = new Financeiro.CentroCustoUIs.CentroCustoUISearch(startFiltro, false))
                {
                    form.ShowDialog();
                    centroCusto = form.selectedObject;
                    this.fillCentroCustoEntrada();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillCentroCustoEntrada()
        {
            txtCentroCustoEntrada.EditValue = centroCusto.Codigo.emptyIfZero();
            lblCentroCustoEntrada__Nome.Label = centroCusto.Nome;
        }

        /// <summary>
        /// Releases nothing; it exists so the window satisfies IDisposable.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
