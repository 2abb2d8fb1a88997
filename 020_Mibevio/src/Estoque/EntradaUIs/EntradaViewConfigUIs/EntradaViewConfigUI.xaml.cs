/*
 * Edits the header fields of a MovimentoConfig stored under the SAIDAS_VIEW key. The constructor
 * checks and logs access to the SaidasViewConfig screen, then fillForm loads the config into
 * objFields and fillGrids lists its active CABECALHO fields in gridControl. objFields is the state
 * every action shares: row events validate through MovimentoConfigBLL.validateAndAddField, Delete
 * passes selected Ide values to MovimentoConfigBLL.del, and saveForm writes the object back. A new
 * row goes from FocusedRowHandleChanged to AddNewRow, gets defaults in InitNewRow, is checked in
 * ValidateCell and ValidateRow, and unlocks in RowUpdated; isLocked keeps AddNewRow from repeating
 * in between.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;
using System.Windows.Threading;
using Entity;
using Entity.Configs;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using GrupoLayout = Entity.LayoutImpressao.GRUPO;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using System.Windows.Markup;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Estoque.EntradaUIs.EntradaViewConfigUIs
{
    public partial class EntradaViewConfigUI : DevExpress.Xpf.Core.ThemedWindow, IComponentConnector
    {
        public Entity.LayoutImpressaoField newItem = new Entity.LayoutImpressaoField();
        public Field fields = new Field();
        public Entity.Configs.MovimentoConfig objFields;
        /// <summary>
        /// Replaced by each fillGrids call. It holds the same field objects as objFields.Fields,
        /// because FindAll copies references, not objects.
        /// </summary>
        public ObservableCollection<Entity.LayoutImpressaoField> itemsProd = new ObservableCollection<Entity.LayoutImpressaoField>();

        public EntradaViewConfigUI()
        {
            InitializeComponent();

            // Permission is checked against the SaidasViewConfig screen before any config is
            // loaded, and the access log records that same screen.
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.SaidasViewConfig, TipoPermissionEnumerator.Permitir);
            BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, Entity.Tela.SaidasViewConfig.logAcessou(), Entity.Tela.SaidasViewConfig);

            // This instance is replaced by the one fillForm loads from MovimentoConfigBLL a few
            // steps later.
            this.objFields = new Entity.Configs.MovimentoConfig(Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW);
            this.fields = BLL.FieldBLL.createListFields(Field.TipoFields.EntradaViewField);
            this.DataContext = fields;

            this.fillForm();
           
        }

        private void fillForm()
        {
            this.objFields = BLL.Configs.MovimentoConfigBLL.get(Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW);
            this.fillGrids();
        }

        private void saveForm()
        {
            try
            {
                // On success the message is set and the window closes at once. On failure the
                // window stays open with the exception text in bStatus, so the user can correct
                // and retry.
                BLL.Configs.MovimentoConfigBLL.saveTransactionSaidasView(this.objFields);
                this.bStatus.Content = "Para que as configurações sejam aplicadas feche e abra a tela novamente";
                this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            
        }

        private void delLayoutImpressaoField()
        {
            this.bStatus.Content = string.Empty;
            try
            {
                // Selected rows are passed by Ide to MovimentoConfigBLL.del, and the grid is then
                // rebuilt from objFields so whatever del changed there shows up. An error leaves
                // the grid as it was and shows in bStatus.
                BLL.Configs.MovimentoConfigBLL.del(this.objFields, this.gridControl.listIdesFromSelectedRows());
                this.fillGrids();
            }
            catch (Exception e)
            {
                this.bStatus.Content = e.Message;
            }
        }

        private void fillGrids()
        {
            // Only active CABECALHO-group fields are listed, so removed fields disappear from the
            // grid after refresh.
            this.itemsProd = new ObservableCollection<Entity.LayoutImpressaoField>(
                this.objFields.Fields.FindAll(i => i.Grupo.Equals(GrupoLayout.CABECALHO.toInt()) && i.Status.Equals(Util.Enumerators.Registro.Status.Ativo.toInt())));
            this.gridControl.ItemsSource = itemsProd;
            this.gridControl.RefreshData();
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes rows only when no cell editor is open and focus is not on the
            // new-item row, so Delete inside an editor still acts on text.
            if (e.Key.Equals(Key.Delete) && !this.tableView1.IsEditing && !this.tableView1.FocusedRowHandle.Equals(DataControlBase.NewItemRowHandle)) delLayoutImpressaoField();
        }

        /// <summary>
        /// Stops AddNewRow from running again while a new row is pending; it is cleared in
        /// RowUpdated or when a failed row edit is cancelled.
        /// </summary>
        bool isLocked = false;
        private void tableView1_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            // Reaching the new-item row starts AddNewRow once. isLocked is set before the call so
            // a focus change raised while the row is pending does not start a second one.
            if (!isLocked && this.tableView1.FocusedRowHandle.Equals(DataControlBase.NewItemRowHandle))
            {
                isLocked = true;
                this.tableView1.AddNewRow();
            }
        }

        private void tableView1_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            try
            {
                var row = this.tableView1.Grid.GetRow(e.RowHandle);
                this.newItem = (row as Entity.LayoutImpressaoField);

                // A new row gets a fresh Guid as Ide, Posicao 1 so it passes the nonzero check in
                // ValidateCell, and Tamanho 0.
                this.gridControl.SetCellValue(e.RowHandle, this.colIde, Guid.NewGuid());
                this.gridControl.SetCellValue(e.RowHandle, this.colPosicao, 1);
                this.gridControl.SetCellValue(e.RowHandle, this.colTamanho, 0);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void tableView1_RowUpdated(object sender, RowEventArgs e)
        {
            this.gridControl.RefreshData();
            isLocked = false;
        }

        private void tableView1_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if (e.Column.Equals(this.gridControl.Columns["Tamanho"]))
            {
                var row = this.tableView1.Grid.GetRow(e.RowHandle);
                this.newItem = (row as Entity.LayoutImpressaoField);
                // A TEXTO_PERSONALIZADO field always has Tamanho 0, and its editor is blocked from
                // opening.
                if (this.newItem.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString()))
                {
                    this.gridControl.SetCellValue(e.RowHandle,
                        this.gridControl.Columns["Tamanho"], 0);
                    e.Cancel = true;
                }
            }
        }

        private void tableView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            try
            {
                // Validation is left entirely to MovimentoConfigBLL.validateAndAddField with
                // objFields, the row and the event args. Any exception cancels the whole row edit,
                // clears isLocked and refreshes the grid.
                var row = this.tableView1.Grid.GetRow(e.RowHandle);
                if (row == null) return;

                BLL.Configs.MovimentoConfigBLL.validateAndAddField(this.objFields, row, e);
            }
            catch (Exception ex)
            {
                this.tableView1.CancelRowEdit();
                isLocked = false;
                this.bStatus.Content = ex.Message;
                this.gridControl.RefreshData();
            }
        }

        private void tableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                // Example: typing 0 in Posicao throws, and the catch cancels the entire row edit,
                // not just the cell. On an existing row, any column but Nome (Posicao with 3, say)
                // is committed right away; on the new-item row the commit waits for ValidateRow.
                if (e.Column.Equals(this.gridControl.Columns["Posicao"]) && e.Value.toInt().isZero())
                    throw new ExceptionFP("Valor não pode ser zero");
                if (e.Column.Equals(this.gridControl.Columns["Nome"]))
                {
                    if (e.Value == null || e.Value.ToString().isEmpty()) throw new ExceptionFP("Informe o campo");
                }
                else
                {
                    if (!e.RowHandle.Equals(DataControlBase.NewItemRowHandle)) this.tableView1.CommitEditing();
                }
            }
            catch (Exception ex)
            {
                this.tableView1.CancelRowEdit();
                isLocked = false;
                this.bStatus.Content = ex.Message;
            }
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes on success; Escape closes without saving anything.
            if (e.Key.Equals(Key.F2))
                this.saveForm();
            else
            {
                if (e.Key.Equals(Key.Escape)) this.Close();
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => this.saveForm();

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();
    }
}
