/*
 * Creates a new branch record from a code and a name. On opening it checks the current user and
 * the Gravar permission on the Filial screen, logs the access and clears the form. Leaving the
 * code field loads the branch with that code; when its Codigo is positive the form is filled and
 * locked, so a taken code cannot be saved again from here. Saving, by button or by F2 while
 * enabled, calls createNewFilialTransaction under a splash screen and then closes. Every close
 * refreshes the parent grid, and selObj is static, so all open instances share it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;
using Util.CustomClasses;

namespace MibeVio.Configuracoes
{
    /// <summary>
    /// Lógica interna para Filial_NewUI.xam
    /// </summary>
    public partial class Filial_NewUI : ThemedWindow
    {
        /// <summary>
        /// Parent list window; its grid is refreshed in Window_Closing.
        /// </summary>
        private Filial_View winPai;
        /// <summary>
        /// Static, so shared by every instance; reset by clearForm and replaced when the code field
        /// loses focus.
        /// </summary>
        private static Filial selObj;

        public Filial_NewUI(Filial_View p)
        {
            this.winPai = p;

            this.initializeWindow();
        }

        private void initializeWindow()
        {
            // The permission check and the access log run on every opening, before the form is
            // cleared.
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();

            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Filial, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.Filial.logAcessou(), Entity.Tela.Filial, false);

            this.clearForm();
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.clearForm();
        }

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.saveForm(true);
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        { AbrirNavegador.padrao("https://docs.example/publico/post/cadastro-filiais---nova-filial/4b7f9847-3bf4-4788-ad7d-507773c7f4a8"); }

        #region funcoes
        private void saveForm(bool close)
        {
            try
            {

                App.initializeSplashScreen("Aguarde estamos criando a filial...");

                // Starts from the object FilialBLL.get returns for the code and overwrites only
                // Codigo and Nome, so its other fields pass through unchanged.
                Filial obj = BLL.FilialBLL.get(this.txtCodigo.getIntValue());

                obj.Codigo = this.txtCodigo.getIntValue();
                obj.Nome = this.txtNome.getStringValue();

                BLL.FilialBLL.createNewFilialTransaction(obj);

                // The window closes only when createNewFilialTransaction returns normally; on an
                // exception it stays open with the message in the status bar.
                if (close) this.Close();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        private void fillform()
        {
            // A positive Codigo means the code belongs to an existing branch; fields and save stay
            // disabled until clearForm (Novo or F5) re-enables them.
            if (selObj.Codigo > 0)
            {
                txtCodigo.Text = selObj.Codigo.ToString();
                txtNome.Text = selObj.Nome;
                txtCodigo.IsEnabled = false;
                txtNome.IsEnabled = false;
                biSalvar.IsEnabled = false;
            }
        }

        private void clearForm()
        {
            this.txtCodigo.Text = string.Empty;
            this.txtNome.Text = string.Empty;
            this.bStatus.Content = string.Empty;
            this.txtCodigo.IsEnabled = true;
            this.txtNome.IsEnabled = true;
            this.biSalvar.IsEnabled = true;
            // Fresh object so the shared selObj no longer holds the previously loaded branch.
            selObj = new Filial();
            this.txtCodigo.Focus();
        }
        #endregion

        #region eventos
        /// <summary>
        /// Fills in the code from FilialBLL.nextCodigo only while the code field is editable, i.e.
        /// not while a locked existing branch is shown.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.Text = BLL.FilialBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty code skips the lookup and leaves the form as it is.
            if (!string.IsNullOrEmpty(txtCodigo.DisplayText))
            {
                selObj = BLL.FilialBLL.get(this.txtCodigo.getIntValue());
                this.fillform();
            }
        }

        private void bStatusRefresh(string status)
        {
            // Sets the label on the UI thread through the Dispatcher, then lets pending UI work
            // run so the text repaints.
            this.Dispatcher.Invoke(new Action(() => { this.bStatus.Content = status; }), null);
            App.DoEvents();
        }
        #endregion

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including the one after a successful save.
            winPai.updateGrid();
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves only while Salvar is enabled, so it does nothing on a locked existing
            // branch; F5 clears the form.
            if (e.Key == Key.F2 && biSalvar.IsEnabled)
                saveForm(true);
            else if (e.Key == Key.F5)
                clearForm();
        }
    }
}
