/*
 * Lets the user change the commission on the sale selected in principal.vendaRapidaView, by
 * hosting the commission editor from the MibeVio.Comercial.SaidaUIs namespace inside this Gourmet
 * input view. The editor's own OK and Cancel buttons are hidden, so confirming goes through
 * confirmForm, which the key-up handler calls on F13 or Return. confirmForm saves the new final
 * value and commission through MovimentoBLL, switches back to the toolbar theme, and refreshes the
 * sale's items and total. Any exception is shown in a message box.
 */
using System;
using Entity;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using MibeVio.Comercial.SaidaUIs;
using WpfKb.Controls;

namespace Gourmet.InputView
{
    /// <summary>
    /// Lógica interna para ComissaoUI.xaml
    /// </summary>
    public partial class ComissaoUI : UserControl
    {
        Principal principal;
        private Entity.Movimento selMov;
        private MibeVio.Comercial.SaidaUIs.ComissaoUI comissaoUI;
        private bool buttonResized = false;

        public ComissaoUI(Principal principal)
        {
            InitializeComponent();
            this.principal = principal;
            // selMov is read once here, and the embedded editor below is built from this same
            // object, so confirmForm saves the sale that was selected when the view opened.
            selMov = principal.vendaRapidaView.selObject;
            changeTheme(Entity.Enumerators.Theme.Gourmet);
            comissaoUI = new MibeVio.Comercial.SaidaUIs.ComissaoUI(selMov);
            gridComissao.Children.Add(comissaoUI);
            // With both of the editor's buttons collapsed, confirmation comes only through
            // confirmForm.
            comissaoUI.btnCancelar.Visibility = comissaoUI.btnOK.Visibility = Visibility.Collapsed;
            principal.configInputView(this);
            Entity.Extensions.criaTecladoNumerico(kbComissao, true, false);
        }

        private void changeTheme(Entity.Enumerators.Theme theme)
        {
            // Default styles are merged first and the theme dictionary second, so a key defined in
            // both resolves to the theme's value.
            string pdvDefaultPath = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var pDV_DefaultResources = new ResourceDictionary() { Source = new Uri(pdvDefaultPath, UriKind.RelativeOrAbsolute) };
            string themePath = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            var themeResources = new ResourceDictionary() { Source = new Uri(themePath, UriKind.RelativeOrAbsolute) };

            // Clearing first keeps repeated theme changes from stacking dictionaries on this
            // control.
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(pDV_DefaultResources);
            this.Resources.MergedDictionaries.Add(themeResources);
            principal.changeTheme(theme);
        }

        private void closeAndSetTheme()
        {
            // Both leaving paths, Voltar and a successful confirm, restore the toolbar theme and
            // go back to the layout screens.
            changeTheme(Entity.Enumerators.Theme.GourmetComToolBar);
            principal.showLayoutTelas();
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            closeAndSetTheme();
        }

        public void confirmForm()
        {
            try
            {
                // The save runs before anything else, so if it throws, the catch shows the message
                // and the view stays open with no refresh.
                BLL.MovimentoBLL.alterarComissao(selMov, comissaoUI.getNovoValorFinal(), comissaoUI.getNovoValorComissao());
                closeAndSetTheme();
                principal.vendaRapidaView.callCloseTelasAuxiliares();
                principal.vendaRapidaView.fillItens();
                principal.vendaRapidaView.fillValorTotalVenda();               
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The returned flag is stored and passed back in on the next Loaded event.
            buttonResized = App.resizeSimpleButtons(this, buttonResized);
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // The result label is cleared on every key release, even when no confirmation follows.
            principal.bResult.Content = string.Empty;
            try
            {
                if (e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return))
                    confirmForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}
