/*
 * A DevExpress dialog that takes the cash handed over for a sale and shows the change due. Its
 * second constructor turns it into a plain amount entry for adding cash to or withdrawing cash
 * from the till. The button, Enter in the amount field and F2 all lead to confirmForm, which
 * recalculates the change, validates, copies the figures into the public fields and closes with
 * DialogResult true. Callers read dcmRecebido, dcmTroco and gerarCredito only after that true
 * result.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using Util.Exceptions;
using Entity;
using System.Windows.Threading;

namespace PDV {
    public partial class Recebimento_DinheiroUI : DevExpress.Xpf.Core.DXWindow, IDisposable {
        public decimal dcmRecebido = 0;
        public decimal dcmTroco = 0;
        public decimal dcmTotal;
        public bool gerarCredito = false;
        /// <summary>
        /// Static, so the class handler below is registered once per process. It then applies to
        /// every TextEdit in the application, not only to this window.
        /// </summary>
        private static bool selecaoRegistrada = false;
        private bool movimentoCaixa = false;
        private delegate void SimpleDelegate();
        public Recebimento_DinheiroUI(decimal total, decimal totalAReceber) {
            this.InitializeComponent();
            dcmTotal = totalAReceber;
            txtValorTotal.EditValue = totalAReceber;
            // Chooses the starting amount. If both values are negative it starts at 0; otherwise a
            // zero total falls back to totalAReceber. For example, total 0 and totalAReceber 50
            // start at 50, with 0 change.
            txtRecebido.EditValue = (totalAReceber < 0 && total < 0) ? 0 : total == 0 ? totalAReceber : total;
            calcTroco();
            txtRecebido.Focus();
            //Seleciona o conteúdo do campo ao focar nele
            if (!selecaoRegistrada) {
            selecaoRegistrada = true;
            EventManager.RegisterClassHandler(
                typeof(TextEdit),
                TextEdit.GotFocusEvent,
                new RoutedEventHandler((s, e) => {
                    var textEdit = (TextEdit)s;
                    // BeginInvoke defers SelectAll until focus handling has finished, so the
                    // selection is not lost.
                    textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                })
            );
            }
        }
        public Recebimento_DinheiroUI(bool retirada) {
            this.InitializeComponent();
            dcmTotal = 0;
            movimentoCaixa = true;

            txtValorTotal.EditValue = 0d;
            txtRecebido.EditValue = 0d;
            txtRecebido.Focus();
            //Seleciona o conteúdo do campo ao focar nele
            if (!selecaoRegistrada) {
            selecaoRegistrada = true;
            EventManager.RegisterClassHandler(
                typeof(TextEdit),
                TextEdit.GotFocusEvent,
                new RoutedEventHandler((s, e) => {
                    var textEdit = (TextEdit)s;
                    textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                })
            );
            }

            // In till entry and withdrawal mode dcmTotal is 0; validForm skips the zero-only
            // check here.
            liTroco.Visibility = Visibility.Collapsed;
            liTotal.Visibility = Visibility.Collapsed;
            if (retirada) {
                Title = "Retirada de caixa";
                chkGerarCredito.Visibility = Visibility.Visible;
            } else Title = "Entrada de caixa";
            lblField.Label = "Valor";
        }


        private void btnConfirmar_Click(object sender, RoutedEventArgs e) {
            confirmForm();
        }
        private void confirmForm() {
            try {
                // Recalculates first, so the change being checked and read matches the current
                // text.
                calcTroco();
                validForm();
                dcmRecebido = App.getDecimalTextBox(txtRecebido.DisplayText);
                dcmTroco = App.getDecimalTextBox(txtTroco.DisplayText);
                // The checkbox is only shown in withdrawal mode, but its value is read in every
                // mode.
                this.gerarCredito = chkGerarCredito.IsChecked.Value;
                this.DialogResult = true;
                this.Close();
            } catch (ExceptionFP ex) {
                // Validation messages appear in the status bar and the dialog stays open; any
                // other exception is shown in a message box.
                bStatus.Content = ex.getExceptionMessage();
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void validForm() {
            decimal dMensagem = App.getDecimalTextBox(txtRecebido.DisplayText);
            decimal dTroco = App.getDecimalTextBox(txtTroco.DisplayText);

            // A sale with a zero total must receive exactly zero; till entries and withdrawals are
            // exempt.
            if (dMensagem != 0 && this.dcmTotal == 0 && !movimentoCaixa) {
                throw new ExceptionFP("Valor recebido deve ser zero.");
            }
            if (dMensagem < 0 && this.dcmTotal < 0) {
                throw new ExceptionFP("Valor recebido deve ser igual ou maior que zero");
            }
            if (dMensagem <= 0 && this.dcmTotal > 0) {
                throw new ExceptionFP("Valor recebido deve ser maior que zero");
            }
            if (dTroco < 0) {
                throw new ExceptionFP("Troco deve ser maior ou igual a Zero");
            }
            // calcTroco clamps the change to 0, so a shortfall is only caught here. For example, a
            // total of 30 with 25 received gives change 0 but fails this check. In till mode
            // dcmTotal is 0, so this check also rejects negative amounts.
            if (dMensagem < dcmTotal) {
                throw new ExceptionFP("Valor recebido deve ser maior ou igual ao total");
            }
            if (dMensagem > 9999999.99m) {
                throw new ExceptionFP("Valor não pode ser superior a 9.999.999,99");
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Change is the amount received minus the total, floored at zero. For example, 100
        /// received against 72.50 gives 27.50, and 50 received gives 0. Empty text leaves the
        /// previous change untouched.
        /// </summary>
        private void calcTroco() {
            if (!String.IsNullOrEmpty(txtRecebido.DisplayText)) {
                var dRecebido = App.getDecimalTextBox(txtRecebido.DisplayText);
                var dTroco = dRecebido - this.dcmTotal;
                if (dTroco >= 0) {
                    txtTroco.EditValue = dTroco;
                } else {
                    txtTroco.EditValue = decimal.Parse("0");
                }
            }
        }

        private void txtRecebido_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                confirmForm();
            }
        }

        /// <summary>
        /// Handles the keys for the whole window: F2 confirms and Escape cancels from any field.
        /// </summary>
        private void DXWindow_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.F2) confirmForm();
            else if (e.Key == Key.Escape) {
                this.DialogResult = false;
                this.Close();
            }
        }

        /// <summary>
        /// Keeps the change display current after every key release in the amount field.
        /// </summary>
        private void txtRecebido_KeyUp(object sender, KeyEventArgs e) {
            this.calcTroco();
        }

        #region IDisposable Membros
        public void Dispose() {
        }
        #endregion
    }
}
