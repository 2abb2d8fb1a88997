/*
 * Collects the data for a Pix withdrawal and records it against the user's open cash register.
 * Clicking a field opens a sub-screen, and the sub-screens call back into the recebe methods to
 * fill in the debited amount, the credited amount, the description or the payment method. Confirm
 * loads the open PDV cash movement and validates every input. When the chosen payment method is
 * TEF, it first runs a TEF dialog, and a refusal aborts the operation. It then calls
 * Financeiro_Caixa_MovBLL.pixSaqueTransaction, restores the default theme and shows the main
 * layout. Any failure leaves the screen open and shows the full exception message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using Entity.Factory;
using Gourmet.InputView.PixSaque;
using Util.Extensions;
using Entity.Enumerators.FormaPagamentoEnumerators;
using MibeVio;
using static Entity.Extensions;
using Entity.ViewModel;
using MibeVio.Comercial;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;
using Theme = Entity.Enumerators.Theme;

namespace Gourmet.InputView
{
    /// <summary>
    /// Interaction logic for PixSaqueUI.xaml
    /// </summary>
    public partial class PixSaqueUI : UserControl
    {
        public TecladoLoginUI TecladoLogin = null;
        private Principal principal;
        /// <summary>
        /// Starts as an empty object, so its Ide stays empty until recebeFormaPagamento stores the
        /// user's choice. Validation rejects it until then.
        /// </summary>
        private Entity.FormaPagamento formaPagamento = new FormaPagamento();
        private Financeiro_Caixa_Mov caixaAberto = new Financeiro_Caixa_Mov();
        private InformaValorPixUI telaInformaValor;
        private DescricaoPixUI telaDescricaoPix;
        private FormaPagamentoSearchUI telaFormaPagamento;

        public PixSaqueUI(Principal principal) {
            InitializeComponent();

            this.principal = principal;
            Principal.changeTheme(this, Theme.WHITE);
            principal.configInputView(this);
        }

        #region Events

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) {
            try {
                // Must be loaded before validation, because isValidPixSaque checks this movement's
                // Caixa__Ide.
                caixaAberto = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.PDV);
                isValidPixSaque();

                // When the payment method is not TEF, this empty movement is what is passed to the
                // transaction.
                var movimentoFinanceiro = new Movimento_Financeiro();

                if (formaPagamento.Ide.isNotEmpty() && formaPagamento.isTef())
                {
                    // Built from the credited amount, the payment method's card administrator and
                    // today's date with no time part.
                    movimentoFinanceiro = MovimentoFinanceiroFactory.createMovimentoFinanceiroPix(txtValorCreditado.getDecimalValue(), formaPagamento.AdministradoraCartao, DateTime.Now.Date,
                        1);

                    // The TEF dialog receives the same credited amount and the movement built
                    // above, with the withdrawal type.
                    var w = new SaidaUI_EnviarTEF(new Movimento(), formaPagamento, txtValorCreditado.getDecimalValue(), Movimento_Financeiro.TIPO.SAQUE, false, true, 0,
                        false, false, movimentoFinanceiro, true);

                    Window window = MibeVio.App.criaWindow(w, principal);
                    // A refused dialog throws an exception that carries the dialog's status text.
                    // No transaction is recorded, because pixSaqueTransaction only runs after this
                    // block.
                    if (window.ShowDialog().Value == false)
                        throw new Util.Exceptions.ExceptionFP("Operação de TEF não autorizada." + Environment.NewLine + w.strStatus);
                }

                // Sends both amounts, the description, the movement, the default client from the
                // login and the card administrator in one call.
                Financeiro_Caixa_MovBLL.pixSaqueTransaction(caixaAberto, Login.get.User, txtValorCreditado.getDecimalValue(), txtValorTotalPix.getDecimalValue(),
                    txtDescricaoPix.getStringValue(), movimentoFinanceiro, Login.get.Gourmet.ClientePadraoObj, formaPagamento.AdministradoraCartao);

                Principal.changeTheme(this, Theme.DEFAULT);
                principal.showLayoutTelas();
            }
            catch (Exception ex){
                principal.setResult(ex.getCompleteExceptionMessage());
            }
        }

        /// <summary>
        /// Checks run in this order, and the first failure throws. The last check requires the
        /// credit to be at least the debit. For example, a debit of 100 with a credit of 90 fails,
        /// while a credit of 100 or 110 passes.
        /// </summary>
        private void isValidPixSaque() {
            if (txtValorTotalPix.getDecimalValue().isZero() || txtValorCreditado.getDecimalValue().isZero())
                throw new Exception("É obrigatório informar o valor do pix saque");

            if (formaPagamento.Ide.isEmpty())
                throw new Exception("É obrigatório informar a forma de pagamento");

            if (caixaAberto.Caixa__Ide.isEmpty())
                throw new Exception("É necessário abrir o caixa do usuário");

            if (txtDescricaoPix.getStringValue().isEmpty())
                throw new Exception("Descrição é obrigatório");

            if (txtValorCreditado.getDecimalValue() < txtValorTotalPix.getDecimalValue())
                throw new Exception("Valor creditado menor que valor debitado do pix saque");
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e) {
            Principal.changeTheme(this, Theme.DEFAULT);
            principal.showLayoutTelas();
        }

        bool buttonResized = false;
        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        private void txtValorTotalPix_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            // Marking the event handled keeps the click from reaching the editor, since the value
            // arrives later through recebeValorDebito.
            telaInformaValor = new InformaValorPixUI(principal, "Informe o valor do saque", this, true);
            e.Handled = true;
        }

        /// <summary>
        /// The search screen makes itself the current view on construction, and it calls
        /// recebeFormaPagamento when a row is confirmed.
        /// </summary>
        private void txtFormePagamento_PreviewMouseDown(object sender, MouseButtonEventArgs e) => telaFormaPagamento = new FormaPagamentoSearchUI(principal, this);

        private void txtDescricaoPix_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            telaDescricaoPix = new DescricaoPixUI(principal, this, txtDescricaoPix.getStringValue());
            e.Handled = true;
        }

        private void txtValorCreditado_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            telaInformaValor = new InformaValorPixUI(principal, "Informe o valor a ser creditado", this, false);
            e.Handled = true;
        }

        private void txtFormaPagamento_KeyDown(object sender, KeyEventArgs e){
            // Pressing the Down arrow opens the same payment method search as clicking the field.
            if(e.Key.Equals(Key.Down))
                new FormaPagamentoSearchUI(principal, this);
        }

        #endregion

        /// <summary>
        /// Setting the debit also copies it into the credit, so the two start equal and pass the
        /// credit-versus-debit check. recebeValorCredito changes only the credit.
        /// </summary>
        public void recebeValorDebito(decimal valor) => txtValorTotalPix.EditValue = txtValorCreditado.EditValue = valor;

        public void recebeValorCredito(decimal valor) => txtValorCreditado.EditValue = valor;

        public void recebeDescricao(string descricao) => txtDescricaoPix.EditValue = descricao;

        /// <summary>
        /// Keeps the whole object for the confirm step and shows its Descricao on the label.
        /// </summary>
        public void recebeFormaPagamento(FormaPagamento formaPagamento){
            lblFormaPagamento.Label = formaPagamento.Descricao;
            this.formaPagamento = formaPagamento;
        }
    }
}
