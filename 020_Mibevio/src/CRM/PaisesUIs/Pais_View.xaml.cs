/*
 * Lists countries in a grid that an InfiniteSource fills page by page through PaisBLL.list,
 * filtered by the name last searched. updateLinq builds a fresh source on each search and shares
 * the committed search text with FetchRows through strNome. The edit, delete and import actions
 * all report exceptions as text in the parent window's bResult instead of letting them propagate.
 * Deleting a row refreshes the grid through updateLinq.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.WindowsUI;
using BLL;
using DevExpress.Data.Linq;
using Entity;

namespace MibeVio.CRM.PaisesUIs
{
    /// <summary>
    /// Interaction logic for Pais_View.xaml
    /// </summary>
    public partial class Pais_View : UserControl
    {
        /// <summary>
        /// Replaces the editor search prompt text; the constructor installs it through the static
        /// EditorLocalizer.Active, so the new text reaches editors beyond this control.
        /// </summary>
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();
                AddString(EditorStringId.FilterControlSearchText, "Pesquisar por nome ou código");
            }
        }

        /// <summary>
        /// Holds the last country loaded for editing; callEdit replaces it only when the selected
        /// row yields a non-empty Ide.
        /// </summary>
        public Entity.Pais selectedObject = new Entity.Pais();

        private LinqInstantFeedbackSource linq = new LinqInstantFeedbackSource();

        private Principal winPai;
        /// <summary>
        /// Holds the search text as it was at the last updateLinq, so later page fetches keep that
        /// filter even if the text box has changed since.
        /// </summary>
        private string strNome;
        /// <summary>
        /// Kept so the previous Unloaded handler can be detached before a new one is attached.
        /// </summary>
        private RoutedEventHandler sourceUnloadedHandler;

        public void updateLinq()
        {
            try
            {
                // If the permission check throws, the catch shows the message and the grid keeps
                // its current source.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarPais);

                strNome = txtSearch_Nome.Text;

                var infiniteAsyncSource = new DevExpress.Xpf.Data.InfiniteSource()
                {
                    ElementType = typeof(Pais)
                };

                var linqServerModeSource = infiniteAsyncSource;
                // Each call builds a new source. The previous source is disposed once it is
                // replaced, and only the current one is disposed when the control unloads.
                if (sourceUnloadedHandler != null)
                    Unloaded -= sourceUnloadedHandler;
                // The lambda captures this call's source, so unloading disposes only the source
                // that was current at that time.
                sourceUnloadedHandler = (o, e) => linqServerModeSource.Dispose();
                Unloaded += sourceUnloadedHandler;
                // The grid raises FetchRows each time it needs another page.
                linqServerModeSource.FetchRows += (o, e) =>
                {
                    var queryable = FetchRows(e);
                    e.Result = queryable.Rows;
                    e.HasMoreRows = queryable.HasMoreRows;
                };
                // The old source is captured before the swap and disposed only after the grid
                // points at the new one.
                var previousSource = gridControl.ItemsSource as DevExpress.Xpf.Data.InfiniteSource;
                gridControl.ItemsSource = linqServerModeSource;
                if (previousSource != null && previousSource != linqServerModeSource)
                    previousSource.Dispose();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            // e.Skip is the row offset and Login.get.User.Linhas is the page size.
            var list = PaisBLL.list(strNome, e.getOrderBy(""), (int)e.Skip, Entity.Login.get.User.Linhas);
            var rows = list.ToArray();
            // HasMoreRows is true when a page comes back full. For example, with Linhas = 50, a
            // 50-row page sets it true and the next fetch uses Skip = 50, while a 30-row page sets
            // it false.
            return new DevExpress.Xpf.Data.FetchRowsResult(rows, list.Count == Entity.Login.get.User.Linhas, null);
        }
        private void validSelectedRow()
        {
            // Throws unless exactly one row is selected; each caller's catch shows the message.
            if (gridControl.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        public Pais_View(Principal p)
        {
            App.valCurrentUserActive(Entity.Login.get.TipoSerial);
            InitializeComponent();
            winPai = p;
            strNome = string.Empty;
            // Every construction assigns a new localizer instance.
            EditorLocalizer.Active = new LocalizerLookUpSearch();
        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                PaisUI ui = new PaisUI(this);
                ui.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void callEdit()
        {
            try
            {
                validSelectedRow();
                Guid ide = gridControl.getValueFromRow<Guid>(tableView1, nameof(Entity.Pais.Ide));

                // With an empty Ide, selectedObject keeps the previously loaded country.
                if (ide != Guid.Empty)
                    selectedObject = PaisBLL.get(ide);

                // The country is loaded again by selectedObject.Ide for the editor.
                PaisUI ui = new PaisUI(PaisBLL.get(selectedObject.Ide), this);
                ui.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEdit();
        }
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }
        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The steps run in order: bridge-mode check, selection check, clearing the old
                // message, delete permission, reading the row, confirmation, a second permission
                // check, logging, deletion and refresh. Any throw stops the rest.
                CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                winPai.bResult.Content = string.Empty;
                PermissionValidatorBLL.valPermissao(Tela.Pais, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                Guid ide = gridControl.getValueFromRow<Guid>(tableView1, nameof(Entity.Pais.Ide));

                int codigo = gridControl.getValueFromRow<int>(tableView1, "Codigo");
                string codigoPais = gridControl.getValueFromRow<string>(tableView1, "Codigo__Pais");
                string nome = gridControl.getValueFromRow<string>(tableView1, nameof(Entity.Pais.Nome));
                // The prompt shows the row as "codigo - Codigo__Pais - Nome"; for example, codigo
                // 7 is shown as "7 - <code> - <name>".
                var ansDlg = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), codigo.ToString() + " - " + codigoPais + " - " + nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);

                if (ansDlg == MessageBoxResult.OK)
                {
                    // The permission is checked again after the user answers the confirmation.
                    PermissionValidatorBLL.valPermissao(Tela.Pais, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                    // The log entry is written before the deletion, so it remains even if
                    // PaisBLL.del throws.
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Pais.logApagou(codigo.ToString()), Tela.Pais);

                    PaisBLL.del(ide);

                    // Rebuilds the grid source so the deleted row disappears.
                    updateLinq();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key starts a search.
            if (e.Key == Key.Return)
                updateLinq();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateLinq();
        }

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Replaces this view in the parent frame with a new Cliente_View.
            winPai.documentFrame.Navigate(new Cliente_View(this.winPai));
        }

        private void biImportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                PaisUI_Import uiPai = new PaisUI_Import();
                uiPai.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Both this handler and gridControl_MouseDoubleClick route to callEdit.
        /// </summary>
        private void tableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            callEdit();
        }
    }
}
