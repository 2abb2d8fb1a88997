/*
 * Routes the open-register screen's input to Principal. Each of the five buttons and its matching
 * key (Return, F2, F3, F4, F5) calls the same Principal method, so a click and a keystroke do the
 * same thing. The control keeps no state of its own beyond its Principal reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PDV
{
    /// <summary>
    /// The open-register screen that Principal shows between sales: each button (and its key,
    /// which Principal forwards) goes to Principal's own call; the bar on top shows the status of
    /// the background XML export.
    /// </summary>
    public partial class CaixaAberto : UserControl, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and used by every handler.
        /// </summary>
        private Principal principal;

        public CaixaAberto(Principal prc)
        {
            this.InitializeComponent();
            this.principal = prc;
            this.btnNovaVenda.Focus();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Handled is never set here, so every key keeps routing after this returns, whether or not
        /// it triggered an action.
        /// </summary>
        public void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                principal.abreVenda(String.Empty);
            else if (e.Key == Key.F2)
                principal.openBusca_Venda();
            else if (e.Key == Key.F3 && btnAbrirAbastecimentos.Visibility == Visibility.Visible)
                principal.callAbastecimento();
            else if (e.Key == Key.F4)
                principal.callFechamentoCaixa();
            else if (e.Key == Key.F5)
                principal.callBloquearCaixa();
        }

        public void setStatusExportXML(string status) => this.lblStatusExportXML.Content = status;

        private void btnNovaVenda_Click(object sender, RoutedEventArgs e) { principal.abreVenda(String.Empty); }
        private void btnBuscarVendas_Click(object sender, RoutedEventArgs e) { principal.openBusca_Venda(); }
        private void btnAbrirAbastecimentos_Click(object sender, RoutedEventArgs e) { principal.callAbastecimento(); }
        private void btnFecharCaixa_Click(object sender, RoutedEventArgs e) { principal.callFechamentoCaixa(); }
        private void btnBloquearCaixa_Click(object sender, RoutedEventArgs e) { principal.callBloquearCaixa(); }
    }
}
