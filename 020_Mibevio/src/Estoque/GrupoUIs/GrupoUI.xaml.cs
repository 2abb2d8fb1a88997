/*
 * Edits one grupo record, either on its own or opened from GrupoView. Every constructor runs the
 * user, mode and permission checks, writes an access log entry and clears the form; the edit
 * constructor then fills it with the given record. Leaving a filled code field loads the record
 * stored under that code. Saving validates, loads by code, overwrites the name and change date,
 * stores it and locks the code field. On close the parent view, if set, rebuilds its list.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Estoque.GrupoUIs
{
    /// <summary>
    /// Register window of one grupo: code and name, saved through GrupoBLL. The caller reads the
    /// saved record back from obj (an empty Grupo when nothing was saved).
    /// </summary>
    public partial class GrupoUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Stays null with the parameterless constructor, so win_Closed then triggers no refresh.
        /// </summary>
        GrupoView formPai;
        public Entity.Grupo obj = new Entity.Grupo();

        public GrupoUI()
        {
            initializeWindow();
        }

        public GrupoUI(GrupoView pai)
        {
            formPai = pai;
            initializeWindow();
        }

        public GrupoUI(Entity.Grupo o, GrupoView pai)
        {
            initializeWindow();
            // Must come after initializeWindow, because its clearForm call would erase the values
            // filled here.
            fillForm(o);
            formPai = pai;
        }

        private void initializeWindow()
        {
            this.InitializeComponent();
            App.valCurrentUserActive(Login.get.TipoSerial);
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Grupo, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Grupo.logAcessou(), Tela.Grupo);
            clearForm();
        }

        public void Dispose()
        {
        }

        private void clearForm()
        {
            txtCodigo.Text = string.Empty;
            txtCodigo.IsEnabled = true;
            txtNome.Text = string.Empty;
            bStatus.Content = string.Empty;
            txtCodigo.Focus();
        }

        /// <summary>
        /// Tests the code first, then the name, so only the first empty field is reported; spaces
        /// alone count as filled.
        /// </summary>
        private bool validForm()
        {
            if (string.IsNullOrEmpty(txtCodigo.Text))
            {
                bStatus.Content = "Código é obrigatório.";
                txtCodigo.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(txtNome.Text))
            {
                bStatus.Content = "Nome é obrigatório.";
                txtNome.Focus();
                return false;
            }

            return true;
        }

        private void saveForm(bool close)
        {
            try
            {
                if (validForm())
                {
                    // Saving a code that already exists updates that record.
                    Entity.Grupo o = GrupoBLL.get(txtCodigo.getIntValue());
                    o.Codigo = txtCodigo.getIntValue();
                    o.Nome = txtNome.getStringValue();
                    // Updated on each save, whether or not the name changed.
                    o.DataAlteracao = DateTime.Now;
                    GrupoBLL.saveTransaction(o);
                    // Assigned only once saveTransaction returns, so obj keeps its earlier value
                    // when saving fails.
                    obj = o;
                    // With the code locked, a following F3 save writes to this same record instead
                    // of another code.
                    txtCodigo.IsEnabled = false;
                    bStatus.Content = "Gravado.";
                    if (close)
                        this.Close();
                }
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // ExceptionFP messages are shown in the status bar; other exceptions open a
                // message box.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void fillForm(Entity.Grupo o)
        {
            // Codigo 0 or below leaves the fields as they are; a positive code also locks the code
            // field during editing.
            if (o.Codigo > 0)
            {
                txtCodigo.Text = o.Codigo.ToString();
                txtNome.Text = o.Nome;
                txtCodigo.IsEnabled = false;
            }
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            // If the fetched record has a positive Codigo, its name overwrites the typed one and
            // the code field locks.
            if (!string.IsNullOrEmpty(txtCodigo.Text))
                fillForm(GrupoBLL.get(txtCodigo.getIntValue()));
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and stays open, F5 clears for a new entry, Escape
            // closes.
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
            else if (e.Key == Key.Escape)
                Close();
        }

        private void win_Closed(object sender, EventArgs e)
        {
            if (formPai != null)
                formPai.updateLinq();
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing once the code is locked, so a loaded or saved record keeps its code.
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.Text = GrupoBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(true);
        }

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
        }
    }
}
