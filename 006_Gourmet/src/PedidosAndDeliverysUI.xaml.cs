using BLL;
using Entity;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Gourmet
{
    /// <summary>
    /// The delivery orders of a courier (FORA_DO_MONITOR: his open batch) or the open orders
    /// (the other kinds). A tile marks or unmarks its order in the sale screen's
    /// listPedidosSelecionadosForDelivery, which the screen's buttons act on.
    /// </summary>
    public partial class PedidosAndDeliverysUI : UserControl
    {
        private Venda_RapidaUI vendaRapidaUI;
        private Funcionario entregador;
        public Delivery.TIPO_GERENCIAR tipoTela;

        public PedidosAndDeliverysUI(Venda_RapidaUI vendaRapidaUI, Delivery.TIPO_GERENCIAR tipoTela, Funcionario entregador)
        {
            InitializeComponent();
            this.vendaRapidaUI = vendaRapidaUI;
            this.tipoTela = tipoTela;
            this.entregador = entregador ?? new Funcionario();
            updateDeliverys();
        }

        public void updateDeliverys()
        {
            List<Movimento> pedidos = tipoTela.Equals(Delivery.TIPO_GERENCIAR.FORA_DO_MONITOR)
                ? (DeliveryBLL.getLastDeliveryEmAbertoFromEntregador(entregador)?.Movimentos ?? new List<Movimento>())
                : MovimentoBLL.listPedidosEmEspera(Movimento_Delivery_Status.FILTRO_QUERY.PedidosEmAberto);
            pedidos.ForEach(i => i.SelectedForDelivery = vendaRapidaUI.listPedidosSelecionadosForDelivery.Exists(j => j.Ide.Equals(i.Ide)));
            icPedidos.ItemsSource = pedidos;
        }

        private void btnPedido_Click(object sender, RoutedEventArgs e)
        {
            var pedido = (Movimento)((FrameworkElement)sender).DataContext;
            pedido.SelectedForDelivery = !pedido.SelectedForDelivery;
            vendaRapidaUI.listPedidosSelecionadosForDelivery.RemoveAll(i => i.Ide.Equals(pedido.Ide));
            if (pedido.SelectedForDelivery)
                vendaRapidaUI.listPedidosSelecionadosForDelivery.Add(pedido);
        }
    }
}
