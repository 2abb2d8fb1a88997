/*
 * Runs a window for building and tracking transport manifests (romaneios). It edits one manifest's
 * vehicle, description, status and date, lists saved manifests in a paged search grid, and links
 * stock movements to a manifest. The window has two modes, edit and search: fillModoTela shows the
 * panels and buttons for the current mode, and most actions branch on that mode. The manifest on
 * screen lives in obj and the optional movement passed in lives in movimento; many actions reload
 * obj through RomaneioBLL.getFull and then call fillForm to redraw. Search filters are kept in
 * static fields because the static FetchRows callback reads them each time the grid asks for a
 * page.
 */
using DevExpress.Xpf.Core;
using MibeVio.Outros.GourmetUIs.VeiculoUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BLL;
using BLL.Configs;
using Entity;
using MibeVio.Comercial.SaidaUIs;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using Util;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using System.Windows.Controls;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators;
using DevExpress.Xpf.LayoutControl;
using Entity.Configs;
using Entity.Models.Input.PedidoInputModels;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Comercial.TransporteUIs.RomaneioUIs
{
    public partial class RomaneioUI : ThemedWindow
    {
        /// <summary>
        /// Search filter shared by every instance of this window. It is set by updateForSearch or
        /// the constructor and read by the static FetchRows on each page request.
        /// </summary>
        private static DateTime dataIn;
        private static DateTime dataFn;
        private static int situacao;
        /// <summary>
        /// Makes sure the application-wide TextEdit focus handler is registered only once per
        /// process, however many of these windows are opened.
        /// </summary>
        private static bool textEditGotFocusRegistrado;
        /// <summary>
        /// Manifest currently shown. Most reload steps replace this object rather than change it,
        /// so a reference taken before a reload still points at the old instance.
        /// </summary>
        private Romaneio obj = new Romaneio();
        /// <summary>
        /// Movement this window was opened for. An empty Ide means there is none, which hides the
        /// association buttons and the locate action.
        /// </summary>
        private Movimento movimento = new Movimento();
        private MODO_TELA_ROMANEIO modoTela = MODO_TELA_ROMANEIO.EDICAO;
        private RomaneioConfig configTela = new RomaneioConfig();
        /// <summary>
        /// Current paging source of the search grid, kept so it can be disposed when it is replaced
        /// or when the window unloads.
        /// </summary>
        private InfiniteSource currentSource;

        /// <summary>
        /// There are three entry paths. No arguments opens a blank manifest. A manifest alone opens
        /// it for editing. A movement makes the window use that movement's manifest, or switch to
        /// search if the movement has none. When both are given, the movement branch runs last and
        /// overwrites obj.
        /// </summary>
        public RomaneioUI(Romaneio romaneio = null, Movimento movimento = null)
        {
            InitializeComponent();

            App.valCurrentUserActive();

            PermissionValidatorBLL.valPermissao(Entity.Tela.Romaneio);

            PreviewKeyDown += HandleEsc;

            configTela = RomaneioConfigBLL.get();

            cbSituacao.fillByEnum<Romaneio.SITUACAO>(true);

            biConfigExibirPreco.EditValue = configTela.ExibirPrecoReport;

            // Both search dates start at today, so a search run before changing them lists only
            // today's manifests.
            txtSearch_DataIN.EditValue = txtSearch_DataFN.EditValue = DateTime.Now.Date;

            if (romaneio == null && movimento == null)
            {
                // The verifBlockedByModoBridge check runs only when the window is opened with no
                // arguments or with a manifest alone; opening it for a movement skips the check.
                CommonBLL.verifBlockedByModoBridge();

                fillModoTela(MODO_TELA_ROMANEIO.EDICAO);
            }

            if (romaneio != null)
            {
                if (movimento == null)
                    CommonBLL.verifBlockedByModoBridge();

                obj = romaneio;

                fillModoTela(MODO_TELA_ROMANEIO.EDICAO);
            }

            if (movimento != null)
            {
                this.movimento = movimento;
                obj = movimento.Romaneio;

                if (obj.Ide.isNotEmpty())
                    fillModoTela(MODO_TELA_ROMANEIO.EDICAO);
                else
                {
                    // The movement has no manifest yet, so the grid searches from the default date
                    // up to today across all statuses. The first row is preselected so F6 or a
                    // double-click can associate it at once.
                    dataIn = Tool.getDefaultDateTime();
                    dataFn = DateTime.Now.Date;
                    situacao = (int)Romaneio.SITUACAO.TODAS.toInt();
                    
                    updateLinq();

                    fillModoTela(MODO_TELA_ROMANEIO.LOCALIZAR);
                    gridControl.selectFirstItem();
                }
            }

            fillForm();

            // Class handlers apply to every TextEdit in the application, so registering again for
            // each window would stack duplicate handlers.
            if (!textEditGotFocusRegistrado)
            {
                textEditGotFocusRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    TextEdit textEdit = (TextEdit)s;

                    // SelectAll is queued through the dispatcher so it runs after the focus change
                    // has finished rather than inside the event.
                    textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                }));
            }
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Escape closes the window only when WindowStyle is not None, whose value is 0.
            if (e.Key == Key.Escape && WindowStyle.toInt() != 0)
            {
                Close();
            }
        }

        /// <summary>
        /// Clears the form on F5 during the tunnelling phase, before the focused control handles
        /// the key.
        /// </summary>
        private void DXRibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
                clearForm();
        }

        /// <summary>
        /// Function-key shortcuts mirror the ribbon buttons, and any exception from an action lands
        /// in the status bar. F10 is checked in both Key and SystemKey because Windows reports F10
        /// as a system key, with the real key held in SystemKey.
        /// </summary>
        private void DXRibbonWindow_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.F2)
                    saveForm();
                else if (e.Key == Key.F3)
                    callLocalizar();
                else if (e.Key == Key.F4)
                    callImprimir();
                else if (e.Key == Key.F5)
                    clearForm();
                else if (e.Key == Key.F6)
                    associarMovimento();
                else if (e.Key == Key.F7)
                    callAbrir();
                else if (e.Key == Key.F8)
                    callConcluirRomaneio();
                else if (e.Key == Key.F9)
                    removerMovimento();
                else if (e.Key == Key.F11)
                    callSearchBasico();
                else if (e.Key == Key.F12)
                    callSearchCompleto();
                else if (e.Key.Equals(Key.F10) || e.SystemKey.Equals(Key.F10))
                    callIncluirMovimento();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Every mode-dependent panel and button is hidden first, and then the controls for the
        /// chosen mode are turned on, so no control from the previous mode stays visible. In search
        /// mode the association buttons and the movement group keep the value set before the
        /// branch, which is visible only when a movement is linked.
        /// </summary>
        private void fillModoTela(MODO_TELA_ROMANEIO modotela)
        {
            modoTela = modotela;

            tabNovo.Visibility = lycRomaneioSearch.Visibility =  Visibility.Collapsed;
            biLocalizar.IsVisible = biAbrir.IsVisible = biIncluirMovimento.IsVisible = false;
            biAssociarMovimento.IsVisible = biRemoverAssociarMovimento.IsVisible = grpNovoMovimento.IsVisible = movimento.Ide.isNotEmpty();
            biSalvarRomaneio.IsVisible = false;

            if (modoTela.Equals(MODO_TELA_ROMANEIO.EDICAO))
            {
                tabNovo.Visibility = Visibility.Visible;
                biLocalizar.IsVisible = movimento.Ide.isNotEmpty();
                checkVisibilityGroupAndButtonMovimento();
                // In edit mode, association also needs a manifest with an Ide. For example, a
                // manifest with an empty Ide shows neither button even when a movement is linked.
                biAssociarMovimento.IsVisible = biRemoverAssociarMovimento.IsVisible = movimento.Ide.isNotEmpty() && obj.Ide.isNotEmpty();
                biSalvarRomaneio.IsVisible = true;
            }
            else if (modoTela.Equals(MODO_TELA_ROMANEIO.LOCALIZAR))
            {
                lycRomaneioSearch.Visibility = Visibility.Visible;
                biAbrir.IsVisible = true;
            }
        }

        public enum MODO_TELA_ROMANEIO
        {
            LOCALIZAR = 0,
            EDICAO = 1,
        }

        private enum MODO_PESQUISA
        {
            BASICO = 0,
            COMPLETO = 1,
        }

        private delegate void SimpleDelegate();

        /// <summary>
        /// Basic and complete search both run the same updateForSearch, and only while the window
        /// is in search mode.
        /// </summary>
        private void callSearchBasico()
        {
            if (modoTela.Equals(MODO_TELA_ROMANEIO.LOCALIZAR))
                updateForSearch();
        }

        private void callSearchCompleto()
        {
            if (modoTela.Equals(MODO_TELA_ROMANEIO.LOCALIZAR))
                updateForSearch();
        }

        /// <summary>
        /// Copies obj into the controls. The vehicle fields are filled first, and filling them also
        /// refreshes the capacity fields.
        /// </summary>
        private void fillForm()
        {
            fillVeiculo();

            txtTotalMovimentoPesoBruto.EditValue = obj.TotalMovimento__PesoBruto;
            lblTotal_Final.Label = obj.TotalMovimento__TotalFinal.ToString("n");

            txtIde.EditValue = obj.Ide;
            lblNumero.Label = obj.Numero.ToString();
            txtDescricao.EditValue = obj.Descricao;
            cbSituacao.selectIndexFromIntValue(obj.Situacao);
            // A manifest with no date yet shows the current time.
            txtData.EditValue = obj.Data.isDefaultDate() ? DateTime.Now : obj.Data;
            // The date can be edited only when the user has the date-change permission and the
            // manifest is not concluded.
            txtData.IsEnabled = PermissionValidatorBLL.valPermissaoBool(Entity.Tela.PermiteAlterarDataRomaneio, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar)
                && obj.Situacao.isNotEquals((int)Romaneio.SITUACAO.CONCLUIDO);

            gridProdutos.ItemsSource = obj.MovimentoRelacionado;
            gridClientes.ItemsSource = obj.ClienteRelacionado;
        }

        private void fillUsoFields()
        {
            // Capacities are computed against the linked movement, and the combined capacity row
            // is shown only when such a movement exists.
            txtCapacidadeCombinada.EditValue = obj.getCapacidadeCalculada(movimento);
            txtCapacidadeRestante.EditValue = obj.getCapacidadeRestante(movimento);

            lliCapacidadeCombinada.Visibility = Visibility.Collapsed;
            if (movimento.Ide.isNotEmpty())
                lliCapacidadeCombinada.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Unlinks this window's movement from its manifest, then reloads the manifest in full so
        /// its totals and grids drop that movement. Nothing happens when no movement is linked.
        /// </summary>
        private void removerMovimento()
        {
            try
            {
                if (movimento.Ide.isNotEmpty())
                {
                    bStatus.Content = string.Empty;

                    RomaneioBLL.removerAssociarMovimento(movimento);

                    bStatus.Content = "Associação do romaneio foi removida do movimento.";

                    obj = RomaneioBLL.getFull(obj.Ide);

                    fillForm();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void BiRemoverMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            removerMovimento();
        }

        /// <summary>
        /// Requires exactly one selected grid row, reads its Ide column, and loads that manifest
        /// through RomaneioBLL.get rather than getFull.
        /// </summary>
        private Romaneio localizarLinhaSelecionadaRomaneio()
        {
            validSelectedRow();

            var romaneioIde = gridControl.getStringValueFromSelectedItem("Ide").toGuid();

            return RomaneioBLL.get(romaneioIde);
        }

        /// <summary>
        /// In search mode this links the window's movement to the selected row; in edit mode it
        /// links it to the edited manifest. The window closes on success and stays open with the
        /// message in the status bar on failure. Nothing happens when no movement is linked.
        /// </summary>
        private void associarMovimento()
        {
            try
            {
                if (movimento.Ide.isNotEmpty())
                {
                    bStatus.Content = string.Empty;

                    if (modoTela.Equals(MODO_TELA_ROMANEIO.LOCALIZAR))
                    {
                        RomaneioBLL.associarMovimentoTransaction(localizarLinhaSelecionadaRomaneio(), movimento);
                    }
                    else if (modoTela.Equals(MODO_TELA_ROMANEIO.EDICAO))
                    {
                        RomaneioBLL.associarMovimentoTransaction(obj, movimento);
                    }
                    else
                        throw new ExceptionFP("Não conseguimos identificar o modo da tela de Romaneio.");

                    Close();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void BiAssociarMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            associarMovimento();
        }

        private void BiNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
        }

        /// <summary>
        /// Starts a blank manifest in edit mode, after the verifBlockedByModoBridge check has
        /// passed.
        /// </summary>
        private void clearForm()
        {
            try
            {
                bStatus.Content = string.Empty;

                CommonBLL.verifBlockedByModoBridge();

                obj = new Romaneio();

                fillModoTela(MODO_TELA_ROMANEIO.EDICAO);
                fillForm();

                // The new Guid goes only into the text box. It is set after fillForm because
                // fillForm would overwrite it with the blank manifest's Ide. saveForm later reads
                // this box to choose the record to load.
                txtIde.EditValue = Guid.NewGuid();
                txtData.EditValue = DateTime.Now;
                txtVeiculo.Focus();
                txtVeiculo.SelectAll();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Works only in search mode: it opens the selected row as a fully loaded manifest for
        /// editing.
        /// </summary>
        private void callAbrir()
        {
            try
            {
                if (modoTela.Equals(MODO_TELA_ROMANEIO.LOCALIZAR))
                {
                    bStatus.Content = string.Empty;

                    validSelectedRow();

                    obj = RomaneioBLL.getFull(gridControl.getStringValueFromSelectedItem("Ide").toGuid());

                    fillModoTela(MODO_TELA_ROMANEIO.EDICAO);
                    fillForm();

                    txtVeiculo.focusAndSelectAll();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiAbrir_ItemClick(object sender, ItemClickEventArgs e)
        {
            callAbrir();
        }

        /// <summary>
        /// Search mode can be entered from edit mode only when a movement is linked, which matches
        /// when the locate button is shown.
        /// </summary>
        private void callLocalizar()
        {
            if (movimento.Ide.isNotEmpty())
            {
                fillModoTela(MODO_TELA_ROMANEIO.LOCALIZAR);
                txtSearch_DataIN.focusAndSelectAll();
            }
        }

        private void BiLocalizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callLocalizar();
        }

        /// <summary>
        /// Opens the print preview as a modeless window, and only for a manifest that has an Ide.
        /// </summary>
        private void callImprimir()
        {
            try
            {
                if (obj.Ide.isNotEmpty())
                {
                    bStatus.Content = string.Empty;

                    RomaneioUIPrintResult romaneioUIPrintResult = new RomaneioUIPrintResult(obj);

                    romaneioUIPrintResult.Show();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiImprimir_ItemClick(object sender, ItemClickEventArgs e)
        {
            callImprimir();
        }

        private void BiFechar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Saving reloads the stored manifest by the Ide in the text box, then overlays the form's
        /// values on it. The vehicle is taken from obj beforehand because the vehicle handlers keep
        /// it only in memory and the reload replaces obj. The branch comes from the logged-in user.
        /// </summary>
        private void saveForm()
        {
            try
            {
                bStatus.Content = string.Empty;

                CommonBLL.verifBlockedByModoBridge();

                Veiculo veiculo = obj.Veiculo;

                obj = RomaneioBLL.getFull(txtIde.DisplayText.toGuid());

                obj.Veiculo = veiculo;
                obj.Filial__Codigo = Login.get.Filial.Codigo;
                obj.Descricao = txtDescricao.DisplayText;
                obj.Situacao = cbSituacao.getIntValue();
                obj.Data = txtData.getDateTimeValue();

                RomaneioBLL.saveTransaction(obj);

                bStatus.Content = "Salvo com sucesso.";

                // Visibility is re-evaluated after saving because the movement group depends on
                // obj.Ide, which the reload and save can change.
                checkVisibilityGroupAndButtonMovimento();
                fillForm();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiSalvarRomaneio_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm();
        }

        /// <summary>
        /// The Down arrow opens the vehicle search. ExceptionFP errors go to the status bar and any
        /// other error to a message box.
        /// </summary>
        private void txtVeiculo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                if (e.Key == Key.Down)
                    callSearchVeiculo();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Shows the vehicle search dialog, seeded with the typed text, and takes its selection as
        /// the manifest's vehicle. Exceptions pass to the caller, which decides how to show them.
        /// </summary>
        private void callSearchVeiculo()
        {
            try
            {
                using (MibeVio.Outros.GourmetUIs.VeiculoUIs.VeiculoUI_Search veiculoUI_Search = new MibeVio.Outros.GourmetUIs.VeiculoUIs.VeiculoUI_Search(txtVeiculo.Text, false))
                {
                    veiculoUI_Search.ShowDialog();
                    obj.Veiculo = veiculoUI_Search.SelObject;

                    fillVeiculo();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// The text is read as a vehicle code. For example, "12" loads vehicle 12, while empty or
        /// non-numeric text such as "abc" leaves a blank vehicle.
        /// </summary>
        private void txtVeiculo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtVeiculo.Text))
                {
                    int codigoVeiculo;

                    if (int.TryParse(txtVeiculo.Text, out codigoVeiculo))
                        obj.Veiculo = VeiculoBLL.get(codigoVeiculo);
                    else
                        obj.Veiculo = new Veiculo();
                }
                else
                    obj.Veiculo = new Veiculo();

                fillVeiculo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A code of zero means there is no vehicle, so the code and capacity boxes are blanked
        /// instead of showing 0. The cubic-metre row is hidden when that capacity is zero. The
        /// method ends by refreshing capacity use, which depends on the vehicle.
        /// </summary>
        private void fillVeiculo()
        {
            txtVeiculo.EditValue = obj.Veiculo.Codigo.ToString();
            lblVeiculo__Nome.Label = obj.Veiculo.getNome;
            txtKg.EditValue = obj.Veiculo.CapacidadeKG;
            txtM3.EditValue = obj.Veiculo.CapacidadeM3;

            if (obj.Veiculo.Codigo.isZero())
                txtVeiculo.EditValue = txtKg.EditValue = txtM3.EditValue = string.Empty;

            if (obj.Veiculo.CapacidadeM3.isZero())
                llcCapacidadeM3.Visibility = Visibility.Collapsed;
            else
                llcCapacidadeM3.Visibility = Visibility.Visible;

            fillUsoFields();
        }

        private void searchVeiculo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                callSearchVeiculo();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Opens the vehicle editor and uses whatever vehicle the editor holds when it closes.
        /// </summary>
        private void newVeiculo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                using (VeiculoUI veiculoUI = new VeiculoUI())
                {
                    veiculoUI.ShowDialog();
                    obj.Veiculo = veiculoUI.obj;

                    fillVeiculo();
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// The dates are validated before the static filters change, so a rejected range leaves the
        /// previous search in force.
        /// </summary>
        public void updateForSearch()
        {
            DateTime novaDataIn = txtSearch_DataIN.DisplayText.toDateTime();
            DateTime novaDataFn = txtSearch_DataFN.DisplayText.toDateTime();

            RomaneioBLL.isValidForSearch(novaDataIn, novaDataFn);
            dataIn = novaDataIn;
            dataFn = novaDataFn;
            situacao = cbSearchSituacao.getIntValue();
            updateLinq();
            gridControl.selectFirstItem();
        }

        /// <summary>
        /// Builds a new paging source for the search grid on every search. Unloaded is detached and
        /// then reattached so disposeSource stays subscribed exactly once across repeated searches.
        /// The grid is pointed at the new source before the old one is disposed.
        /// </summary>
        public void updateLinq()
        {
            try
            {
                bStatus.Content = string.Empty;

                InfiniteSource infiniteSource = new InfiniteSource();

                infiniteSource.ElementType = typeof(Romaneio);

                Unloaded -= disposeSource;
                Unloaded += disposeSource;

                infiniteSource.FetchRows += (object o, FetchRowsEventArgs e) =>
                {
                    FetchRowsResult result = FetchRows(e);

                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                gridControl.ItemsSource = infiniteSource;
                currentSource?.Dispose();
                currentSource = infiniteSource;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void disposeSource(object sender, RoutedEventArgs e)
        {
            currentSource?.Dispose();
            currentSource = null;
        }

        /// <summary>
        /// Fetches one page per call, sized by the user's Linhas setting. HasMoreRows is true only
        /// for a full page. With 50 rows per page, a 50-row answer asks for more and a 37-row
        /// answer ends paging. A total that is an exact multiple of the page size ends after one
        /// empty fetch.
        /// </summary>
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            List<Romaneio> listRomaneioes = RomaneioBLL.list(dataIn, dataFn, situacao, e.getOrderBy(), e.Skip, Login.get.User.Linhas);

            var rows = listRomaneioes.ToArray();
            var count = listRomaneioes.Count;

            return new FetchRowsResult(rows, count == Login.get.User.Linhas);
        }

        /// <summary>
        /// Throws unless exactly one row is selected, so an empty selection and a multi-row
        /// selection are both rejected.
        /// </summary>
        void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
            {
                throw new Exception("Selecione um registro.");
            }
        }

        /// <summary>
        /// Double-clicking a row associates it with the linked movement and closes the window;
        /// without a linked movement it does nothing.
        /// </summary>
        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            associarMovimento();
        }

        /// <summary>
        /// Concludes a manifest and redraws. Search mode refreshes the grid list, while edit mode
        /// redraws from obj without reloading it.
        /// </summary>
        private void callConcluirRomaneio()
        {
            try
            {
                // The guard checks the edited manifest's Ide only in edit mode. In search mode the
                // selected row is what gets concluded.
                if (obj.Ide.isNotEmpty() || modoTela.Equals(MODO_TELA_ROMANEIO.LOCALIZAR))
                {
                    bStatus.Content = string.Empty;

                    if (modoTela.Equals(MODO_TELA_ROMANEIO.LOCALIZAR))
                    {
                        RomaneioBLL.concluirMovimento(localizarLinhaSelecionadaRomaneio());
                        updateForSearch();
                    }
                    else if (modoTela.Equals(MODO_TELA_ROMANEIO.EDICAO))
                    {
                        RomaneioBLL.concluirMovimento(obj);
                        fillForm();
                    }
                    else
                        throw new ExceptionFP("Não conseguimos identificar o modo da tela de Romaneio.");

                    bStatus.Content = "Gravado com sucesso!";
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void BiConcluirRomaneio_ItemClick(object sender, ItemClickEventArgs e)
        {
            callConcluirRomaneio();
        }

        /// <summary>
        /// Saves the price-display setting for the printout on every change of the toggle.
        /// </summary>
        private void BiConfigExibirPreco_EditValueChanged(object sender, RoutedEventArgs e)
        {
            configTela.ExibirPrecoReport = biConfigExibirPreco.EditValue.ToString().toBool();

            RomaneioConfigBLL.save(configTela);
        }

        private void BiBasico_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                callSearchBasico();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiCompleto_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                callSearchCompleto();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Pressing Enter in a search field runs the search, and validation errors go to the status
        /// bar.
        /// </summary>
        private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                    updateForSearch();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the help page in the default browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/como-fazer-romaneio/fb6bc14a-1d8c-4b2b-ad9e-f7d58d1b8cf9");
        }

        private void biIncluirMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            callIncluirMovimento();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                updateForSearch();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Validates the manifest first, then lets the user pick movements in a dialog. The picked
        /// items are reloaded by Ide and associated in one call, and then the manifest is reloaded
        /// so its totals and grids include them. An empty selection changes nothing.
        /// </summary>
        private void callIncluirMovimento()
        {
            try
            {
                RomaneioBLL.isValidAssociar(obj);

                BuscarMovimentoUI buscarMovimentoUI = new BuscarMovimentoUI(null, true, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.OutraSaidaRomaneio.toStringDescription(), false, false, true, true);

                buscarMovimentoUI.ShowDialog();

                if (buscarMovimentoUI.selListMovimentos.isNotEmpty())
                {
                    List<Movimento> movimentos = MovimentoBLL.listMovimentoByIdes(buscarMovimentoUI.selListMovimentos.Select(i => i.Ide).ToList());

                    RomaneioBLL.associarMovimentosTransaction(obj, movimentos);

                    obj = RomaneioBLL.getFull(obj.Ide);

                    fillForm();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The movement group and the include button show only in edit mode, and only for a
        /// manifest that has an Ide.
        /// </summary>
        private void checkVisibilityGroupAndButtonMovimento()
        {
            grpNovoMovimento.IsVisible = biIncluirMovimento.IsVisible = modoTela != MODO_TELA_ROMANEIO.LOCALIZAR && obj.Ide.isNotEmpty();
        }
    }
}
