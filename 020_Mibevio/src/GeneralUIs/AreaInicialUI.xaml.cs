/*
 * Builds a start-up agenda window whose tabs each show one grid: yesterday's summary, stock to
 * buy, client reminders, open receivables, open payables, products near expiry and birthdays. Each
 * tab has a refresh method that queries the business layer once and sets its loaded flag. The
 * method skips the query while that flag is true, and refreshAllTabs clears every flag. A tab's
 * GotFocus handler and the F1–F7 keys call its refresh, and errors reaching a handler are written
 * to the status bar. On close, the "disable display" checkbox is saved back to the logged-in user.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Designer;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.GeneralUIs
{
    public partial class AreaInicialUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// The config read in initializeWindow replaces this default; its QtdDiaVencer feeds the
        /// expiry-days box and is written back by btnProdutoVencerQtdeDias_Click.
        /// </summary>
        private AgendaInicialConfig agendaInicialConfig = new AgendaInicialConfig();
        /// <summary>
        /// Holds the list handed to the constructor.
        /// </summary>
        private List<InicioCardView> selPendencias = new List<InicioCardView>();
        /// <summary>
        /// Per-tab loaded flags: each becomes true only after its grid is filled, so a failed load
        /// is retried the next time the tab is refreshed; refreshAllTabs resets all seven to false.
        /// </summary>
        private bool guiaEstoqueLoaded;
        private bool guiaLembreteLoaded;
        private bool guiaRecebiveisLoaded;
        private bool guiaContaPagarReceberLoaded;
        private bool guiaDiaDeOntemLoaded;
        private bool guiaProdutoVencerLoaded;
        /// <summary>
        /// Plays the same loaded-flag role for the birthday tab despite lacking the Loaded suffix.
        /// </summary>
        private bool guiaAniversariantes;
        /// <summary>
        /// Start of the receivables and payables date range, which ends today. When the window is
        /// created on a Monday it is two days back, the Saturday, so the weekend is covered; on any
        /// other weekday it is today only. It is computed once, so a window left open past midnight
        /// keeps the earlier start.
        /// </summary>
        private DateTime dataInicial = DateTime.Now.DayOfWeek.Equals(DayOfWeek.Monday) ? DateTime.Now.Date.AddDays((double)-2) : DateTime.Now.Date;

        public void Dispose()
        {
        }

        /// <summary>
        /// Exceptions are shown in a message box instead of escaping, so construction itself does
        /// not throw; a window whose initialization failed part-way may be left partly filled.
        /// </summary>
        public AreaInicialUI(List<InicioCardView> listPendencias)
        {
            try
            {
                selPendencias = listPendencias;
                initializeWindow();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void initializeWindow()
        {
            // Must run before the lines below, which read and set the named controls it creates.
            InitializeComponent();
            agendaInicialConfig = BLL.Configs.AgendaInicialConfigBLL.get();
            txtProdutoVencerQtdeDias.EditValue = (object)agendaInicialConfig.QtdDiaVencer;
            // The checkbox is the inverse of ExibirAgendaInicial: checked means "do not show the
            // agenda". DXRibbonWindow_Closed compares against the same inversion.
            chkDesabilitarExibicao.IsChecked = new bool?(!Entity.Login.get.User.ExibirAgendaInicial);
            // Both cost columns share one permission result: they are visible only when the check
            // for the "does not allow viewing cost price" screen returns true.
            colCusto.Visible = colCustoTotal.Visible = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, (Funcionario)null);
            // The yesterday tab is loaded first; if the user lacks permission for it,
            // refreshDiaDeOntem hides it and switches to the stock tab instead.
            refreshDiaDeOntem();
        }

        private void tblViewDataLembrete_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Clears any earlier message so only this attempt's error, if any, stays visible.
            this.bStatus.Content = (object)string.Empty;
            try
            {
                this.gridLembrete.validSelectedRow();
                // Ide is read as text and parsed into a Guid, so a value that is not a GUID raises
                // FormatException and ends in the status bar. The client window opens non-modally,
                // unlike the birthday grid's modal ShowDialog.
                new MibeVio.CRM.ClienteUI(BLL.Cli_ForBLL.get(Guid.Parse(this.gridLembrete.getStringValueFromSelectedItem("Ide")), false), false, true, false).Show();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void DXRibbonWindow_Closed(object sender, EventArgs e) {
            try
            {
                bool flag = chkDesabilitarExibicao.IsChecked.Value;
                // Writes only when the checkbox differs from the stored setting. Example:
                // ExibirAgendaInicial is true, so the box starts unchecked; checking it makes flag
                // true, true differs from !true, and false is saved.
                if (!flag.Equals(!Entity.Login.get.User.ExibirAgendaInicial))
                {
                    // The database is updated before the in-memory user, so if the update throws,
                    // the session value stays as it was.
                    BLL.FuncionarioBLL.updateExibirAgendaInicial(!flag);
                    Entity.Login.get.User.ExibirAgendaInicial = !flag;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// F1–F7 select a tab and refresh it, F10 forces a reload of the current tab, and Escape
        /// closes the window; any other key is ignored.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 acts only while the yesterday tab is visible, since it is collapsed for users
                // without permission; otherwise F1 matches no branch and falls through to the
                // Escape test.
                if (tbItemDiaDeOntem.IsVisible && e.Key.Equals((object)Key.F1))
                {
                    tabPrincipal.SelectedItem = (object)tbItemDiaDeOntem;
                    refreshDiaDeOntem();
                }
                else if (e.Key.Equals((object) Key.F2))
                {
                    this.tabPrincipal.SelectedItem = (object) this.tbItemEstoque;
                    this.refreshEstoque();
                }
                else if (e.Key.Equals((object) Key.F3))
                {
                    this.tabPrincipal.SelectedItem = (object) this.tbItemLembrete;
                    this.refreshLembrete();
                }
                else if (e.Key.Equals((object) Key.F4))
                {
                    this.tabPrincipal.SelectedItem = (object) this.tbItemRecebiveis;
                    this.refreshRecebiveis();
                }
                else if (e.Key.Equals((object) Key.F5))
                {
                    this.tabPrincipal.SelectedItem = (object) this.tbItemContaPagar;
                    this.refreshContaPagar();
                }
                else if (e.Key.Equals((object) Key.F6))
                {
                    this.tabPrincipal.SelectedItem = (object) this.tbItemProdutoVencer;
                    this.refreshProdutoVencer();
                }
                else if (e.Key.Equals((object) Key.F7))
                {
                    this.tabPrincipal.SelectedItem = (object) this.tbItemAniversariantes;
                    this.refreshAniversariantes();
                }
                else if (e.SystemKey.Equals((object) Key.F10))
                {
                    e.Handled = true;
                    this.refreshAllTabs();
                }
                else
                {
                    if (!e.Key.Equals((object) Key.Escape))
                        return;
                    e.Handled = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void refreshAllTabs()
        {
            // Invalidates every tab but reloads only the selected one; the others re-query when
            // they next get focus. Example: pressing F10 on the receivables tab reloads
            // receivables, and moving to stock afterwards runs the stock query again.
            this.guiaDiaDeOntemLoaded = this.guiaProdutoVencerLoaded = this.guiaAniversariantes = this.guiaContaPagarReceberLoaded = this.guiaLembreteLoaded = this.guiaRecebiveisLoaded = this.guiaEstoqueLoaded = false;
            if (this.tbItemEstoque.IsSelected)
                this.refreshEstoque();
            else if (this.tbItemLembrete.IsSelected)
                this.refreshLembrete();
            else if (this.tbItemRecebiveis.IsSelected)
                this.refreshRecebiveis();
            else if (this.tbItemContaPagar.IsSelected)
                this.refreshContaPagar();
            else if (this.tbItemDiaDeOntem.IsSelected)
                this.refreshDiaDeOntem();
            else if (this.tbItemProdutoVencer.IsSelected)
                this.refreshProdutoVencer();
            else if (this.tbItemAniversariantes.IsSelected)
                this.refreshAniversariantes();

        }

        private void refreshEstoque()
        {
            try
            {
                // An early return skips the splash screen and the query when the grid is already
                // filled.
                if (this.guiaEstoqueLoaded)
                    return;
                App.initializeSplashScreen("Atualizando agenda...");
                GridControl gridControl = this.gridEstoqueMinimo;
                // Builds the purchase report parameter for the logged-in branch, using a new empty
                // classification collection and a new Classificacao_Mercadologica object.
                Entity.Parameters.Reports.Estoque.RelEstoqueProdutoComprarParameter productPurchaseParameter = new Entity.Parameters.Reports.Estoque.RelEstoqueProdutoComprarParameter(Entity.Login.get.Filial, new Entity.Collections.ClassificacaoCollection(), false, new Entity.Classificacao_Mercadologica());
                productPurchaseParameter.TabelaPreco = BLL.TabelaPrecoBLL.getTabela_Padrao_Custo();
                // Rows come back ordered by classification and priced from the default cost table
                // set just above.
                productPurchaseParameter.OrderBy = Entity.Parameters.Reports.Estoque.RelEstoqueParameter.ORDEM_REL_ESTOQUE.CLASSIFICACAO;
                gridControl.ItemsSource = (object)BLL.Reports.RelProdutosComprarBLL.list(productPurchaseParameter);
                this.guiaEstoqueLoaded = true;
                CommonVr.hideSplashScreen();
            }
            catch
            {
                CommonVr.hideSplashScreen();
                throw;
            }
        }

        private void tbItemEstoque_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.refreshEstoque();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void refreshLembrete()
        {
            try
            {
                if (this.guiaLembreteLoaded)
                    return;
                App.initializeSplashScreen("Atualizando agenda...");
                // The end-date argument is one day after the tool's default date, while the start
                // argument is the default date itself; today's date follows as a further bound.
                // Clients are ordered by birthday.
                DateTime defaultDateTime = Util.Tool.getDefaultDateTime().AddDays(1.0);
                this.gridLembrete.ItemsSource = (object)BLL.Reports.CrmRelatorioBLL.CadastroClienteRelatorioBLL.CadastroClienteRelatorioBLL.listMala_Direta(Cli_For.TIPO.Cliente, Util.Tool.getDefaultDateTime(), new Grupo_Mala_Direta(), new Cidades(), Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter.ClienteRelatorioParameter.ORDEM.Aniversario, defaultDateTime, DateTime.Now.Date, (Funcionario)null, new DateTime?(), new DateTime?(), false);
                this.guiaLembreteLoaded = true;
                CommonVr.hideSplashScreen();
            }
            catch
            {
                CommonVr.hideSplashScreen();
                throw;
            }
        }

        private void tbItemLembrete_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.refreshLembrete();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void refreshRecebiveis()
        {
            try
            {
                if (this.guiaRecebiveisLoaded)
                    return;
                App.initializeSplashScreen("Atualizando agenda...");
                // Lists receivables by emission date from dataInicial to today for the logged-in
                // branch, restricted to the OPEN status description; the remaining filters are
                // passed as empty, zero, Guid.Empty or null.
                this.gridRecebiveis.ItemsSource = (object)BLL.Financeiro_ContaBLL.listRecebiveisByTipo(CommonEnumerators.TipoDataFinanceiroEnumerators.Emissao.toInt(), new Util.Collections.DateRangeVr(dataInicial, DateTime.Now.Date), new List<string>(), Guid.Empty, Entity.Login.get.Filial.Codigo, new List<string>()
      {
        Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()
      }, 0, "", Guid.Empty, 0, (Util.Collections.DateRangeVr)null, 0, 0, (List<int>)null, "", (List<string>)null, Guid.Empty);
                this.guiaRecebiveisLoaded = true;
                CommonVr.hideSplashScreen();
            }
            catch
            {
                CommonVr.hideSplashScreen();
                throw;
            }
        }

        private void tbItemRecebiveis_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.refreshRecebiveis();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void refreshProdutoVencer()
        {
            try
            {
                if (this.guiaProdutoVencerLoaded)
                    return;
                App.initializeSplashScreen("Atualizando agenda...");
                // Reads the day count from the text box, not from the saved config, so an edited
                // but unsaved value is still used whenever this tab loads.
                this.gridProdutoVencer.ItemsSource = (object)BLL.Reports.RelEstoqueProdutoVencerBLL.listByAgenda(Extensions.getIntValue(this.txtProdutoVencerQtdeDias));
                this.guiaProdutoVencerLoaded = true;
                CommonVr.hideSplashScreen();
            }
            catch
            {
                CommonVr.hideSplashScreen();
                throw;
            }
        }

        /// <summary>
        /// Like the other tabs, a failure while loading birthdays is shown in the status bar.
        /// </summary>
        private void tbItemAniversariantes_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.refreshAniversariantes();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void tblViewAniversario_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                this.gridAniversariantes.validRegistroSelecionado();
                // Reads Ide directly as a Guid and opens the client window modally, so the agenda
                // waits until it is closed.
                new MibeVio.CRM.ClienteUI(BLL.Cli_ForBLL.get(this.gridAniversariantes.getGuidValueFromSelectedItem("Ide"), false), false, true, false).ShowDialog();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The loaded flag is cleared first so the refresh below does not return early. The value
        /// is saved before the reload, so it persists even if the query fails; if the save throws,
        /// no reload happens and the cleared flag makes the next focus reload.
        /// </summary>
        private void btnProdutoVencerQtdeDias_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.guiaProdutoVencerLoaded = false;
                this.agendaInicialConfig.QtdDiaVencer = Extensions.getIntValue(this.txtProdutoVencerQtdeDias);
                BLL.Configs.AgendaInicialConfigBLL.save(this.agendaInicialConfig);
                this.refreshProdutoVencer();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void refreshAniversariantes()
        {
            try
            {
                if (this.guiaAniversariantes)
                    return;
                // The only tab with its own splash text; the others show the shared agenda
                // message.
                App.initializeSplashScreen("Carregando Aniversariantes...");
                this.gridAniversariantes.ItemsSource = (object)BLL.Cli_ForBLL.listAniversarios();
                this.guiaAniversariantes = true;
                CommonVr.hideSplashScreen();
            }
            catch
            {
                CommonVr.hideSplashScreen();
                throw;
            }
        }

        private void tbItemProdutoVencer_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.refreshProdutoVencer();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void refreshContaPagar()
        {
            try
            {
                if (this.guiaContaPagarReceberLoaded)
                    return;
                App.initializeSplashScreen("Atualizando agenda...");
                GridControl contaPagarReceber = this.gridContaPagarReceber;
                int codigo = Entity.Login.get.Filial.Codigo;
                DateTime iniApagarReceber = this.dataInicial;
                DateTime now = DateTime.Now;
                DateTime date = now.Date;
                // The payables range matches the receivables range: from dataInicial, which is
                // Saturday on Mondays, to today.
                Util.Collections.DateRangeVr finDateRange = new Util.Collections.DateRangeVr(iniApagarReceber, date);
                Financeiro_Conta.PAGAR_RECEBER pagarReceber = Financeiro_Conta.PAGAR_RECEBER.EMITIR_CONTA;
                List<string> status = new List<string>();
                status.Add(Financeiro_Conta.SITUACAO.ABERTA.toStringDescription());
                string stringDescription = Financeiro_Conta.TIPO.CONTAS_NORMAIS.toStringDescription();
                DateTime dtStart = new DateTime();
                DateTime dtEnd = new DateTime();
                string filter = string.Empty;

                // Requests EMITIR_CONTA entries in the OPEN status and the normal-accounts type
                // for the logged-in branch; dtStart and dtEnd are left at default(DateTime), and
                // the other filters are zero, empty or null.
                contaPagarReceber.ItemsSource = (object)BLL.Financeiro_ContaBLL.listAllFinanceiro(codigo, finDateRange, pagarReceber, status, new Guid(), stringDescription, dtStart, dtEnd, 0, 0, filter, 0, 0, 0, (Entity.CentroCusto)null, "");
                this.guiaContaPagarReceberLoaded = true;
                CommonVr.hideSplashScreen();
            }
            catch
            {
                CommonVr.hideSplashScreen();
                throw;
            }
        }

        private void tbItemContaPagar_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.refreshContaPagar();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }

        private void refreshDiaDeOntem()
        {
            try
            {
                if (this.guiaDiaDeOntemLoaded)
                    return;
                // The permission is checked on each call until the tab loads. When denied, the
                // flag stays false, so every later call hides the tab and redirects to stock
                // again.
                if (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVisualizarDiaDeOntemNaAgenda, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, (Funcionario)null))
                {
                    this.tbItemDiaDeOntem.Visibility = Visibility.Visible;
                    App.initializeSplashScreen("Atualizando agenda...");
                    this.gridDiaDeOntem.ItemsSource = (object)BLL.Designer.AgendaCardViewBLL.listDiaDeOntem();
                    this.guiaDiaDeOntemLoaded = true;
                    CommonVr.hideSplashScreen();
                }
                else
                {
                    // Collapsing the tab keeps F1 from reaching it. Stock is selected and
                    // refreshed explicitly, so it does not rely on that tab's GotFocus firing.
                    this.tbItemDiaDeOntem.Visibility = Visibility.Collapsed;
                    this.tabPrincipal.SelectedItem = (object)this.tbItemEstoque;
                    this.refreshEstoque();
                }
            }
            catch
            {
                // Hiding here is also reached from the denied branch, where refreshEstoque has
                // already closed its own splash before rethrowing.
                CommonVr.hideSplashScreen();
                throw;
            }
        }

        private void tbItemDiaDeOntem_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.refreshDiaDeOntem();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
        }
    }
}
