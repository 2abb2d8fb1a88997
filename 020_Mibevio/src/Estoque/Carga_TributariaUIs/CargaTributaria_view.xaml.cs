/*
 * Lists tax-burden records in a DevExpress grid fed by an instant-feedback LINQ source and
 * filtered by the search box. updateLinq copies the search text into strNome, builds a new source
 * wired to the same handlers, puts it in the grid and disposes the previous one. linq_GetQueryable
 * reads strNome when the grid asks for data and pairs the query with a data context that
 * linq_DismissQueryable disposes. New, edit and double-click open CargaTributariaUI, and edit
 * loads the selected record by the NCM shown in column 1. Delete asks for confirmation, checks
 * permission, logs and removes the row's Ide before refreshing, and errors from these actions
 * appear in the parent window's bResult label.
 */
using System;
using DevExpress.Xpf.Grid;
using System.Windows;
using DevExpress.Xpf.Editors;
using Util.Extensions;
using Util;
using BLL;
using DevExpress.Mvvm.UI;
using Entity;
using Util.Exceptions;
using DevExpress.Xpf.Charts;
using Util.CustomClasses;
using System.Data.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.WindowsUI;
using Entity.Enumerators.SintegraEnumerators;

namespace MibeVio.Estoque.Carga_TributariaUIs
{
    public partial class CargaTributaria_View : System.Windows.Controls.UserControl {

        #region Global

        /// <summary>
        /// Initial source; KeyExpression "Ordem" tells the grid which property identifies a row,
        /// and updateLinq sets the same key on each replacement.
        /// </summary>
        DevExpress.Data.Linq.LinqInstantFeedbackSource linq = new DevExpress.Data.Linq.LinqInstantFeedbackSource();
        Principal winPai;
        /// <summary>
        /// Filter text read by linq_GetQueryable; it changes only in updateLinq, so typing in the
        /// search box has no effect until a search is run.
        /// </summary>
        string strNome;

        #endregion

        #region Construct

        public CargaTributaria_View(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();

            winPai = p;
            // Starts empty, so the first load calls list with an empty filter.
            strNome = string.Empty;

            linq.KeyExpression = "Ordem";
            linq.GetQueryable += new EventHandler<DevExpress.Data.Linq.GetQueryableEventArgs>(linq_GetQueryable);
            linq.DismissQueryable += new EventHandler<DevExpress.Data.Linq.GetQueryableEventArgs>(linq_DismissQueryable);

            gridControl.ItemsSource = linq;
        }

        public void updateLinq()
        {
            try
            {
                strNome = txtSearch_Nome.Text;

                // The loading panel is shown at once; gridControl_AsyncOperationCompleted hides
                // it.
                gridControl.ShowLoadingPanel = true;

                DevExpress.Data.Linq.LinqInstantFeedbackSource t_linq = new DevExpress.Data.Linq.LinqInstantFeedbackSource();
                t_linq.KeyExpression = "Ordem";
                t_linq.GetQueryable += new EventHandler<DevExpress.Data.Linq.GetQueryableEventArgs>(linq_GetQueryable);
                t_linq.DismissQueryable += new EventHandler<DevExpress.Data.Linq.GetQueryableEventArgs>(linq_DismissQueryable);
                // The old source is captured before the swap and disposed only after the grid
                // points to the new one.
                IDisposable oldSource = gridControl.ItemsSource as IDisposable;
                gridControl.ItemsSource = t_linq;
                if (oldSource != null) oldSource.Dispose();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void linq_GetQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e) {
            // The context is kept in e.Tag only so linq_DismissQueryable can dispose it; the query
            // itself comes from Carga_TributariaBLL.list with the current strNome.
            ormDataContext dc = new ormDataContext();
            e.QueryableSource = Carga_TributariaBLL.list(strNome);
            e.Tag = dc;
        }

        /// <summary>
        /// Expects Tag to hold the context set in linq_GetQueryable; any other value makes the cast
        /// throw.
        /// </summary>
        private void linq_DismissQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e) {
            ((ormDataContext)e.Tag).Dispose();
        }

        /// <summary>
        /// Zero or several selected rows both throw, so edit and delete act on exactly one record.
        /// </summary>
        void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        #endregion

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                CargaTributariaUI winCargaTributaria = new CargaTributariaUI(this);
                winCargaTributaria.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        void callEdit() {

            try {

                validSelectedRow();

                // Takes the first selected row handle and reads the display text of the grid's
                // second column (index 1) as the NCM; reordering the grid columns would change
                // what is looked up.
                string strNcm = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).ToString();

                // The record is fetched again through the BLL rather than taken from the grid row.
                Carga_Tributaria cargaTrib = Carga_TributariaBLL.get(strNcm);

                CargaTributariaUI win = new CargaTributariaUI(cargaTrib, this);
                win.Show();
                
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            callEdit();
        }

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The bridge-mode check runs first, so a blocked session never reaches the
                // confirmation.
                BLL.CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                // Delete and log use the row's Ide, while the NCM text is read only for the
                // confirmation message.
                Guid gID = gridControl.getValueFromRow<Guid>(tableView1, "Ide");

                string strCodigo = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).ToString();

                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), "NCM: " + strCodigo, "Tem certeza que deseja remover o item?",
                    MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None);

                if (result == MessageBoxResult.OK)
                {
                    // Permission is checked only after the user confirms, and the log entry is
                    // saved before del runs, so the log records the attempt ahead of the removal.
                    PermissionValidatorBLL.valPermissao(Tela.Carga_Tributaria, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Carga_Tributaria.logApagou(gID.ToString()), Tela.Carga_Tributaria);
                    Carga_TributariaBLL.del(gID);
                    // Rebuilds the grid source so the removed row disappears.
                    updateLinq();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        #region Events

        private void txtSearch_Nome_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            //Busca se for pressionado Enter
            if (e.Key == System.Windows.Input.Key.Return) updateLinq();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateLinq();
        }
        #endregion

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Home replaces this view in the parent's frame with a new product list.
            winPai.documentFrame.Navigate(new Produto_View(winPai));
        }

        private void biImportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Exceptions raised while creating or showing the import window go to bResult.
                using (CargaTributariaImportUI winInutilizar = new CargaTributariaImportUI())
                {
                    winInutilizar.Show();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
    }
}
