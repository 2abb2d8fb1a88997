/*
 * Lists sales exits and service orders in a DevExpress grid that loads pages on demand, and opens
 * the matching editing, report, NF-e and configuration windows from ribbon items. All search
 * criteria live in one static parameter object shared by every instance. The constructor resets
 * it, the search fields or the advanced search dialog fill it, and FetchRowsAsync adds sort and
 * skip before each page query to MovimentoBLL.listAll. The InfiniteAsyncSource is built on the
 * first search, kept in a static field next to a loaded flag, and disposed when the control
 * unloads. Batch actions read Ides from the selected rows, process each movement in turn through
 * modal dialogs, then refresh the grid.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BLL;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using MibeVio.Comercial.MdfeUIs;
using MibeVio.Estoque.EntradaUIs;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs;
using MibeVio.CRM;
using MibeVio.Comercial.RelatorioUIs;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for Saidas_View.xaml
    /// </summary>
    public partial class Saidas_View : UserControl
    {
        #region Atributos
        /// <summary>
        /// Static, so every instance shares it. setGrid creates it on the first search and the
        /// Unloaded handler disposes it; search, batch NF-e and label paths call RefreshRows on it.
        /// </summary>
        private static InfiniteAsyncSource source = null;
        /// <summary>
        /// Holds the rows of the latest page fetched by FetchRowsAsync; each fetch replaces it.
        /// </summary>
        private static List<Movimento> issues;
        /// <summary>
        /// True while source exists and is hooked up. callBuscar builds the source only when this
        /// is false, and unloading the control sets it back to false.
        /// </summary>
        private static bool gridCarregada = false;
        /// <summary>
        /// Static, so the criteria set by one instance are the ones every open copy of this view
        /// queries with. The constructor replaces this initial object with a new one.
        /// </summary>
        private static Entity.Parameter.SaidasViewSuperBuscaParameter saidasParameter = new Entity.Parameter.SaidasViewSuperBuscaParameter();
        /// <summary>
        /// Backs cbSituacaoOS; fillCamposPesquisa searches it to restore the selected situação.
        /// </summary>
        private List<OS_Situacao> situacaoOS;
        private Principal winPai;
        /// <summary>
        /// Screen settings read once in the constructor; habilitaComponentes uses
        /// ExibirSituacaoENumeroOS from it.
        /// </summary>
        private SaidasViewConfig configTela;
        #endregion

        /// <summary>
        /// The view type decides which ribbon page opens first and which permission callBuscar
        /// checks. The user check runs before the XAML is built. configTela and the parameter must
        /// exist before habilitaComponentes reads them, and ConfigFields must be set before
        /// configureGrid applies it. Both date fields start at today, so a first search covers the
        /// current day.
        /// </summary>
        public Saidas_View(Principal p, Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO tv = Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida)
        {
            // If the user check throws, the constructor fails before any control is created.
            validUser(tv);
            InitializeComponent();
            //
            winPai = p;
            //
            txtSearch_DataIN.EditValue = DateTime.Now.Date;
            txtSearch_DataFN.EditValue = DateTime.Now.Date;
            //
            configTela = SaidasViewConfigBLL.get();

            // A fresh object drops criteria left by an earlier instance of this view, since the
            // field is static.
            saidasParameter = new Entity.Parameter.SaidasViewSuperBuscaParameter();
            saidasParameter.ConfigFields = MovimentoConfigBLL.get(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW);
            saidasParameter.TipoVisualizacaoMovimento = tv;
            //
            cbTipoData.fillFrom_TIPO_DATA_COMPLETO();
            //
            habilitaComponentes();
            //
            fillComboSituacaoOS();
            //
            configureGrid();
        }

        #region Métodos
        private void validUser(Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO TipoVisualizacaoMovimento)
        {
            // Exits are validated with the login's TipoSerial; every other type uses the check
            // without arguments. ribControl_SelectedPageChanged also calls this when switching to
            // the OS page.
            if (TipoVisualizacaoMovimento.Equals(Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida))
                App.valCurrentUserActive(Login.get.TipoSerial);
            else
                App.valCurrentUserActive();
        }

        private void habilitaComponentes()
        {
            // The OS number and situação group stays collapsed unless the screen config enables
            // it.
            llgOsSearchFields.Visibility = configTela.ExibirSituacaoENumeroOS ? Visibility.Visible : Visibility.Collapsed;
            // Only Saida and OrdemServico pick a ribbon page; any other type leaves the current
            // page selected.
            if (saidasParameter.TipoVisualizacaoMovimento.Equals(Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida))
                ribControl.SelectedPage = ribSaidas;
            else if (saidasParameter.TipoVisualizacaoMovimento.Equals(Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico))
                ribControl.SelectedPage = ribOS;
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaidaUI ui = new SaidaUI();
                ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biNewOS_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaidaUIs.OrdemServicoUI ui = new SaidaUIs.OrdemServicoUI();
                ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        /// <summary>
        /// Clears the status line first so an earlier error does not linger. It then reloads the
        /// selected row's movement through MovimentoBLL rather than using the grid row object, and
        /// hands it to openMovimento. A missing or invalid selection ends in the catch, which shows
        /// the message in the status line.
        /// </summary>
        private void callEdit()
        {
            winPai.bResult.Content = string.Empty;
            try
            {
                Guid Ide = gridControl.getIdeFromSelectedItemAndValidateRow();

                Movimento edt = MovimentoBLL.@get(Ide, 0);

                openMovimento(edt);
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        /// <summary>
        /// Public and static so other screens can open a movement in the matching editor. The
        /// checks run in order. Adjustment or complementary notes go to NotaAjusteComplementarUI
        /// and return early, service orders go to OrdemServicoUI, and everything else goes to
        /// SaidaUI. Before the last two editors open, prices may be recalculated, each under its
        /// own config flag (OrdemServicoConfig or Saida_Config), and the user is told when that
        /// happened.
        /// </summary>
        public static void openMovimento(Movimento movimento)
        {
            if (movimento.isAjusteOuComplementarSaida())
            {
                NotaAjusteComplementarUI nac_ui = new NotaAjusteComplementarUI(movimento, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA);
                nac_ui.Show();
                return;
            }
            if (movimento.isOrdemServico())
            {
                if (MovimentoBLL.checkAndRecalculaProdutoInMovimento(movimento, OrdemServicoConfigBLL.get().RecalcularProdutosMovimento))
                    MessageBox.Show("Itens foram recalculados pois ultrapassou a data de validade dos preços.");
                SaidaUIs.OrdemServicoUI ordemServicoUI = new SaidaUIs.OrdemServicoUI(movimento);
                ordemServicoUI.Show();
            }
            else
            {
                if (MovimentoBLL.checkAndRecalculaProdutoInMovimento(movimento, Saida_ConfigBLL.get().Recalcular_Produtos_Movimento))
                    MessageBox.Show("Itens foram recalculados pois ultrapassou a data de validade dos preços.");
                //
                SaidaUI saidaUI = new SaidaUI(movimento, false);
                saidaUI.Show();
            }
        }
        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEdit();
        }

        /// <summary>
        /// A double-click runs the same path as the Edit button.
        /// </summary>
        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        /// <summary>
        /// Builds the query from the screen and binds the infinite grid. With isSuperBusca true,
        /// dates and situação stay as the advanced search dialog left them. Sequência, note range,
        /// date type, OS number and branch are re-read from the screen on every call. The
        /// permission depends on the view type: BuscarOrdemServico for OS, BuscaVendas otherwise. A
        /// denial stops the search before any parameter changes.
        /// </summary>
        private void callBuscar(bool isSuperBusca = false)
        {
            try
            {
                if (saidasParameter.TipoVisualizacaoMovimento.Equals(Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico))
                    PermissionValidatorBLL.valPermissao(Tela.BuscarOrdemServico, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                else
                    PermissionValidatorBLL.valPermissao(Tela.BuscaVendas, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                //
                // Fill parameters
                if (!isSuperBusca)
                {
                    saidasParameter.DateRange.StartDate = txtSearch_DataIN.getDateTimeValue();
                    saidasParameter.DateRange.EndDate = txtSearch_DataFN.getDateTimeValue();
                    // A selection whose Ide isNotEmpty reports false gives an empty list, so no
                    // situação filter is sent. Otherwise the list holds that single Ide.
                    saidasParameter.SituacaoOSIde = cbSituacaoOS.toObj<OS_Situacao>().Ide.isNotEmpty() ? new List<Guid>() { cbSituacaoOS.toObj<OS_Situacao>().Ide } : new List<Guid>();
                }
                // The branch always comes from the logged-in session, so any FilialCodigo the
                // advanced search set is replaced here.
                saidasParameter.FilialCodigo = Login.get.Filial.Codigo;
                saidasParameter.Sequencia = txtSearch_Seq.getIntValue();
                saidasParameter.RangeNumeroNota.StartInt = txtSearch_NotaInicial.getIntValue();
                saidasParameter.RangeNumeroNota.EndInt = txtSearch_NotaFinal.getIntValue();
                // The combo's integer value is cast straight to TipoData, so the combo values must
                // match the enum's numbers.
                saidasParameter.TipoData = (Util.Enumerators.TipoData)cbTipoData.getIntValue(false);
                saidasParameter.NumOS = txtNumOS.getIntValue();

                // The source is created only once per load and later searches reuse it. New
                // criteria still take effect because the fetch handler reads the static parameter
                // on each fetch.
                if (!gridCarregada)
                    setGrid();
                gridControl.ItemsSource = source;
                // Discards the loaded pages so the grid fetches again from the start through
                // FetchRowsAsync with the updated parameter.
                source.RefreshRows();
            }
            catch (Exception ex)
            {
                var message = ex.getExceptionMessage();
                // An exception whose message contains this fragment is reported as an invalid
                // sequência or note number instead of the raw text. The match is on message text,
                // so a differently worded message falls through to the generic branch.
                if (message.Contains("pequeno para Int32"))
                    winPai.setResult("Sequência ou nota inválida");
                else
                    winPai.setResult(ex.getExceptionMessage());
            }
        }

        private void biContingencia_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ContingenciaUI contingencia_ui = new ContingenciaUI(true, true);
                contingencia_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biNFeExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaidaUIs.NFe_ExportXMLUI nfeXML_ui = new SaidaUIs.NFe_ExportXMLUI();
                nfeXML_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biNFeRelatorio_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaidaUIs.NFe_ReportUI nfe_ui = new SaidaUIs.NFe_ReportUI();
                nfe_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biRelatorio_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RelatorioUIs.OrdemServicoUIs.OrdemServicoRelatorioUI os_ui = new RelatorioUIs.OrdemServicoUIs.OrdemServicoRelatorioUI();
                os_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biNFeInutilizacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Movimento movimento = new Movimento();
                // The Permitir check runs before the access is logged, so a denied user gets no
                // log entry and the dialog never opens. The dialog receives a new, empty
                // Movimento.
                PermissionValidatorBLL.valPermissao(Tela.InutilizarNF, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.InutilizarNF.logAcessou(), Tela.InutilizarNF, false);
                //
                SaidaUI_InutilizacaoNFe ui = new SaidaUI_InutilizacaoNFe(movimento, false);
                ui.Show();
            }
            catch (Util.Exceptions.ExceptionFP ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
            catch (Exception ee)
            {
                // Exceptions of type ExceptionFP only update the status line; any other exception
                // is also shown in a message box.
                MessageBox.Show(ee.getExceptionMessage());
                winPai.bResult.Content = ee.getExceptionMessage();
            }
        }

        /// <summary>
        /// Display text for every grid cell goes through the shared CommonBLL formatter.
        /// </summary>
        private void gridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e) => CommonBLL.formatGridValues(sender, e);

        private void biRelVendasCliente_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RelatorioUIs.VendaClienteRelatorioUI os_ui = new RelatorioUIs.VendaClienteRelatorioUI();
                os_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biRelComissoes_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RelatorioUIs.ComissaoRelatorioUI os_ui = new RelatorioUIs.ComissaoRelatorioUI();
                os_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biLucratividade_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RelatorioUIs.LucratividadeRelatorioUI luc_ui = new RelatorioUIs.LucratividadeRelatorioUI();
                luc_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biRelGraficos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RelatorioUIs.GraficoSaidaRelatorioUI ui = new RelatorioUIs.GraficoSaidaRelatorioUI();
                ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void txtSearch_NotaFinal_GotFocus(object sender, RoutedEventArgs e)
        {
            // Copies the start note into an empty end field so that a single number searches just
            // that note. For example, start 120 with the end blank becomes the range 120 to 120. A
            // filled end field is left alone.
            if (string.IsNullOrEmpty(txtSearch_NotaFinal.Text))
                txtSearch_NotaFinal.EditValue = txtSearch_NotaInicial.EditValue;
        }

        private void biOS_Tipo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new OrdemServicoUIs.OS_Tipo_View(winPai, true));
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biOS_Situacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new OrdemServicoUIs.OS_Situacao_View(winPai, true));
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void txtSearch_Seq_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                callBuscar();
            }
        }

        private void biViewSaidas_ItemClick(object sender, ItemClickEventArgs e)
        {
            setVisualizacaoMovimento(Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida);
        }

        private void biViewOS_ItemClick(object sender, ItemClickEventArgs e)
        {
            setVisualizacaoMovimento(Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico);
        }

        /// <summary>
        /// Used by the Saída and OS ribbon buttons. It stores the type, moves the ribbon and OS
        /// fields to match, then searches at once. callBuscar handles its own errors, so this catch
        /// covers the first two steps.
        /// </summary>
        private void setVisualizacaoMovimento(Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO tipoTratamentoMovimento)
        {
            try
            {
                saidasParameter.TipoVisualizacaoMovimento = tipoTratamentoMovimento;
                habilitaComponentes();
                callBuscar();
            }
            catch (Exception ee)
            {
                winPai.bResult.Content = ee.getExceptionMessage();
            }
        }

        /// <summary>
        /// Enter anywhere in the search layout starts a search, as it does in the sequência field.
        /// </summary>
        private void LayoutControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                callBuscar();
        }

        private void biBuscaAvancadaSaidas_ItemClick(object sender, ItemClickEventArgs e) => callBuscaAvancada();

        #endregion

        #region InfinityScroll

        /// <summary>
        /// The exits ribbon and the OS ribbon each have an advanced search button, and both share
        /// callBuscaAvancada.
        /// </summary>
        private void biBuscaAvancadaOS_ItemClick(object sender, ItemClickEventArgs e) => callBuscaAvancada();

        /// <summary>
        /// Runs for each page the grid asks for. Sort and skip are written into the shared
        /// parameter before the query, which runs on a thread-pool thread so the UI thread is not
        /// blocked. The grid is told more rows exist only when the page is full. With Linhas = 50,
        /// a 50-row page leads to another fetch, while a 37-row page ends loading. A last page of
        /// exactly Linhas rows therefore causes one more fetch that returns nothing.
        /// </summary>
        private async static Task<FetchRowsResult> FetchRowsAsync(FetchRowsAsyncEventArgs e)
        {
            saidasParameter.OrderBy = customOrderBy(e);
            saidasParameter.Skip = e.Skip;
            issues = await Task.Run<List<Movimento>>(() => MovimentoBLL.listAll(saidasParameter));
            return new FetchRowsResult(issues.ToArray(), issues.Count.Equals(Login.get.User.Linhas));
        }

        /// <summary>
        /// Turns the grid's sort columns into an ORDER BY-style list, mapping each property through
        /// MovimentoBLL.getCustomOrderBySaidasView. Sorting by two columns, the first ascending and
        /// the second descending, yields "A ASC, B DESC", with A and B as the mapped names. The
        /// separator is left off the first item. No sort columns give an empty string.
        /// </summary>
        private static string customOrderBy(FetchRowsAsyncEventArgs e)
        {
            if (e.SortOrder.Count() > 0)
            {
                string textReturn = string.Empty;
                foreach (var item in e.SortOrder)
                {
                    string order = MovimentoBLL.getCustomOrderBySaidasView(item.PropertyName);
                    string separator = string.IsNullOrEmpty(textReturn) ? string.Empty : ", ";
                    textReturn += item.Direction == ListSortDirection.Ascending ? separator + order + " ASC" : separator + order + " DESC";
                }
                return textReturn;
            }
            return string.Empty;
        }

        /// <summary>
        /// Creates the InfiniteAsyncSource for Movimento rows and marks the grid as loaded. The
        /// Unloaded handler resets the flag and disposes the source, so the first search after the
        /// view is opened again builds a new one. The FetchRows handler passes FetchRowsAsync's
        /// task to the grid without awaiting it.
        /// </summary>
        private void setGrid()
        {
            gridCarregada = true;
            source = new InfiniteAsyncSource() { ElementType = typeof(Movimento) };
            this.Unloaded += (o, e) =>
            {
                gridCarregada = false;
                source.Dispose();
            };
            source.FetchRows += (o, e) =>
            {
                e.Result = FetchRowsAsync(e);
            };
        }
        #endregion

        private void biMDFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new MdfeView(winPai, Entity.Enumerators.ComercialEnumerators.MdfeEnumerator.MdfeTelaOrigem.Saidas));
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biRelMovimentos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RelatorioUIs.SaidaMovimentoRelatorioUI os_ui = new RelatorioUIs.SaidaMovimentoRelatorioUI();
                os_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biOS_Config_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                OrdemServicoUIs.DadosOSConfigUI ui = new OrdemServicoUIs.DadosOSConfigUI();
                ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var ui = new MibeVio.Comercial.SaidaViewConfigUIs.SaidasViewConfigUI() { Owner = winPai };
                ui.ShowDialog();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biRelVendas_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RelatorioUIs.VendaProdutoRelatorioUI os_ui = new RelatorioUIs.VendaProdutoRelatorioUI();
                os_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        /// <summary>
        /// Seeds the shared parameter from the screen and lets Saida_SuperBuscaUI edit it. Only on
        /// OK are the values written back to the fields before searching. isSuperBusca true keeps
        /// the dialog's dates and situação. habilitaComponentes then reapplies the ribbon page and
        /// OS fields from the parameter's view type. Cancel leaves the fields unchanged, though the
        /// parameter already holds the seeded values.
        /// </summary>
        private void callBuscaAvancada()
        {
            try
            {
                fillParameterForSuperbusca();

                using (var ui = new Saida_SuperBuscaUI(saidasParameter))
                {
                    if (ui.ShowDialog().Value)
                    {
                        fillCamposPesquisa();
                        callBuscar(true);
                        habilitaComponentes();
                    }
                }
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        /// <summary>
        /// Unlike callBuscar, this stretches the end date to the end of its day before the dialog
        /// sees it.
        /// </summary>
        private void fillParameterForSuperbusca()
        {
            ///Dados Venda
            saidasParameter.DateRange.StartDate = txtSearch_DataIN.getDateTimeValue();
            // Moves the end to the last second of that day. For example, 10/05 00:00:00 (or the
            // 10/05 23:59:59 that changeMaskDate sets for a kind with a time) becomes 10/05 23:59:59.
            saidasParameter.DateRange.EndDate = txtSearch_DataFN.getDateTimeValue().Date.AddDays(1).AddSeconds(-1);
            saidasParameter.Sequencia = txtSearch_Seq.getIntValue();
            saidasParameter.RangeNumeroNota.StartInt = txtSearch_NotaInicial.getIntValue();
            saidasParameter.RangeNumeroNota.EndInt = txtSearch_NotaFinal.getIntValue();
            saidasParameter.TipoData = (Util.Enumerators.TipoData)cbTipoData.getIntValue(false);
            saidasParameter.SituacaoOSIde = cbSituacaoOS.toObj<OS_Situacao>().Ide.isNotEmpty() ? new List<Guid>() { cbSituacaoOS.toObj<OS_Situacao>().Ide } : new List<Guid>();
            saidasParameter.NumOS = txtNumOS.getIntValue();
        }

        private void fillCamposPesquisa()
        {
            // emptyIfZero keeps an unused value of 0 from showing as a number in the field.
            txtSearch_NotaInicial.EditValue = saidasParameter.RangeNumeroNota.StartInt.emptyIfZero();
            txtSearch_NotaFinal.EditValue = saidasParameter.RangeNumeroNota.EndInt.emptyIfZero();
            txtSearch_Seq.EditValue = saidasParameter.Sequencia.emptyIfZero();
            txtSearch_DataIN.EditValue = saidasParameter.DateRange.StartDate;
            txtSearch_DataFN.EditValue = saidasParameter.DateRange.EndDate;
            // The combo is restored only when exactly one situação Ide is in the filter. With none
            // or several, the lookup uses Guid.Empty instead, and Find returns null when no entry
            // matches, which clears the selection.
            cbSituacaoOS.SelectedItem = situacaoOS.Find(i => i.Ide == (saidasParameter.SituacaoOSIde.Count.Equals(1) ? saidasParameter.SituacaoOSIde.First() : Guid.Empty));
            txtNumOS.EditValue = saidasParameter.NumOS.emptyIfZero();
            // The date type goes back through its integer value, the same mapping callBuscar casts
            // from.
            cbTipoData.selectIndexFromIntValue(saidasParameter.TipoData.toInt());
        }

        /// <summary>
        /// Rebuilds the list on each call. A placeholder built with new OS_Situacao() comes first,
        /// followed only by the active situações from OS_SituacaoBLL.
        /// </summary>
        private void fillComboSituacaoOS()
        {
            situacaoOS = new List<OS_Situacao>();
            situacaoOS.Add(new OS_Situacao());
            situacaoOS.AddRange(OS_SituacaoBLL.listOnlyAtivos());
            cbSituacaoOS.ItemsSource = situacaoOS;
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // F6 anywhere in the view prints delivery labels for the selected rows.
            if (e.Key.Equals(Key.F6))
            {
                callPrintEtiqueta();
            }
        }

        private void CbTipoData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The plain date type gets a 90-wide field and other date types get 140.
            // changeMaskDate then applies the matching mask to both fields.
            txtSearch_DataIN.Width = txtSearch_DataFN.Width = ((sender as ComboBoxEdit).getIntValue(false).Equals(Util.Enumerators.TipoData.Data.toInt()) ? 90 : 140);
            (sender as ComboBoxEdit).changeMaskDate(txtSearch_DataIN, txtSearch_DataFN);
        }

        private void biAbrirCliente_ItemClick(object sender, ItemClickEventArgs e) => callEditCliente();

        /// <summary>
        /// Opens the client linked to the selected movement in a modal window. Once the window
        /// closes, it searches again so the grid reflects any change.
        /// </summary>
        private void callEditCliente()
        {
            try
            {
                ClienteUI fornecedorUI = new ClienteUI(Cli_ForBLL.getClienteByMovimentoIde(gridControl.getIdeFromSelectedItemAndValidateRow()));
                fornecedorUI.ShowDialog();
                callBuscar();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void biNotaAjusteComplementar_ItemClick(object sender, ItemClickEventArgs e) => abrirTelaNotaAjusteComplementar();

        private void abrirTelaNotaAjusteComplementar()
        {
            try
            {
                // Opens the adjustment or complementary screen for an exit note without a
                // movement, unlike openMovimento, which passes one in.
                NotaAjusteComplementarUI nac_ui = new NotaAjusteComplementarUI(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA);
                nac_ui.Show();
            }
            catch (Exception ee) { winPai.bResult.Content = ee.getExceptionMessage(); }
        }

        private void ribControl_SelectedPageChanged(object sender, DevExpress.Xpf.Ribbon.RibbonPropertyChangedEventArgs e)
        {
            try
            {
                // Any page other than ribOS counts as Saída. Only the switch to OS is checked
                // here. If that check throws, the ribbon goes back to the previous page and the
                // error goes to the status line.
                saidasParameter.TipoVisualizacaoMovimento = ribControl.SelectedPage == ribOS ? Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico : Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida;
                if (saidasParameter.TipoVisualizacaoMovimento.Equals(Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico))
                    validUser(saidasParameter.TipoVisualizacaoMovimento);
            }
            catch (Exception ex)
            {
                ribControl.SelectedPage = (DevExpress.Xpf.Ribbon.RibbonPage)e.OldValue;
                winPai.setResult(ex.getExceptionMessage());
            }
        }

        private void biBuscarEncomendas_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var ui = new SaidaUIs.BuscarMovimentoUI(new Entity.Models.Input.PedidoInputModels.BuscaMovimentoViewModel(), false, string.Empty, false, true);
                ui.Show();
            }
            catch (Exception ex) { winPai.setResult(ex.getExceptionMessage()); }
        }

        /// <summary>
        /// Applies the column settings loaded into saidasParameter.ConfigFields in the constructor.
        /// A failure is reported in the status line, but the view still opens.
        /// </summary>
        private void configureGrid()
        {
            try
            {
                BLL.GridConfig.GridSaidasConfigBLL.configureGrid(saidasParameter.ConfigFields, gridControl);
            }
            catch (Exception ex) { winPai.bResult.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Reads the selected Ides and loads their label data behind a splash screen, then opens
        /// the label dialog modally. The catch also hides the splash, so a failed load does not
        /// leave it on screen.
        /// </summary>
        private void callPrintEtiqueta()
        {
            try
            {
                var listIdesSelecteds = gridControl.listIdesFromSelectedItemsAndValidateRow();

                App.initializeSplashScreen("Carregando movimentos para impressão de etiquetas: ");
                var listMovimentos = MovimentoBLL.listMovimentosToEtiquetaEntrega(listIdesSelecteds);
                CommonVr.hideSplashScreen();

                var ui = new SaidaUIEtiquetaEntrega(listMovimentos, winPai);
                ui.ShowDialog();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void btnEtiqueta_Click(object sender, ItemClickEventArgs e) => callPrintEtiqueta();

        /// <summary>
        /// Builds a SaidaUI that is never shown, sets its isWindowClosing flag, and passes it to
        /// the delivery monitor through changePrincipalWindow after the monitor is open. The
        /// analytics entry is saved only when these steps succeed.
        /// </summary>
        private void biMonitorDelivery_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var ui = new SaidaUI();
                ui.isWindowClosing = true;

                var uiDelivery = new MonitorDeliveryUI(winPai);
                uiDelivery.Show();

                uiDelivery.changePrincipalWindow(ui);
                AnalyticsBLL.saveAnalytics(Tela.NaoPermiteAbrirMonitorDeliveryPDV);
            }
            catch (Exception ex) { winPai.bResult.setExceptionMessage(ex); }
        }

        /// <summary>
        /// Sends each selected movement as an NF-e, one at a time, each in its own modal dialog, so
        /// the loop waits for the user between notes. isMultiplyInvoices is true for any count
        /// except one: two or more selections give true, a single one gives false. After each
        /// dialog, the status shows the note number when there is one and the note is still pending
        /// or in contingency. Rows are refreshed once at the end.
        /// </summary>
        private void biEnviarNFeEmLote_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Loaded through Saida_ConfigBLL. The email and boleto flags below
            // come from this instance.
            try
            {
                var saidaConfig = Saida_ConfigBLL.get();
                winPai.bResult.Content = "Aguarde enviando...";

                var listIdesSelecteds = gridControl.listIdesFromSelectedItemsAndValidateRow();

                bool isMultiplyInvoices = listIdesSelecteds.Count.isNotEquals(1);

                foreach (var Ide in listIdesSelecteds)
                {
                    var movimento = MovimentoBLL.get(Ide, 0);
                    // The model is forced to NFe for each movement before its send dialog opens.
                    movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    new SaidaUI_EnviarNFe(movimento, false, true, false, false, false, false, saidaConfig.EnvioEmailAutomaticamenteNFe, isMultiplyInvoices, saidaConfig.ImprimirBoletoComNfe).ShowDialog();

                    if (movimento.Dados_NFe.Numero_Nota.isGreaterThanZero() && (movimento.Dados_NFe.isPendente() || movimento.Dados_NFe.isContingencia()))
                        winPai.bResult.Content = string.Format("Enviando nota {0} ...", movimento.Dados_NFe.Numero_Nota);
                }
                source.RefreshRows();

                winPai.bResult.Content = "Processo concluído.";
            }
            catch (Exception ex) { winPai.bResult.setExceptionMessage(ex); }
        }

        /// <summary>
        /// Works like the batch send, but per note. A note with no situação, or one still pending,
        /// goes through the send dialog first. Then, reading the same movement object after that
        /// dialog closes, notes that are authorized, cancelled, in contingency or denied are
        /// printed. A note in any other state is skipped.
        /// </summary>
        private void biPrintNFeEmLote_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var saidaConfig = Saida_ConfigBLL.get();
                winPai.bResult.Content = "Aguarde enviando...";

                var listIdesSelecteds = gridControl.listIdesFromSelectedItemsAndValidateRow();

                bool isMultiplyInvoices = listIdesSelecteds.Count.isNotEquals(1);

                foreach (var Ide in listIdesSelecteds)
                {
                    var movimento = MovimentoBLL.get(Ide, 0);
                    movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    if (movimento.Dados_NFe.NFe_Situacao.isEmpty() || movimento.Dados_NFe.isPendente())
                    {
                        winPai.bResult.Content = string.Format("Enviando nota {0} ...", movimento.Dados_NFe.Numero_Nota);
                        new SaidaUI_EnviarNFe(movimento, false, true, false, false, false, false, saidaConfig.EnvioEmailAutomaticamenteNFe, isMultiplyInvoices, saidaConfig.ImprimirBoletoComNfe).ShowDialog();
                    }

                    if (movimento.Dados_NFe.isAutorizada() || movimento.Dados_NFe.isCancelada() || movimento.Dados_NFe.isContingencia() || movimento.Dados_NFe.isDenegada())
                    {
                        new NFe_Print(movimento).ShowDialog();
                        winPai.bResult.Content = string.Format("Imprimindo nota {0} ...", movimento.Dados_NFe.Numero_Nota);
                    }
                }
                source.RefreshRows();

                winPai.bResult.Content = "Processo concluído.";
            }
            catch (Exception ex) { winPai.bResult.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Clones the selected movement. Only when the dialog returns true is the new movement
        /// opened: in SaidaUI if it is an exit, in EntradaUI otherwise, with true as the second
        /// argument in both cases.
        /// </summary>
        private void callClonarMovimento()
        {
            try
            {
                //
                Movimento movimento_passado = MovimentoBLL.@get(gridControl.getIdeFromSelectedItemAndValidateRow(), 0);
                //
                ClonarMovimentoUI ui = new ClonarMovimentoUI(movimento_passado, true);
                if (ui.ShowDialog().Value)
                {
                    if (ui.movimentoNovo.isSaida())
                        new SaidaUI(ui.movimentoNovo, true).Show();
                    else
                        new EntradaUI(ui.movimentoNovo, true).Show();
                }
            }
            catch (Exception ex) { winPai.bResult.setExceptionMessage(ex); }
        }

        private void biClonarMovimento_ItemClick(object sender, ItemClickEventArgs e) => callClonarMovimento();
    }
}
