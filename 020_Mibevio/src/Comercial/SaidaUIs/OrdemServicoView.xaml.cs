/*
 * Lists and opens service-order movements in a DevExpress grid that loads rows page by page,
 * driven by a search bar and a separate advanced-search dialog. Static fields hold the search
 * parameter, the row source and the loaded flag, so every instance of the view shares them.
 * callBuscar and fillParameterForSuperbusca copy the search fields into that parameter. The static
 * FetchRowsAsync reads the parameter each time the grid asks for a block of rows. The remaining
 * methods open editors, reports, configuration windows and related views, and send any exception
 * text to the parent window's result area.
 */
using BLL;
using BLL.Configs;
using BLL.GridConfig;
using Entity;
using Entity.Configs;
using static Entity.Keys;
using Entity.Parameter;
using MibeVio.CRM;
using MibeVio.Comercial.OrdemServicoUIs;
using MibeVio.Comercial.RelatorioUIs.OrdemServicoUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class OrdemServicoView : UserControl
    {
        /// <summary>
        /// Shared with the static FetchRowsAsync, which builds every grid query from it. The
        /// advanced-search dialog receives this same object, so its changes are what
        /// callBuscar(true) searches with.
        /// </summary>
        private static SaidasViewSuperBuscaParameter saidasParameter = new SaidasViewSuperBuscaParameter();
        /// <summary>
        /// Created once by setGrid and disposed when the view that created it unloads.
        /// </summary>
        private static DevExpress.Xpf.Data.InfiniteAsyncSource source;
        /// <summary>
        /// Holds the last block of rows fetched. It is overwritten on every fetch.
        /// </summary>
        private static List<Movimento> issues;
        /// <summary>
        /// Ensures setGrid runs only once until an Unloaded handler resets it to false.
        /// </summary>
        private static bool gridCarregada = false;
        /// <summary>
        /// The list bound to cbSituacaoOS. fillCamposPesquisa searches it to reselect the situation
        /// that the advanced search chose.
        /// </summary>
        private List<OS_Situacao> situacoesOS;
        private Principal winPai;

        public OrdemServicoView(Principal p)
        {
            // The user check runs before InitializeComponent, so a failure there stops
            // construction before any control exists.
            App.valCurrentUserActive(TIPO_SERIAL.NUM_1);
            InitializeComponent();
            this.winPai = p;
            // preenche campos
            txtSearch_DataIN.EditValue = DateTime.Now.Date;
            txtSearch_DataFN.EditValue = DateTime.Now.Date;
            cbTipoData.fillFrom_TIPO_DATA_COMPLETO();
            fillComboSituacaoOS();
            // Replaces the shared parameter, so a newly built view does not inherit the filters of
            // an earlier instance.
            saidasParameter = new SaidasViewSuperBuscaParameter();
            saidasParameter.ConfigFields = MovimentoConfigBLL.get(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.OrdemServicoView);
            saidasParameter.TipoVisualizacaoMovimento = Movimento.TIPO_TRATAMENTO_MOVIMENTO.ORDEM_SERVICO;
            // Only applies the column configuration. No rows are loaded until the first
            // callBuscar.
            configureGrid();
        }

        private void configureGrid()
        {
            try
            {
                GridSaidasConfigBLL.configureGrid(saidasParameter.ConfigFields, this.gridControl);
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void fillComboSituacaoOS()
        {
            // A leading blank entry is added ahead of the active situations. fillCamposPesquisa
            // selects the entry whose Ide is Guid.Empty when the filter does not hold exactly one
            // id.
            situacoesOS = new List<OS_Situacao>(){
                new OS_Situacao()
            };
            situacoesOS.AddRange(OS_SituacaoBLL.listOnlyAtivos());
            cbSituacaoOS.ItemsSource = situacoesOS;
        }

        private void callNewOS()
        {
            try
            {
                OrdemServicoUI os = new OrdemServicoUI();
                os.Show();
            }
            catch (Exception err)
            {
                winPai.bResult.Content = err.getExceptionMessage();
            }
        }

        private void callEdit()
        {
            winPai.bResult.resetContent();
            try
            {
                // The Ide is read from the selected row. That call validates the row first, and a
                // failure reaches the catch block.
                Movimento mov = MovimentoBLL.get(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                // Depending on the configuration flag, the movement's products may be recalculated
                // before the editor opens. The user is only told when a recalculation happened.
                if (MovimentoBLL.checkAndRecalculaProdutoInMovimento(mov, OrdemServicoConfigBLL.get().RecalcularProdutosMovimento))
                    MessageBox.Show("Itens foram recalculados pois ultrapassou a data de validade dos preços.");
                OrdemServicoUI os = new OrdemServicoUI(mov);
                os.Show();
            }
            catch (Exception err)
            {
                winPai.bResult.Content = err.getExceptionMessage();
            }
        }

        private void callSuperBusca()
        {
            try
            {
                fillParameterForSuperbusca();
                // The dialog edits the shared saidasParameter directly. The Value of ShowDialog's
                // result decides whether its changes are applied to the search fields and
                // searched.
                using (Saida_SuperBuscaUI superBusca = new Saida_SuperBuscaUI(saidasParameter))
                {
                    if (superBusca.ShowDialog().Value)
                    {
                        fillCamposPesquisa();
                        callBuscar(true);
                    }
                }
            }
            catch (Exception err)
            {
                winPai.bResult.Content = err.getExceptionMessage();
            }
        }

        private void fillParameterForSuperbusca()
        {
            saidasParameter.DateRange.StartDate = txtSearch_DataIN.getDateTimeValue();
            // Example: an end date of 10/05 00:00 (or 10/05 23:59:59 for a kind with a time) becomes
            // 10/05 23:59:59, so orders from the whole last day are included.
            saidasParameter.DateRange.EndDate = txtSearch_DataFN.getDateTimeValue().Date.AddDays(1).AddSeconds(-1);
            saidasParameter.Sequencia = txtSearch_Seq.getIntValue();
            saidasParameter.RangeNumeroNota.StartInt = txtSearch_NotaInicial.getIntValue();
            saidasParameter.RangeNumeroNota.EndInt = txtSearch_NotaFinal.getIntValue();
            saidasParameter.TipoData = (TipoData)cbTipoData.getIntValue(false);
            // A selected situation becomes a one-element list. An entry whose Ide is empty, such
            // as the leading blank one, becomes an empty list, meaning no situation filter.
            saidasParameter.SituacaoOSIde = cbSituacaoOS.toObj<OS_Situacao>().Ide.isNotEmpty() ? new List<Guid>() { cbSituacaoOS.toObj<OS_Situacao>().Ide } : new List<Guid> { };
            saidasParameter.NumOS = txtNumOS.getIntValue();
        }

        private void fillCamposPesquisa()
        {
            // emptyIfZero turns zero values into blank fields, so unused numeric filters show as
            // blank instead of 0.
            txtSearch_NotaInicial.EditValue = saidasParameter.RangeNumeroNota.StartInt.emptyIfZero();
            txtSearch_NotaFinal.EditValue = saidasParameter.RangeNumeroNota.EndInt.emptyIfZero();
            txtSearch_Seq.EditValue = saidasParameter.Sequencia.emptyIfZero();
            txtSearch_DataIN.EditValue = saidasParameter.DateRange.StartDate;
            txtSearch_DataFN.EditValue = saidasParameter.DateRange.EndDate;
            // The combo only shows a single situation. With zero or several ids in the filter, the
            // entry whose Ide is Guid.Empty is selected.
            cbSituacaoOS.SelectedItem = situacoesOS.Find(i =>
            i.Ide.Equals(saidasParameter.SituacaoOSIde.Count.Equals(1)
            ? saidasParameter.SituacaoOSIde.First() : Guid.Empty));
            txtNumOS.EditValue = saidasParameter.NumOS.emptyIfZero();
            cbTipoData.selectIndexFromIntValue(saidasParameter.TipoData.toInt());
        }

        private void callOpenCliente()
        {
            try
            {
                // Opens the client of the selected movement as a modal dialog. Because it is
                // modal, the search that follows runs only after the dialog closes, so edits to
                // the client show in the grid.
                ClienteUI clienteUI = new ClienteUI(Cli_ForBLL.getClienteByMovimentoIde(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide")), false, true, false);
                clienteUI.ShowDialog();
                callBuscar(false);
            }
            catch (Exception err)
            {
                winPai.bResult.Content = err.getExceptionMessage();
            }
        }

        private void callCadastroIdentificadores()
        {
            try
            {
                DadosOSConfigUI configUI = new DadosOSConfigUI();
                configUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callRelatorio()
        {
            try
            {
                OrdemServicoRelatorioUI os = new OrdemServicoRelatorioUI();
                os.Show();
            }
            catch (Exception err)
            { 
                winPai.bResult.Content = err.getExceptionMessage();
            }
        }

        private void callConfiguracao()
        {
            try
            {
                // The window is owned by the parent window so it stays in front of it while it is
                // open as a dialog.
                OrdemServicoViewConfig config = new OrdemServicoViewConfig()
                {
                    Owner = this.winPai
                };
                config.ShowDialog();
            }
            catch (Exception err)
            {
                winPai.bResult.Content = err.getExceptionMessage();
            }
        }

        private void navigateViewToSituacaoOS()
        {
            try
            {
                // Replaces this view in the parent's frame. The Unloaded handler from setGrid then
                // releases the row source.
                winPai.documentFrame.Navigate(new OS_Situacao_View(winPai, false));
            }
            catch (Exception err)
            {
                winPai.bResult.Content = err.getExceptionMessage();
            }
        }

        private void navigateViewToTipoOS()
        {
            try
            {
                winPai.documentFrame.Navigate(new OS_Tipo_View(winPai, false));
            }
            catch (Exception err)
            {
                winPai.bResult.Content = err.getExceptionMessage();
            }
        }

        /// <summary>
        /// With isSuperBusca set, only the numeric and date-type fields are reread. The date range
        /// and situation list set by the advanced-search dialog are kept, because the screen cannot
        /// show a list of several situations.
        /// </summary>
        private void callBuscar(bool isSuperBusca = false)
        {
            try
            {
                // Checked before any field is read, so an exception here ends in the catch block
                // and no search runs.
                PermissionValidatorBLL.valPermissao(Tela.BuscarOrdemServico);

                if (isSuperBusca)
                {
                    saidasParameter.Sequencia = txtSearch_Seq.getIntValue();
                    saidasParameter.RangeNumeroNota.StartInt = txtSearch_NotaInicial.getIntValue();
                    saidasParameter.RangeNumeroNota.EndInt = txtSearch_NotaFinal.getIntValue();
                    saidasParameter.TipoData = (TipoData)cbTipoData.getIntValue(false);
                    saidasParameter.NumOS = txtNumOS.getIntValue();
                }
                else
                {
                    saidasParameter.DateRange.StartDate = txtSearch_DataIN.getDateTimeValue();
                    saidasParameter.DateRange.EndDate = txtSearch_DataFN.getDateTimeValue();
                    saidasParameter.SituacaoOSIde = !cbSituacaoOS.toObj<OS_Situacao>().Ide.isEmpty()
                        ? new List<Guid>() { cbSituacaoOS.toObj<OS_Situacao>().Ide } : new List<Guid>();
                    saidasParameter.Sequencia = txtSearch_Seq.getIntValue();
                    saidasParameter.RangeNumeroNota.StartInt = txtSearch_NotaInicial.getIntValue();
                    saidasParameter.RangeNumeroNota.EndInt = txtSearch_NotaFinal.getIntValue();
                    saidasParameter.TipoData = (TipoData)cbTipoData.getIntValue(false);
                    saidasParameter.NumOS = txtNumOS.getIntValue();
                }

                // The source is built only once. Later searches rebind the same source and refresh
                // it instead of creating a new one.
                if (!gridCarregada)
                    setGrid();
                this.gridControl.ItemsSource = source;
                // RefreshRows drops the loaded rows, so FetchRowsAsync is called again using the
                // parameter just filled.
                source.RefreshRows();
            }
            catch (Exception ex)
            {
                string msgErr = ex.getExceptionMessage();
                // An error whose text mentions Int32 range, from a number that does not fit, is
                // shown as an invalid sequence or note number instead of the raw message.
                if (msgErr.Contains("pequeno para Int32"))
                    winPai.setResult("Sequência ou nota inválida");
                else
                    winPai.setResult(ex.getExceptionMessage());
            }
        }

        private void setGrid()
        {
            gridCarregada = true;
            source = new DevExpress.Xpf.Data.InfiniteAsyncSource()
            {
                ElementType = typeof(Movimento),
            };
            // When the view unloads, the flag is reset and the shared source is disposed. The next
            // search in a new view then builds a fresh source.
            this.Unloaded += new RoutedEventHandler((object o, RoutedEventArgs e) =>
            {
                gridCarregada = false;
                source.Dispose();
            });
            // Each time the grid needs more rows, the source raises FetchRows and waits on the
            // task returned by FetchRowsAsync.
            source.FetchRows += (o, e) =>
            {
                e.Result = FetchRowsAsync(e);
            };
        }

        /// <summary>
        /// Sets sorting and offset on the shared parameter, then runs the query on a thread-pool
        /// thread. The user's Linhas value works as the page size: with Linhas = 100, a block of
        /// 100 rows reports that more may exist and the grid asks again with Skip 100, while a
        /// block of 37 ends the loading.
        /// </summary>
        static async Task<DevExpress.Xpf.Data.FetchRowsResult> FetchRowsAsync(DevExpress.Xpf.Data.FetchRowsAsyncEventArgs e)
        {
            saidasParameter.OrderBy = customOrderBy(e);
            // Skip comes from the grid and equals the number of rows already loaded.
            saidasParameter.Skip = e.Skip;
            issues = await Task.Run(() => MovimentoBLL.listAll(saidasParameter));
            object[] rows = issues.ToArray();
            return new DevExpress.Xpf.Data.FetchRowsResult(rows, issues.Count.Equals(Login.get.User.Linhas));
        }

        /// <summary>
        /// Builds an ORDER BY list from the grid's sort columns. Each property name is mapped to a
        /// column name through MovimentoBLL. For example, sorting by A ascending and then B
        /// descending gives "colA ASC, colB DESC", and no sort columns gives an empty string.
        /// </summary>
        static string customOrderBy(DevExpress.Xpf.Data.FetchRowsAsyncEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanEqualToZero())
            {
                string strOrderBy = string.Empty;

                foreach (DevExpress.Xpf.Data.SortDefinition col in e.SortOrder)
                {
                    string columnName = MovimentoBLL.getCustomOrderBySaidasView(col.PropertyName);
                    // The comma goes in only between entries, never before the first one.
                    string strAux = strOrderBy.isEmpty() ? string.Empty : ", ";
                    strOrderBy += col.Direction.Equals(System.ComponentModel.ListSortDirection.Ascending) ? strAux + columnName + " ASC" : strAux + columnName + " DESC";
                }
                return strOrderBy;
            }
            else
                return string.Empty;
        }

        private void biNewOS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callNewOS();
        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callEdit();
        private void biSuperBusca_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callSuperBusca();
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();
        private void biIdentificadores_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callCadastroIdentificadores();
        private void biSituacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => navigateViewToSituacaoOS();
        private void biTipo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => navigateViewToTipoOS();
        private void biRelatorio_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callRelatorio();
        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callConfiguracao();
        private void biAbrirCliente_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callOpenCliente();

        private void LayoutControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                callBuscar();
        }

        private void CbTipoData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The date editors are narrowed to 90 for the CADASTRO date type and widened to 140
            // for the other types. changeMaskDate then switches their display mask to match the
            // chosen type.
            txtSearch_DataIN.Width = txtSearch_DataFN.Width = ((DevExpress.Xpf.Editors.ComboBoxEdit)sender).getIntValue(false).Equals(TipoData.CADASTRO.toInt()) ? 90 : 140;
            ((DevExpress.Xpf.Editors.ComboBoxEdit)sender).changeMaskDate(txtSearch_DataIN, txtSearch_DataFN);
        }
        private void tableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e) => callEdit();

        /// <summary>
        /// Display formatting of every grid cell is handed to CommonBLL.formatGridValues.
        /// </summary>
        private void gridControl_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e) => CommonBLL.formatGridValues(sender, e);
    }
}
