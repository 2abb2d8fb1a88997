/*
 * Lists Classificacao_Mercadologica records in a grid inside the main window (Principal) and
 * offers new, edit, delete and navigate-home actions. Searching stores the text in a static field
 * and attaches a fresh InfiniteSource, whose static FetchRows pages rows from the BLL using that
 * text. The instance field infiniteSource keeps track of the live source so it can be disposed
 * when it is replaced or when the control unloads. The new and edit actions open
 * Classificacao_MercadologicaUI and pass this view to it. Errors from every action are shown on
 * the parent window rather than in a dialog.
 */
using DevExpress.Xpf.Grid;
using BLL;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using MibeVio.Outros.GourmetUIs;
using DevExpress.Xpf.Core;
using DevExpress.Data.Filtering;
using Util;
using DAL;
using DevExpress.Xpf.Data;
using DevExpress.Data.Linq;
using Entity.Enumerators;
using System.Windows;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Utils;
using System.Windows.Threading;
using Util.Exceptions;
using Util.Extensions;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace MibeVio.Estoque.Classificacao_MercadologicaUIs
{
    /// <summary>
    /// Interaction logic for Classificacao_Mercadologica_View.xaml
    /// </summary>
    public partial class Classificacao_Mercadologica_View : UserControl
    {
        /// <summary>
        /// Static, so it is shared by all instances of this view; updateGrid writes it and
        /// FetchRows reads it for each page.
        /// </summary>
        private static String criteria = String.Empty;
        private Principal winPai;
        /// <summary>
        /// Chooses which screen the home button returns to.
        /// </summary>
        private bool telaProduto_View = false;
        LinqInstantFeedbackSource linq = new LinqInstantFeedbackSource();
        InfiniteSource infiniteSource;

        public Classificacao_Mercadologica_View(Principal p, bool telaProduto_View)
        {
            // The active-user check runs before the XAML loads, so a failure stops construction.
            App.valCurrentUserActive();
            InitializeComponent();
            // Disposes the source tracked in the field; the grid's own ItemsSource is not
            // consulted.
            Unloaded += (o, e) => ((VirtualSourceBase)infiniteSource)?.Dispose();
            winPai = p;
            this.telaProduto_View = telaProduto_View;
            txtSearch_Nome.Focus();
        }


        public void updateGrid()
        {
            try
            {
                // The permission check comes first; if it throws, the grid keeps its old source
                // and the message goes to the parent's setResult.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarClassificacaoMercadologica, TipoPermissionEnumerator.Permitir); ;
                criteria = txtSearch_Nome.Text;

                var source = new InfiniteSource { ElementType = typeof(Classificacao_Mercadologica), AreSourceRowsThreadSafe = true };
                source.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                // The new source goes on the grid before the previous one is disposed and the
                // field is replaced, so the grid never holds a disposed source.
                gridControl.ItemsSource = source;
                ((VirtualSourceBase)infiniteSource)?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                winPai.setResult(ex.getExceptionMessage());
            }
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            List<Classificacao_Mercadologica> list = Classificacao_MercadologicaBLL.list(criteria, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            Object[] result = list.ToArray();
            // A full page (Count equal to Linhas) signals that more rows may exist. With Linhas =
            // 100 and 100 rows returned, another page is requested; with fewer rows, paging ends.
            var res = new FetchRowsResult(result, list.Count.Equals(Login.get.User.Linhas), null);
            return res;
        }

        private void validSelectedRow()
        {
            // Exactly one row is required; both zero and several selected rows throw, and the
            // message ends up in the parent's status label.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {

                Classificacao_MercadologicaUI win = new Classificacao_MercadologicaUI(this);
                win.Show();

            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Goes back to the product screen or the Gourmet screen, depending on the flag
                // given to the constructor.
                if (telaProduto_View)
                    winPai.documentFrame.Navigate(new Produto_View(winPai));
                else
                    winPai.documentFrame.Navigate(new Gourmet_View(winPai));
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
                // The record's ide comes from the display text of column 0 of the first selected
                // row and is parsed as a Guid, so column 0 must hold the Guid text.
                String ide = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                Classificacao_MercadologicaUI win = new Classificacao_MercadologicaUI(Classificacao_MercadologicaBLL.get(new Guid(ide)), this);
                win.Show();
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEdit();
        }

        #region Events

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }
        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }

        #endregion

        #region Delete

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The blocking check and the selection check run before the status label is
                // cleared and before the delete permission is checked; any of them failing skips
                // the deletion.
                CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                winPai.bResult.Content = string.Empty;
                PermissionValidatorBLL.valPermissao(Tela.Classificacao_Mercadologica, TipoPermissionEnumerator.Apagar, null);
                String ide = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                String nivel1 = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).ToString();
                String nivel2 = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[2]).ToString();
                String nivel3 = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[3]).ToString();
                String nivel4 = gridControl.GetCellDisplayText(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[4]).ToString();
                // The levels form a path that stops at the first empty level. For example, levels
                // "A", "B", "" and "D" give "A > B", because level 4 is checked only when level 3
                // is present.
                String nivel = nivel1;

                if (!string.IsNullOrEmpty(nivel2))
                {
                    nivel = nivel + " > " + nivel2;

                    if (!string.IsNullOrEmpty(nivel3))
                    {
                        nivel = nivel + " > " + nivel3;
                        if (!string.IsNullOrEmpty(nivel4))
                            nivel = nivel + " > " + nivel4;
                    }
                }
                // The path is shown as the message and the question as the caption; only OK goes
                // on to delete.
                MessageBoxResult res = WinUIMessageBox.Show(Window.GetWindow(this), nivel, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);
                if (res == MessageBoxResult.OK)
                {
                    // Deletes by the Guid from column 0, logs the ide and path, and then reloads
                    // the grid with the current search text.
                    Classificacao_MercadologicaBLL.del(new Guid(ide));
                    LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Classificacao_Mercadologica.logApagou("Ide: " + ide + " " + nivel), Tela.Mesa, false);
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                updateGrid();
            }
        }
    }
}
