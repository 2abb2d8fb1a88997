/*
 * Lists Financeiro_ContaWrapper rows through a paged InfiniteSource filtered by one shared
 * RecebiveisSuperBuscaParameter. The constructor does not load the grid. The first rows appear
 * when callBuscar runs, either from the search button or after the advanced search dialog returns
 * true. callBuscar checks permission, copies the two date boxes into DataVencimento and builds a
 * new source. FetchRows then writes ordering, Skip and Take into the same parameter object for
 * each page request. Row actions open CreditoUI_Lancar for editing, delete with confirmation and a
 * log entry, or open the link window. Other buttons open report and quick-entry windows.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using Entity.Parameter;
using MibeVio.Financeiro.RecebiveisUIs;
using MibeVio.Financeiro.Relatorios.CreditoUIs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Financeiro.CreditoUIs
{
    /// <summary>
    /// Interaction logic for Credito_View.xaml
    /// </summary>
    public partial class Credito_View : UserControl
    {
        public ObservableCollection<Entity.Financeiro_Conta> Selection { get { return selection; } }
        private Principal winPai;
        /// <summary>
        /// Shared by search, the advanced search dialog and every page fetch, which overwrite its
        /// date, paging and ordering fields in place.
        /// </summary>
        public RecebiveisSuperBuscaParameter recebiveisSuperBuscaParameter = new RecebiveisSuperBuscaParameter();
        readonly ObservableCollection<Entity.Financeiro_Conta> selection = new ObservableCollection<Entity.Financeiro_Conta>();
        public List<int> listSitucoesSpc = new List<int>();
        InfiniteSource infiniteSource;
        public Credito_View(Principal p)
        {
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.NUMBER);
            InitializeComponent();
            this.winPai = p;
            this.Unloaded += (o, e) => infiniteSource?.Dispose();
            txtSearch_DataIN.EditValue = DateTime.Now.Date;
            txtSearch_DataFN.EditValue = DateTime.Now.Date;
            recebiveisSuperBuscaParameter = new RecebiveisSuperBuscaParameter();
            // This one-year default does not survive a search, because callBuscar replaces both
            // dates with the date boxes, which start at today.
            recebiveisSuperBuscaParameter.DataVencimento.StartDate = DateTime.Now.Date.AddYears(-1);
            recebiveisSuperBuscaParameter.DataVencimento.EndDate = DateTime.Now.Date;
            recebiveisSuperBuscaParameter.Filial = Entity.Login.get.copyFilial;
            // Hidden until the grid raises AsyncOperationStarted.
            gridControl.ShowLoadingPanel = false;
        }
        /// <summary>
        /// Requires exactly one selected row and clears the result bar when the check passes.
        /// </summary>
        void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length == 0)
                throw new Exception("Selecione um registro.");
            else if (tableView1.Grid.GetSelectedRowHandles().Length > 1)
                throw new Exception("Selecione apenas um registro");
            else
                winPai.setResult(string.Empty);
        }
        void callEdit()
        {
            try
            {
                validSelectedRow();
                CreditoUI_Lancar createItem = new CreditoUI_Lancar(BLL.Financeiro_ContaBLL.get(tableView1.Grid.getIdeFromSelectedItemAndValidateRow("Ide"), true));
                createItem.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e) => gridControl.ShowLoadingPanel = false;

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e) => this.gridControl.ShowLoadingPanel = true;
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }
        /// <summary>
        /// A permission failure stops before the parameter or the grid source is touched.
        /// </summary>
        void callBuscar()
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPermiteVisualizarCredito, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                recebiveisSuperBuscaParameter.DataVencimento.StartDate = txtSearch_DataIN.getDateTimeValue();
                recebiveisSuperBuscaParameter.DataVencimento.EndDate = txtSearch_DataFN.getDateTimeValue();
                updateGridCreditos();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        void updateGridCreditos()
        {
            // Rows are declared thread safe, and the new source replaces the previous one, which
            // is then disposed.
            InfiniteSource source = new InfiniteSource() { AreSourceRowsThreadSafe = true, ElementType = typeof(Entity.Financeiro_ContaWrapper) };
            source.FetchRows += (o, e) =>
            {
                var data = FetchRows(e);
                e.Result = data.Rows;
                e.HasMoreRows = data.HasMoreRows;
            };
            gridControl.ItemsSource = source;
            infiniteSource?.Dispose();
            infiniteSource = source;
        }
        /// <summary>
        /// Instance method, unlike the list view's static fetch, because it writes each request's
        /// order, Skip and page size into the shared parameter before querying.
        /// </summary>
        FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            recebiveisSuperBuscaParameter.CustomOrderBy = e.getOrderBy("");
            recebiveisSuperBuscaParameter.Skip = e.Skip;
            recebiveisSuperBuscaParameter.Take = Entity.Login.get.User.Linhas;
            List<Entity.Financeiro_ContaWrapper> listItens = BLL.Financeiro_ContaBLL.listByCredito(recebiveisSuperBuscaParameter);
            object[] rows = listItens.ToArray();
            // Same paging rule: with Linhas = 50, a full page of 50 means more rows may follow,
            // and a shorter page ends paging.
            return new FetchRowsResult(rows, listItens.Count.Equals(Entity.Login.get.User.Linhas), null);
        }
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }

        private void biLancamento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Passing a new, empty Financeiro_Conta opens CreditoUI_Lancar for a new entry
                // rather than an existing one.
                Entity.Financeiro_Conta item = new Entity.Financeiro_Conta();
                CreditoUI_Lancar createItem = new CreditoUI_Lancar(item);
                createItem.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Requires at least one selected row.
        /// </summary>
        void validSelectedRowManutencao()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length == 0)
                throw new Exception("Selecione ao menos um registro");
            else
                winPai.setResult(string.Empty);
        }
        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Selection is validated before the delete permission check, so an empty selection
                // reports its message first.
                validSelectedRow();
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Credito_Cliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, null);

                // Because validSelectedRow allows exactly one row, index 0 is that row. Its
                // displayed Ide, due date, client and value feed both the confirmation text and
                // the log entry.
                var ide = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Ide"]).ToString();
                var data = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["FC.Vencimento"]).ToString();
                var cliente = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Cliente.Nome"]).ToString();
                var valor = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["FC.Valor"]).ToString();



                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), data + " - " + cliente + " - " + valor, "Tem certeza que deseja remover o item?"
                , MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);

                if (result == MessageBoxResult.OK)
                {
                    // The log records the texts captured before deletion. No new grid source is
                    // built here.
                    BLL.Financeiro_ContaBLL.del(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                    BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Credito_Cliente.logApagou("Cliente: " + cliente + " - Data: " + data + " - Valor: " + valor + " - Ide: " + ide), Tela.Credito_Cliente, false);
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEditar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEdit();
        }

        private void biBuscaAvancada_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The dialog edits the shared parameter. callBuscar then overwrites DataVencimento
                // from the date boxes, so any due-date range set in the dialog is replaced.
                using (Recebiveis_SuperBuscaUI updateItem = new Recebiveis_SuperBuscaUI(recebiveisSuperBuscaParameter))
                {
                    if (updateItem.ShowDialog().Value)
                        callBuscar();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biExtrato_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opens the report window non-modally; nothing from this view is passed to it.
                CreditoRelUI p = new CreditoRelUI();
                p.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biManutencaoRapido_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // This check runs first, so the quick-entry window opens only when it does not
                // throw.
                BLL.CommonBLL.verifBlockedByModoBridge();

                Recebiveis_CarneRapidoUI p = new Recebiveis_CarneRapidoUI(Entity.Keys.TIPO.COMPROMISSO);
                p.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biOrigem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();

                // Reads the selected row's displayed Ide as a Guid, loads the account and shows
                // the link window modally; it is disposed after closing.
                using (Financeiro_ContaUI_Link createItem = new Financeiro_ContaUI_Link(BLL.Financeiro_ContaBLL.get(gridControl.GetCellDisplayText(tableView1.Grid.GetSelectedRowHandles().GetValue(0).toInt(), tableView1.Grid.Columns["Ide"]).toGuid(), true), Entity.Keys.TIPO.COMPROMISSO))
                {
                    createItem.ShowDialog();
                }
            }
            catch (ExceptionFP ex)
            {
                // ExceptionFP messages go to the result bar.
                winPai.setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                // Any other exception appears in a message box, unlike the other handlers in this
                // view.
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}
