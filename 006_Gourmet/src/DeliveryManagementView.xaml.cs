/*
 * Lists the delivery batches from DeliveryBLL in lbEntregas and cancels every order of the batches
 * selected, then reloads the list. Principal owns the navigation, the confirmation and password
 * inputs, and the display of errors. initializeWindow loads the list when the screen is shown. The
 * two cancel methods are public so those inputs can call back into them.
 */
using BLL;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet
{
    /// <summary>
    /// The delivery batches not yet dispatched. Cancelling asks for confirmation
    /// (CONFIRMA_CANCELAR_DELIVERY, which calls callCancelaDelivery), then for the permission when
    /// the user lacks it (LIBERA_CANCELAMENTO_DELIVERY_TELA_GERENCIAR_DELIVERY, which calls
    /// cancelaDelivery with the employee who granted it).
    /// </summary>
    public partial class DeliveryManagementView : UserControl
    {
        private Principal principal;

        public DeliveryManagementView(Principal principal)
        {
            InitializeComponent();
            this.principal = principal;
        }

        public void initializeWindow() => atualizaEntregas();

        /// <summary>
        /// Called on load, on Atualizar and after each cancellation, so the list is read from the
        /// database again each time.
        /// </summary>
        public void atualizaEntregas() => lbEntregas.ItemsSource = DeliveryBLL.listDeliverysForDeliveryGourmet();

        public void callCancelaDelivery()
        {
            // A user holding the permission cancels as himself; otherwise principal asks for a
            // supervisor's user and password.
            if (PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Delivery, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                cancelaDelivery(Login.get.User);
            else
                principal.callInputUserAndPassword("Cancelar delivery", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_DELIVERY_TELA_GERENCIAR_DELIVERY, Tela.Cancelar_Delivery,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);
        }

        public void cancelaDelivery(Funcionario funcionario)
        {
            // The orders (Movimentos) of all selected batches are flattened into one list and
            // cancelled in a single call, recorded against funcionario.
            DeliveryBLL.cancelListDeliveryTransaction(lbEntregas.SelectedItems.Cast<Delivery>().SelectMany(i => i.Movimentos).ToList(), funcionario);
            atualizaEntregas();
        }

        private void btnAtualizar_Click(object sender, RoutedEventArgs e)
        {
            // A failed reload is shown through principal instead of escaping the click handler.
            try { atualizaEntregas(); }
            catch (Exception ex) { principal.setResult(ex); }
        }

        private void btnCancelarDelivery_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the button does nothing, so the confirmation is never asked
            // for an empty selection.
            if (lbEntregas.SelectedItems.Count > 0)
                principal.callInputConfirmaCancelarDelivery();
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => principal.callMesaSearch(1);
    }
}
