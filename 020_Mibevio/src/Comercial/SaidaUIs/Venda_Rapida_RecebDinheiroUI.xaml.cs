/*
 * A cash-payment dialog that starts with the received amount equal to the sale total. It
 * recomputes the change on every key release, and on confirm copies both amounts into public
 * fields for the caller. Enter in the received field or F2 confirms, and Escape or Cancel closes
 * the dialog.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Entity;
using Util.Exceptions;
using DevExpress.Xpf.Core;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class Venda_Rapida_RecebDinheiroUI : DXWindow, IDisposable
    {
        #region ATRIBUTOS
        /// <summary>
        /// These are meaningful only after DialogResult is true; they are parsed from the displayed
        /// text of the two editors.
        /// </summary>
        public decimal dcmRecebido = 0;
        public decimal dcmTroco = 0;
        private decimal dcmTotal;
        /// <summary>
        /// Static, so the handler below is registered once per process; it then applies to every
        /// TextEdit in the application, not just this window.
        /// </summary>
        private static bool selecaoRegistrada = false;
        private delegate void SimpleDelegate();
        #endregion ATRIBUTOS

        #region Construtor
        public Venda_Rapida_RecebDinheiroUI(decimal total)
        {
            InitializeComponent();

            this.dcmTotal = total;
            this.txtValorTotal.EditValue = this.dcmTotal;
            this.txtRecebido.EditValue = this.dcmTotal;

            this.calcTroco();
            this.txtRecebido.Focus();

            if (!selecaoRegistrada)
            {
            selecaoRegistrada = true;
            EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit),
                                              GotFocusEvent,
                                              new RoutedEventHandler((s, e) =>
                                              {
                                                  var textEdit = (DevExpress.Xpf.Editors.TextEdit)s;
                                                  // Selection is deferred with BeginInvoke so it runs
                                                  // after the focus change completes, which keeps the
                                                  // click or focus from clearing it.
                                                  textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                                              })
                                             );
            }
        }
        public void Dispose()
        {
        }
        #endregion Construtor

        #region ACOES
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            confirmForm();
        }
        private void confirmForm()
        {
            try
            {
                this.validForm();
                this.dcmRecebido = App.getDecimalTextBox(txtRecebido.DisplayText);
                this.dcmTroco = App.getDecimalTextBox(txtTroco.DisplayText);
                DialogResult = true;
                this.Close();
            }
            catch (ExceptionFP exc)
            {
                this.bStatus.Content = exc.getExceptionMessage();
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.getExceptionMessage());
            }
        }
        /// <summary>
        /// Example with a total of 50 and 40 received: the change is shown as 0, so the change
        /// check passes, but the check that received must be at least the total rejects it.
        /// </summary>
        private void validForm()
        {
            decimal recebido = App.getDecimalTextBox(this.txtRecebido.DisplayText);
            decimal troco = App.getDecimalTextBox(this.txtTroco.DisplayText);

            if (recebido <= 0)
                throw new ExceptionFP("Valor recebido deve ser maior do que Zero");
            if (troco < 0)
                throw new ExceptionFP("Troco deve ser maior ou igual a Zero");
            if (recebido < dcmTotal)
                throw new ExceptionFP("Valor recebido deve ser maior ou igual ao total");
        }
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// Every other key release recomputes the change, so the change field follows typing as it
        /// happens.
        /// </summary>
        private void txtRecebido_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                confirmForm();
            else
                this.calcTroco();
        }
        #endregion ACOES

        #region FUNCOES
        /// <summary>
        /// Example with a total of 50: receiving 80 shows 30 as change, and receiving 40 shows 0
        /// because negative change is clamped.
        /// </summary>
        private void calcTroco()
        {
            if(! String.IsNullOrEmpty(this.txtRecebido.DisplayText))
            {
                decimal recebido = App.getDecimalTextBox(this.txtRecebido.DisplayText);
                decimal troco = recebido - dcmTotal;

                if (troco >= 0)
                    txtTroco.EditValue = troco;
                else
                    txtTroco.EditValue = decimal.Parse("0");
            }
        }
        #endregion FUNCOES

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape closes without setting DialogResult, so the output fields keep their starting
            // values of 0.
            if (e.Key == Key.F2)
                this.confirmForm();
            else if (e.Key == Key.Escape)
                this.Close();
        }
    }
}
