/*
 * Edits the Pedido_Config header fields in gcProduto and, on a separate tab, the ClubCotacao user
 * name and password. initializeWindow checks the Configurar_Pedido permission, loads obj through
 * Pedido_ConfigBLL.get and fills the grid with its active CABECALHO fields. New rows get defaults
 * in InitNewRow and are stamped and added to obj in ValidateRow, while Delete marks selected
 * fields with Status -1 in memory. Nothing is persisted until saveForm writes obj and, only if the
 * club tab was opened, the credentials with the password passed through Crypto. The window also
 * registers, once per application run, a handler that selects all text in any TextEdit on focus.
 */
using System;
using System.Linq;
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
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Editors;

namespace MibeVio.Estoque.EntradaUIs.PedidoUIs
{
    public partial class PedidoUI_Config : DevExpress.Xpf.Core.ThemedWindow, IComponentConnector, IDisposable
    {
        /// <summary>
        /// The config object behind the grid; delete, add and save all act on it.
        /// </summary>
        public Pedido_Config obj;
        
        public Entity.LayoutImpressaoField newItem = new Entity.LayoutImpressaoField();
        public Field fields = new Field();
        public ObservableCollection<Entity.LayoutImpressaoField> itemsProd = new ObservableCollection<Entity.LayoutImpressaoField>();

        /// <summary>
        /// Stays null until the ClubCotacao tab first gets focus. saveForm relies on that null to
        /// skip saving credentials that were never loaded.
        /// </summary>
        private Entity.Configs.ClubCotacaoConfig clubConfig;

        /// <summary>
        /// Static, so it is shared by every instance of this window for the life of the
        /// application.
        /// </summary>
        private static bool selectAllHandlerRegistered;
       
        public PedidoUI_Config()
        {
            // Replaced during initializeWindow by the stored config that fillForm loads.
            this.obj = new Pedido_Config();
            this.initializeWindow();
        }

        public void Dispose()
        {
        }
       
        private void initializeWindow()
        {
            InitializeComponent();

            this.fields = BLL.FieldBLL.createListFields(Field.TipoFields.LayoutImpressaoField);
            this.DataContext = fields;

            // Opening requires the Gravar permission on Configurar_Pedido, while the log entry is
            // written as Permitir. The ClubCotacao tab is enabled only when that screen's Permitir
            // check returns true.
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Configurar_Pedido, TipoPermissionEnumerator.Gravar);
            BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, Entity.Tela.Configurar_Pedido.logAcessou(), Entity.Tela.Configurar_Pedido);

            this.tabClubCotacao.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.ClubCotacao, TipoPermissionEnumerator.Permitir);

            this.fillForm();

            // Seleciona o texto ao receber foco
            RoutedEvent GotFocusProp = UIElement.GotFocusEvent;
            // RegisterClassHandler acts on every TextEdit in the application, not just this
            // window, and it is registered only the first time this window opens.
            Type targetType = typeof(TextEdit);
            RoutedEventHandler fEventHandler = delegate (object s, RoutedEventArgs e)
            {
                TextEdit tb = (TextEdit)s;
                // SelectAll is queued on the dispatcher rather than run inside the focus event, so
                // it runs after that event has finished.
                tb.Dispatcher.BeginInvoke(new SimpleDelegate(tb.SelectAll));
            };
            if (!selectAllHandlerRegistered)
            {
                EventManager.RegisterClassHandler(targetType, GotFocusProp, fEventHandler);
                selectAllHandlerRegistered = true;
            }
        }

        private void saveForm(bool close)
        {
            try
            {
                // Order matters: if the Pedido_Config save throws, the credentials are not saved
                // either. ExceptionFP messages go to bStatus and any other exception goes to a
                // MessageBox; the window stays open in both cases.
                BLL.Configs.Pedido_ConfigBLL.save(this.obj);
                if (this.clubConfig != null)
                {
                    this.clubConfig.Usuario = txtUsuario.getStringValue();
                    // The password is stored as Crypto.Criptografar output, and DXTabItem_GotFocus
                    // reverses it with Crypto.Descriptografar when loading.
                    this.clubConfig.Senha = Crypto.Criptografar(txtSenha.getStringValue());
                    BLL.Configs.ClubCotacaoConfigBLL.save(this.clubConfig);
                }
                this.bStatus.Content = "Gravado";

                if (close) this.Close();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = ex.Message;
            }
            catch (Exception f)
            {
                MessageBox.Show(f.Message);
            }
        }

        private void btnGravar_Click(object sender, RoutedEventArgs e)
        {
            this.saveForm(true);
        }

        private void fillGrids()
        {
            // Only active CABECALHO fields are shown, so fields that delProduto marks with Status
            // -1 drop out on the next refill. Rows are the same objects as those in obj.Fields.
            this.itemsProd = new ObservableCollection<Entity.LayoutImpressaoField>(
                this.obj.Fields.FindAll(i => i.Grupo.Equals(GrupoLayout.CABECALHO.toInt()) && i.Status.Equals(Util.Enumerators.Registro.Status.Ativo.toInt())));

            this.gcProduto.ItemsSource = itemsProd;
            this.gcProduto.RefreshData();
        }

        private void fillForm()
        {
            this.obj = BLL.Configs.Pedido_ConfigBLL.get();
            this.fillGrids();
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) this.saveForm(true);
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            this.saveForm(true);
        }

        private delegate void SimpleDelegate();
        
        private void delProduto()
        {
            this.bStatus.Content = string.Empty;

            // Thrown as ExceptionFP so that gcProduto_PreviewKeyDown shows it in bStatus.
            if (this.tableView1.Grid.GetSelectedRowHandles().Length == 0)
                throw new Util.Exceptions.ExceptionFP("Selecione ao menos um registro antes de deletar");

            foreach (int i in this.tableView1.Grid.GetSelectedRowHandles())
            {
                // Each selected row is matched to obj.Fields by its Ide cell's display text,
                // parsed back to a Guid. Setting Status to -1 keeps the field in obj.Fields,
                // hidden by fillGrids, and the next save writes it. When no Ide matches, the
                // change lands on a fresh object outside the list and has no effect.
                string ide = this.gcProduto.GetCellDisplayText(i, this.tableView1.Grid.Columns["Ide"]).ToString();
                Entity.LayoutImpressaoField item = this.obj.Fields.FirstOrDefault(i2 => i2.Ide.Equals(Guid.Parse(ide))) ?? new Entity.LayoutImpressaoField();
                item.Status = -1;
            }

            this.fillGrids();
        }

        private void gcProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete acts only outside cell editing and off the new-item row, so it never removes
            // a row being typed.
            if (e.Key.Equals(System.Windows.Input.Key.Delete) && !this.tableView1.IsEditing && !(this.tableView1.FocusedRowHandle == DataControlBase.NewItemRowHandle))
            {
                try
                {
                    delProduto();
                }
                catch (Exception ex)
                {
                    this.bStatus.Content = ex.Message;
                }
            }
        }

        private void tableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                // Example: 0 in Posicao throws, and the whole row edit is cancelled with isLocked
                // cleared. Nome must be a non-empty string. Any other column on an existing row is
                // committed at once, while the new-item row waits for ValidateRow.
                if (e.Column == this.gcProduto.Columns["Posicao"] && e.Value.toInt().isZero())
                    throw new Util.Exceptions.ExceptionFP("Valor não pode ser zero");
                if (e.Column == this.gcProduto.Columns["Nome"])
                {
                    if (e.Value == null || string.IsNullOrEmpty((String)e.Value)) throw new ExceptionFP("Informe o campo");
                }
                else
                {
                    if (!e.RowHandle.Equals(DataControlBase.NewItemRowHandle)) this.tableView1.CommitEditing();
                }
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.tableView1.CancelRowEdit();
                isLocked = false;
                this.bStatus.Content = ex.Message;
            }
            catch (Exception f)
            {
                this.tableView1.CancelRowEdit();
                isLocked = false;
                MessageBox.Show(f.Message);
            }
        }

        private void tableView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                var row = this.tableView1.Grid.GetRow(e.RowHandle);
                if (row == null) return;

                // Each row is stamped as a CABECALHO field of obj.IdeDefault with Linha 1 before
                // validation, so it matches the fillGrids filter. Only the new-item row is added
                // to obj, since edited existing rows are already objects inside obj.Fields.
                newItem = (row as Entity.LayoutImpressaoField);
                newItem.Grupo = GrupoLayout.CABECALHO.toInt();
                newItem.LayoutImpressao__Ide = this.obj.IdeDefault;
                newItem.Linha = 1;

                BLL.LayoutImpressaoFieldBLL.isValid(newItem);

                if (e.RowHandle.Equals(DataControlBase.NewItemRowHandle))
                    this.obj.addFieldItem(newItem);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.tableView1.CancelRowEdit();
                isLocked = false;
                this.bStatus.Content = ex.Message;
                this.gcProduto.RefreshData();
            }
            catch (Exception f)
            {
                this.tableView1.CancelRowEdit();
                isLocked = false;
                MessageBox.Show(f.Message);
            }
        }

        private void tableView1_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            TableView view = sender as TableView;
            GridControl grid = view.Grid;

            if (e.Column == this.gcProduto.Columns["Tamanho"])
            {
                var row = this.tableView1.Grid.GetRow(e.RowHandle);
                this.newItem = (row as Entity.LayoutImpressaoField);
                // A TEXTO_PERSONALIZADO field always has Tamanho 0, and its editor is blocked from
                // opening.
                if (this.newItem.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString()))
                {
                    this.gcProduto.SetCellValue(e.RowHandle, this.gcProduto.Columns["Tamanho"], 0);
                    e.Cancel = true;
                }
            }
        }

        private void tableView1_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            try
            {
                var row = this.tableView1.Grid.GetRow(e.RowHandle);
                this.newItem = (row as Entity.LayoutImpressaoField);

                // The new row's defaults are a fresh Guid Ide, Posicao 1 (which passes the nonzero
                // check) and Tamanho 0. Grupo, the layout Ide and Linha are set later in
                // ValidateRow.
                this.gcProduto.SetCellValue(e.RowHandle, this.colIde, Guid.NewGuid());
                this.gcProduto.SetCellValue(e.RowHandle, this.colPosicao, 1);
                this.gcProduto.SetCellValue(e.RowHandle, this.colTamanho, 0);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = ex.Message;
            }
            catch (Exception f)
            {
                MessageBox.Show(f.Message);
            }
        }

        /// <summary>
        /// Stops AddNewRow from running again while a new row is pending; it is cleared in
        /// RowUpdated or when a failed row edit is cancelled.
        /// </summary>
        bool isLocked = false;
        private void tableView1_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            // isLocked is set before AddNewRow so a focus change raised while the row is pending
            // does not start a second one.
            if (!isLocked && this.tableView1.FocusedRowHandle == DataControlBase.NewItemRowHandle)
            {
                isLocked = true;
                this.tableView1.AddNewRow();
            }
        }

        private void tableView1_RowUpdated(object sender, RowEventArgs e)
        {
            this.gcProduto.RefreshData();
            isLocked = false;
        }

        private void DXTabItem_GotFocus(object sender, RoutedEventArgs e)
        {
            // Loaded once; refocusing the tab after that keeps whatever the user typed into the
            // user and password boxes.
            if(this.clubConfig == null)
            {
                this.clubConfig = BLL.Configs.ClubCotacaoConfigBLL.get();
                this.txtUsuario.EditValue = this.clubConfig.Usuario;
                this.txtSenha.EditValue = Crypto.Descriptografar(this.clubConfig.Senha);
            }
        }
    }
}
