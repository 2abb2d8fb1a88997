/*
 * An editor window for a single Setor, holding its Codigo and Nome. Every constructor runs
 * initializeWindow, which checks the active user and the bridge block, requires the Gravar
 * permission, logs the access and resets the form. Leaving the code field loads an existing record
 * with that code through fillForm. saveForm copies the fields into obj, checks the permission
 * again, saves and logs the change. Closing the window refreshes the grid of the parent
 * Setor_View. F2 saves and closes, F3 saves and stays open, and F5 clears the form.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using BLL;
using DAL;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Entity.Keys;
using Util.Exceptions;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace MibeVio.Outros.GourmetUIs.SetorUIs
{
    public partial class SetorUI : DXRibbonWindow, IDisposable
    {
        public void Dispose()
        {

        }
        /// <summary>
        /// The record being edited. clearForm replaces it with a new Setor, and fillForm can
        /// replace it with the record matching the typed code.
        /// </summary>
        public Setor obj = new Setor();

        Setor_View formPai;
        /// <summary>
        /// A new sector from another screen (the favourites), read back from obj.
        /// </summary>
        public SetorUI() : this((Setor_View)null)
        {
        }
        /// <summary>
        /// The parent may be null, in which case closing refreshes nothing.
        /// </summary>
        public SetorUI(Setor_View pai)
        {
            formPai = pai;
            initializeWindow();
        }
        /// <summary>
        /// The order matters: initializeWindow calls clearForm, which resets obj, so the given
        /// record is assigned only afterwards and then shown by fillForm.
        /// </summary>
        public SetorUI(Setor o, Setor_View pai)
        {
            initializeWindow();
            obj = o;
            fillForm();
            formPai = pai;
            txtCodigo.IsEnabled = false;
        }
        private void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive(TIPO_SERIAL.AppGourmet);
            BLL.CommonBLL.verifBlockedByModoBridge();
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Setor, TipoPermissionEnumerator.Gravar, null);
            BLL.LogBLL.save(TipoPermissionEnumerator.Gravar, Entity.Tela.Setor.logAcessou(), Entity.Tela.Setor);
            clearForm();
            // Registers a class-wide handler for every TextEdit in the application, only
            // when the first window opens; focused editors select their whole text.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), GotFocusEvent, new RoutedEventHandler(
                    (s, e) =>
                    {
                        var current = (DevExpress.Xpf.Editors.TextEdit)s;
                        current.Dispatcher.BeginInvoke(new SimpleDelegate(current.SelectAll));
                    }));
            }
        }

        private void clearForm()
        {
            // Re-enabled so that a code can be typed for a new record.
            txtCodigo.IsEnabled = true;
            txtCodigo.EditValue = null;
            this.txtNome.EditValue = null;
            this.obj = new Setor();
            // The code field was just emptied, so fillForm only writes the fields back if the new
            // Setor already has a positive Codigo.
            fillForm();
            bStatus.Content = string.Empty;
            txtCodigo.Focus();
        }
        private void saveForm(bool close)
        {
            try
            {
                // Moving focus to the save button makes txtCodigo lose focus if it had it, which
                // runs fillForm and can reload obj by code before the fields are copied. If focus
                // cannot move, the save is refused.
                if (!btnGravar.Focus()) throw new Util.Exceptions.ExceptionFP("Registro inválido");
                validForm();

                obj.Codigo = txtCodigo.getIntValue();
                obj.Nome = txtNome.DisplayText;

                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Setor, TipoPermissionEnumerator.Gravar, null);
                BLL.SetorBLL.save(obj);
                BLL.LogBLL.save(TipoPermissionEnumerator.Gravar, Entity.Tela.Setor.logGravou("Ide: " + obj.Ide + " Codigo: " + obj.Codigo + " Setor: " + obj.Nome + " Data Alteracao: " + obj.Data_Alteracao), Entity.Tela.Setor);
                bStatus.Content = "Gravado";
                if (close)
                    this.Close();
            }
            catch (Exception ex)
            {
                // Any failure, including validation and permission errors, appears in the status
                // bar and leaves the window open.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnGravar_Click(object sender, RoutedEventArgs e)
        {
            saveForm(true);
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        private void fillForm()
        {
            if (!string.IsNullOrEmpty(txtCodigo.Text))
            {
                int intTry;
                // Non-numeric text leaves obj unchanged. A numeric code replaces obj with whatever
                // SetorBLL.get returns for it. For example, typing 7 for an existing sector loads
                // that sector and locks the code field.
                if (int.TryParse(txtCodigo.Text, out intTry))
                    obj = BLL.SetorBLL.get(intTry);
                if (obj.Codigo > 0)
                    txtCodigo.IsEnabled = false;
            }
            // Only a positive Codigo is written back, so a new record keeps the name the user
            // typed.
            if (obj.Codigo > 0)
            {
                txtCodigo.Text = obj.Codigo.ToString();
                txtNome.Text = obj.Nome;
            }
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            fillForm();
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            // A new code is fetched only while the code field is editable, never for a record that
            // is already locked.
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.Text = BLL.SetorBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e)
        {
            saveForm(false);
        }


        private void win_Closed(object sender, EventArgs e)
        {
            // Runs on every close, whether or not anything was saved.
            if (formPai != null) formPai.updateGrid();
        }

        void validForm()
        {
            // The code is compared as a decimal so that values above int.MaxValue (2147483647) are
            // rejected before the integer conversion in saveForm.
            if (App.getDecimalTextBox(txtCodigo.DisplayText) > int.MaxValue) throw new ExceptionFP("O código está maior que o valor máximo");
        }

        private delegate void SimpleDelegate();
        private static bool selectAllRegistrado;
    }
}
