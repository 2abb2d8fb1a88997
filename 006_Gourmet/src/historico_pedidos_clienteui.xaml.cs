/*
 * Shows the order history of the sale's selected customer for the selected operation as tiles and
 * lets the user pick entries to bring into the sale. The constructor loads the history from the
 * business layer and binds it to icItens. Each tap toggles a tile between unmarked and marked.
 * Marked products, with their add-ons and combinations attached, accumulate in the public
 * listForImport. Whether a tile is marked is held only in its background colour, so the brushes
 * also serve as selection state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using BLL;
using Entity;
using static Entity.Movimento_Produto;
using Util.Extensions;
using System.Windows.Threading;
using Util;
using DevExpress.Xpf.LayoutControl;
using Entity.Enumerators;
using DevExpress.Xpf.Grid;

namespace Gourmet
{
    /// <summary>
    /// Lógica interna para Historico_Pedidos_ClienteUI.xaml
    /// </summary>
    public partial class Historico_Pedidos_ClienteUI : UserControl
    {
        /// <summary>
        /// Owner screen; supplies the selected customer, operation and table that this control
        /// reads.
        /// </summary>
        private Venda_RapidaUI vendaRapidaUI = null;

        /// <summary>
        /// Selection-marker backgrounds: white for unmarked and green for marked. They are assigned
        /// at the end of the constructor.
        /// </summary>
        private Brush frmMarcada = null;
        private Brush frmDesmarcada = null;
        private Brush frmCombinacao = null;

        /// <summary>
        /// Amount passed to scrollUp and scrollDown on each button press.
        /// </summary>
        private double rangeScroll = 120;
        /// <summary>
        /// Products the user marked, in click order; unmarking removes the same product object
        /// again.
        /// </summary>
        public List<Entity.Movimento_Produto> listForImport;

        #region Construtores
        public Historico_Pedidos_ClienteUI(Venda_RapidaUI vendaUI)
        {
            {
                InitializeComponent();

                vendaRapidaUI = vendaUI;
                listForImport = new List<Entity.Movimento_Produto>();

                // The history is filtered by the logged-in branch code, the selected customer and
                // the selected operation.
                var history = Movimento_ProdutoBLL.listMovProdHistoricoCliente(Login.get.Filial.Codigo, vendaUI.selCliente, vendaUI.selOperacao);

                // Invoke waits until the assignment, queued at ApplicationIdle priority, has run.
                this.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    icItens.ItemsSource = history;
                }));
            }
            frmDesmarcada = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFF");
            frmMarcada = (SolidColorBrush)new BrushConverter().ConvertFromString("#008542"); //VERDE
            frmCombinacao = (SolidColorBrush)new BrushConverter().ConvertFromString("#fdc82f");
            changeTheme(Entity.Enumerators.Theme.DEFAULT_TOUCH);
        }
        #endregion

        #region Change Theme

        /// <summary>
        /// Change themes
        /// </summary>
        /// <param name="theme"></param>
        void changeTheme(Theme theme)
        {
            string pdvDefaultDictionaryPath = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            ResourceDictionary pdvDefaultResourceDictionary = new ResourceDictionary();
            pdvDefaultResourceDictionary.Source = new Uri(pdvDefaultDictionaryPath, UriKind.RelativeOrAbsolute);

            string temaSelecionadoDictionaryPath = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            ResourceDictionary temaSelecionadoResourceDictionary = new ResourceDictionary();
            temaSelecionadoResourceDictionary.Source = new Uri(temaSelecionadoDictionaryPath, UriKind.RelativeOrAbsolute);
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(pdvDefaultResourceDictionary);
            this.Resources.MergedDictionaries.Add(temaSelecionadoResourceDictionary);
        }
        #endregion

        #region Botões click

        /// <summary>
        /// Botão para ver os itens 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProdutosUp_Click(object sender, RoutedEventArgs e)
        {
            srvItens.scrollUp(rangeScroll);
        }

        private void btnProdutosDown_Click(object sender, RoutedEventArgs e)
        {
            srvItens.scrollDown(rangeScroll);
        }

        private void btnMov_Prod_Click(Object sender, EventArgs e)
        {
            // While the table's status is FECHADA, clicks toggle nothing.
            if (!vendaRapidaUI.selObject.Movimento_Mesa.StatusMesa.Equals((int)Movimento_Mesa.STATUS_MESA.FECHADA))
            {

                Movimento_ProdutoWrapper mov = (Movimento_ProdutoWrapper)((Tile)sender).Content;

                // State is read by comparing the brush's string form with that of the unmarked
                // brush. A tile with any other background counts as marked, so clicking it unmarks
                // it.
                if (((Tile)sender).Background.ToString().Equals(frmDesmarcada.ToString()))
                {
                    // The related items are split by Tipo, matched against the description text of
                    // TIPO.ADICIONAL or TIPO.COMBINAÇÃO. A related item with any other Tipo goes
                    // into neither list.
                    mov.Movimento_Produto.Adicionais = mov.Relacionados.Where(i => i.Tipo.Equals(TIPO.ADICIONAL.toStringDescription())).ToList();
                    mov.Movimento_Produto.Combinacoes = mov.Relacionados.Where(i => i.Tipo.Equals(TIPO.COMBINAÇÃO.toStringDescription())).ToList();
                    listForImport.Add(mov.Movimento_Produto);
                    ((Tile)sender).Background = frmMarcada;
                }
                else
                {
                    // Unmarking leaves the Adicionais and Combinacoes lists already set on the
                    // product in place.
                    listForImport.Remove(mov.Movimento_Produto);
                    ((Tile)sender).Background = frmDesmarcada;
                }


            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs synchronously at Background priority after load and stretches each tile found
            // in icItens to the scroll viewer's current width, so each history entry fills a row.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {



                foreach (Tile child in App.FindVisualChildren<Tile>(icItens))
                {
                    child.Width = srvItens.ActualWidth;
                }
            }));
        }
    }

}
