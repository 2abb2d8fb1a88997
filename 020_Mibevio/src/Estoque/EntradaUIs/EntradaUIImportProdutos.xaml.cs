/*
 * Lets the user search entry movements that have products, filtered by date range, filial, client,
 * operation and sequence, and copy the products of the chosen rows into the movement passed to the
 * constructor. The constructor stores that target movement and the list of already imported
 * movement ids, then initializeWindow checks the user and permission, logs the access and fills
 * the filter fields with defaults. updateLinq runs the query and binds the grid, passing the
 * imported-id list along with the filters. btnImportar_Click imports each selected row, adds its
 * id to that shared list and closes the window. The "keep original filial" checkbox is loaded from
 * a stored config, and every change to it is saved back.
 */
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.CRM;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Configs.Cli_For_Search_Config;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Entity.Keys;
using static Entity.Movimento;
using CheckEdit = DevExpress.Xpf.Editors.CheckEdit;
using HyperlinkEdit = DevExpress.Xpf.Editors.HyperlinkEdit;
using static Entity.Extensions;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class EntradaUIImportProdutos : DevExpress.Xpf.Ribbon.DXRibbonWindow
    {
        /// <summary>
        /// Result of the last updateLinq query, bound as the grid's ItemsSource.
        /// </summary>
        private List<Movimento> movs = new List<Movimento>();
        /// <summary>
        /// Public, so the caller can read which movements were imported; when the caller passes its
        /// own list, that same list object is kept and filled.
        /// </summary>
        public List<Guid> listMovimentosImportados = new List<Guid>();

        /// <summary>
        /// Target movement that receives the imported products; the others are the current filter
        /// selections.
        /// </summary>
        private Movimento selMovimento;
        private Cli_For selCliente;
        private Filial selFilial;
        private Operacao selOperacao;

        private DateTime dataIN, dataFN;
        private int sequencia;

        private EntradaImportProdutosConfig importProdutosConfig = new EntradaImportProdutosConfig();

        public EntradaUIImportProdutos(Movimento movimento, List<Guid> listMovimentosImportados = null)
        {
            // The client filter starts as the target movement's client, and the operation filter
            // starts empty.
            selMovimento = movimento;
            selCliente = movimento.Cli_For;
            selOperacao = new Operacao();
            // A null argument becomes a fresh list; a non-null one is kept by reference, so the
            // Add calls in btnImportar_Click change the caller's list.
            this.listMovimentosImportados = listMovimentosImportados ?? new List<Guid>();
            initializeWindow();
        }

        private void initializeWindow()
        {
            InitializeComponent();

            App.valCurrentUserActive();

            // The permission check runs before the access log entry is written.
            PermissionValidatorBLL.valPermissao(Tela.ImportarProdutosMovimento, TipoPermissionEnumerator.Permitir);

            LogBLL.save(
                PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                Tela.ImportarProdutosMovimento.logAcessou(),
                Tela.ImportarProdutosMovimento,
                false);

            // The filial filter starts as the logged-in user's filial.
            selFilial = Login.get.Filial;
            fillFilial();
            fillOperacao();
            fillCliente();
            
            // The default range covers the 30 days before today through today, both at midnight.
            txtSearch_DataIN.EditValue = DateTime.Now.Date.AddDays(-30);
            txtSearch_DataFN.EditValue = DateTime.Now.Date;

            // The config is loaded before the checkbox is set, so the change handler, if raised
            // here, writes back the loaded value rather than the default.
            importProdutosConfig = EntradaImportProdutosConfigBLL.get();
            chkManterFilialOriginal.IsChecked = importProdutosConfig.ManterFilialOriginal;
        }

        public void updateLinq()
        {
            // Only ENTRADA movements are searched, matched by operation.
            string tipoMovimento = Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription();
            TIPO_BUSCA_MOVIMENTO tipoBusca = TIPO_BUSCA_MOVIMENTO.Operacao;
            dataIN = txtSearch_DataIN.getDateTimeValue();
            dataFN = txtSearch_DataFN.getDateTimeValue();
            sequencia = txtSearch_Seq.getIntValue();

            // Empty filter objects (new Cli_For, new Operacao) pass their default ids and codes
            // here.
            movs = MovimentoBLL.listMovimentosComProdutos(
                dataIN,
                dataFN,
                tipoMovimento,
                tipoBusca,
                selFilial.Codigo,
                selCliente.Ide,
                selOperacao.Codigo,
                true,
                sequencia,
                false,
                listMovimentosImportados);

            grid.ItemsSource = movs;
            grid.RefreshData();
            // Clears any selection so rows picked before the refresh are not carried into the new
            // data.
            tableView1.DataControl.UnselectAll();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                updateLinq();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            try
            { 
                // Checks that rows are selected before any import starts.
                tableView1.Grid.validSelectedRows();

                // Each movement is reloaded by its Ide and then imported. If one import throws,
                // the imports already done stay done and are recorded in the list, and the window
                // stays open showing the error.
                foreach (int rowHandle in tableView1.Grid.GetSelectedRowHandles())
                {
                    Movimento mov = MovimentoBLL.get(grid.getValueFromRow<Guid>(tableView1, "Ide", rowHandle));

                    MovimentoBLL.importProdutosMovimentoAgrupado(mov, selMovimento, importProdutosConfig.ManterFilialOriginal);
                    listMovimentosImportados.Add(mov.Ide);
                }

                // Reached only when every selected row imported without error.
                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao(@"https://ajuda.example/publico/post/importar-produtos-de-outro-movimento-agrupand/e3662b69-b52c-415c-9460-afd2a44cb498");

        // SEARCH OPERACAO
        private void fillOperacao()
        {
            // A zero code shows an empty box instead of "0".
            txtOperacao.EditValue = selOperacao.Codigo.isZero() ? string.Empty : selOperacao.Codigo.ToString();
            lblOperacao__Nome.Label = selOperacao.Nome;
        }

        private void callSearchOperacao(string start_filtro)
        {
            try
            {
                // The search dialog is limited to entry operations and starts filtered by the
                // typed text.
                using (OperacaoSearchUI uiSearch = new OperacaoSearchUI(start_filtro, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada.toString(), "", false, null, false))
                {
                    uiSearch.ShowDialog();
                    // Whatever the dialog returns replaces the current operation, then the fields
                    // are redrawn.
                    selOperacao = uiSearch.selectedObject;
                    fillOperacao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e) => callSearchOperacao(txtOperacao.DisplayText);

        private void TxtOperacao_KeyUp(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the search with the typed text as its starting filter.
            if (e.Key.Equals(Key.Down))
                callSearchOperacao(txtOperacao.DisplayText);
        }

        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Typed text is checked against the user's allowed operations before the operation
                // is loaded; empty text resets the filter to a blank operation.
                if (txtOperacao.DisplayText.isNotEmpty())
                {
                    FuncionarioBLL.validOperacao(Login.get.User, txtOperacao.getIntValue());
                    selOperacao = OperacaoBLL.get(txtOperacao.getIntValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada, "");
                }
                else selOperacao = new Operacao();

                fillOperacao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        // SEARCH CLIENTES
        private void fillCliente()
        {
            // Same display rule as fillOperacao: a zero code shows as empty.
            txtCliente.EditValue = selCliente.Codigo.isZero() ? string.Empty : selCliente.Codigo.ToString();
            lblCliente__Nome.Label = selCliente.Nome;
        }

        private void callSearchCliente(string start_filtro)
        {
            try
            {
                // Opens the client search with the typed text as its starting filter.
                using (CRM.Cliente_SearchUI uiSearch = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
                {
                    uiSearch.ShowDialog();
                    selCliente = uiSearch.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void TxtCliente_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente(txtCliente.DisplayText);
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The typed code is read as a long and the client is loaded from it; empty text
                // resets to a blank client.
                if (txtCliente.DisplayText.isNotEmpty())
                    selCliente = Cli_ForBLL.get(txtCliente.getLongValue());
                else selCliente = new Cli_For();

                fillCliente();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e) => callSearchCliente(txtCliente.DisplayText);

        // Search FILIAL
        private void callFilialSearch(string start_filtro)
        {
            try
            {
                using (FilialUI_Search uiSearch = new FilialUI_Search(start_filtro))
                {
                    uiSearch.ShowDialog();
                    // The filial chosen in the dialog replaces the current one.
                    selFilial = uiSearch.filialSelected;
                    fillFilial();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void TxtFilial_Codigo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilial_Codigo.DisplayText);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loads the filial from the typed code; an error leaves the previous selection in
                // place and shows the message.
                fillFilial(search: false);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e) => callFilialSearch(txtFilial_Codigo.DisplayText);

        /// <summary>
        /// With search false, the filial is loaded from the code in the box; with search true, it
        /// is reset to a blank Filial. Both paths then redraw the fields.
        /// </summary>
        private void fillFilial(bool search)
        {
            if (!search)
                selFilial = FilialBLL.get(txtFilial_Codigo.getIntValue(), false);
            else
                selFilial = new Filial();

            fillFilial();
        }

        private void fillFilial()
        {
            // Zero code shows an empty box, as in the other fill methods.
            txtFilial_Codigo.EditValue = selFilial.Codigo.isZero() ? string.Empty : selFilial.Codigo.ToString();
            lblFilial__Nome.Label = selFilial.Nome;
        }

        private void btnAbrirMovimento_Click(object sender, RoutedEventArgs e)
        {
            bStatus.resetContent();

            try
            {
                // Requires exactly one selected row before opening that movement in its own
                // EntradaUI window.
                grid.validSelectedUnicoRegistro();
                var mov = MovimentoBLL.get(grid.getValueFromRow<Guid>(tableView1, "Ide", -1));
                EntradaUI frmEntradaUI = new EntradaUI(mov, false);
                frmEntradaUI.Show();
                frmEntradaUI.blnAlterado = false;
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void chkManterFilialOriginal_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                // The new value is saved right away, so the setting persists for the next time the
                // window opens and applies to later imports in this one. Only ExceptionFP is
                // caught here.
                importProdutosConfig.ManterFilialOriginal = chkManterFilialOriginal.IsChecked.Value;
                EntradaImportProdutosConfigBLL.save(importProdutosConfig);
            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
    }
}
