/*
 * Lists card administrators in a grid fed page by page from AdministradoraCartaoBLL.list through
 * an InfiniteSource, filtered by the name box and the static onlyAtivos flag. updateLinq checks
 * view permission, then freezes the name into a static field and swaps in a fresh source whose
 * static FetchRows turns the grid's sort into an ORDER BY text. New and edit open
 * AdministradoraCartaoUI windows without refreshing afterwards. Delete checks permission, asks for
 * confirmation, deletes and reloads. Advanced search replaces onlyAtivos and reloads. Errors are
 * shown in the parent window's result label.
 */
using ApiImendes;

using BLL;

using DevExpress.Data;
using DevExpress.Xpf.Grid;

using Entity;
using Entity.Enumerators;


using System;
using Util.Extensions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using static MibeVio.App;
using DevExpress.Xpf.Bars;
using Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;

namespace MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs
{
    public partial class AdministradoraCartao_View : UserControl
    {
        DevExpress.Data.Linq.LinqInstantFeedbackSource linq = new DevExpress.Data.Linq.LinqInstantFeedbackSource();
        private Principal winPai;
        private static string strNome;
        private DevExpress.Xpf.Data.InfiniteSource infiniteSource;
        /// <summary>
        /// Static and public, so it is shared across instances; the constructor resets it to true,
        /// and its value, null included, is passed unchanged to the list query.
        /// </summary>
        public static bool? onlyAtivos = true;

        public AdministradoraCartao_View(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            this.winPai = p;
            Unloaded += (o, e) => infiniteSource?.Dispose();
            strNome = string.Empty;
            // The grid stays empty until updateLinq is called; the constructor loads nothing.
            onlyAtivos = true;
        }

        /// <summary>
        /// Atualiza o gridview
        /// </summary>
        public void updateLinq()
        {
            try
            {
                // If this throws, the grid keeps its previous source and the message goes to
                // bResult.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPermiteVisualizarAdministradoraCartao);
                strNome = this.txtSearch_Nome.Text;
                var source = new DevExpress.Xpf.Data.InfiniteSource();
                source.ElementType = typeof(AdministradoraCartao);
                // Marks fetched rows as thread-safe to the source; the picker window leaves this
                // at its default.
                source.AreSourceRowsThreadSafe = true;
                source.FetchRows += (o, e) => {
                    var res = FetchRows(e);
                    e.Result = res.Rows;
                    e.HasMoreRows = res.HasMoreRows;
                };
                this.gridControl.ItemsSource = source;
                // The old source is disposed after the grid points at the new one.
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            var res = BLL.AdministradoraCartaoBLL.list(strNome, customOrderBy(e), e.Skip, Login.get.User.Linhas, AdministradoraCartao_View.onlyAtivos);
            var items = res.ToArray();
            // A full page (count equal to Linhas) is read as meaning more rows may follow.
            return new DevExpress.Xpf.Data.FetchRowsResult(items, res.Count == Login.get.User.Linhas, null);
        }

        /// <summary>
        /// Joins each sort column, mapped through getCustomOrderByName, with its direction: sorting
        /// by two columns, the first ascending and the second descending, gives "A ASC, B DESC",
        /// where A and B are the mapped names. With no sort it returns an empty string.
        /// </summary>
        static string customOrderBy(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                string retOrderBy = string.Empty;
                foreach (DevExpress.Xpf.Data.SortDefinition sd in e.SortOrder)
                {
                    var propertyName = BLL.AdministradoraCartaoBLL.getCustomOrderByName(sd.PropertyName);
                    var spaceb = retOrderBy.isEmpty() ? string.Empty : ", ";
                    retOrderBy += sd.Direction == ListSortDirection.Ascending ? spaceb + propertyName + " ASC" : spaceb + propertyName + " DESC";
                }
                return retOrderBy;
            }
            else
                return string.Empty;
        }


        private void validSelectedRow()
        {
            if (this.tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                AdministradoraCartaoUI winAdministradoraCartaoUI = new AdministradoraCartaoUI();
                winAdministradoraCartaoUI.Show();
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        void callEdit()
        {
            try
            {
                validSelectedRow();
                // The record id is parsed from the first column's display text, so a non-numeric
                // value throws and its message is shown in bResult.
                var id = this.gridControl.GetCellDisplayText(int.Parse(this.tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns[0]).ToString();
                // The editor opens non-modally, so this grid is not refreshed after the user
                // saves.
                AdministradoraCartaoUI winAdministradoraCartaoUI = new AdministradoraCartaoUI(BLL.AdministradoraCartaoBLL.get(int.Parse(id), FiltrarTipoPix.TODOS));
                winAdministradoraCartaoUI.Show();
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
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.validSelectedRow();
                // The earlier message is cleared only after the single-row check passes.
                this.winPai.bResult.Content = string.Empty;
                BLL.PermissionValidatorBLL.valPermissao(Tela.AdministradoraCartao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                // Delete reads the bound item itself, whereas edit parses the first column's text.
                var a = gridControl.getSelectedItem<AdministradoraCartao>();
                // The confirmation shows code and name, and only OK continues to the delete.
                var res = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), string.Format("{0} - {1}", a.Codigo, a.Nome), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);

                if (res == MessageBoxResult.OK)
                {
                    BLL.AdministradoraCartaoBLL.del(a.Ide);
                    this.updateLinq();
                }
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }

        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                this.updateLinq();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.updateLinq();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new Recebiveis_View(winPai));
        }

        private void biBuscaAvancada_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The dialog is modal; the onlyAtivo value read after it returns replaces the
                // filter however the dialog was closed, and the grid reloads.
                var win = new AdministradoraCartaoSuperBuscaUI(AdministradoraCartao_View.onlyAtivos);
                win.ShowDialog();
                AdministradoraCartao_View.onlyAtivos = win.onlyAtivo;
                this.updateLinq();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }
    }
}
