/*
 * Dialog that loads a movement from an OS code typed by the user for the logged-in branch. The
 * constructor runs a permission check before anything else. Return triggers the lookup: on success
 * movimento is replaced and DialogResult closes the dialog, and on failure the message is shown
 * and the dialog stays open for another try. Escape closes it without a result.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BLL;
using Entity;
using Util;
using Util.Exceptions;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interaction logic for SaidaUICodigoOS.xaml
    /// </summary>
    public partial class SaidaUICodigoOS : ThemedWindow
    {
        /// <summary>
        /// Stays an empty Movimento unless a lookup succeeds.
        /// </summary>
        public Movimento movimento = new Movimento();

        public SaidaUICodigoOS(Window owner)
        {
            InitializeComponent();
            Owner = owner;

            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteLerCodigoOS);

            txtCodigo.EditValue = string.Empty;
            txtCodigo.Focus();
        }

        void confirmForm()
        {
            try
            {
                CommonVr.setSplashScreenState("Carregando movimento...");

                this.movimento = Movimento_OSBLL.getByCodigoOS(Login.get.Filial.Codigo, txtCodigo.getIntValue());
                // Setting DialogResult closes a window opened with ShowDialog and makes it return
                // true.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void txtSeq_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                this.confirmForm();
            else if (e.Key.Equals(Key.Escape))
            {
                // Marked handled so the key does not go on to other handlers after the window
                // closes.
                e.Handled = true;
                Close();
            }
        }
    }
}
