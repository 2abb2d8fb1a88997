/*
 * Touch panel for the merchandise-classification step of a quick sale, with a barcode box, a
 * quantity box, scroll buttons and category tiles. Most handlers forward to the Venda_RapidaUI
 * passed to the constructor, and its principal screen also supplies the shared numeric input and
 * the result area. The control stores no sale data of its own, only the owner reference and the
 * scroll step. Touch mode, read from the logged-in settings, decides whether tapping a text box
 * opens the numeric input or the virtual keyboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using Entity;
using WpfKb.Controls;
using Util.Extensions;
using Util.Exceptions;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Drawing.Printing;
using Entity.Enumerators;
using static Entity.Movimento_Produto;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;

namespace Gourmet
{
    /// <summary>
    /// Lógica interna para ClassificacaoMercadologicaUI.xaml
    /// </summary>
    public partial class ClassificacaoMercadologicaUI : UserControl
    {
        /// <summary>
        /// Owner screen, set once in the constructor; every forwarding handler dereferences it, so
        /// it must not be null.
        /// </summary>
        private Venda_RapidaUI vendaRapidaUI = null;
        /// <summary>
        /// Amount passed to scrollUp and scrollDown on each press of the scroll buttons.
        /// </summary>
        private double rangeScroll = 120;

        public ClassificacaoMercadologicaUI(Venda_RapidaUI vendaUI)
        {
            InitializeComponent();
            vendaRapidaUI = vendaUI;
            changeTheme(Entity.Enumerators.Theme.DEFAULT_TOUCH);
        }


        #region Change Theme
        
        /// <summary>
        /// Change themes
        /// </summary>
        /// <param name="theme"></param>
        void changeTheme(Theme theme)
        {
            // The shared PDV_Default styles are merged first and the theme-specific file second.
            // Later merged dictionaries win key lookups, so a key defined in both files comes from
            // the theme file.
            string pdvDefaultDictionaryPath = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            ResourceDictionary pdvDefaultResourceDictionary = new ResourceDictionary();
            pdvDefaultResourceDictionary.Source = new Uri(pdvDefaultDictionaryPath, UriKind.RelativeOrAbsolute);

            string temaSelecionadoDictionaryPath = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            ResourceDictionary temaSelecionadoResourceDictionary = new ResourceDictionary();
            temaSelecionadoResourceDictionary.Source = new Uri(temaSelecionadoDictionaryPath, UriKind.RelativeOrAbsolute);
            // Clearing first stops repeated calls from stacking dictionaries left by an earlier
            // theme.
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(pdvDefaultResourceDictionary);
            this.Resources.MergedDictionaries.Add(temaSelecionadoResourceDictionary);
        }
        #endregion

        #region Botões click
        /// <summary>
        /// Botão para ver a Classificação mercadológica
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClass_Mercad_Click(Object sender, EventArgs e)
        {

            ((Tile)sender).IsEnabled = false;
            // The tile is disabled before the owner's handler is queued at Background priority, so
            // a second tap is ignored while that work is pending. The tile is enabled again only
            // after the owner's handler returns.
            DispatcherPriority priority = DispatcherPriority.Background;
            this.Dispatcher.BeginInvoke(priority, new Action(() =>
            {
                vendaRapidaUI.btnClass_Mercad_Click(sender, e);
                ((Tile)sender).IsEnabled = true;
            }));

        }
        private void btnRemQtd_Click(object sender, RoutedEventArgs e)
        {
            vendaRapidaUI.btnRemQtd_Click(sender, e);
        }

        private void btnAddQtd_Click(object sender, RoutedEventArgs e)
        {
            vendaRapidaUI.btnAddQtd_Click(sender, e);
        }

        /// <summary>
        /// Converts the text shown by the shared numeric input's spin editor to a decimal. With
        /// setVariavel true, the default, the value becomes the owner's pending product quantity;
        /// with false it is only shown in txtQtde.
        /// </summary>
        public void fillQtde(bool setVariavel = true)
        {
            if (setVariavel)
                vendaRapidaUI.principal.qtdeProduto = App.getDecimalTextBox(vendaRapidaUI.principal.inputView.TecladoLogin.spinEdit.DisplayText);
            else
                txtQtde.EditValue = App.getDecimalTextBox(vendaRapidaUI.principal.inputView.TecladoLogin.spinEdit.DisplayText);
        }

        private void txtQtde_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // In touch mode a tap opens the numeric input seeded with the box's current value, or
            // with its NullValue text when the box is empty.
            if (Login.get.Gourmet.ModoTouch)
                vendaRapidaUI.principal.callInputQtde(App.getDecimalTextBox(txtQtde.EditValue == null ? (string)txtQtde.NullValue : txtQtde.EditValue.ToString()), "Alterar Qtde", "Informe a nova Qtde", Input_View.TIPO_INPUT.INFORMA_QTDE_PRODUTO, "f0");


        }

        #endregion
        #region ScrollUp e Down Categorias

        /// <summary>
        /// Botão para ver os itens 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProdutosUp_Click(object sender, RoutedEventArgs e)
        {
            srvClassMercad.scrollUp(rangeScroll);
        }

        private void btnProdutosDown_Click(object sender, RoutedEventArgs e)
        {
            srvClassMercad.scrollDown(rangeScroll);
        }
        #endregion

        /// <summary>
        /// Each tile is made square from the configured product-button size as it loads.
        /// </summary>
        private void btnClass_Mercad_Loaded(object sender, RoutedEventArgs e)
        {

            ((Tile)sender).Width = (double)((Login.get.Gourmet.TamanhoButtonProdutos));
            ((Tile)sender).Height = (double)((Login.get.Gourmet.TamanhoButtonProdutos));

        }

        public string getTxtBarcodeValue() => txtBarCode.getStringValue();

        private void txtBarCode_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter or Tab commits the barcode: a non-empty value is searched through the
                // owner and the box is then cleared. The key is marked handled even when the box
                // was empty, so Tab never moves focus from here.
                if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Tab))
                {
                    if (txtBarCode.getStringValue().isNotEmpty())
                    {
                        vendaRapidaUI.searchByBarCode(txtBarCode.getStringValue());
                        // Runs only after a successful search. An ExceptionFP from the search
                        // skips it, so the code stays in the box while the exception message is
                        // shown on the main screen.
                        txtBarCode.EditValue = string.Empty;

                    }

                    e.Handled = true;

                }
            }
            catch (ExceptionFP fpe)
            {
                vendaRapidaUI.principal.setResult(fpe.getExceptionMessage());
            }

        }

        private void txtQtde_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // Enter or Tab adds an item with the typed decimal quantity and consumes the key.
                vendaRapidaUI.addItemQtd(txtQtde.getDecimalValue());
                e.Handled = true;
            }

        }

        private void txtBarCode_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handled in the preview phase so that Down opens the product search, seeded with the
            // current barcode text, before the editor acts on the key.
            if (e.Key.Equals(Key.Down))
            {
                vendaRapidaUI.callSearchProd(getTxtBarcodeValue());
                e.Handled = true;
            }
        }

        private void txtBarCode_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // In touch mode, tapping the barcode box starts the on-screen keyboard rather than the
            // numeric input used for quantities.
            if(Login.get.Gourmet.ModoTouch)
            CommonVr.startVirtualKeyboard();
        }
    }
}
