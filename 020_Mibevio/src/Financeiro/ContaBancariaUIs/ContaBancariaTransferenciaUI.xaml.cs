/*
 * Moves an amount out of a bank account, either to a cash box or to another bank account,
 * depending on the transfer type picked in a combo box filled from an enum. Every change of that
 * combo, and the constructor, calls fillTipoDestino, which shows only the destination panel that
 * matches the chosen type. On save, one of two BLL transaction calls runs, chosen by the same
 * type. The window closes on success; any exception is shown in the status bar and the window
 * stays open.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using Util.Extensions;
using ContaBancariaMovEnumerators = Entity.Enumerators.ContaBancariaMovEnumerators;

namespace MibeVio.Financeiro.ContaBancariaUIs
{
    /// <summary>
    /// Interaction logic for ContaBancariaTransferenciaUI.xaml
    /// </summary>
    public partial class ContaBancariaTransferenciaUI : ThemedWindow
    {
        /// <summary>
        /// Declared here but not read or assigned anywhere in this window's code.
        /// </summary>
        ContaBancariaMov contaBancariaMov = null;

        private void initializeWindow()
        {
            // The permission check runs before the XAML components are created, so no control
            // exists yet when it is called.
            BLL.PermissionValidatorBLL.valPermissao(Tela.TransferenciaContaBancaria);

            InitializeComponent();
        }

        public ContaBancariaTransferenciaUI()
        {
            initializeWindow();
            
            
            // The defaults are today's date and an empty cash box, so the cash destination
            // component never starts with a null Caixa.
            txtDataTransferencia.EditValue = DateTime.Today;
            compCaixaDestino.Caixa = new Caixa();
            cbTipoDestino.fillByEnum<ContaBancariaMovEnumerators.TipoTransferenciaEnumerator>();

            // Syncs the panels with the combo's initial value, because SelectedIndexChanged is not
            // called for it here.
            fillTipoDestino();
        }

        #region Events

        #region Form
        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();

                // The cash-box path passes only origin, destination and amount, so the date field
                // is ignored for it. The account-to-account path also passes the date and null.
                if(isDestinoCaixa())
                    BLL.ContaBancariaMovBLL.transferirValorParaCaixaTransaction(compContaOrigem.ContaBancaria, compCaixaDestino.Caixa, txtValor.getDecimalValue());
                else
                    BLL.ContaBancariaMovBLL.transferirValorTransaction(compContaOrigem.ContaBancaria, compContaDestino.ContaBancaria, txtDataTransferencia.getDateTimeValue(), txtValor.getDecimalValue(), null);

                // Reached only when the BLL call returned without throwing, so a failed transfer
                // leaves the form filled in for another try.
                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Form
        public void setStatus(object status)
        {
            bStatus.Content = status;
        }
        #endregion

        #endregion

        private bool isDestinoCaixa()
        {
            // Compares the combo's integer value with the enum member converted to int, so both
            // sides are compared as plain integers.
            return cbTipoDestino.getIntValue().Equals(ContaBancariaMovEnumerators.TipoTransferenciaEnumerator.Caixa.toInt());
        }

        private void cbTipoDestino_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipoDestino();
        }

        private void fillTipoDestino()
        {
            // The two flags are always opposite, so exactly one destination panel is visible at
            // any time.
            layContaDestino.Visibility = (!isDestinoCaixa()).toVisibility();
            layCaixaDestino.Visibility = (isDestinoCaixa()).toVisibility();
        }
    }
}
