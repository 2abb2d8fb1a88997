/*
 * Shows OS_Situacao records in a grid that loads pages on demand through an InfiniteSource, with
 * toolbar commands to go back, create, edit and delete. A search copies the search text into a
 * static field, and the static FetchRows reads that field for every page the grid asks for, so all
 * pages of one search use the same text. Create and delete are refused in bridge mode. Delete asks
 * for confirmation, checks the delete permission, writes a log entry, deletes and reloads the
 * grid. Most errors end up as text in the main window's result area.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Comercial.OrdemServicoUIs
{
    /// <summary>
    /// Interação lógica para OS_Situacao_View.xaml
    /// </summary>
    public partial class OS_Situacao_View : UserControl
    {
        Principal winPai;
        /// <summary>
        /// Static so the static FetchRows can read it, which also means one value is shared by
        /// every instance of this view and the latest search from any of them replaces it.
        /// </summary>
        private static string searchCriterio { get; set; }
        /// <summary>
        /// Chooses the screen biHome_ItemClick returns to: the outgoing-movements view in
        /// service-order mode when true, the service-order view when false.
        /// </summary>
        private bool returnToSaidasView = true;
        /// <summary>
        /// The source bound to the grid, kept so it can be disposed when a new search replaces it
        /// or when the control unloads.
        /// </summary>
        private InfiniteSource currentSource;

        public OS_Situacao_View(Principal p, bool returnToSaidaView = true)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            winPai = p;
            this.returnToSaidasView = returnToSaidaView;
            // Disposing and clearing the reference on unload leaves no source held by a view that
            // is no longer shown.
            this.Unloaded += (o, e) =>
            {
                if (currentSource != null)
                    currentSource.Dispose();
                currentSource = null;
            };
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (returnToSaidasView)
                    winPai.documentFrame.Navigate(new Saidas_View(winPai, Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.ORDEM_SERVICO));
                else
                    winPai.documentFrame.Navigate(new SaidaUIs.OrdemServicoView(winPai));
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Throws in bridge mode before the window opens; the catch below shows the message
                // instead.
                validCadastro();

                var ui = new OS_SituacaoUI(this);
                ui.Show();
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                editItem();
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                callDelete();
            }
            catch (Exception er)
            {
                winPai.bResult.Content = er.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
            // A finished load with no visible rows means the search matched nothing.
            if (gridControl.VisibleRowCount == 0)
                winPai.setResult("Nenhum registro localizado");
            else
                winPai.setResult(string.Empty);
        }

        public void updateGrid()
        {
            try
            {
                // If this throws, the method stops before building a source, so the grid keeps its
                // previous rows and only the message is shown.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarSituacaoOs);

                // The text is read once per search, not per page, so editing the box without
                // searching again does not change later pages.
                searchCriterio = txtSearch_Nome.getStringValue();

                var src = new InfiniteSource();
                src.ElementType = typeof(OS_Situacao);
                // The previous source is disposed once the grid switches to the new one; the
                // current source is disposed on unload.
                src.FetchRows += (o, e) => {
                    // Each page request from the grid is answered by FetchRows, and its rows and
                    // more-rows flag are handed back through the event args.
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                gridControl.ItemsSource = src;
                if (currentSource != null)
                    currentSource.Dispose();
                currentSource = src;
            }
            catch (Exception er)
            {
                winPai.setResult(er.getExceptionMessage());
            }
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Asks for one page of Linhas rows, skipping the rows already loaded and sorted as the
            // grid requests; with Linhas 50 and Skip 100 this asks for rows 101 to 150.
            var lista = OS_SituacaoBLL.list(searchCriterio, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            var r = lista.ToArray();
            // More rows are reported only when the page came back full: with Linhas 50, a page of
            // 50 leads to another request, while a page of 37 ends loading.
            return new FetchRowsResult(r, lista.Count.Equals(Login.get.User.Linhas), null);
        }

        void validSelectedRow()
        {
            gridControl.validSelectedRow();
        }

        void callDelete()
        {
            validCadastro();

            validSelectedRow();
            Guid id = gridControl.getIdeFromSelectedItemAndValidateRow("Ide");
            string nome = gridControl.getStringValueFromSelectedItem("Nome");

            if (WinUIMessageBox.Show(Window.GetWindow(this), nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None).Equals(MessageBoxResult.OK))
            {
                // The permission is checked only after the user confirms; a failure throws up to
                // biDelete_ItemClick, which shows the message.
                PermissionValidatorBLL.valPermissao(Tela.Situacao_OS, TipoPermissionEnumerator.Apagar);

                // The log entry is written before the delete call, so it is saved even if del then
                // throws.
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Situacao_OS.logApagou(id.ToString()), Tela.Situacao_OS);
                OS_SituacaoBLL.del(id);
                updateGrid();
            }
        }

        void validCadastro()
        {
            if (Login.get.ModoBridge)
                throw new Util.Exceptions.ExceptionFP("Operação bloqueada no modo bridge.");
        }

        private void txtSearch_Nome_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                updateGrid();
        }

        void editItem()
        {
            try
            {
                // Errors here, including having no row selected, are caught inside this method and
                // shown with setResult, so the caller's catch does not receive them.
                var os_situacao = OS_SituacaoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                new OS_SituacaoUI(os_situacao, this).Show();
            }
            catch (Exception er)
            {
                winPai.setResult(er.getExceptionMessage());
            }
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            editItem();
        }
    }
}
