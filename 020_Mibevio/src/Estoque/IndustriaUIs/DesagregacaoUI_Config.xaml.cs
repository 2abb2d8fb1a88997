/*
 * Loads the stored disaggregation settings into a window, lets the user change them and saves them
 * back as a whole new settings record. The three operation fields, the client field and the
 * supplier field each keep their current choice in a `sel…` field. Search dialogs, lost-focus code
 * lookups and the registration dialogs only replace that field and then call the matching `fill…`
 * method, which copies it into the text box and name label. `confirmForm` reads every `sel…` field
 * and the scale controls, saves, logs and closes. `fillForm` must load the price-table list before
 * it selects the stored table, because the selection is looked up in that list.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.CRM;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Entity.Enumerators;
using Util.Extensions;

namespace MibeVio.Estoque.IndustriaUIs {
    public partial class DesagregacaoUI_Config {

        public const string SAIDA = "S";

        #region [VARIAVEIS]

        /// <summary>
        /// Start as empty entities so `confirmForm` can read `Codigo` and `Ide` even when the user
        /// never picks anything for a field.
        /// </summary>
        private Entity.Operacao selOperacaoDesagregacao = new Entity.Operacao();
        private Entity.Operacao selOperacaoProdutoFinal = new Entity.Operacao();
        private Entity.Operacao selOperacaoPerda = new Entity.Operacao();
        /// <summary>
        /// Filled by `fillCbTabelaPreco`; `fillForm` searches it to find the stored price table.
        /// </summary>
        private List<TabelaPreco> tabelasPreco;

        private Entity.Cli_For selCliente = new Entity.Cli_For();
        private Entity.Cli_For selFornecedor = new Entity.Cli_For();

        #endregion

        #region [CONSTRUTOR]

        public DesagregacaoUI_Config() {
            initializeWindow();
        }
        private void initializeWindow() {
            InitializeComponent();

            // The access permission check runs before the access log entry and before any settings
            // are loaded.
            PermissionValidatorBLL.valPermissao(Tela.Desagregacao_Config);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Desagregacao_Config.logAcessou(), Tela.Desagregacao_Config);

            fillForm();
        }

        #endregion

        #region [METODOS]

        /// <summary>
        /// Each stored default is loaded only when the settings hold a value for it. Otherwise the
        /// field stays an empty entity and its text box stays blank.
        /// </summary>
        private void fillForm() {
            var config = DesagregacaoConfigBLL.get();

            // Must run before the `cbTabela` lines at the end of this method, since they look the
            // stored table up in `tabelasPreco`.
            fillCbTabelaPreco();

            if (config.OperacaoPadraoDesagregacao.isNotZero()) {
                selOperacaoDesagregacao = OperacaoBLL.get(config.OperacaoPadraoDesagregacao);
                fillOperacaoDesagregacao();
            }
            if (config.OperacaoPadraoProdutoFinal.isNotZero()) {
                selOperacaoProdutoFinal = OperacaoBLL.get(config.OperacaoPadraoProdutoFinal);
                fillOperacaoProdutoFinal();
            }
            if (config.OperacaoPadraoPerdas.isNotZero()) {
                selOperacaoPerda = OperacaoBLL.get(config.OperacaoPadraoPerdas);
                fillOperacaoPerdas();
            }

            if (config.Cliente.isNotEmpty()) {
                // Looks the client up by the stored `Ide`, while typed lookups in
                // `txtCliente_LostFocus` go by the numeric code instead.
                selCliente = Cli_ForBLL.get(config.Cliente, false);
                fillCliente();
            }
            if (config.Fornecedor.isNotEmpty()) {
                selFornecedor = Cli_ForBLL.get(config.Fornecedor, false);
                fillFornecedor();
            }

            chkUtilizaBalanca.IsChecked = config.UtilizaBalanca;
            txtBalancaDigitos.EditValue = config.BalancaDigitos;
            cbTipoEtiqueta.selectIndexFromIntValue(config.BalancaEtiquetaRetorno);
            cbTabela.selectIndexFromStringValue(config.TabelaPreco.ToString());
            // Picks the list entry whose `Ide` equals the stored table. If none matches, `Find`
            // returns null and nothing is selected.
            cbTabela.SelectedItem = tabelasPreco.Find(i => i.Ide.Equals(config.TabelaPreco));
        }
        private void confirmForm() {
            // The write permission is checked before the settings are built, so nothing is saved
            // when this check throws.
            PermissionValidatorBLL.valPermissao(Tela.Desagregacao_Config, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

            // Builds the whole settings record from the current state rather than editing the
            // loaded one. A field that the user cleared contributes the values of an empty entity,
            // because the lost-focus handlers put a new empty entity in place.
            var config = new DesagregacaoConfig {
                OperacaoPadraoDesagregacao = selOperacaoDesagregacao.Codigo,
                OperacaoPadraoProdutoFinal = selOperacaoProdutoFinal.Codigo,
                OperacaoPadraoPerdas = selOperacaoPerda.Codigo,

                Cliente = selCliente.Ide,
                Fornecedor = selFornecedor.Ide,

                UtilizaBalanca = chkUtilizaBalanca.IsChecked.Value,
                BalancaDigitos = txtBalancaDigitos.getIntValue(),
                BalancaEtiquetaRetorno = cbTipoEtiqueta.getIntValue(false),
                TabelaPreco = cbTabela.toObj<TabelaPreco>().Ide
            };
            DesagregacaoConfigBLL.save(config);
            // Logged only after `save` returns, so a failed save leaves no write entry; the
            // exception reaches the caller's catch, which shows it in `bStatus`.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, "Gravou configurações da tela de desagregação", Tela.Desagregacao_Config);

            // Tells the user that the new settings are only picked up once the screen is opened
            // again, then closes this window.
            MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");
            Close();
        }

        private void fillCbTabelaPreco() {
            tabelasPreco = TabelaPrecoBLL.listAll(false, false);
            cbTabela.ItemsSource = tabelasPreco;
            // Refreshes the combo after its source list is replaced so that it shows the new
            // entries.
            cbTabela.RefreshData();
        }
        #endregion

        #region [EVENTOS]

        #region Operacao

        /// <summary>
        /// The search buttons open the dialog with the box's display text as the starting filter.
        /// The key handlers below pass `Text` and open it only on the Down arrow.
        /// </summary>
        private void SearchOperacaoDesagregacao_Click(object sender, RoutedEventArgs e) {
            try {
                callSearchOperacaoDesagregacao(txtOperacaoDesagregacao.DisplayText);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void SearchOperacaoProdutoFinal_Click(object sender, RoutedEventArgs e) {
            try {
                callSearchOperacaoProdutoFinal(txtOperacaoProdutoFinal.DisplayText);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void SearchOperacaoPerdas_Click(object sender, RoutedEventArgs e) {
            try {
                callSearchOperacaoPerda(txtOperacaoPerdas.DisplayText);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) {
            try {
                confirmForm();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Closes without saving; nothing chosen in this window is kept.
        /// </summary>
        private void btnCancelar_Click(object sender, RoutedEventArgs e) => Close();

        /// <summary>
        /// Down arrow in the code box opens the search dialog, giving the user a keyboard route
        /// besides the button.
        /// </summary>
        private void TxtOperacaoDesagregacao_KeyUp(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Down)) callSearchOperacaoDesagregacao(txtOperacaoDesagregacao.Text);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void TxtOperacaoProdutoFinal_KeyUp(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Down)) callSearchOperacaoProdutoFinal(txtOperacaoProdutoFinal.Text);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void TxtOperacaoPerdas_KeyUp(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Down)) callSearchOperacaoPerda(txtOperacaoPerdas.Text);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Operacao Desagragacao

        /// <summary>
        /// Shows the code only when it is nonzero, so an empty selection leaves the box blank. The
        /// label always takes the selection's `Nome`.
        /// </summary>
        private void fillOperacaoDesagregacao() {
            txtOperacaoDesagregacao.EditValue = selOperacaoDesagregacao.Codigo.isNotZero() ? selOperacaoDesagregacao.Codigo.ToString() : string.Empty;
            lblOperacaoDesagregacao__Nome.Label = selOperacaoDesagregacao.Nome;
        }
        private void fillOperacaoProdutoFinal() {
            txtOperacaoProdutoFinal.EditValue = selOperacaoProdutoFinal.Codigo.isNotZero() ? selOperacaoProdutoFinal.Codigo.ToString() : string.Empty;
            lblOperacaoProdutoFinal__Nome.Label = selOperacaoProdutoFinal.Nome;
        }
        private void fillOperacaoPerdas() {
            txtOperacaoPerdas.EditValue = selOperacaoPerda.Codigo.isNotZero() ? selOperacaoPerda.Codigo.ToString() : string.Empty;
            lblOperacaoPerdas__Nome.Label = selOperacaoPerda.Nome;
        }

        /// <summary>
        /// The dialog is filtered to outgoing (`SAIDA`) operations. The selection changes only when
        /// `ShowDialog` returns true, so cancelling keeps the previous operation.
        /// </summary>
        private void callSearchOperacaoDesagregacao(string start_filtro) {
            using (OperacaoSearchUI UI = new OperacaoSearchUI(start_filtro, ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString(), "", false, null)) {
                if (UI.ShowDialog().Value) {
                    selOperacaoDesagregacao = UI.selectedObject;
                    fillOperacaoDesagregacao();
                }
            }
        }
        private void callSearchOperacaoProdutoFinal(string start_filtro) {
            // The finished-product operation is searched among incoming (`ENTRADA`) operations,
            // unlike the disaggregation and loss operations.
            using (OperacaoSearchUI UI = new OperacaoSearchUI(start_filtro, ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.ENTRADA.toString(), "", false, null)) {
                if (UI.ShowDialog().Value) {
                    selOperacaoProdutoFinal = UI.selectedObject;
                    fillOperacaoProdutoFinal();
                }
            }
        }
        private void callSearchOperacaoPerda(string start_filtro) {
            // Loss operations are filtered to `SAIDA`, the same as disaggregation operations.
            using (OperacaoSearchUI UI = new OperacaoSearchUI(start_filtro, ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString(), "", false, null)) {
                if (UI.ShowDialog().Value) {
                    selOperacaoPerda = UI.selectedObject;
                    fillOperacaoPerdas();
                }
            }
        }

        /// <summary>
        /// Turns typed text into a selection. For example, "12" calls `OperacaoBLL.get(12, SAIDA)`,
        /// while an empty or non-numeric entry such as "abc" puts a new empty `Operacao` in place.
        /// `fillOperacaoDesagregacao` then rewrites the box and label from the result.
        /// </summary>
        private void TxtOperacaoDesagregacao_LostFocus(object sender, RoutedEventArgs e) {
            try {
                selOperacaoDesagregacao = txtOperacaoDesagregacao.DisplayText.isNotEmpty() && int.TryParse(txtOperacaoDesagregacao.DisplayText, out int cod) ? OperacaoBLL.get(cod, ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA) : new Entity.Operacao();
                fillOperacaoDesagregacao();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void TxtOperacaoProdutoFinal_LostFocus(object sender, RoutedEventArgs e) {
            try {
                // Same lookup as the disaggregation box, but restricted to `ENTRADA` so it matches
                // the type used by this field's search dialog.
                selOperacaoProdutoFinal = txtOperacaoProdutoFinal.DisplayText.isNotEmpty() && int.TryParse(txtOperacaoProdutoFinal.DisplayText, out int cod) ? OperacaoBLL.get(cod, ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.ENTRADA) : new Entity.Operacao();
                fillOperacaoProdutoFinal();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void TxtOperacaoPerdas_LostFocus(object sender, RoutedEventArgs e) {
            try {
                selOperacaoPerda = txtOperacaoPerdas.DisplayText.isNotEmpty() && int.TryParse(txtOperacaoPerdas.DisplayText, out int cod) ? OperacaoBLL.get(cod, ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA) : new Entity.Operacao();
                fillOperacaoPerdas();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Cliente

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e) {
            try {
                // The code is parsed as a `long`. Text that is empty or not numeric resets the
                // client to an empty `Cli_For`, and `fillCliente` then redraws the box.
                selCliente = txtCliente.DisplayText.isNotEmpty() && long.TryParse(txtCliente.DisplayText, out long cod) ? Cli_ForBLL.get(cod) : new Entity.Cli_For();
                fillCliente();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void fillCliente() {
            // Writes `Text` rather than `EditValue`, unlike the operation fields. It shows the
            // client code, not the `Ide` that `confirmForm` saves.
            txtCliente.Text = selCliente.Codigo.isNotZero() ? selCliente.Codigo.ToString() : string.Empty;
            lblCliente__Nome.Label = selCliente.Nome;
        }

        private void TxtCliente_KeyUp(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Down)) callSearchCliente(txtCliente.DisplayText);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchCliente(string start_filtro) {
            // The search is limited to client records and uses the `SAIDAS` search window setting.
            // The dialog result is not checked: `selectedObject` replaces `selCliente` once the
            // dialog closes.
            using (MibeVio.CRM.Cliente_SearchUI UI = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, null)) {
                UI.ShowDialog();
                selCliente = UI.selectedObject;
                fillCliente();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e) {
            try {
                callSearchCliente(txtCliente.DisplayText);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void newCliente_Click(object sender, RoutedEventArgs e) {
            try {
                // Opens the client registration window. Whatever it exposes as `selectedObject`
                // after closing becomes the selected client.
                using (MibeVio.CRM.ClienteUI UI = new MibeVio.CRM.ClienteUI(true)) {
                    UI.ShowDialog();
                    selCliente = UI.selectedObject;
                    fillCliente();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Fornecedor

        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e) {
            try {
                // Same numeric lookup as the client box; empty or non-numeric text resets the
                // supplier to an empty `Cli_For`.
                selFornecedor = txtFornecedor.DisplayText.isNotEmpty() && long.TryParse(txtFornecedor.DisplayText, out long cod) ? Cli_ForBLL.get(cod) : new Entity.Cli_For();
                fillFornecedor();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void fillFornecedor() {
            txtFornecedor.Text = selFornecedor.Codigo.isNotZero() ? selFornecedor.Codigo.ToString() : string.Empty;
            lblFornecedor__Nome.Label = selFornecedor.Nome;
        }

        private void TxtFornecedor_KeyUp(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Down)) callSearchFornecedor(txtFornecedor.DisplayText);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchFornecedor(string start_filtro) {
            // Uses the same search window as clients, limited to supplier records but still with
            // the `SAIDAS` setting. As with clients, `selectedObject` is taken without checking
            // the dialog result.
            using (MibeVio.CRM.Cliente_SearchUI UI = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, null)) {
                UI.ShowDialog();
                selFornecedor = UI.selectedObject;
                fillFornecedor();
            }
        }

        private void searchFornecedor_Click(object sender, RoutedEventArgs e) {
            try {
                callSearchFornecedor(txtFornecedor.DisplayText);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void newFornecedor_Click(object sender, RoutedEventArgs e) {
            try {
                // Suppliers are registered through the same `ClienteUI(true)` window as clients.
                // Its `selectedObject` becomes the supplier.
                using (MibeVio.CRM.ClienteUI UI = new MibeVio.CRM.ClienteUI(true)) {
                    UI.ShowDialog();
                    selFornecedor = UI.selectedObject;
                    fillFornecedor();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Window-wide shortcuts: F2 saves just like the confirm button, and Escape closes without
        /// saving. Errors from either go to the status bar.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.F2))
                    confirmForm();
                else if (e.Key.Equals(Key.Escape))
                    Close();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The price-table combo, label-type combo and digit-count box are enabled only while the
        /// scale checkbox is checked.
        /// </summary>
        private void chkUtilizaBalanca_EditValueChanged(object sender, EditValueChangedEventArgs e) {
            cbTabela.IsEnabled = cbTipoEtiqueta.IsEnabled = txtBalancaDigitos.IsEnabled = chkUtilizaBalanca.IsChecked.Value;
        }
    }
}
