/*
 * Lists Grupo records in a DevExpress grid whose InfiniteSource pages rows from GrupoBLL.list on
 * demand, filtered by the name typed in the search box. updateLinq runs on each search and after a
 * deletion. It builds a new source, binds it to the grid, disposes the source it replaced, and
 * keeps a single Unloaded handler that disposes the current source. Edit and delete read the
 * record's Ide from the first grid column of the single selected row. New and edited records open
 * a GrupoUI that is given this view, and any error is written to the parent window's bResult
 * instead of propagating.
 */
using BLL;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity;
using Entity.Enumerators;
using static Entity.Keys;
using Util.Exceptions;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace MibeVio.Estoque.GrupoUIs
{
    /// <summary>
    /// Interação lógica para GrupoView.xaml
    /// </summary>
    public partial class GrupoView : UserControl
    {
        #region Campos Privados

        /// <summary>
        /// Static and cleared when a new view is built; each search's source captures its value, so
        /// FetchRows pages with the filter of the view and search that built that source.
        /// </summary>
        static string strNome;

        /// <summary>
        /// Handler attached by the latest updateLinq, kept so the next refresh can detach it before
        /// attaching one for its own source; null until the first refresh.
        /// </summary>
        private RoutedEventHandler unloadedHandler;

        #endregion

        #region Propriedades

        /// <summary>
        /// Parent window: its bResult shows error messages and its documentFrame is used to
        /// navigate home.
        /// </summary>
        private Principal winPai;

        #endregion

        #region Construtor

        /// <summary>
        /// Construtor
        /// </summary>
        public GrupoView(Principal p)
        {
            // Runs before InitializeComponent, so whatever it raises stops construction before any
            // control exists.
            App.valCurrentUserActive(TIPO_SERIAL.FULL);
            InitializeComponent();
            this.winPai = p;
            GrupoView.strNome = string.Empty;

            // EditorLocalizer.Active is static, so this changes the lookup popup search prompt for
            // every DevExpress editor in the application, not only this view.
            EditorLocalizer.Active = new LocalizerLookUpSearch();
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Método que atualiza o grid.
        /// </summary>
        public void updateLinq()
        {
            try
            {
                // Checked first; if it throws, the catch reports it and the grid keeps its
                // previous source and filter.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarGrupo, TipoPermissionEnumerator.Permitir);
                GrupoView.strNome = this.txtSearch_Nome.Text;
                // The local copy is what the FetchRows lambda captures, so this source keeps
                // paging with this search's text even after strNome is changed by a later view.
                string nome = GrupoView.strNome;

                // Held so it can be disposed only after the grid has switched to the new source.
                InfiniteSource anterior = this.gridControl.ItemsSource as InfiniteSource;
                if (this.unloadedHandler != null)
                    this.Unloaded -= this.unloadedHandler;
                InfiniteSource trans = new InfiniteSource() { ElementType = typeof(Grupo) };
                // The Unloaded handler of the previous refresh is replaced, so it disposes only
                // the current source.
                this.unloadedHandler = (o, e) => trans.Dispose();
                this.Unloaded += this.unloadedHandler;
                trans.FetchRows += (o, e) =>
                {
                    // The grid supplies the skip count and sort of each page; the captured name
                    // fixes the filter.
                    FetchRowsResult result = GrupoView.FetchRows(e, nome);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                this.gridControl.ItemsSource = trans;
                // Disposing after the rebinding means the grid is never bound to a disposed
                // source; null on the first refresh.
                if (anterior != null)
                    anterior.Dispose();
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Asks GrupoBLL.list for up to Login.get.User.Linhas rows after e.Skip, in the grid's
        /// order. HasMoreRows is true only for a full page: with Linhas 50, a page of 50 asks for
        /// another fetch and a page of 37 ends paging; if the total is an exact multiple of 50, one
        /// last fetch returns zero rows and stops.
        /// </summary>
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e, string nome)
        {
            var Objetos = GrupoBLL.list(nome, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            object[] objects = Objetos.ToArray();
            return new FetchRowsResult(objects, Objetos.Count.Equals(Login.get.User.Linhas), null);
        }

        /// <summary>
        /// Throws ExceptionFP unless exactly one row is selected, so edit and delete stop before
        /// reading any cell when zero or several rows are selected.
        /// </summary>
        private void validSelectedRow()
        {
            if (this.tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new ExceptionFP("Selecione um registro.");
        }

        #endregion

        #region Eventos

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                GrupoUI adicionar = new GrupoUI(this);
                adicionar.Show();
            }
            catch (Exception exc)
            {
                this.winPai.bResult.Content = exc.getExceptionMessage();
            }
        }

        private void callEdit()
        {
            try
            {
                this.validSelectedRow();
                // Reads the display text of column 0 in the first selected row as the Ide; if that
                // text is not an integer, int.Parse throws and the catch shows the message.
                string ide = this.gridControl.GetCellDisplayText(int.Parse(this.tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns[0]).ToString();
                // Loads the group together with its photo before opening the editor, and passes
                // this view to the editor.
                GrupoUI adicionarGrupoProduto = new GrupoUI(GrupoBLL.getWithFoto(int.Parse(ide)),this);
                adicionarGrupoProduto.Show();
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callEdit();
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.callEdit();
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Order: bridge-mode block, selection check, clearing the status label, then
                // delete permission; any failure skips the confirmation.
                CommonBLL.verifBlockedByModoBridge();
                this.validSelectedRow();
                this.winPai.bResult.Content = string.Empty;
                PermissionValidatorBLL.valPermissao(Tela.Grupo, TipoPermissionEnumerator.Apagar);
                string ide = this.gridControl.GetCellDisplayText(int.Parse(this.tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns[0]).ToString();
                // Column 1's text appears only in the confirmation prompt, after the Ide.
                string message = this.gridControl.GetCellDisplayText(int.Parse(this.tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns[1]).ToString();

                MessageBoxResult messageBoxResult;
                messageBoxResult = WinUIMessageBox.Show(Window.GetWindow(this), ide + " - " + message, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    GrupoBLL.del(int.Parse(ide));
                    // Runs only after OK, so the removed row leaves the grid; the refresh repeats
                    // the view permission check.
                    this.updateLinq();
                }
            }
            catch (Exception exc)
            {
                this.winPai.bResult.Content = exc.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return starts a search; other keys just edit the text.
            if (e.Key == Key.Return)
            {
                this.updateLinq();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.updateLinq();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Home replaces this view in the parent frame with a new Produto_View.
            this.winPai.documentFrame.Navigate(new Produto_View(this.winPai));
        }
        #endregion

        /// <summary>
        /// Keeps the base string table and overrides only the popup search box prompt.
        /// </summary>
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();
                this.AddString(EditorStringId.PopupSearchTextBoxText, "Pesquisar por nome ou código");
            }
        }
    }

}
