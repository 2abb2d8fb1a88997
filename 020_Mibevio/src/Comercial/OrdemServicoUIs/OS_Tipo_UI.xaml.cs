/*
 * Creates or edits one OS_Tipo record, of which only the name is edited. Both constructors run
 * initializeWindow, which checks access permission, logs the access and clears the form. The
 * editing constructor then puts the given record in place and shows its name. Saving copies the
 * shown name into the record and saves it, then closes the window or keeps it open; closing makes
 * the parent view reload its list.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;
using static Entity.Keys;

namespace MibeVio.Comercial.OrdemServicoUIs
{
    /// <summary>
    /// Interação lógica para OS_Tipo_UI.xaml
    /// </summary>
    public partial class OS_TipoUI : ThemedWindow
    {
        OS_Tipo_View formPai;

        /// <summary>
        /// The record the form saves; clearForm replaces it with a new OS_Tipo, so a save after
        /// clearing works on a new object and not the one loaded before.
        /// </summary>
        OS_Tipo selObject = new OS_Tipo();

        public OS_TipoUI(OS_Tipo_View formPai)
        {
            initializeWindow(formPai);
            selObject = new OS_Tipo();
        }

        public OS_TipoUI(OS_Tipo o, OS_Tipo_View formPai)
        {
            initializeWindow(formPai);
            // Must follow initializeWindow, because its clearForm call replaces selObject with a
            // blank one.
            selObject = o;
            fillForm();
        }

        void fillForm()
        {
            try
            {
                txtNome.EditValue = selObject.Nome;
            }
            catch (Exception)
            {

                throw;
            }
        }

        void initializeWindow(OS_Tipo_View formPai)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            // If access is denied this throws out of the constructor, so the window is never shown
            // and the log line below is not written.
            PermissionValidatorBLL.valPermissao(Tela.Tipo_OS, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Tipo_OS.logAcessou(), Tela.Tipo_OS);
            this.formPai = formPai;
            clearForm();
        }

        void clearForm()
        {
            bStatus.resetContent();
            selObject = new OS_Tipo();
            txtNome.Text = string.Empty;
            txtNome.Focus();
        }

        private void btnGravar_Click(object sender, RoutedEventArgs e)
        {
            saveForm();
        }
        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e)
        {
            saveForm(false);
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, F5 clears the form.
            if (e.Key == Key.F2)
                saveForm();
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }

        private void win_Closed(object sender, EventArgs e)
        {
            // Reloads the parent's list after each close, whether or not anything was saved.
            if (formPai != null)
                formPai.updateLinq();
        }

        void saveForm(bool close = true)
        {
            try
            {
                selObject.Nome = txtNome.DisplayText;

                OS_TipoBLL.saveTransaction(selObject);
                bStatus.Content = "Gravado.";

                // After a save that keeps the window open, selObject is still the saved object, so
                // the next save goes to the same object unless the form is cleared first.
                if (close)
                    this.Close();
            }
            catch (ExceptionFP er)
            {
                // Errors of type ExceptionFP go to the status bar, others to a message box; the
                // window stays open in both cases.
                bStatus.Content = er.getExceptionMessage();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.getExceptionMessage());
            }

        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
        }

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm();
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens this screen's help page in the default browser.
            AbrirNavegador.padrao("https://ajuda.example/publico/post/cadastro-de-tipo-de-os/128508dd-8ed2-454c-9a9b-ec19480f22d2");
        }
    }
}
