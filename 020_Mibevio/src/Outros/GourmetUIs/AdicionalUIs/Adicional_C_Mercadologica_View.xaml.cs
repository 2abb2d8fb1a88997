/*
 * A page inside the Principal window that lists the market classifications joined with add-ons and
 * filters them by the text in txtBuscar. The constructor checks the Gourmet serial, builds the
 * controls and fills the grid. New and edit open Adicional_ProdutoUI with this page passed in.
 * Delete checks permission, asks for confirmation, deletes through AdicionalBLL, writes a log and
 * reloads the grid. Exceptions from the handlers are shown in the Principal's bResult instead of
 * escaping.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Outros.GourmetUIs.AdicionalUIs
{
    /// <summary>
    /// The list of classificações mercadológicas com adicionais: search by text, new, edit and delete.
    /// </summary>
    public partial class Adicional_C_Mercadologica_View : UserControl
    {
        /// <summary>
        /// The hosting window; its documentFrame and bResult are used for navigation and messages.
        /// </summary>
        Principal winPai;
        /// <summary>
        /// Kept between calls so every updateGrid repeats the last search; it starts empty.
        /// </summary>
        string searchCriteria = string.Empty;

        public Adicional_C_Mercadologica_View(Principal p)
        {
            // Nothing in the constructor catches this, so anything it throws stops the page from
            // being built.
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.AppGourmet);
            InitializeComponent();
            winPai = p;
            updateGrid();
            txtBuscar.Focus();
        }

        /// <summary>
        /// Public, so other code holding this page can reload the list after a change.
        /// </summary>
        public void updateGrid()
        {
            gridControl.ItemsSource = BLL.Classificacao_MercadologicaBLL.listJoinAdicional(searchCriteria);
        }

        Classificacao_Mercadologica selectedObject()
        {
            // Zero or several selected rows raise ExceptionFP, which each caller catches and shows
            // in bResult.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<Classificacao_Mercadologica>();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Replaces this page in the frame with the Gourmet menu page.
                winPai.documentFrame.Navigate(new Gourmet_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new Adicional_ProdutoUI(this).Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        void callEdit()
        {
            try
            {
                Classificacao_Mercadologica obj = selectedObject();
                // Reloads the record by Ide through Classificacao_MercadologicaBLL.get, so the
                // editor receives that result rather than the grid row.
                new Adicional_ProdutoUI(BLL.Classificacao_MercadologicaBLL.get(obj.Ide), this).Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Classificacao_Mercadologica obj = selectedObject();
                // Runs after the selection check and before the prompt, so a user without the
                // Apagar permission never sees the confirmation.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Adicional_C_Mercadologica, TipoPermissionEnumerator.Apagar, null);
                // The same "Classe: … - Subclasse: …" text is shown here and logged below, and it
                // reads obj.Classe.Nome and obj.Subclasse.Nome from the grid row.
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Classe: {0} - Subclasse: {1}", obj.Classe.Nome, obj.Subclasse.Nome), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // The log entry and the grid reload happen only if this call returns without
                    // an exception.
                    BLL.AdicionalBLL.delByClassificacaoMercadologicaTransaction(obj.Ide);
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Adicional_C_Mercadologica.logApagou(String.Format("Classe: {0} - Subclasse: {1}", obj.Classe.Nome, obj.Subclasse.Nome)), Tela.Adicional_C_Mercadologica);
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callBuscar()
        {
            // A null Text becomes an empty string, so updateGrid never receives null.
            searchCriteria = txtBuscar.Text ?? string.Empty;
            updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return runs the same search as the button.
            if (e.Key == Key.Return) callBuscar();
        }
    }
}
