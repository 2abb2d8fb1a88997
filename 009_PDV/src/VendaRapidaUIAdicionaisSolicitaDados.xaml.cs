/*
 * Shows a dialog that asks for the optional details of an add-on product line: whether it is
 * charged, its quantity and a note. The constructor reads its arguments to decide which of the
 * three sections are visible. confirmForm writes only the requested values into the passed
 * Movimento_Produto and then sets DialogResult to true. Keys, the add button and the field
 * handlers all lead to confirmForm. Errors are shown in bStatus and the window stays open.
 */
using DevExpress.Xpf.Ribbon;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

namespace PDV
{
    /// <summary>
    /// Interaction logic for VendaRapidaUIAdicionaisSolicitaDados.xaml
    /// </summary>
    public partial class VendaRapidaUIAdicionaisSolicitaDados : DXRibbonWindow
    {
        public Cli_For selObject;
        /// <summary>
        /// confirmForm writes the answers into this object and changes no other state.
        /// </summary>
        Movimento_Produto selAdicional;
        bool solicitaTipoAdicional;
        bool solicitaQtde;
        bool solicitaObs;

        public VendaRapidaUIAdicionaisSolicitaDados(Movimento_Produto prodAdicional, int tipoAdicional, bool solicitarQtde, bool solicitarObservacao)
        {
            InitializeComponent();

            this.selAdicional = prodAdicional;
            // Only the PERGUNTAR type shows the charge question; any other value leaves
            // Adicional__Tipo as it was.
            this.solicitaTipoAdicional = tipoAdicional.Equals((int)Adicional.TIPO_ADICIONAL.PERGUNTAR);
            this.solicitaQtde = solicitarQtde;
            this.solicitaObs = solicitarObservacao;

            this.llyTipo.Visibility = Visibility.Collapsed;
            this.llyQtde.Visibility = Visibility.Collapsed;
            this.llyObservacao.Visibility = Visibility.Collapsed;

            if (this.solicitaTipoAdicional)
            {
                // Starts on charging, so pressing Enter alone stores COBRAR.
                this.rdbCom.IsChecked = true;
                this.llyTipo.Visibility = Visibility.Visible;
            }

            if (this.solicitaObs)
                this.llyObservacao.Visibility = Visibility.Visible;

            if (this.solicitaQtde)
                this.llyQtde.Visibility = Visibility.Visible;

            setFocusForm();
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape closes without setting DialogResult, so no values are written.
                if (e.Key.Equals(Key.Escape))
                    this.Close();
                else if (e.Key.Equals(Key.Enter))
                    confirmForm();
                else if (e.Key.Equals(Key.F4))
                    rdbCom.IsChecked = true;
                else if (e.Key.Equals(Key.F5))
                    rdbSem.IsChecked = true;
            }
            catch (Exception exError)
            {
                bStatus.Content = exError.getExceptionMessage();
            }
        }

        void confirmForm()
        {
            try
            {
                if (this.solicitaTipoAdicional)
                    this.selAdicional.Adicional__Tipo = (int)((bool)this.rdbCom.IsChecked ? Adicional.TIPO_ADICIONAL.COBRAR : Adicional.TIPO_ADICIONAL.NAO_COBRAR);

                if (this.solicitaQtde)
                {
                    // A quantity of 0 or -1 throws ExceptionFP. Its message goes to bStatus and
                    // focus returns to txtQtd.
                    if (this.txtQtd.getDecimalValue().isLessThanEqualToZero())
                        throw new ExceptionFP("Valor deve ser maior que 0 (zero)");
                    this.selAdicional.Qtde = txtQtd.getDecimalValue();
                }

                if (this.solicitaObs)
                    this.selAdicional.Complemento = txtObservacao.DisplayText;

                // Setting DialogResult closes the window and reports success to the caller.
                this.DialogResult = true;
            }
            catch (Exception exError)
            {
                bStatus.Content = exError.getExceptionMessage();
                setFocusForm();
            }
        }

        private void txtQtd_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
            {
                if (solicitaObs)
                {
                    this.txtObservacao.Focus();
                    // Marking the key as handled keeps this Enter from reaching the window
                    // handler, which would confirm before the note is typed.
                    e.Handled = true;
                }
                else
                    confirmForm();
            }
        }

        private void txtObservacao_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
                confirmForm();
        }

        private void btnAddAdicional_Click(object sender, RoutedEventArgs e)
        {
            this.confirmForm();
        }

        void setFocusForm()
        {
            // Focuses the first visible input, quantity before note.
            if (this.solicitaQtde)
                this.txtQtd.Focus();
            else if (this.solicitaObs)
                this.txtObservacao.Focus();
        }
    }
}
