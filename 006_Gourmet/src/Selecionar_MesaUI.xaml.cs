using BLL;
using Entity;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Gourmet
{
    /// <summary>
    /// The target of a move, merge or association: the tables (a tile each, or the number typed
    /// on the keyboard), or the couriers in the courier modes. The chosen one stays in
    /// mesaSelecionada (a courier as the Funcionario of an empty table, as the BLL lists them).
    /// </summary>
    public partial class Selecionar_MesaUI : UserControl
    {
        private Venda_RapidaUI vendaRapidaUI;
        public MODO_SELECAO_MESA modoSelecao;
        public Mesa mesaSelecionada = new Mesa();

        public Selecionar_MesaUI(Venda_RapidaUI vendaRapidaUI, MODO_SELECAO_MESA modo)
        {
            InitializeComponent();
            this.vendaRapidaUI = vendaRapidaUI;
            this.modoSelecao = modo;
            icMesas.ItemsSource = isModoEntregador()
                ? MesaBLL.listEntregadoresForDeliveryGourmet().Select(i => new KeyValuePair<Mesa, string>(i, i.Funcionario.Apelido)).ToList()
                : MesaBLL.list(string.Empty).Select(i => new KeyValuePair<Mesa, string>(i, i.Numero.ToString())).ToList();
        }

        private bool isModoEntregador() => modoSelecao.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR) || modoSelecao.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_GERENCIAMENTO)
                                           || modoSelecao.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_PEDIDO) || modoSelecao.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_NOVO_PEDIDO);

        /// <summary>
        /// The table or comanda typed on the keyboard.
        /// </summary>
        public void fillInformaNumeroMesaOuComanda(int numero) => selecionaMesa(MesaBLL.getAndValidMesa(numero));

        private void selecionaMesa(Mesa mesa)
        {
            mesaSelecionada = mesa;
            // A courier is confirmed with the screen's confirm button; a table goes on at once.
            if (!isModoEntregador())
                vendaRapidaUI.validaNumPessoasParaMoverItens_JuntarMesa(mesa);
        }

        private void btnMesa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selecionaMesa(((KeyValuePair<Mesa, string>)((FrameworkElement)sender).DataContext).Key);
            }
            catch (System.Exception ex)
            {
                vendaRapidaUI.principal.setResult(ex);
            }
        }
    }
}
