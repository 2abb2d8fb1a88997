/*
 * Edits one Ncm record in a window. Fields are cleared, filled from an Ncm, and copied back into
 * the shared obj field before NcmBLL.save. Every constructor first runs initializeWindow, which
 * checks the user and write permission, logs access, and then runs clearForm, which replaces obj.
 * Constructors that set obj must therefore do it afterwards. Once a code is saved or loaded, the
 * code box is locked, so later saves keep working on the same record. On close, the parent view,
 * if any, refreshes its grid.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.NcmUIs
{
    public partial class NcmUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// View whose grid is refreshed when this window closes; the bool constructor leaves it
        /// null, so that path refreshes nothing.
        /// </summary>
        private Ncm_View formPai;
        /// <summary>
        /// Record being edited; it is public and, when closeOnSave is set, is reread from NcmBLL
        /// just before the window closes.
        /// </summary>
        public Ncm obj = new Ncm();
        /// <summary>
        /// When true, each successful save rereads obj and closes the window, whatever close
        /// argument saveForm received.
        /// </summary>
        private bool closeOnSave;

        public void Dispose()
        {
        }

        public NcmUI(Ncm_View pai)
        {
            initializeWindow();

            formPai = pai;
        }

        public NcmUI(Ncm o, Ncm_View pai)
        {
            initializeWindow();

            // Must follow initializeWindow, because its clearForm would otherwise overwrite obj
            // with an empty Ncm.
            obj = o;
            fillForm();

            formPai = pai;
        }

        public NcmUI(bool close)
        {
            initializeWindow();

            obj = new Ncm();
            closeOnSave = close;
        }

        private void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();

            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Ncm, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Ncm.logAcessou());

            clearForm();
        }

        private void clearForm()
        {
            this.txtCodigo.Text = string.Empty;
                        this.txtCodigo.IsEnabled = true;
                        // A new record defaults to calculating DIFAL.
                        this.chkCalcularDifal.IsChecked = true;
                        this.txtCategoria.Text = string.Empty;
                        this.txtDescricao.Text = string.Empty;
                        this.txtInicioVigencia.Text = string.Empty;
                        this.txtFimVigencia.Text = string.Empty;
            // Starts a fresh Ncm so the next save no longer carries the previous record's object.
            obj = new Ncm();
            bStatus.Content = string.Empty;

            txtCodigo.Focus();
        }

        private void saveForm(bool close)
        {
            try
            {
                obj.Codigo = txtCodigo.Text;
                        obj.CalculaDifal = (bool)chkCalcularDifal.IsChecked;
                        obj.Categoria = txtCategoria.Text;
                        obj.Descricao = txtDescricao.Text;
                        obj.InicioVigencia = txtInicioVigencia.getDateTimeValue();
                        obj.FimVigencia = txtFimVigencia.getDateTimeValue();

                NcmBLL.save(obj);

                // Locking the code after saving keeps further F3 saves on the same obj and code.
                txtCodigo.IsEnabled = false;
                bStatus.Content = "Gravado.";

                // closeOnSave overrides close: saveForm(false) still closes, after obj is reread
                // by its code.
                if (closeOnSave)
                {
                    obj = NcmBLL.get(obj.Codigo);
                    this.Close();
                }
                else
                    if (close) this.Close();
            }
            catch (ExceptionFP i)
            {
                // ExceptionFP messages go to the status bar and keep the window open; any other
                // exception is shown in a message box instead.
                bStatus.Content = i.getExceptionMessage();
            }
            catch (Exception i)
            {
                MessageBox.Show(i.getExceptionMessage());
            }
            
        }

        private void fillForm()
        {
            // Only a record with a non-empty code is shown; otherwise the form keeps its current
            // contents and the code stays editable.
            if (!obj.Codigo.Equals(String.Empty))
            {
                this.txtCodigo.Text = obj.Codigo;
                this.chkCalcularDifal.IsChecked = obj.CalculaDifal;
                this.txtCategoria.Text = obj.Categoria;
                this.txtDescricao.Text = obj.Descricao;
                this.txtInicioVigencia.EditValue = obj.InicioVigencia.toDateTimeOrNull();
                this.txtFimVigencia.EditValue = obj.FimVigencia.toDateTimeOrNull();
                this.txtCodigo.IsEnabled = false;
            }
        }

        // -- Controls -----//
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtCodigo.Text))
            {
                // Leaving the code box loads the record with that code, so typing an existing code
                // switches the form to editing it and locks the code.
                obj = NcmBLL.get(this.txtCodigo.Text);
                fillForm();
            }
        }

        // -- Functions -----//
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, and F5 clears the form for
            // a new record.
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }

        private void DXRibbonWindow_Closed(object sender, EventArgs e)
        {
            if (formPai != null)
                formPai.updateGrid();
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            clearForm();
        }

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm(true);
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/cadastro-de-ncm/946eaf1a-e6da-43f6-8cc7-8b8d1996d519");
        }
    }
}
