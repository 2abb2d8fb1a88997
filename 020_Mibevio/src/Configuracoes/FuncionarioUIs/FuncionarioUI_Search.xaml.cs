/*
 * Lets the user pick an employee from a grid that loads page by page, optionally followed by a
 * password step before the choice is accepted. The search filters are static fields because the
 * static FetchRows reads them on every page request. The constructor and updateGrid fill those
 * fields before a new InfiniteSource is attached. Choosing a row either loads the employee and
 * sets DialogResult to true right away, or swaps the grid for a password panel where Return checks
 * the password and Escape goes back to the grid. A window opened for the PDV cancels closing until
 * DialogResult has a value.
 */
using BLL;
using DAL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Configuracoes.FuncionarioUIs {
    /// <summary>
    /// Interação lógica para FuncionarioUI_Search.xam
    /// </summary>
    public partial class FuncionarioUI_Search : ThemedWindow, IDisposable {
        /// <summary>
        /// APENAS_ATIVOS and AMBOS have the same values as MIBEVIO and PDV, so Equals treats each
        /// alias exactly like its twin.
        /// </summary>
        public enum TIPO_BUSCA_VENDEDOR { PDV = 1, MIBEVIO = 2, TODOS = 3, APENAS_ATIVOS = MIBEVIO, AMBOS = PDV };

        private string searchCriteria;
        private bool requirePassword = false;
        private bool habilitarLoginAutomatico = false;
        private HashSet<Funcionario> issuesHistory = new HashSet<Funcionario>();
        public Funcionario selectedObject { get; private set; }
        /// <summary>
        /// These statics are shared by every instance of this window, so opening another search
        /// replaces the filters the earlier one's fetches read.
        /// </summary>
        public static bool onlyVendedor, onlyFilialAtual, onlyEntregador;
        public static bool? onlyAtivo;
        public static string strNome;
        private TIPO_BUSCA_VENDEDOR calledBy;
        /// <summary>
        /// firstRow records that Up has already been pressed once on the top row of the grid.
        /// </summary>
        private bool firstRow = false;
        private InfiniteSource infiniteSource;

        /// <summary>
        /// requirepassword forces the password step even when the caller is not the PDV or the PDV
        /// setting is off. newFilterEnabled, printEnabled and telefoneEnabled switch a new, print and phone
        /// button that this window does not have, so they change nothing.
        /// </summary>
        public FuncionarioUI_Search(string filtro, bool? ativo = null, TIPO_BUSCA_VENDEDOR tipo_busca = TIPO_BUSCA_VENDEDOR.MIBEVIO, bool onlyVendedores = false, bool onlyFilialAcesso = false, bool requirepassword = false, bool onlyEntregadores = false, bool habilitarLoginAutomatico = false, bool newFilterEnabled = true, bool printEnabled = true, bool telefoneEnabled = true) {
            // When nobody is logged in, the theme falls back to the description of
            // ThemeFuncionario.None.
            ThemeManager.SetThemeName(this, Login.get?.User?.getTheme() ?? ThemeFuncionario.None.toStringDescription());
            InitializeComponent();
            // This handler disposes whichever source is current when the window unloads, including
            // sources created by later searches.
            this.Unloaded += delegate (object o, RoutedEventArgs e) { infiniteSource?.Dispose(); };
            selectedObject = new Funcionario();
            calledBy = tipo_busca;
            onlyFilialAtual = onlyFilialAcesso;
            txtBuscar.Text = filtro;
            onlyAtivo = ativo;
            onlyVendedor = onlyVendedores;
            onlyEntregador = onlyEntregadores;
            gridControl.ShowLoadingPanel = false;
            this.habilitarLoginAutomatico = habilitarLoginAutomatico;
            // The static filters are assigned above this call because the fetches of the new
            // source read them.
            callBuscar();
            // A password is required when the caller is the PDV and its Solicitar_Senha_Vendedor
            // setting is on, or when the caller forces it.
            requirePassword = (calledBy.Equals(TIPO_BUSCA_VENDEDOR.PDV) && Login.get.PDV != null && Login.get.PDV.Solicitar_Senha_Vendedor) || requirepassword;

            // At Loaded priority the grid and text box exist. With a filter the first row is
            // selected; without one the search box takes focus.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => {
                if (filtro.isNotEmpty())
                    gridControl.selectFirstItem();
                else
                    txtBuscar.selectAllAndFocus();
            }));
        }

        public void Dispose() {
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape) && WindowStyle != System.Windows.WindowStyle.None) {
                if (llcItemSenha.Visibility.Equals(Visibility.Visible))
                    returnToSearchFuncionario(e);
                else {
                    e.Handled = true;
                    Close();
                }
            }
        }

        private void ThemedWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Setting DialogResult on success lets the close go through. Until then, a PDV search
            // cannot be dismissed with the close button or Escape.
            if (!DialogResult.HasValue && calledBy.Equals(TIPO_BUSCA_VENDEDOR.PDV))
                e.Cancel = true;
        }

        /// <summary>
        /// Each call creates a new InfiniteSource and disposes the one it replaces; a single
        /// Unloaded handler disposes the current source when the window unloads.
        /// </summary>
        public void updateGrid() {
            try {
                // FetchRows reads strNome rather than the text box, so it must be set before the
                // new source makes its first fetch.
                strNome = txtBuscar.Text;

                var source = new InfiniteSource {
                    ElementType = typeof(Funcionario)
                };
                source.FetchRows += (o, e) => {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                gridControl.ItemsSource = source;
                // The old source is disposed only after the grid points to the new one.
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e) {
            // The page size is the logged user's Linhas, or a new Funcionario's default when
            // nobody is logged in. e.Skip is the offset of rows already loaded.
            var collectionQueryResult = FuncionarioBLL.list(strNome, e.getOrderBy(FuncionarioBLL.getOnlyTableAlias()), e.Skip,
                (Login.get?.User ?? new Funcionario()).Linhas, onlyAtivo, onlyVendedor, onlyFilialAtual, onlyEntregador);
            var rows = collectionQueryResult.ToArray();
            // A full page means more rows may follow. With Linhas 50, a page of 50 rows triggers
            // another fetch, while a page of 37 ends the list.
            var hasMoreRows = collectionQueryResult.Count == (Login.get?.User ?? new Funcionario()).Linhas;
            return new FetchRowsResult(rows, hasMoreRows, null);
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void callBuscar() {
            searchCriteria = txtBuscar.getStringValue();
            updateGrid();
        }

        private void selectedRowDataGrid() {
            try {
                // Anything other than exactly one selected row ends in the status-bar message
                // through the catch block.
                if (tableView.Grid.GetSelectedRowHandles().Length != 1)
                    throw new ExceptionFP("Selecione um registro");

                if (requirePassword) {
                    llcItemSenha.Visibility = Visibility.Visible;
                    llcButtonSelect.Visibility = llcBuscaTexto.Visibility = gridControl.Visibility = Visibility.Collapsed;
                    // ContextIdle delays the focus until the panel swap has been laid out.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                        txtSenha.Focus();
                    }));

                    // The selected employee is loaded here only to label the prompt and the
                    // automatic-login button. The real check reloads it in callCheckUserPassword.
                    var funcionarioSelected = FuncionarioBLL.getOnlyFuncionario(gridControl.getIdeFromSelectedItemAndValidateRow());
                    configuraBtnLoginAutomatico(funcionarioSelected);
                    bStatus.Content = $"Insira a senha do vendedor {funcionarioSelected.Apelido}";
                }
                else {
                    // Without a password step, the Ide column of the current row is read and the
                    // full employee is loaded before the dialog is accepted.
                    var id = gridControl.getValueFromRow<Guid>(tableView, "Ide");
                    selectedObject = FuncionarioBLL.get(id);
                    DialogResult = true;
                    Hide();
                }
            }
            catch (Exception e) {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void configuraBtnLoginAutomatico(Funcionario funcionarioSelected) {
            if (habilitarLoginAutomatico) {
                llcButtonLogin.Visibility = Visibility.Visible;
                // The button offers to turn automatic login off when the stored Funcionario__Ide
                // matches the selected employee, and to turn it on otherwise.
                btnLoginAutomatico.Content = ArqID.readArqID().Funcionario__Ide.Equals(funcionarioSelected.Ide) ? "Desativar login automático" : "Ativar login automático";
            }
        }

        private void TableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selectedRowDataGrid();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e) => selectedRowDataGrid();

        public void desabFecharTelaSemVendedor() {
            // A WindowStyle of None also stops Escape from closing or hiding the window, because
            // both key handlers check it.
            WindowStyle = WindowStyle.None;
            btnFechar.Visibility = Visibility.Hidden;
        }

        private void TxtSenha_KeyUp(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Return)) {
                    callCheckUserPassword();
                    e.Handled = true;
                }
                else if (e.Key.Equals(Key.Escape))
                    returnToSearchFuncionario(e);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void TxtBuscar_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) {
                e.Handled = true;
                callBuscar();
            }
            else if (e.Key.Equals(Key.Down)) {
                gridControl.selectFirstItem();
                e.Handled = true;
            }
        }

        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e) {
            if (txtBuscar.getStringEditValue().isNotEmpty())
                Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() => {
                    txtBuscar.selectAllAndFocus();
                }));
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e) => callCheckUserPassword();

        private void btnLoginAutomatico_Click(object sender, RoutedEventArgs e) => callLoginAndSaveLoginAutomatico();

        private void GridControl_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) {
                e.Handled = true;
                selectedRowDataGrid();
            }
            else if (e.Key.Equals(Key.Up) && tableView.FocusedRowHandle.isZero() && firstRow) {
                firstRow = false;
                txtBuscar.focusAndSelectAll();
            }
            else if (e.Key.Equals(Key.Up) && tableView.FocusedRowHandle.isZero())
                firstRow = true;
            else
                firstRow = false;
        }

        private void callCheckUserPassword() {
            try {
                bStatus.resetContent();

                var funcionario = FuncionarioBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow());
                // validSenhaLogin is expected to throw on a wrong password. selectedObject is
                // assigned only after it returns, so a failure leaves the previous selection in
                // place.
                FuncionarioBLL.validSenhaLogin(funcionario, txtSenha.getStringValue());
                selectedObject = funcionario;
                close();
            }
            catch (Exception e) {
                // The password text is selected after a failure so the next typing replaces it.
                txtSenha.SelectAll();
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void callLoginAndSaveLoginAutomatico() {
            try {
                bStatus.resetContent();

                var funcionario = FuncionarioBLL.getComPermissao(gridControl.getIdeFromSelectedItemAndValidateRow());
                FuncionarioBLL.saveOrRemoveLoginAutomatico(funcionario, txtSenha.getStringValue());
                configuraBtnLoginAutomatico(funcionario);
                // The message is worked out by reading the stored file again: an empty
                // Funcionario__Ide means automatic login is now off.
                bStatus.Content = ArqID.readArqID().Funcionario__Ide.isEmpty() ? "Login automático desativado" : "Login automático ativado com sucesso!";
            }
            catch (Exception e) {
                txtSenha.SelectAll();
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void close() {
            // Setting DialogResult before Hide is what lets the PDV Closing check accept the
            // close.
            DialogResult = true;
            Hide();
        }

        /// <summary>
        /// Going back clears the typed password and the status, hides the password and login
        /// panels, and shows the search panels again.
        /// </summary>
        private void returnToSearchFuncionario(KeyEventArgs e) {
            e.Handled = true;
            bStatus.Content = string.Empty;
            txtSenha.EditValue = null;

            llcButtonLogin.Visibility =
            llcItemSenha.Visibility = Visibility.Collapsed;

            llcButtonSelect.Visibility =
            llcBuscaTexto.Visibility =
            gridControl.Visibility = Visibility.Visible;

            txtBuscar.Focus();
        }
    }
}
