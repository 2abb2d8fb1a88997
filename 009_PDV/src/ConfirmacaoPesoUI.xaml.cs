/*
 * Confirms the weighed amount of a product before a quick-sale entry is accepted. The constructor
 * stores the sale screen, the product, the price table and the label value, and it creates a scale
 * reader. Once the content is rendered, the window reads the scale and passes the reading to a
 * product validation along with the PDV's label-return setting; if it passes, DialogResult becomes
 * true. On failure the message is shown and the retry and release buttons appear. Release (button
 * or F8) asks the sale screen for a password, while Escape or Cancel closes with no result.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Input;
using Extensions = Entity.Extensions;

namespace PDV
{
    /// <summary>
    /// Lógica interna para ConfirmacaoPeso.xaml
    /// </summary>
    public partial class ConfirmacaoPesoUI : ThemedWindow
    {
        public ConfirmacaoPesoUI(Venda_RapidaUI vendaRapidaUI, Entity.Produto produto, Entity.TabelaPreco tabelaPreco, decimal valorEtiqueta)
        {
            InitializeWindow(vendaRapidaUI, produto, tabelaPreco, valorEtiqueta);
        }
        decimal PesoCorfirmado;
        private BalancaBLL balancaBLL;
        private Entity.Produto selProduto;
        private Entity.TabelaPreco selTabelaPreco;
        private decimal valorEtiqueta;
        Venda_RapidaUI vendaRapidaUI;
        private void InitializeWindow(Venda_RapidaUI vendaRapidaUI, Entity.Produto produto, Entity.TabelaPreco tabelaPreco, decimal valorEtiqueta)
        {
            try
            {
                InitializeComponent();
                // The owner is the sale screen's principal window rather than the user control
                // itself, because a window owner must be a Window.
                this.Owner = vendaRapidaUI.principal;
                this.vendaRapidaUI = vendaRapidaUI;

                // The retry and release buttons stay hidden until a reading fails in lerPeso.
                btnRepetir.Visibility =
 btnLiberar.Visibility = Visibility.Hidden;

                // The scale reader is built once per window, and every retry reuses it.
                balancaBLL = new BalancaBLL(StopBits.None, Handshake.None, 1500, 1500, true, true);
                selProduto = produto;
                selTabelaPreco = tabelaPreco;
                this.valorEtiqueta = valorEtiqueta;
            }
            catch (Exception ex)
            {
                // Setup errors are shown in the main label instead of being thrown, so the window
                // can still open and display them.
                lblMain.Content = Extensions.getExceptionMessage(ex);
            }

        }
        private void lerPeso()
        {
            try
            {
                // PesoCorfirmado keeps the latest reading even when the validation below rejects
                // it.
                PesoCorfirmado = balancaBLL.Read();
                // The validation reports a rejection by throwing, so reaching the next line means
                // the weight was accepted.
                ProdutoBLL.validConfirmacaoPeso(selProduto, selTabelaPreco, (Saida_Config.ETIQUETA_RETORNO)((Entity.Configs.Saida_Config)Login.get.PDV).BalancaEtiquetaTipoRetorno, valorEtiqueta, PesoCorfirmado);
                DialogResult = true;
            }
            catch (Exception ex)
            {
                string msgRetorno = Extensions.getExceptionMessage(ex);
                // Only the exact message "Peso zerado." is swapped for a prompt to weigh the
                // product. Every other message is shown unchanged.
                lblMain.Content = msgRetorno.Equals("Peso zerado.") ? "Efetue a pesagem do produto." : msgRetorno;
                btnRepetir.Visibility = Visibility.Visible;
                btnLiberar.Visibility = Visibility.Visible;
                // Focus goes to the retry button so a keyboard user can read the scale again at
                // once.
                btnRepetir.Focus();
            }
        }

        private void liberarLancamento()
        {
            // DialogResult is set only when the sale screen's password check for this screen
            // returns true. Otherwise the window stays open.
            if (vendaRapidaUI.callLiberarPassword(Tela.LiberarConfirmacaoPeso))
                DialogResult = true;
        }

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                Close();

            else if (e.Key.Equals(Key.F8))
                liberarLancamento();
        }

        /// <summary>
        /// The reading starts after the first render, so the window is already visible while the
        /// scale is read.
        /// </summary>
        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            lerPeso();
        }
        private void BtnRepetir_Click(object sender, RoutedEventArgs e)
        {
            lerPeso();
        }
        private void BtnLiberar_Click(object sender, RoutedEventArgs e)
        {
            liberarLancamento();
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
      
    }
}
