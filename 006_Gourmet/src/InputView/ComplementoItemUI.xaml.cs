/*
 * Edits the free-text complement of the item currently selected in principal.vendaRapidaView. The
 * constructor takes the selected sale and item, applies the Gourmet theme, loads the item's
 * current complement into the text box, and places this control in principal.layInput in place of
 * grpUserControl. Confirming writes the text to the item, saves it through
 * Movimento_ProdutoBLL.updateComplemento, and updates the selected item's title. Both confirm and
 * Voltar then leave through closeAndSetTheme, which chooses one of three exit screens.
 */
using System;
using BLL;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using Entity;
using WpfKb;
using Entity.Enumerators;

namespace Gourmet.InputView
{
    public partial class ComplementoItemUI : UserControl
    {
        Principal principal;
        private Entity.Movimento selMov;
        private Entity.Movimento_Produto selMovProd;
        private bool buttonResized = false;

        public ComplementoItemUI(Principal principal)
        {
            InitializeComponent();
            this.principal = principal;
            selMov = principal.vendaRapidaView.selObject;
            selMovProd = principal.vendaRapidaView.selMov_Prod;
            changeTheme(Entity.Enumerators.Theme.Gourmet);
            txtComplemento.EditValue = selMovProd.Complemento;
            txtComplemento.Focus();
            configInputViewObservacaoItem();
        }

        public void configInputViewObservacaoItem()
        {
            // grpUserControl is hidden and layInput's children are replaced, so this control is
            // the only view shown in the input area.
            principal.grpUserControl.Visibility = System.Windows.Visibility.Collapsed;
            principal.layInput.Visibility = System.Windows.Visibility.Visible;
            principal.layInput.Children.Clear();
            principal.layInput.Children.Add(this);
        }

        private void changeTheme(Entity.Enumerators.Theme theme)
        {
            string pdvDefaultPath = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var pDV_DefaultResources = new ResourceDictionary() { Source = new Uri(pdvDefaultPath, UriKind.RelativeOrAbsolute) };
            string themePath = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            var themeResources = new ResourceDictionary() { Source = new Uri(themePath, UriKind.RelativeOrAbsolute) };

            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(pDV_DefaultResources);
            this.Resources.MergedDictionaries.Add(themeResources);
            principal.changeTheme(theme);
        }

        private void closeAndSetTheme()
        {
            // There are three exits. If the sale view says the item screen should open, it returns
            // there. Otherwise, when the login settings ask for the complement screen and the
            // product has its complement flag set, automatic printing is checked and the fast sale
            // view is shown. In every remaining case the layout screens are shown. Only that last
            // branch changes the theme.
            if (principal.vendaRapidaView.openTelaItemSelecionado(selMovProd))
                principal.vendaRapidaView.callExibirTelaDeSelecaoDoItem(selMovProd);
            else
            {
                if ((Entity.Login.get.Gourmet.SolicitarTelaComplemento && selMovProd.Produto.Complemento))
                {
                    MovimentoBLL.verificaImpressaoAutomatica(selMov, selMovProd);
                    principal.showVendaRapidaUI();
                }
                else
                {
                    principal.showLayoutTelas();
                    changeTheme(Entity.Enumerators.Theme.GourmetToolBarLeft);
                }
            }
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            closeAndSetTheme();
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // The old text is kept so a failed save can restore the in-memory item. The new value
            // is assigned before the update call so that the save uses it.
            string complementoOld = selMovProd.Complemento;

            try
            {
                // DisplayText is used, meaning the text as the editor shows it.
                selMovProd.Complemento = this.txtComplemento.DisplayText;
                Movimento_ProdutoBLL.updateComplemento(selMov, selMovProd);

                // The title is refreshed only after the save succeeds, using the name combined
                // with the complement.
                principal.vendaRapidaView.selectedItemUI.lblTitleProduto.Text = selMovProd.getNomeAndComplemento;
                closeAndSetTheme();
            }
            catch (Exception ex)
            {
                // On failure the item gets its old complement back, the message goes to
                // principal's result area, and the view stays open.
                selMovProd.Complemento = complementoOld;
                principal.setResult(ex.getExceptionMessage());
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            buttonResized = App.resizeSimpleButtons(this, buttonResized);
        }
    }
}
