/*
 * Asks for either a price or a quantity for one product and passes it to the quick-sale view as a
 * new item. Produto.Venda_Por_Preco decides the labels and whether a quantity mask sized to the
 * product's decimal places is applied. Confirming with Return or F13 rejects zero or negative
 * input with ExceptionFP, shown through principal.setResult, and then adds the item. Whether the
 * view closes afterwards depends on the result of addItem and on the complement-screen setting.
 */
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Entity.Enumerators;
using Util.Exceptions;
using WpfKb.Controls;
using Util.Extensions;

namespace Gourmet.InputView {
    public partial class InformarQuantidadeOrValorUI : UserControl {
        Principal principal;
        Produto produto;
        private bool buttonResized = false;

        public InformarQuantidadeOrValorUI(Principal principal, Produto produto) {
            InitializeComponent();
            this.principal = principal;
            this.produto = produto;
            changeTheme(Theme.Preto);
            principal.configInputView(this);
            configureLabels();
            Extensions.criaTecladoNumerico(kbNumpad);
            focusOnTextField();
        }

        private void configureLabels() {
            // The field starts at zero in both modes, so confirming without typing fails the
            // greater-than-zero check.
            txtValor.EditValue = 0M;
            if (produto.Venda_Por_Preco) {
                lblText.Text = "Venda por preço";
                lblTitulo.Content = "Informe o valor do produto";
            }
            else {
                lblText.Text = "Informar quantidade";
                lblTitulo.Content = "Informe a quantidade do produto";
                // The mask gets one decimal digit per Qtde_Decimal; for example, 3 gives
                // "###0.000", so a quantity like 1.250 can be typed.
                txtValor.Mask = "###0." + new string ('0', produto.Qtde_Decimal);
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        private void UserControl_KeyUp(object sender, KeyEventArgs e) {
            principal.clearResult();
            try {
                if (e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return)) confirmForm();
            }
            catch (Exception ex) {
                principal.setResult(ex);
            }
        }

        private void changeTheme(Theme theme) {
            string style = @"pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var source = new ResourceDictionary { Source = new Uri(style, UriKind.RelativeOrAbsolute) };
            string style2 = @"pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            var source2 = new ResourceDictionary { Source = new Uri(style2, UriKind.RelativeOrAbsolute) };

            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(source);
            this.Resources.MergedDictionaries.Add(source2);
            principal.changeTheme(theme);
        }

        private void focusOnTextField() => this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { txtValor.Focus(); }));

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => principal.showLayoutTelas();

        private void confirmForm() {
            principal.clearResult();
            decimal decimalInformado = txtValor.getDecimalValue();
            // Zero and negative values are refused here, before anything reaches the sale view.
            if (decimalInformado.isLessThanEqualToZero()) throw new ExceptionFP("Valor deve ser maior que 0 (zero)");
            principal.vendaRapidaView.classifcMercView.fillQtde(true);

            // addItem always runs because it is evaluated first. The view closes when addItem
            // returns true and no complement screen is requested. It also closes when the
            // complement screen is requested but the product has no complement. For example, with
            // SolicitarTelaComplemento true and Complemento true, the item is added and this view
            // stays as it is.
            if (principal.vendaRapidaView.addItem(decimalInformado) && !Entity.Login.get.Gourmet.SolicitarTelaComplemento || !produto.Complemento && Entity.Login.get.Gourmet.SolicitarTelaComplemento)
                principal.showLayoutTelas();
        }
    }
}
