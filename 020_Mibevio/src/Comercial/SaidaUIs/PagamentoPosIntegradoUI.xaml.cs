/*
 * Runs a card payment through a POS terminal linked to the TEF service. Each constructor first
 * runs initializeComponent, which throws before the window opens if the branch cannot use a POS.
 * On load, the order is sent to whichever POS model the branch uses. The operator then confirms or
 * cancels by button or keyboard. The window reports its outcome only through DialogResult, and on
 * failure it also fills the public exception field, which setException sets just before closing.
 */
using DevExpress.Xpf.Core;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    #region PagamentoPosIntegradoUI
    public partial class PagamentoPosIntegradoUI : ThemedWindow
    {
        #region Propertys
        /// <summary>
        /// Read by the caller after the dialog returns false. It is written only by setException.
        /// </summary>
        public Exception exception;

        private Entity.Movimento_Financeiro financeiro;
        private Entity.Movimento movimento;
        private Entity.Cli_For cliente;
        private Entity.Caixa caixa;
        /// <summary>
        /// Change amount passed to checkPagamento. Only the direct-payment constructor sets it to
        /// anything other than zero.
        /// </summary>
        private decimal troco = 0.00m;

        /// <summary>
        /// Number of confirmation checks that found the payment still pending. It is
        /// pre-incremented, so the first pending check shows 1.
        /// </summary>
        private int qtdeTentativas = 0;
        /// <summary>
        /// True only when the window builds its own financial entry (third constructor). The flag
        /// is forwarded to checkPagamento.
        /// </summary>
        private bool efetuarPagamento = false;
        #endregion

        #region Constructors
        public PagamentoPosIntegradoUI(Entity.Movimento_Financeiro financeiro, Entity.Movimento movimento)
        {
            initializeComponent();
            this.financeiro = financeiro;
            this.movimento = movimento;
        }
        /// <summary>
        /// No movimento here, so sendPedido skips the sale validation and relies on cliente for the
        /// customer.
        /// </summary>
        public PagamentoPosIntegradoUI(Entity.Movimento_Financeiro financeiro, Entity.Caixa caixa, Entity.Cli_For cliente)
        {
            initializeComponent();
            this.financeiro = financeiro;
            this.caixa = caixa;
            this.cliente = cliente;
        }
        /// <summary>
        /// Builds a fresh financial entry from the payment form, its card administrator and the
        /// value. caixa and cliente stay null on this path.
        /// </summary>
        public PagamentoPosIntegradoUI(Entity.Movimento movimento, Entity.FormaPagamento formaPagamento, decimal valor, decimal troco)
        {
            initializeComponent();
            this.movimento = movimento;
            this.troco = troco;

            financeiro = new Entity.Movimento_Financeiro();
            financeiro.Forma_Pagamento = formaPagamento;
            financeiro.AdministradoraCartao = formaPagamento.AdministradoraCartao;
            financeiro.Valor = valor;

            efetuarPagamento = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Controls are created before the checks, and the theme is applied only after all checks
        /// pass.
        /// </summary>
        private void initializeComponent()
        {
            InitializeComponent();

            if (!Entity.Login.get.Filial.Ativar_TEF)
                throw new Util.Exceptions.ExceptionFP("TEF não habilitado para esta filial.");

            // A missing POS serial blocks only the two POS models. Any other TEF model passes
            // through.
            if (!Entity.Login.get.IsEnablePos)
            {
                if (Entity.Login.get.Filial.isTefPosIntegrado())
                    throw new Util.Exceptions.ExceptionFP(Entity.Keys.getTipo__Nome(Entity.Keys.TIPO.TEF_STONEPOS.toShort()) + " - Serial não cadastrado ou inválido");

                if (Entity.Login.get.Filial.isTefSmartTef())
                    throw new Util.Exceptions.ExceptionFP(Entity.Keys.getTipo__Nome(Entity.Keys.TIPO.TEF_SMARTTEF.toShort()) + " - Serial não cadastrado ou inválido");
            }

            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());
        }

        private void sendPedido()
        {
            try
            {
                // The interest is removed before validating, so a value of 105 with 5 of interest
                // is checked as 100.
                if (movimento != null)
                    BLL.MovimentoBLL.validPagamentoTEF(movimento, financeiro.Valor - financeiro.FormaPagamentoJuros, financeiro.Forma_Pagamento);

                financeiro.Movimento_TEF.setTextoVisorPos(movimento, caixa);

                // When no cliente was given, the customer comes from the sale.
                if (Entity.Login.get.Filial.isTefPosIntegrado())
                    BLL.Tef.StonePos.TransacaoVendaStonePosBLL.sendPedidoPos(movimento, financeiro, cliente ?? movimento.Cli_For);
                else if (Entity.Login.get.Filial.isTefSmartTef())
                    BLL.Tef.SmartTef.TransacaoVendaSmartTefBLL.sendPedidoPos(movimento, financeiro);
                else
                    throw new Util.Exceptions.ExceptionFP("Modelo TEF POS não identificado");

                // After a successful send the buttons swap, so the confirm and cancel-order
                // actions become available. ThemedWindow_KeyUp depends on these visibilities.
                btnConfirmarPagamento.Visibility    = Visibility.Visible;
                btnCancelarPedido.Visibility        = Visibility.Visible;
                btnCancelarEnvio.Visibility         = Visibility.Collapsed;
                lbPedido.Content                    = ConstantManager.Messages.StonePosMessageConstant.PedidoCriado;
            }
            catch (Exception ex)
            {
                // The pending order is closed through the Stone POS cancellation before the
                // failure closes the window.
                BLL.Tef.StonePos.CancelamentoVendaStonePosBLL.closePedido(financeiro);
                setException(ex);
            }
        }

        /// <summary>
        /// The order goes out as soon as the window is shown.
        /// </summary>
        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e) => sendPedido();

        /// <summary>
        /// A true result from the model's check closes the window successfully, and false only
        /// updates the attempt counter. If the model is neither, nothing happens.
        /// </summary>
        private void callConfirmarPagamento()
        {
            try
            {
                if (Entity.Login.get.Filial.isTefPosIntegrado())
                    efetuaPagamento(BLL.Tef.StonePos.ConfirmacaoTransacaoStonePosBLL.checkPagamento(movimento, financeiro, efetuarPagamento, troco));
                else if (Entity.Login.get.Filial.isTefSmartTef())
                    efetuaPagamento(BLL.Tef.SmartTef.ConfirmacaoTransacaoSmartTefBLL.checkPagamento(movimento, financeiro, efetuarPagamento, troco));
            }
            catch (Exception ex)
            {
                setException(ex);
            }
        }

        private void callCancelarPedido()
        {
            try
            {
                // The password dialog opens only when the logged user lacks the cancel permission,
                // because the || short-circuits.
                if (BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.Cancelar_TEF, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) ||
                    callLiberarPassword(Entity.Tela.Cancelar_TEF, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                {
                    if (Entity.Login.get.Filial.isTefPosIntegrado())
                        cancelaPosIntegrado();
                    else if (Entity.Login.get.Filial.isTefSmartTef())
                        cancelaPosSmartTef();
                }
            }
            catch (Exception ex)
            {
                setException(ex);
            }
        }

        /// <summary>
        /// Closes as a failure whose exception carries the "cancelled on POS" message.
        /// </summary>
        private void callCancelarEnvioPedido() => setException(new Util.Exceptions.ExceptionFP(ConstantManager.Messages.StonePosMessageConstant.PedidoCanceladoNoPos));

        private void setException(Exception ex)
        {
            exception = ex;
            // Setting DialogResult on a modal window closes it, and a non-null value lets
            // ThemedWindow_Closing allow the close.
            DialogResult = false;
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter is ignored while the confirm button has focus, because the button handles that
            // key itself. When both cancel buttons are visible, Escape cancels the order.
            if (e.Key.Equals(Key.Return) &&
                btnConfirmarPagamento.IsVisible &&
                !btnConfirmarPagamento.IsFocused)
                callConfirmarPagamento();
            else if (e.Key.Equals(Key.Escape) &&
                btnCancelarPedido.IsVisible)
                callCancelarPedido();
            else if (e.Key.Equals(Key.Escape) &&
                btnCancelarEnvio.IsVisible)
                callCancelarEnvioPedido();
        }

        private void btnConfirmarPagamento_Click(object sender, RoutedEventArgs e) => callConfirmarPagamento();

        private void btnCancelarPedido_Click(object sender, RoutedEventArgs e) => callCancelarPedido();

        private void btnCancelarEnvio_Click(object sender, RoutedEventArgs e) => callCancelarEnvioPedido();

        private void ThemedWindow_Closing(object sender, CancelEventArgs e)
        {
            // Blocks closing through the title bar or Alt+F4 until an outcome has been set.
            if (DialogResult == null)
                e.Cancel = true;
        }

        /// <summary>
        /// Uses the barcode-password dialog when the PDV enables it. Otherwise, including when PDV
        /// is null, it uses the user-and-password dialog. It returns whatever the chosen dialog
        /// validated.
        /// </summary>
        private bool callLiberarPassword(Entity.Tela telaPermissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator type = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            var blnValidado = false;

            if (Entity.Login.get.PDV?.UsarSenhaBarras ?? false)
            {
                var inputPassword = new Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa);
                inputPassword.ShowDialog();
                blnValidado = inputPassword.blnValidado;
            }
            else
            {
                var inputUserPassword = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
                inputUserPassword.ShowDialog();
                blnValidado = inputUserPassword.blnValidado;
            }

            return blnValidado;
        }

        private void efetuaPagamento(bool isPago)
        {
            if (isPago)
                DialogResult = true;
            else
                lbPedido.Content = $"{ConstantManager.Messages.StonePosMessageConstant.PagamentoPendente} {++qtdeTentativas}";
        }

        /// <summary>
        /// Closes the order on the Stone POS. If the close succeeds, the label says the order can
        /// no longer be cancelled after payment and the window stays open. Otherwise the window
        /// closes as cancelled.
        /// </summary>
        private void cancelaPosIntegrado()
        {
            var valido = BLL.Tef.StonePos.CancelamentoVendaStonePosBLL.closePedido(financeiro);

            if (valido)
                lbPedido.Content = ConstantManager.Messages.StonePosMessageConstant.CancelamentoIndisponivelAposPagamento;
            else
                callCancelarEnvioPedido();
        }
        private void cancelaPosSmartTef()
        {
            // Any exception from this call reaches callCancelarPedido's handler. Otherwise the
            // window always closes as cancelled.
            BLL.Tef.SmartTef.CancelamentoVendaSmartTefBLL.cancelarPedido(financeiro);
            callCancelarEnvioPedido();
        }
        #endregion
    }
    #endregion
}
