/*
 * Collects one decimal amount on a numeric keypad and routes it by TIPO. VALOR_DELIVERY sets the
 * delivery fee on the quick-sale view, and GERAR_CREDITO creates a credit for the selected client
 * on the table view. The constructor applies the dark theme, pre-fills the field and focuses it.
 * The field starts at the current freight for delivery and at 0.00 otherwise. Return or F13 runs
 * confirmForm, and any exception it throws is shown through principal.setResult. The back button
 * only returns to the main layout.
 */
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util;
using Util.Extensions;
using WpfKb.Controls;

namespace Gourmet.InputView {
    public partial class InformaValorUI : UserControl {
        Principal principal;
        public enum TIPO { GERAR_CREDITO, VALOR_DELIVERY }
        TIPO tipo;
        private bool buttonResized = false;
        Cli_For selCliente;

        public InformaValorUI(Principal principal, string title, string description, TIPO tipo, Cli_For cliente = null ) {
            InitializeComponent();
            this.principal = principal;
            this.tipo = tipo;
            // selCliente is never null after construction, because a missing client is replaced by
            // an empty Cli_For.
            this.selCliente = cliente == null?new Cli_For():cliente;
            changeTheme(Theme.Preto);
            lblText.Text = title;
            lblTitulo.Content = description;
            principal.configInputView(this);
            Extensions.criaTecladoNumerico(kbNumpad, true);
            if (tipo.Equals(TIPO.VALOR_DELIVERY))
                txtValor.EditValue = principal.vendaRapidaView.selObject.Valor_Frete;
            else 
                txtValor.EditValue = 0.00M;

            focusOnTextField();
        }

        /// <summary>
        /// Focus is requested through the dispatcher at Background priority, so queued work with
        /// higher priority runs before txtValor takes focus.
        /// </summary>
        private void focusOnTextField() => this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { txtValor.Focus(); }));

        private void changeTheme(Theme theme) {
            string style  = @"pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var source    = new ResourceDictionary {Source = new Uri(style, UriKind.RelativeOrAbsolute)};
            string style2 = @"pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            var source2 = new ResourceDictionary { Source = new Uri(style2, UriKind.RelativeOrAbsolute) };

            // Clearing first stops dictionaries from piling up on repeated calls. The theme file
            // is added after the default style, so its keys take precedence over default keys with
            // the same name.
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(source);
            this.Resources.MergedDictionaries.Add(source2);
            principal.changeTheme(theme);
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => principal.showLayoutTelas();

        public void confirmForm() {
            principal.clearResult();
            decimal valor = txtValor.getDecimalValue();
            // If this validation throws, neither branch runs and the view stays open with the
            // entered value.
            BLL.Movimento_MesaBLL.validValorNegativoInformarDelivery(valor);
            if (tipo.Equals(TIPO.VALOR_DELIVERY))
                principal.vendaRapidaView.setMovimentoAsDelivery(valor);
            else
                principal.mesaView.gerarCreditoCliente(valor, selCliente);
            
            // The main layout is shown only after the value has been applied without an exception.
            principal.showLayoutTelas();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        private void UserControl_KeyUp(object sender, KeyEventArgs e) {
            principal.clearResult();
            try {
                // F13 works as a confirm key as well as Return.
                if (e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return)) confirmForm();
            }
            catch (Exception ex) {
                principal.setResult(ex);
            }
        }

        private void callAddClientePorCPF() {
            CadastrarClienteUI cadastrarClienteUI = new CadastrarClienteUI(principal, this, CadastrarClienteUI.FINALIDADE.SOMENTE_CADASTRO, txtValor.DisplayText.removeCaracteresEspeciais());
        }

    }
}
