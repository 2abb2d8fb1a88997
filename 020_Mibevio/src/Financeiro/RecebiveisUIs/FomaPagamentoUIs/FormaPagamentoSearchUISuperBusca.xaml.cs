/*
 * Lets the user edit a payment-method search filter, currently just the inactive-records checkbox.
 * The constructor keeps the caller's parameter object and a deep clone of it, and the form is
 * filled from the clone. Clearing resets only the clone. Confirming (F2 or the button) copies the
 * checkbox into the caller's object and closes. Escape closes without writing anything back.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Parameter;
using System;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;

namespace MibeVio.Financeiro.RecebiveisUIs.FomaPagamentoUIs
{
    /// <summary>
    /// Interação lógica para FormaPagamentoSearchUISuperBusca.xaml
    /// </summary>
    public partial class FormaPagamentoSearchUISuperBusca : ThemedWindow
    {
        private SuperBuscaFormaPagamentoParameter superBuscaFormaPagamentoParameter;
        /// <summary>
        /// Same object the caller passed in; only confirmForm writes to it, so the caller sees
        /// changes only after confirmation.
        /// </summary>
        private SuperBuscaFormaPagamentoParameter superBuscaFormaPagamentoParameterConfirmado;

        public FormaPagamentoSearchUISuperBusca(SuperBuscaFormaPagamentoParameter superBuscaFormaPagamentoParameter)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            App.valCurrentUserActive();

            superBuscaFormaPagamentoParameterConfirmado = superBuscaFormaPagamentoParameter;

            // Works on a clone so that resetBuscaDefault in clearForm cannot alter the caller's
            // object unless the user later confirms.
            this.superBuscaFormaPagamentoParameter = superBuscaFormaPagamentoParameter.deepCloneByExpressionTree();

            fillForm();
        }

        private void confirmForm()
        {
            try
            {
                superBuscaFormaPagamentoParameterConfirmado.filtroInativo = chkfiltroInativo.IsChecked;               
                Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void fillForm()
        {
            chkfiltroInativo.IsChecked = superBuscaFormaPagamentoParameter.filtroInativo;
        }

        private void clearForm()
        {
            try
            {
                // Resets the clone and redisplays it; the caller's object keeps its previous
                // filter until F2 or Confirmar copies the checkbox over.
                superBuscaFormaPagamentoParameter.resetBuscaDefault();
                fillForm();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        #region Botoes

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape skips confirmForm, so the caller's parameter is left exactly as it was passed
            // in.
            if (e.Key.Equals(Key.Escape))
                this.Close();
            else if (e.Key.Equals(Key.F2))
                confirmForm();
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmForm();

        private void btnLimpar_Click(object sender, RoutedEventArgs e) => clearForm();

        #endregion
    }
}
