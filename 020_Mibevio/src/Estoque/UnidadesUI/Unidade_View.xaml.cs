/*
 * Lists units of measure in a DevExpress grid backed by a LinqInstantFeedbackSource and opens
 * windows to create, edit, import, delete or view the detailed log of a unit. updateLinq stores
 * the search text in strNome and attaches a new source whose GetQueryable handler asks
 * UnidadeMedidaBLL.list for units matching that text. Edit and delete parse column 0 of the single
 * selected row as a Guid, and delete reloads the grid afterwards. The loading panel follows the
 * grid's async start and completion events, and errors go to the parent window's bResult label.
 */
using BLL;
using DevExpress.Data.Linq;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.WindowsUI;
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Estoque.UnidadesUI
{
    /// <summary>
    /// Interaction logic for Unidade_View.xaml
    /// </summary>
    public partial class Unidade_View : UserControl
    {
        private Principal winPai;
        private string strNome;
        private LinqInstantFeedbackSource linq = new LinqInstantFeedbackSource();

        /// <summary>
        /// Replaces the prompt text of the lookup editor's search box; the constructor installs it
        /// as EditorLocalizer.Active, a static setting that applies to DevExpress editors across
        /// the application, not just this view.
        /// </summary>
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();
                AddString(EditorStringId.LookUpEditSearch, "Pesquisar por descrição ou unidade");
            }
        }

        /// <summary>
        /// Unlike the other checks here, the serial type comes from the logged-in session; the grid
        /// is loaded right away.
        /// </summary>
        public Unidade_View(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            winPai = p;
            updateLinq();
            EditorLocalizer.Active = new LocalizerLookUpSearch();
        }

        /// <summary>
        /// Checks that viewing units is not denied, then gives the grid a new instant-feedback
        /// source keyed on the Ide property; rows are fetched in the background through the
        /// handlers below.
        /// </summary>
        public void updateLinq()
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarUnidade, TipoPermissionEnumerator.Permitir);
                // The GetQueryable handler reads this field when the source asks for data, not
                // when the source is built.
                strNome = txtSearch_Nome.Text;
                gridControl.ShowLoadingPanel = true;
                LinqInstantFeedbackSource linq = new LinqInstantFeedbackSource();
                linq.KeyExpression = "Ide";
                linq.GetQueryable += linq_GetQueryable;
                linq.DismissQueryable += linq_DismissQueryable;
                gridControl.ItemsSource = linq;
            }
            catch (Exception e)
            {
                // The panel is hidden here because no async operation will start to clear it.
                gridControl.ShowLoadingPanel = false;
                winPai.bResult.Content = (e.getExceptionMessage());
            }
        }

        /// <summary>
        /// Supplies the queryable for the current strNome filter and keeps a new data context in
        /// Tag so linq_DismissQueryable can dispose it when the source releases the query.
        /// </summary>
        void linq_GetQueryable(object sender, GetQueryableEventArgs e)
        {
            var ctx = new ormDataContext();
            e.QueryableSource = UnidadeMedidaBLL.list(strNome);
            e.Tag = ctx;
        }

        /// <summary>
        /// Disposes the context created in linq_GetQueryable for the same query.
        /// </summary>
        void linq_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            (e.Tag as ormDataContext).Dispose();
        }

        private void validSelectedRow()
        {
            if (!(tableView1.Grid.GetSelectedRowHandles().Length == 1))
                throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var win = new UnidadeUI(this);
                win.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Column 0 holds the unit's Guid; Guid.Parse throws on any other text and the catch shows
        /// the error.
        /// </summary>
        private void callEdit()
        {
            try
            {
                validSelectedRow();
                String codigo = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                var unidade = UnidadeMedidaBLL.get(Guid.Parse(codigo));
                var win = new UnidadeUI(this, unidade);
                win.Show();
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

        /// <summary>
        /// Together with the Started handler below, this keeps the loading panel in step with the
        /// grid's background loads.
        /// </summary>
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            callEdit();
        }

        /// <summary>
        /// Runs the bridge-mode block check, the single-selection check and the delete permission
        /// check before asking for confirmation; the old status message is cleared first.
        /// </summary>
        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                winPai.bResult.Content = String.Empty;
                PermissionValidatorBLL.valPermissao(Tela.Unidade, TipoPermissionEnumerator.Permitir, null);
                String codigo = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                // Column 2 (description) and column 1 (unit) are read only for the confirmation
                // text, shown as "description - unit".
                String descricao = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[2]).ToString();
                String unidade = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).ToString();
                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), descricao + " - " + unidade, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None);
                if (result == MessageBoxResult.OK)
                {
                    UnidadeMedidaBLL.del(Guid.Parse(codigo));
                    updateLinq();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
                updateLinq();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateLinq();
        }

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new Produto_View(winPai));
        }

        /// <summary>
        /// Opens the import window modally; the grid is not reloaded when it closes.
        /// </summary>
        private void biImportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var win = new UnidadeUI_Import();
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reads the selected item's Ide and Nome by field name through grid helpers, not by column
        /// position as callEdit does.
        /// </summary>
        private void biLogAvancado_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                gridControl.validSelectedRow();
                var win = new Configuracoes.LogUIs.LogAvancadoUI(gridControl.getGuidValueFromSelectedItem("Ide"), gridControl.getStringValueFromSelectedItem("Nome"));
                win.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
    }
}
