/*
 * Edits the list of print-layout fields stored in the HISTORICO_PRODUTO movement configuration,
 * shown as an editable DevExpress grid. The constructor applies the user's theme, checks and logs
 * access, sets the product field list as DataContext, then loads the configuration and binds its
 * active ITEMS_CAB fields to the grid. A new row goes through these handlers in order: focusing
 * the new-item row starts it under isLocked, InitNewRow seeds its values, ValidateCell checks
 * single cells, ValidateRow passes the row to MovimentoConfigBLL.validateAndAddField, and
 * RowUpdated releases the lock. The Confirmar button or F2 saves objFields, and the Delete key
 * removes the selected rows; every handler with a catch shows its error in bStatus.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using Util.Extensions;
using Entity;
using BLL;
using BLL.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Configs;

namespace MibeVio.Comercial.OrdemServicoUIs
{
    /// <summary>
    /// Interação lógica para OrdemServicoViewConfig.xaml
    /// </summary>
    public partial class OrdemServicoViewConfig : ThemedWindow, IDisposable
    {
        public void Dispose()
        {

        }

        /// <summary>
        /// Overwritten with the row fetched in InitNewRow and in ShowingEditor; it is read only in
        /// ShowingEditor.
        /// </summary>
        public LayoutImpressaoField newItem = new LayoutImpressaoField();
        public Entity.Field fields = new Field();
        /// <summary>
        /// Holds the grid's source configuration and is the object saved, validated and deleted
        /// from; fillForm replaces the instance built in the constructor with the stored one.
        /// </summary>
        public MovimentoConfig objFields;
        /// <summary>
        /// Rebuilt on each fillGrids call from a filtered copy of objFields.Fields, so it is a
        /// separate list holding the same field objects: edits to existing rows change those
        /// objects, but an added row reaches objFields only through ValidateRow.
        /// </summary>
        public ObservableCollection<LayoutImpressaoField> itemsProd = new ObservableCollection<LayoutImpressaoField>();
        private bool isLocked = false;

        public OrdemServicoViewConfig()
        {
            // The theme is applied before InitializeComponent, so the XAML controls are built with
            // the user's theme.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            // Access to this window is checked and logged before any configuration is read.
            PermissionValidatorBLL.valPermissao(Tela.OrdemServicoViewConfig, TipoPermissionEnumerator.Permitir, null);
            LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.OrdemServicoViewConfig.logAcessou(), Tela.OrdemServicoViewConfig, false);


            objFields = new Entity.Configs.MovimentoConfig(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.HISTORICO_PRODUTO);


            this.fields = FieldBLL.createListFields(Field.TipoFields.PRODUTO);
            // The XAML bindings use the product field list; the grid rows come from ItemsSource,
            // set in fillGrids.
            this.DataContext = fields;
            fillForm();
        }

        #region Métodos

        private void fillForm()
        {
            objFields = MovimentoConfigBLL.get(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.HISTORICO_PRODUTO);
            fillGrids();
        }

        private void fillGrids()
        {
            // Only active fields in the ITEMS_CAB group are shown; inactive or other-group entries
            // stay in objFields.Fields and are still saved.
            itemsProd = new ObservableCollection<LayoutImpressaoField>(objFields.Fields.FindAll(i => i.Grupo.Equals(LayoutImpressao.GRUPO.ITEMS_CAB.toInt()) && i.Status.Equals(Util.Enumerators.Registro.Status.ATIVO.toInt())));

            gridControl.ItemsSource = itemsProd;
            gridControl.RefreshData();
        }

        #endregion

        #region Eventos

        private void btnConfirmar_Click(object sender, ItemClickEventArgs e) => saveForm();

        private void saveForm()
        {
            try
            {
                // Pushes a value still open in a cell editor into its row object, so it is not
                // left out of the save.
                tableView1.CommitEditing();

                OrdemServicoViewConfigBLL.saveTransaction(objFields);
                bStatus.Content = "Gravado com sucesso!";


            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();

            }
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete only acts when no cell editor is open, so the key still edits text inside a
            // cell, and not on the new-item row, which has no stored field yet.
            if (e.Key.Equals(Key.Delete) && !tableView1.IsEditing && !tableView1.FocusedRowHandle.Equals(GridControl.NewItemRowHandle)) delLayoutImpressaoField();
        }

        private void delLayoutImpressaoField()
        {
            bStatus.resetContent();
            try
            {
                // Removes the selected rows by their ids, then rebuilds the grid from objFields so
                // the removed rows disappear.
                MovimentoConfigBLL.del(objFields, gridControl.listIdesFromSelectedRows());
                fillGrids();


            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void tableView1_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            // isLocked stops AddNewRow from starting again while the new row is open; RowUpdated
            // or a cancelled edit clears it.
            if (!isLocked && tableView1.FocusedRowHandle.Equals(GridControl.NewItemRowHandle))
            {
                isLocked = true;

                tableView1.AddNewRow();
            }
        }

        private void tableView1_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            try
            {

                var rowHandle = ((GridViewBase)tableView1).Grid.GetRow(e.RowHandle);
                // GetRow returns the bound data object for the handle, cast here to
                // LayoutImpressaoField.
                newItem = rowHandle as LayoutImpressaoField;

                // A new row starts with a fresh Guid as Ide, Posicao 1 because ValidateCell
                // rejects zero, and Tamanho 0.
                gridControl.SetCellValue(e.RowHandle, colIde, Guid.NewGuid());
                gridControl.SetCellValue(e.RowHandle, colPosicao, 1);
                gridControl.SetCellValue(e.RowHandle, colTamanho, 0);

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void tableView1_RowUpdated(object sender, RowEventArgs e)
        {
            gridControl.RefreshData();
            // Releasing the lock lets the next focus on the new-item row start another row.
            isLocked = false;
        }

        private void tableView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            bStatus.resetContent();
            try
            {
                var rowHandle = ((GridViewBase)tableView1).Grid.GetRow(e.RowHandle);
                // A handle with no data object is left unvalidated.
                if (rowHandle == null) return;

                // The event args are passed along, so the BLL call can work on the row's
                // validation result as well as objFields.
                MovimentoConfigBLL.validateAndAddField(objFields, rowHandle, e);

            }
            catch (Exception ex)
            {
                // On failure the row edit is dropped and the lock released, so the user can begin
                // a new row again.
                tableView1.CancelRowEdit();
                isLocked = false;

                bStatus.Content = ex.getExceptionMessage();
                gridControl.RefreshData();
            }
        }

        private void tableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                bStatus.resetContent();

                // For example, Posicao typed as 0 throws "Valor não pode ser zero"; the catch
                // below then cancels the whole row edit and shows the message.
                if (e.Column.Equals(gridControl.Columns["Posicao"]) && e.Value.toInt().isZero()) throw new Util.Exceptions.ExceptionFP("Valor não pode ser zero");
                if (e.Column.Equals(gridControl.Columns["Nome"]) && e.Value.ToString().isEmpty()) throw new Util.Exceptions.ExceptionFP("Informe o campo");

                // An existing row is committed as soon as a cell passes; the new-item row waits
                // for ValidateRow.
                if (!e.RowHandle.Equals(GridControl.NewItemRowHandle)) tableView1.CommitEditing();
            }
            catch (Exception ex)
            {
                tableView1.CancelRowEdit();
                isLocked = false;

                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void tableView1_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if (e.Column.Equals(gridControl.Columns["Tamanho"]))
            {
                var rowHandle = ((GridViewBase)tableView1).Grid.GetRow(e.RowHandle);
                newItem = rowHandle as LayoutImpressaoField;

                // For the PULA_LINHA custom field, Tamanho is forced to 0 and its editor never
                // opens, so that size cannot be changed.
                if (newItem.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.PULA_LINHA.ToString()))
                {
                    gridControl.SetCellValue(e.RowHandle, gridControl.Columns["Tamanho"], 0);
                    e.Cancel = true;
                }

            }
        }

        private void ThemedWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // F2 runs the same save as the Confirmar button.
            if (e.Key.Equals(Key.F2)) saveForm();
        }

        #endregion
    }
}
