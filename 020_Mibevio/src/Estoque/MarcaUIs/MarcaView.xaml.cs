/*
 * Lists Marca records in a grid paged on demand by an InfiniteSource, whose FetchRows calls
 * MarcaBLL.list with the text last searched. updateGrid checks view permission, stores the search
 * text, binds a new source and disposes the one it replaced. A single Unloaded handler disposes
 * whichever source is bound when the view unloads. Edit and delete read the selected row's "Ide"
 * through grid helpers. Delete confirms with the row's Codigo and Nome and refreshes after
 * removal. Errors go to the parent window through setResult.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Enumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.WindowsUI;
using MibeVio.Estoque.GrupoUIs;
using static Entity.Keys;
using Util.Exceptions;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace MibeVio.Estoque.MarcaUIs
{
    /// <summary>
    /// Interação lógica para MarcaView.xaml
    /// </summary>
    public partial class MarcaView : UserControl
    {
        #region Objetos Privados

        /// <summary>
        /// Set only by the constructor that takes a Principal; used for error messages and
        /// navigation home.
        /// </summary>
        private Principal windowsPrincipal { get; set; }

        #endregion



        #region Campos Privados

        /// <summary>
        /// Read by FetchRows; each view keeps its own value, set by its latest updateGrid, so a
        /// new view starts with an unfiltered search.
        /// </summary>
        private string searchCriterio { get; set; }
        #endregion

        /// <summary>
        /// Builds the controls with an empty criterion but does no user check, sets no localizer
        /// and has no parent window.
        /// </summary>
        public MarcaView()
        {
            this.InitializeComponent();
            this.searchCriterio = string.Empty;
        }
        
        public MarcaView(Principal principal)
        {
            App.valCurrentUserActive(TIPO_SERIAL.FULL);
            InitializeComponent();
            this.windowsPrincipal = principal;
            this.searchCriterio = string.Empty;

            // Sets the static EditorLocalizer.Active, so the prompt applies to every DevExpress
            // editor, not only this view.
            EditorLocalizer.Active = new LocalizerLookUpSearch();
        }

        #region Public Methods

        public void updateGrid()
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarMarca, TipoPermissionEnumerator.Permitir);
                // Stored before the new source is bound, because FetchRows reads the field at
                // fetch time.
                this.searchCriterio = this.txtSearchCriterio.Text;

                // Captured before rebinding so it can be disposed once the grid holds the new
                // source.
                InfiniteSource previous = this.gridControl.ItemsSource as InfiniteSource;
                InfiniteSource trans = new InfiniteSource() { ElementType = typeof(Marca) };
                // One handler disposes the current source when the view unloads; the replaced
                // source is disposed here.
                this.Unloaded -= this.MarcaView_Unloaded;
                this.Unloaded += this.MarcaView_Unloaded;
                trans.FetchRows += (o, e) => { FetchRowsResult result = FetchRows(e); e.Result = result.Rows; e.HasMoreRows = result.HasMoreRows; };
                this.gridControl.ItemsSource = trans;
                // Null on the first search, when nothing was bound yet.
                if (previous != null) { previous.Dispose(); }
            }
            catch (Exception ex)
            {
                this.windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Disposes whatever source the grid holds at unload; earlier ones were disposed by
        /// updateGrid.
        /// </summary>
        private void MarcaView_Unloaded(object sender, RoutedEventArgs e)
        {
            InfiniteSource current = this.gridControl.ItemsSource as InfiniteSource;
            if (current != null) { current.Dispose(); }
        }

        /// <summary>
        /// Same paging rule as the other views: a page of exactly Linhas rows reports more rows,
        /// and a shorter page ends paging.
        /// </summary>
        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var Objetos = MarcaBLL.list(this.searchCriterio, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            object[] objects = Objetos.ToArray();
            return new FetchRowsResult(objects, Objetos.Count.Equals(Login.get.User.Linhas), null);
        }
        #endregion

        #region Private Methods

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                MarcaUI c = new MarcaUI();
                c.Show();
            }
            catch (Exception ex)
            {
                this.windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }

        private void editItem()
        {
            try
            {
                // The helper throws when no valid row is selected, and the catch reports it
                // without opening the editor.
                MarcaUI c = new MarcaUI(MarcaBLL.get(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide")));
                c.Show();
            }
            catch (Exception ex)
            {
                this.windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) { this.editItem(); }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e) { this.editItem(); }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Order: bridge-mode block, delete permission, clearing the status, then a
                // required selection before any prompt.
                CommonBLL.verifBlockedByModoBridge();
                PermissionValidatorBLL.valPermissao(Tela.Marca, TipoPermissionEnumerator.Apagar);
                this.windowsPrincipal.setResult(string.Empty);
                this.gridControl.validRegistroSelecionado();

                MessageBoxResult message;
                // The prompt shows Codigo and Nome, but the deletion itself uses the Ide column.
                message = WinUIMessageBox.Show(Window.GetWindow(this), this.gridControl.getStringValueFromSelectedItem("Codigo") + " - " + this.gridControl.getStringValueFromSelectedItem("Nome"), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);
                // Deletion and refresh run only on OK; the refresh repeats the view permission
                // check.
                if (message.Equals(MessageBoxResult.OK)) { MarcaBLL.del(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide")); this.updateGrid(); }
            }
            catch (Exception ex)
            {
                this.windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.updateGrid();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Home replaces this view in the parent frame with a new Produto_View.
            this.windowsPrincipal.documentFrame.Navigate(new Produto_View(this.windowsPrincipal));
        }

        private void txtSearchCriterio_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Return starts a search.
            if (e.Key.Equals(Key.Return)) { this.updateGrid(); }
        }

        /// <summary>
        /// Keeps the base strings and overrides only the popup search box prompt.
        /// </summary>
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();
                this.AddString(EditorStringId.PopupSearchTextBoxText, "Pesquisar por nome ou código");
            }
        }
        #endregion
    }
}
