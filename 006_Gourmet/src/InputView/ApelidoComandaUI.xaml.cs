/*
 * Lets the user set a temporary nickname for a table's comanda and optionally attach a client to
 * it. The constructor applies the dark theme and pre-fills the field with the current nickname.
 * Confirming with the button or the Return key saves through MesaBLL and then closes. Errors keep
 * the view open and go to principal.setResult. Attaching a client happens at once, or waits behind
 * a user-and-password prompt; in that case the client is held in clienteInformado until
 * informaClienteForComandaLiberado attaches it. Closing always restores the blue theme and can
 * reopen the quick-sale view for the same table.
 */
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using WpfKb.Controls;
using DevExpress.Xpf.Editors;
using Util;
using Util.Extensions;
using BLL;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Theme = Entity.Enumerators.Theme;

namespace Gourmet.InputView {

    public partial class ApelidoComandaUI : UserControl {
        Principal principal;
        private Mesa mesa;
        private Cli_For clienteInformado;
        private bool buttonResized = false;
        /// <summary>
        /// When true, closing also calls principal.callVendaRapidaUI for the same mesa, not only
        /// principal.showLayoutTelas.
        /// </summary>
        private bool openMesaViewAfterClosing = false;

        public ApelidoComandaUI(Principal principal, Mesa mesa, bool openMesaViewAfterClosing = false) => initializeWindow(principal,mesa, openMesaViewAfterClosing);

        private void initializeWindow(Principal principal, Mesa mesa, bool openMesaViewAfterClosing = false) {
            InitializeComponent();
            this.principal               = principal;
            this.mesa                    = mesa;
            this.openMesaViewAfterClosing = openMesaViewAfterClosing;
            Principal.changeTheme(this, Theme.Preto);
            principal.configInputView(this);
            lblTituloTextArea.Content = "Informe o nome temporário desta comanda";
            txtApelidoComanda.EditValue = mesa.ApelidoComanda;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => callUpdateApelidoComanda();

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => closeAndSetTheme();

        private void closeAndSetTheme() {
            principal.changeTheme(Theme.Azul);
            principal.showLayoutTelas();
            if (openMesaViewAfterClosing) principal.callVendaRapidaUI(mesa);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // The returned flag is stored and passed back in on later Loaded events, so
            // resizeSimpleButtons gets the state from the previous load.
            buttonResized = App.resizeSimpleButtons(this, buttonResized);
            txtApelidoComanda.Focus();
        }

        private void txtApelidoComanda_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) callUpdateApelidoComanda();
        }

        /// <summary>
        /// The view closes only after the update returns. If the update throws, the view stays open
        /// with the typed text and the exception goes to principal.setResult.
        /// </summary>
        private void callUpdateApelidoComanda() {
            try {
                MesaBLL.updateApelidoComanda(mesa, txtApelidoComanda.getStringValue());
                closeAndSetTheme();
            }
            catch (Exception ex) {
                principal.setResult(ex);
            }
        }

        private void btnInformarCliente_Click(object sender, RoutedEventArgs e) => callInformarCliente();

        private void callInformarCliente() {
            try {
                principal.callInputSearchClienteParaComanda(this);
            }
            catch (Exception ex) {
                principal.setResult(ex);
            }
        }

        public void informaClienteForComanda(Cli_For cliente) {
            // The client is attached at once when the table is already open or the permission
            // check returns true. Otherwise the user-and-password prompt is opened first and
            // nothing is attached yet.
            if (BLL.Movimento_MesaBLL.verificaMesaAberta(mesa) || PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Abrir_Mesa)) {
                BLL.Movimento_MesaBLL.atrelaClienteComandaTransaction(mesa, cliente);
                clienteInformado = cliente;
                atualizaTituloCliente();
                principal.configInputView(this);
            }
            else {
                // The client is stored here, and this view is registered as the origin on
                // principal. informaClienteForComandaLiberado reads clienteInformado, so it has a
                // client to attach.
                clienteInformado             = cliente;
                principal.apelidoComandaOrigem = this;
                principal.callInputUserAndPassword("Abrir Mesa", Input_View.TIPO_INPUT.LiberaAbrirComandaVazia, Tela.Nao_Permite_Abrir_Mesa, TipoPermissionEnumerator.Permitir, true);
                principal.inputView.isApelidoComandaOrigem = true;
            }
           
        }

        /// <summary>
        /// Depends on clienteInformado having been set by the deferred branch of
        /// informaClienteForComanda. It repeats the same three steps as the immediate branch.
        /// </summary>
        public void informaClienteForComandaLiberado() {
            BLL.Movimento_MesaBLL.atrelaClienteComandaTransaction(mesa, clienteInformado);
            atualizaTituloCliente();
            principal.configInputView(this);
        }

        /// <summary>
        /// The title is left unchanged when no client is set or its Ide is empty; for example, a
        /// client with no Ide keeps the default prompt.
        /// </summary>
        private void atualizaTituloCliente() {
            if (clienteInformado != null  && clienteInformado.Ide.isNotEmpty())
                lblTituloTextArea.Content = $"Cliente: {clienteInformado.Nome} - informe o nome temporário desta comanda";
        }
    }
}
