/*
 * Lists people records in a paged DevExpress grid and opens the screens for creating, editing,
 * deleting, printing and reviewing them. The search state (text, types, fields and super-search
 * filters) lives in static fields, because the static FetchRows reads it whenever the
 * InfiniteSource asks for another page. updateGrid checks view permissions for each selected type,
 * stores the text, builds the source on first use through setGrid and then refreshes it. The combo
 * boxes are filled in the constructor, and their popups rebuild the type and field lists that
 * FetchRows passes to Cli_ForBLL.list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity;
using Entity.Configs;
using BLL;
using BLL.GridConfig;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.WindowsUI;
using Util.CustomClasses;
using Entity.Enumerators;
using Util.Extensions;
using Util.Exceptions;
using BLL.Configs;
using DevExpress.Xpf.Bars;
using MibeVio.Comercial.SaidaUIs.SorteioUIs;
using DevExpress.Xpf.Grid;
using MibeVio.CRM.RelatoriosUIs.FichaUIs;
using MibeVio.CRM.ClienteUIs;
using MibeVio.CRM.PaisesUIs;
using MibeVio.Configuracoes.LogUIs;
using DevExpress.Xpf.Core;
using MibeVio.CRM.CidadesUIs;

namespace MibeVio.CRM
{
    public partial class Cliente_View : UserControl
    {

        private static string strFiltro = string.Empty;
        private static string strTipo = string.Empty;
        private static InfiniteSource source;
        private static List<Cli_For> issues;
        public static List<Cli_For.FIELDS_FOR_SEARCH> listFields = new List<Cli_For.FIELDS_FOR_SEARCH>();
        public static List<Cli_For.TIPO> listTipos = new List<Cli_For.TIPO> { Cli_For.TIPO.CLIENTE };
        private static FetchRowsResult fetchRowsResult;
        /// <summary>
        /// Filter values are kept as ints and cast back to Cli_For.FILTRO_INATIVO and
        /// Cli_For.FILTRO_BLOQUEADO in FetchRows, so they can be copied directly to and from the
        /// super-search dialog.
        /// </summary>
        private static int filterInativos = 0;
        private static int filterBloqueados = 0;
        private static int filterIdMercos = 0;
        /// <summary>
        /// Static, so it describes whichever source was built last; the Unloaded handler added in
        /// setGrid resets it, which forces the next updateGrid to build a new source.
        /// </summary>
        private static bool gridCarregada;
        Principal winPai;
        /// <summary>
        /// Selects which saved search configuration shapes the grid columns in configureGrid and is
        /// opened by the configuration dialog.
        /// </summary>
        private Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH winType = Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.CRM_VIEW;
        private static List<int> listIntSitucaoSpc = new List<int>();

        /// <summary>
        /// Loaded for the logged-in branch when the field initializers run, which is before the
        /// constructor body, so fillCbFields can already read FieldsForSearch.
        /// </summary>
        public Entity.Configs.BuscaClienteConfig buscaClienteConfig = BuscaClienteConfigBLL.get(Login.get.Filial.Codigo);

        public Cliente_View(Principal p)
        {
            // The user check runs before InitializeComponent, so any exception it throws happens
            // before any control exists.
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            // The static list may still hold the selection of an earlier instance; resetting it
            // here makes fillCbTipo preselect only CLIENTE.
            listTipos = new List<Cli_For.TIPO> { Cli_For.TIPO.CLIENTE };
            winPai = p;
            configureGrid();

            fillCbTipo();
            fillCbFields();

            // Each new view starts with only active, non-blocked records and no Mercos id filter,
            // whatever an earlier instance's super search left in these statics.
            filterInativos = Cli_For.FILTRO_INATIVO.SOMENTE_ATIVOS.toInt();
            filterBloqueados = Cli_For.FILTRO_BLOQUEADO.NAO_BLOQUEADOS.toInt();
            filterIdMercos = 0;
            txtSearch_Nome.Focus();

            listIntSitucaoSpc = new List<int>();
        }

        //if a rwh is selected
        void validSelectedRow()
        {
            // Exactly one row must be selected: with none or with several the exception is thrown
            // and callers report its message in the status bar.
            if (gridControl.GetSelectedRowHandles().Length == 1) return;
            throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e) => callNovo();

        void callNovo()
        {
            try
            {
                ClienteUI view = new ClienteUI();
                view.Show();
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
                // The id is read as the display text of the "Ide" column of the first selected row
                // handle; if that text is not a Guid, Guid.Parse throws and the message lands in
                // the status bar.
                validSelectedRow();
                String str = gridControl.GetCellDisplayText(int.Parse(this.gridControl.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns["Ide"]).ToString();
                ClienteUI ClienteUI = new ClienteUI(Cli_ForBLL.get(Guid.Parse(str)), false, true, false);
                ClienteUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e) => callApagar();

        void callApagar()
        {
            try
            {
                validSelectedRow();
                String ide = gridControl.GetCellDisplayText(int.Parse(this.gridControl.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns["Ide"]).ToString();
                String codigo = gridControl.GetCellDisplayText(int.Parse(this.gridControl.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns["Codigo"]).ToString();
                String nome = gridControl.GetCellDisplayText(int.Parse(this.gridControl.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns["Nome"]).ToString();

                // The prompt shows code and name so the user confirms the right record; any result
                // other than OK leaves the data untouched.
                MessageBoxResult dialog = WinUIMessageBox.Show(Window.GetWindow(this), codigo + " - " + nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
                if (dialog == MessageBoxResult.OK)
                {
                    Cli_For cf = Cli_ForBLL.get(Guid.Parse(ide));
                    // The removal check runs before the delete transaction, so a record it rejects
                    // by throwing is never deleted; updateGrid afterwards reloads the pages so the
                    // deleted row disappears.
                    Cli_ForBLL.isValidApagarLog(cf);
                    Cli_ForBLL.delTransaction(Guid.Parse(ide));
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) updateGrid();
        }

        private void btnBuscar_Click(Object sender, RoutedEventArgs e) => updateGrid();

        private void biGruposMalaDireta_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Grupo_Mala_Direta_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEtiquetas_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Etiqueta_Mala_DiretaUI view = new Etiqueta_Mala_DiretaUI();
                view.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biRelCad_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                MibeVio.CRM.RelatoriosUIs.CadastroClienteUIs.CadastroClienteRelatorioUI cliente = new RelatoriosUIs.CadastroClienteUIs.CadastroClienteRelatorioUI();
                cliente.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biCadCidades_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Cidades_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biCadPaises_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Pais_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        void callOpenConfiguracao()
        {
            try
            {
                Cliente_SearchUI_Config csc = new Cliente_SearchUI_Config(winType);
                csc.ShowDialog();
            }
            catch (ExceptionFP ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e) => callOpenConfiguracao();

        void configureGrid()
        {
            try
            {
                // Column layout comes from the saved configuration for winType; as in
                // callOpenConfiguracao, ExceptionFP goes to the status bar and other errors to a
                // message box.
                GridCliForConfigBLL.configureGrid(Cli_For_Search_ConfigBLL.get(winType), gridControl);
            }
            catch (ExceptionFP ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Called for each page the grid requests: e.Skip is the offset and the user's Linhas
        /// setting is the page size, so with Linhas = 50 the third page uses Skip = 100.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            issues = Cli_ForBLL.list(strFiltro, listTipos, listFields, e.getOrderBy(), e.Skip, Login.get.User.Linhas,
                (Cli_For.FILTRO_INATIVO)filterInativos, (Cli_For.FILTRO_BLOQUEADO)filterBloqueados,
                filterIdMercos, listIntSitucaoSpc).ToList();
            object[] rows = issues.ToArray();
            // A full page means more rows may exist: with Linhas = 50, a result of 50 rows
            // triggers another fetch while 37 rows ends scrolling; when the total is an exact
            // multiple, one last fetch returns an empty page.
            return new FetchRowsResult(rows, issues.Count == Login.get.User.Linhas, null);
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();

        public void updateGrid()
        {
            try
            {
                // Each selected type is checked against its own screen permission; an exception
                // from a check ends the refresh here, before the filter text is stored, and its
                // message is shown in the status bar.
                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.CLIENTE.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarCliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.FORNECEDOR.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarFornecedor, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.COMISSIONADO.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarComissionado, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.TRANSPORTADORA.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarTransportadora, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.SOCIO.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarSocio, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                strFiltro = txtSearch_Nome.Text;

                // setGrid leaves gridCarregada false when the field or type selection is missing,
                // so the second check stops the refresh instead of using a source that was never
                // built.
                if (!gridCarregada) setGrid();
                if (!gridCarregada) return;
                gridControl.ItemsSource = source;
                // RefreshRows discards the loaded pages, so the grid fetches again from Skip = 0
                // with the new static filters.
                source.RefreshRows();

            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        public void setGrid()
        {
            try
            {
                // Both lists are filled before gridCarregada is set, so an empty combo throws and
                // leaves the flag false; after the first load the lists are rebuilt only by the
                // popup-closed handlers.
                fillFieldsForSearch();
                fillTiposForSearch();
                gridCarregada = true;

                source = new InfiniteSource() { ElementType = typeof(Cli_For) };
                // When the control is unloaded the source is disposed and the flag cleared, so a
                // later updateGrid builds and wires a new source.
                this.Unloaded += delegate
                {
                    gridCarregada = false;
                    source.Dispose();
                };
                source.FetchRows += delegate (object o, FetchRowsEventArgs e)
                {
                    // The result is also kept in the static fetchRowsResult; the grid itself only
                    // reads the rows and the HasMoreRows flag set on e.
                    fetchRowsResult = FetchRows(e);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void fillCbTipo()
        {
            try
            {
                cbTipo.Items.Clear();
                foreach (Cli_For.TIPO item in Enum.GetValues(typeof(Cli_For.TIPO)).Cast<System.Enum>().Distinct())
                {
                    if (!item.Equals(Cli_For.TIPO.TODOS))
                    {
                        // Value holds the enum's description; updateGrid compares against the same
                        // description and fillTiposForSearch turns it back into the enum.
                        ItemCombobox i = new ItemCombobox() { Text = item.ToString(), Value = item.toStringDescription() };
                        cbTipo.Items.Add(i);
                        if (listTipos.Contains(item) || listTipos.Contains(Cli_For.TIPO.TODOS))
                            cbTipo.selectIndexFromStringValue(i.Value);
                    }
                }

                // Without permission to change the type, the combo is disabled and keeps the
                // preselected types.
                if (!PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarTipoClienteNasPesquisas,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    cbTipo.IsEnabled = false;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void fillCbFields()
        {
            try
            {
                cbFields.Items.Clear();
                cbFields.SelectedItems.Clear();

                foreach (Cli_For.FIELDS_FOR_SEARCH item in Enum.GetValues(typeof(Cli_For.FIELDS_FOR_SEARCH)).Cast<System.Enum>().Distinct())
                {
                    ItemCombobox i = new ItemCombobox()
                    {
                        Text = item.toStringDescription(),
                        Value = item.toInt().ToString()
                    };
                    cbFields.Items.Add(i);
                    // An empty FieldsForSearch setting selects every field; otherwise only the
                    // fields whose int value is listed are preselected.
                    if (!buscaClienteConfig.FieldsForSearch.Any() || buscaClienteConfig.FieldsForSearch.Contains(item.toInt()))
                        cbFields.SelectedItems.Add(i);
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getCompleteExceptionMessage();
            }
        }

        void fillFieldsForSearch()
        {
            if (cbFields.EditValue == null)
                throw new Exception("Selecione um ou mais campos para realizar a busca.");

            // Cleared first so fields deselected since the last call do not stay in the static
            // list FetchRows reads.
            listFields.Clear();
            List<object> val = cbFields.EditValue as List<object>;
            // Each item's Value is the enum's int as a string, set in fillCbFields, so it parses
            // back to Cli_For.FIELDS_FOR_SEARCH.
            foreach (var item in val)
                listFields.Add((Cli_For.FIELDS_FOR_SEARCH)Convert.ToInt32(item.ToString()));
        }

        void fillTiposForSearch()
        {
            if (cbTipo.EditValue == null)
                throw new Exception("Informe o tipo que deseja buscar.");

            listTipos.Clear();
            List<object> val = cbTipo.EditValue as List<object>;
            foreach (var item in val)
                listTipos.Add((Cli_For.TIPO)Convert.ToChar(item.ToString()));
        }

        private void CbTipo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return)) updateGrid();
        }

        private void CbFields_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return)) updateGrid();
        }

        void callSuperBusca()
        {
            try
            {
                // The dialog starts from the current filters; only when ShowDialog returns true
                // are the chosen values copied back and the grid refreshed, so cancelling keeps
                // the previous filters.
                using (Cliente_SearchUI_SuperBusca view = new Cliente_SearchUI_SuperBusca(filterInativos, filterBloqueados, listIntSitucaoSpc, false))
                {
                    view.Owner = winPai;
                    if ((bool)view.ShowDialog())
                    {
                        filterInativos = view.filtroInativos;
                        filterBloqueados = view.filtroBloqueados;
                        filterIdMercos = view.filtroIdMercos;
                        // The list object is taken from the dialog itself, so FetchRows reads it
                        // from now on.
                        listIntSitucaoSpc = view.listIntSituacaoSpc;
                        updateGrid();
                    }
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void cbFields_PopupClosed(Object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            try
            {
                // Rebuilding on popup close lets a changed selection reach FetchRows on the next
                // refresh even after the grid has loaded, since setGrid fills the lists only once.
                fillFieldsForSearch();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void cbTipo_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            try
            {
                fillTiposForSearch();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // With Alt held, WPF reports the letter in SystemKey rather than Key, which is why the
            // Alt+L and Alt+S shortcuts test SystemKey.
            if (e.Key.Equals(Key.F5)) callNovo();
            else if (e.Key.Equals(Key.F3)) callEdit();
            else if (e.SystemKey.Equals(Key.L) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) txtSearch_Nome.Focus();
            else if (e.SystemKey.Equals(Key.S) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) callSuperBusca();
        }

        private void tableView1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete)) callApagar();
        }

        private void biSuperBusca_ItemClick(object sender, ItemClickEventArgs e) => callSuperBusca();

        private void biBuscaSorteio_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new SorteioSearchUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void biImprimir_ItemClick(object sender, ItemClickEventArgs e) => callImprimirFicha();

        void callImprimirFicha()
        {
            try
            {
                // The ids of all selected rows go into one printing parameter, so several records
                // can be printed together.
                FichaParameter parameter = new FichaParameter
                { ListIdesPessoas = gridControl.listIdesFromSelectedItemsAndValidateRow() };
                FichaUIResult view = new FichaUIResult(parameter);
                view.ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biLogAvancado_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The same selected id is read twice: once to load the record for its name and
                // once for the log window.
                Cli_For cf = Cli_ForBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow());
                LogAvancadoUI view = new LogAvancadoUI(gridControl.getIdeFromSelectedItemAndValidateRow(), cf.Nome);
                view.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
    }
}
