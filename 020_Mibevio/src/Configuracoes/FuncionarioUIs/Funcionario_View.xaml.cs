/*
 * Lists employees in a DevExpress grid whose rows are fetched page by page through an
 * InfiniteSource, and hosts the toolbar actions for creating, editing, cloning and deleting
 * employees, opening related screens and syncing fingerprints. updateGrid snapshots the search
 * text and binds a new source; its static FetchRows and GetUniqueValues handlers then read the
 * static fields strNome, onlyAtivos and onlyVendedores each time the grid asks for data. Because
 * those fields are static, every open instance of this view shares one filter state. Toolbar
 * actions catch their exceptions and show the message in the parent window's bResult.
 */
using System;
using System.Data.Entity;
using System.Data.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.Linq;
using DevExpress.Xpf.Grid;
using Entity;
using BLL;
using MibeVio.Configuracoes.FuncionarioUIs.PermissaoUIs;
using MibeVio.Configuracoes.FuncionarioUIs.FuncionarioFuncaoUIs;
using Entity.Models.Input.GridFilterInputModels;
using MibeVio.Configuracoes.FuncionarioUIs.JornadaTrabalhoUIs;
using DevExpress.Xpf.WindowsUI;

namespace MibeVio.Configuracoes.FuncionarioUIs
{
    public partial class Funcionario_View : UserControl
    {
        private Principal winPai;
        private LinqInstantFeedbackSource linq = new LinqInstantFeedbackSource();
        /// <summary>
        /// Recreated on every updateGrid call; the old instance is disposed first and the current
        /// one is disposed when the control unloads.
        /// </summary>
        private DevExpress.Xpf.Data.InfiniteSource source;
        /// <summary>
        /// Search text captured by updateGrid, not read live from the box, so typing has no effect
        /// until Enter or the search button triggers a refresh.
        /// </summary>
        private static string strNome;
        private bool habilitaHome;
        /// <summary>
        /// Nullable active-only filter passed to both fetch handlers; the advanced search dialog
        /// replaces it and each new view resets it to true.
        /// </summary>
        public static bool? onlyAtivos = true;
        public static bool onlyVendedores = false;
        /// <summary>
        /// Chooses where the home button navigates; see biHome_ItemClick.
        /// </summary>
        private Entity.Enumerators.ViewTipo viewsTipo;

        public Funcionario_View(Principal p, Entity.Enumerators.ViewTipo telaOrigem, bool habilitaHome = false, bool onlyVendedor = false)
        {
            // Checks that the current user is still active before the UI is built.
            App.valCurrentUserActive(Login.get.TipoSerial);

            InitializeComponent();

            Funcionario_View.onlyVendedores = onlyVendedor;
            this.winPai = p;
            this.habilitaHome = habilitaHome;
            this.viewsTipo = telaOrigem;
            // Cleared because the field is static and may still hold another instance's search;
            // updateGrid overwrites it from the text box unless its permission check throws first.
            strNome = string.Empty;
            // Starts hidden; the AsyncOperationStarted and Completed handlers toggle it while
            // pages load.
            this.gridControl.ShowLoadingPanel = false;
            this.Unloaded += Funcionario_View_Unloaded;

            this.updateGrid();

            habilitaBtnHome();

            // Set after binding; this still applies to the first page only if the grid requests
            // rows after this line, since the handlers read the field at fetch time.
            onlyAtivos = true;
        }

        private void habilitaBtnHome()
        {
            if (!habilitaHome)
                this.biHome.IsVisible = false;
        }

        public void updateGrid()
        {
            try
            {
                // Throws when the user has the deny-view permission, which skips rebinding and
                // shows the message in bResult.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarFuncionario, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                strNome = txtSearch_Nome.Text;
                source?.Dispose();
                // ElementType gives the grid the row type for its columns.
                this.source = new DevExpress.Xpf.Data.InfiniteSource { ElementType = typeof(Entity.Funcionario), AreSourceRowsThreadSafe = true };
                source.FetchRows += source_FetchRows;
                source.GetUniqueValues += source_GetUniqueValues;
                gridControl.ItemsSource = source;

            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void Funcionario_View_Unloaded(object sender, RoutedEventArgs e)
        {
            source?.Dispose();
        }

        /// <summary>
        /// Static, so it only sees the static filter fields, never instance state.
        /// </summary>
        private static void source_FetchRows(object sender, DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            var result = FetchRows(e);
            e.Result = result.Rows;
            e.HasMoreRows = result.HasMoreRows;
        }

        private static void source_GetUniqueValues(object sender, DevExpress.Xpf.Data.GetUniqueValuesEventArgs e)
        {
            e.Result = FuncionarioBLL.getUniqueValues(e.PropertyName, e.Filter, strNome, onlyAtivos, onlyVendedores);
        }

        private static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            // Turns the grid's own column filter into the BLL's custom filter form.
            var customFilter = CommonBLL.customFilter(e, FuncionarioBLL.getCustomFilter);

            // Page size comes from the user's Linhas setting; e.Skip is the number of rows the
            // grid already holds.
            var list = FuncionarioBLL.list(strNome, e.getOrderBy(FuncionarioBLL.getOnlyTableAlias()), e.Skip, Login.get.User.Linhas, onlyAtivos, onlyVendedores, gridFilter: customFilter);
            var rows = list.ToArray();
            // A full page means more may follow: with Linhas 50, a page of 50 rows reports
            // HasMoreRows and a page of 37 ends loading. When the total is an exact multiple, one
            // extra fetch returns an empty page.
            return new DevExpress.Xpf.Data.FetchRowsResult(rows, list.Count.Equals(Login.get.User.Linhas), null);
        }

        private void validSelectedRow()
        {
            // Zero or several selected rows both throw; the message is shown by the caller's
            // catch.
            if (!(gridControl.GetSelectedRowHandles().Count() == 1))
                throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Shown modelessly, so the refresh below runs right away, not after the new
                // employee is saved.
                FuncionarioUI newView = new FuncionarioUI();
                newView.Show();
                
                updateGrid();
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void callEdit()
        {
            try
            {
                // Reads the Ide of the selected row, validating the selection, and loads the full
                // entity for the editor; the refresh runs immediately because Show does not block.
                FuncionarioUI funcionarioUi = new FuncionarioUI(FuncionarioBLL.getFullFuncionario(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")));
                funcionarioUi.Show();
                updateGrid();
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEdit();
        }

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        /// <summary>
        /// Both this and TableView1_RowDoubleClick call callEdit.
        /// </summary>
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();
                // Checked before the confirmation box and again after OK.
                PermissionValidatorBLL.valPermissao(Tela.Funcionario, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                var ide = gridControl.getValueFromRow<Guid>(tableView1, "Ide", -1);
                var codigo = gridControl.getStringValueFromSelectedItem("Codigo");
                var nome = gridControl.getStringValueFromSelectedItem("Nome");

                // The code and name shown are read from the selected item.
                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), codigo + " - " + nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Funcionario, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                    // The log entry is written before the delete runs.
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Funcionario.logApagou(codigo + " - " + nome), Tela.Funcionario, false);

                    // Reloads the entity by Ide before deleting, then rebinds so the removed row
                    // disappears.
                    FuncionarioBLL.del(FuncionarioBLL.get(ide));
                    updateGrid();
                }
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the same refresh as the search button.
            if (e.Key.Equals(Key.Return))
                this.updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.updateGrid();
        }

        private void biPermissoesGrupo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Replaces this view in the parent frame, passing it along with the parent window.
                winPai.documentFrame.Navigate(new Permissao_Grupo_View(this, winPai));
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biPonto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new JornadaTrabalhoView(this, winPai));
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {                
                // Only the Gourmet, Mdfe and Transporte origins have a destination; any other
                // origin throws ExceptionFP, whose message appears in bResult. The button is
                // hidden unless habilitaHome was true.
                if (viewsTipo.Equals(Entity.Enumerators.ViewTipo.Gourmet))
                    winPai.documentFrame.Navigate(new Outros.GourmetUIs.Gourmet_View(winPai));
                else if (viewsTipo.Equals(Entity.Enumerators.ViewTipo.Mdfe))
                    winPai.documentFrame.Navigate(new Comercial.MdfeUIs.MdfeView(winPai, Entity.Enumerators.ComercialEnumerators.MdfeEnumerator.MdfeTelaOrigem.Configuracoes));
                else if (viewsTipo.Equals(Entity.Enumerators.ViewTipo.Transporte))
                    winPai.documentFrame.Navigate(new Comercial.TransporteUIs.TransporteView(winPai));
                else
                    throw new Util.Exceptions.ExceptionFP("Não encontramos um destino!");
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biRelLog_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                RelLogUI relUsuario = new RelLogUI();
                relUsuario.Show();
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void TableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            callEdit();
        }

        private void BiBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The dialog starts from the current active-only value, and whatever onlyAtivo
                // holds after it closes replaces that value before the grid is rebound.
                using (FuncionarioSuperBuscaUI superBusca = new FuncionarioSuperBuscaUI(onlyAtivos))
                {
                    superBusca.ShowDialog();
                    onlyAtivos = superBusca.onlyAtivo;
                    this.updateGrid();
                }
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biSyncDigitais_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => syncDigitais();

        private void syncDigitais()
        {
            try
            {
                // Denied users get an exception here, before the splash screen appears.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteSincronizarDigitais, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                App.initializeSplashScreen($"Sincronizando as digitais de funcionários.");

                // Runs while the splash screen is visible; the splash is hidden on both the
                // success and the error path.
                BLL.LeitorBiometrico.LeitorBiometricoBLL.voidSyncLeitor();

                winPai.bResult.Content = "Digitais de funcionários sincronizadas.";

                CommonVr.hideSplashScreen();
            }
            catch (Exception es)
            {
                CommonVr.hideSplashScreen();
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biFuncaoFuncionario_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new FuncionarioFuncaoView(this, winPai));
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biFuncionarioSetor_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new FuncionarioSetorUIs.FuncionarioSetorView(this, winPai));
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biTipoJornada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new TipoJornadaTrabalhoView(this, winPai));
            }
            catch (Exception es)
            {
                winPai.bResult.Content = es.getExceptionMessage();
            }
        }

        private void biClone_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Throws when no row is selected.
                gridControl.validRegistroSelecionado();

                var selecionado = gridControl.getSelectedItem<Entity.Funcionario>();

                // Modal, so the grid is refreshed only after the clone dialog closes.
                new FuncionarioUIClonar(selecionado).ShowDialog();

                this.updateGrid();
            }
            catch (Exception es)
            {
                // Shows the error through setExceptionMessage rather than assigning the message
                // text like the other handlers.
                winPai.bResult.setExceptionMessage(es);
            }
        }
    }
}
