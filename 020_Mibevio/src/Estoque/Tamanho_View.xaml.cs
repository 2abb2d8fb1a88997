/*
 * A UserControl inside the Principal window that lists Tamanho records in a grid with infinite
 * scrolling, filtered by the name search box. updateLinq rebuilds the grid source. It runs from
 * the search box, the search button and after a delete, and TamanhoUI calls it when it closes. The
 * constructors do not fill the grid; the first call to updateLinq does. New and edit open a
 * TamanhoUI linked back to this view. Errors are written to the parent window's bResult label.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Utils.Localization;
using Entity;
using BLL;
using Util.Exceptions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interação lógica para Tamanho_View.xaml
    /// </summary>
    public partial class Tamanho_View : UserControl
    {
        // Instância que representa outra classe
        #region windows
        Principal winPai;
        #endregion windows

        #region instances
        #endregion instances

        #region searchOptions
        /// <summary>
        /// Static so the static FetchRows can read it. It is shared by every instance and holds the
        /// text of the latest refresh.
        /// </summary>
        private static string strNome;
        /// <summary>
        /// Tracks the source currently bound, so a refresh can dispose the one it replaces and
        /// Unloaded can dispose the last one.
        /// </summary>
        private InfiniteSource infiniteSource;
        #endregion searchOptions

        #region start form
        public Tamanho_View()
        {
            InitializeComponent();
            // This constructor leaves winPai null and does not reset strNome or the editor
            // localizer.
            this.Unloaded += (o, e) => infiniteSource?.Dispose();
        }

        public Tamanho_View(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            this.Unloaded += (o, e) => infiniteSource?.Dispose();
            winPai = p;
            // Clears the filter left over from any earlier instance, since the field is static.
            strNome = string.Empty;
            // EditorLocalizer.Active is a static DevExpress setting, so this prompt text applies
            // to editors across the application, not only to this view.
            EditorLocalizer.Active = new LocalizerLookUpSearch();
        }
        #endregion start form

        public void updateLinq()
        {
            try
            {
                // The negative permission check runs first. If it throws, the grid keeps its
                // previous source and the message goes to bResult.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarTamanho, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                strNome = txtSearch_Nome.Text;
                var source = new InfiniteSource { ElementType = typeof(Tamanho) };
                source.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                // The replaced source is disposed here; the single Unloaded handler disposes the
                // current one when the view unloads.
                infiniteSource?.Dispose();
                // Stored only after the old source is disposed, so the field always refers to the
                // source that is bound.
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }

        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e){
			 // Paging works as in the other search screens. Skip is the offset, and a page exactly
			 // Linhas long signals that more rows may follow.
			 var rows = TamanhoBLL.list(strNome, e.getOrderBy(""), e.Skip, Login.get.User.Linhas);
			 return new FetchRowsResult(rows.ToArray(), rows.Count == Login.get.User.Linhas, null); 
		}
		
		private void validSelectedRow()
        {
            // Exactly one selected row is required. Zero or several selected rows both raise the
            // same message.
            if (gridControl.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        #region basicaCrud
        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                TamanhoUI w = new TamanhoUI(this);
                w.Show();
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
                // The record is looked up by the selected row's Ide. A missing or invalid
                // selection throws and ends up in bResult.
                TamanhoUI w =  new TamanhoUI(TamanhoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")), this);
                w.Show();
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
                // The order of checks is: bridge block, single selection, cleared status, delete
                // permission, then the confirmation box built from "codigo - nome".
                CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                winPai.bResult.Content = string.Empty;
                PermissionValidatorBLL.valPermissao(Tela.Tamanho, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, null);
                string codigo = gridControl.getStringValueFromSelectedItem("Codigo");
                string nome = gridControl.getStringValueFromSelectedItem("Nome");
                if (DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), codigo+" - "+nome, "Tem certeza que deseja remover o item?", 
                    MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None)
                    .Equals(MessageBoxResult.OK))
                {
				    // Deletes only after OK, then rebuilds the source so the removed row
				    // disappears from the grid.
				    TamanhoBLL.del(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                    updateLinq();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion basicControls        
        
        #region search
        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                updateLinq();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateLinq();
        }

        /// <summary>
        /// Calls the base PopulateStringTable first so every default string exists, then replaces
        /// only the lookup search prompt.
        /// </summary>
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();
                AddString(EditorStringId.LookUpSearch, "Pesquisar por Nome ou Código.");
            }
        }
        #endregion search

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Navigating the parent's documentFrame replaces this view with a new Produto_View.
            winPai.documentFrame.Navigate(new Produto_View(winPai));
        }
    }
}
