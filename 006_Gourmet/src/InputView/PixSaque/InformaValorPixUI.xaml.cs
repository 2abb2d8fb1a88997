/*
 * Numeric input screen for a Pix amount. It shows the given title, builds an on-screen numeric
 * keypad and focuses the value field. Pressing Return or F13 reads the field as a decimal. The
 * value goes to the Pix screen as a debit or a credit amount, and then that screen is shown again.
 * Any exception raised while confirming goes to principal.setResult instead of leaving the key
 * handler.
 */
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Extensions = Entity.Extensions;
using Enumerators = Entity.Enumerators;

namespace Gourmet.InputView.PixSaque
{
    public partial class InformaValorPixUI : UserControl
    {
        private Principal principal;
        PixSaqueUI telaPix;
        bool buttonResized = false;
        /// <summary>
        /// Chooses the receiver in confirmForm. The constructor sets it from valorDebitado, which
        /// defaults to true, so a caller that passes nothing records a debit.
        /// </summary>
        bool informaValorDebitado = false;

        public InformaValorPixUI(Principal principal, string description, PixSaqueUI telaPix, bool valorDebitado = true)
        {
            InitializeComponent();
            this.principal = principal;
            Principal.changeTheme(this, Enumerators.Theme.TEMA_2);
            lblTitulo.Content = description;
            principal.configInputView(this);
            Extensions.criaTecladoNumerico(kbNumpad, true, false);
            focusOnTextField();
            this.telaPix = telaPix;
            informaValorDebitado = valorDebitado;
        }

        private void focusOnTextField()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Background, (System.Action)(() => { txtValor.Focus(); }));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            buttonResized = App.resizeSimpleButtons(this, buttonResized);
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return))
                    confirmForm();
            }
            catch (Exception ex)
            {
                // Failures in reading the decimal or in the Pix screen's receiver end up here.
                // When that happens the view does not switch back, because configInputView is the
                // last step of confirmForm.
                principal.setResult(ex);
            }
        }

        private void confirmForm()
        {
            var valor = Extensions.getDecimalValue(txtValor);
            // Only the debit path or the credit path runs; the value never goes to both.
            if (informaValorDebitado)
                telaPix.recebeValorDebito(valor);
            else
                telaPix.recebeValorCredito(valor);
            principal.configInputView(telaPix);
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            principal.configInputView(telaPix);
        }
    }
}
