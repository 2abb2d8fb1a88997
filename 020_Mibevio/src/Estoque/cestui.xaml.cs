/*
 * Edits one CEST record: its code, name, inactive flag and a grid of NCM codes. Both constructors
 * go through initializeWindow, which checks the user and permissions and logs the access before
 * resetting the form; the second constructor then loads the given record. fillNCM turns the
 * record's NCM string into a collection bound to the grid. saveForm joins that collection back
 * with semicolons, saves the record and reloads it by its code. Typing a code and leaving the
 * field loads the record stored under that code.
 */
using Entity;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Util.Extensions;
using Util.Exceptions;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for CestUI.xaml
    /// </summary>
    public partial class CestUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// The record being edited; clearForm replaces it, and so do a lookup on the code and the
        /// reloaded copy after each save.
        /// </summary>
        public Cest obj = new Cest();
        /// <summary>
        /// After fillNCM this is the same instance as the grid's ItemsSource, so removals here show
        /// in the grid and saveForm reads the edited list.
        /// </summary>
        ObservableCollection<NcmContainer> itemsNCM = new ObservableCollection<NcmContainer>();

        public CestUI()
        {
            initializeWindow();
        }

        public CestUI(Cest cest)
        {
            initializeWindow();
            // initializeWindow calls clearForm, which resets obj, so the given record must be
            // assigned after that call.
            obj = cest;
            fillForm();
        }

        private void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);

            InitializeComponent();
            // GridControlLocalizer.Active is static, so this localizer also applies to grids
            // created after this point.
            GridControlLocalizer.Active = new CustomDXGridLocalizer($"clique aqui para incluir");

            BLL.CommonBLL.verifBlockedByModoBridge();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Cest, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Cest.logAcessou(), Tela.Cest, false);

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
            chkInativo.IsChecked = false;

            // Resetting obj before fillNCM makes the grid load from the new, empty record's NCM
            // value.
            obj = new Cest();

            fillNCM();

            bStatus.Content = string.Empty;
            txtCodigo.Focus();
        }

        private bool validForm()
        {
            if (txtCodigo.getStringValue().isEmpty())
            {
                bStatus.Content = "Código é obrigatório.";
                txtCodigo.Focus();
                return false;
            }

            if (txtNome.getStringValue().isEmpty())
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
                    obj.Codigo = txtCodigo.Text;
                    obj.Nome = txtNome.Text;
                    obj.Inativo = chkInativo.IsChecked.Value;
                    // Stores the NCM list as a single string joined with semicolons, which fillNCM
                    // later converts back into grid rows.
                    obj.NCM = itemsNCM.join(";");

                    BLL.CestBLL.SaveAndValidPermissao(obj);

                    // Reloads by code so obj holds the stored state; txtCodigo is then locked, so
                    // later saves update this same record.
                    obj = BLL.CestBLL.get(obj.Codigo);


                    txtCodigo.IsEnabled = false;
                    bStatus.Content = "Gravado.";

                    // Reached only when validation and the save succeeded; after an exception the
                    // window stays open and shows the message.
                    if (close)
                        this.Close();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillForm()
        {
            // Does nothing when the record has no code, leaving the form as typed; otherwise it
            // fills the form and locks the code.
            if (obj.Codigo.isNotEmpty())
            {
                txtCodigo.EditValue = obj.Codigo.ToString();
                txtNome.EditValue = obj.Nome;
                chkInativo.IsChecked = obj.Inativo;

                fillNCM();

                txtCodigo.IsEnabled = false;

                txtNome.focusAndSelectAll();
            }
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            // Looks up only while the code is still editable, so a loaded or saved record is not
            // fetched again on every focus change.
            if (txtCodigo.getStringValue().isNotEmpty() && txtCodigo.IsEnabled)
            {
                obj = BLL.CestBLL.get(txtCodigo.getStringValue());
                fillForm();
            }
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)//F2 - Salvar e sair
                saveForm(true);
            else if (e.Key == Key.F3)//F3 - Salvar
                saveForm(false);
            else if (e.Key == Key.F5)//F5 - Novo
                clearForm();
        }

        private void fillNCM()
        {
            gridNCM.ItemsSource = itemsNCM = BLL.CestBLL.convertNcmStringToObservableCollection(obj.NCM);
            gridNCM.RefreshData();
        }

        private void tableViewNCM_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                // Checks the value against the current grid rows and the record's code; a failure
                // throws and ends in the catch.
                BLL.CestBLL.valNcm((ObservableCollection<NcmContainer>)gridNCM.ItemsSource, e.Value?.ToString() ?? string.Empty, obj.Codigo);
                // Existing rows commit at once, while the new-item row is left for the grid to
                // finish.
                if (e.RowHandle != GridControl.NewItemRowHandle)
                    tableViewNCM.CommitEditing();
            }
            catch (Exception ex)
            {
                // A rejected value is dropped by cancelling the whole row edit, and the reason
                // goes to the status bar.
                tableViewNCM.CancelRowEdit();
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void gridNCM_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete removes a row only when no cell is being edited and the new-item row is
                // not focused, so Delete inside an editor still edits text.
                if (e.Key.Equals(Key.Delete) && !tableViewNCM.IsEditing && tableViewNCM.FocusedRowHandle != GridControl.NewItemRowHandle)
                {
                    bStatus.Content = string.Empty;
                    // Throws when no row is selected, which skips the removal and shows the
                    // message.
                    tableViewNCM.Grid.validSelectedRow();
                    itemsNCM.Remove((NcmContainer)gridNCM.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
            => clearForm();


        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
            => saveForm(false);


        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
            => saveForm(true);


        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
            => Util.CustomClasses.AbrirNavegador.padrao("https://wiki.example/publico/post/cadastro-de-cest/855de16c-d128-420b-b44d-3cf520743a19");
    }
}
