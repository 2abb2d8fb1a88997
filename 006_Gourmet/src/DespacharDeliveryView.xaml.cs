/*
 * Sends the orders handed to initializeWindow out with the courier picked in lbEntregadores, in
 * one call, then goes back to the table search. initializeWindow must run first, since it supplies
 * the orders and fills the courier list.
 */
using BLL;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Gourmet
{
    /// <summary>
    /// Sends the given delivery orders out with the courier chosen in the list.
    /// </summary>
    public partial class DespacharDeliveryView : UserControl
    {
        private Principal principal;
        /// <summary>
        /// Empty until initializeWindow replaces it with the caller's list.
        /// </summary>
        private List<Movimento> movs = new List<Movimento>();

        public DespacharDeliveryView(Principal principal)
        {
            InitializeComponent();
            this.principal = principal;
        }

        public void initializeWindow(List<Movimento> movs)
        {
            this.movs = movs;
            txtPedidos.Text = movs.Count + " pedido(s)";
            lbEntregadores.ItemsSource = MesaBLL.listEntregadoresForDeliveryGourmet();
        }

        private void btnDespachar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a courier, nothing is saved and the message is shown through principal.
                if (lbEntregadores.SelectedItem == null) throw new Util.Exceptions.ExceptionFP("Selecione o entregador.");
                // The courier rows are Mesa objects; the employee set on the orders is that row's
                // Funcionario.
                DeliveryBLL.setEntregadorForPedidoTransaction(movs, ((Mesa)lbEntregadores.SelectedItem).Funcionario, true);
                principal.callMesaSearch(1);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => principal.callMesaSearch(1);
    }
}
