/*
 * Runs the shipping (expedição) of outgoing goods for either a single sales movement (Movimento)
 * or a romaneio. The search tab fills a paged grid for each mode: an async source for movements
 * and a synchronous one for romaneios, whose static fetch method reads criteria copied into static
 * fields. Starting from the selected row loads `movimento` or `romaneio` and gets an `Expedicao`
 * from `ExpedicaoBLL`. Products are then added by typed code, by the search or grade dialogs, or
 * by importing a collector file, and each `ExpedicaoBLL` call returns the updated `expedicao` that
 * replaces the field. After each state change `setWindow` uses the expedição's dates to decide
 * which controls are enabled, then refills the grid and header.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ComercialEnumerators;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;
using Entity.Enumerators.EstoqueEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using static Entity.LayoutImpressao;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Entity.Enumerators;
using BLL;
using MibeVio.Components;
using MibeVio.Comercial.ExpedicaoUIs;
using MibeVio.Comercial.TransporteUIs.RomaneioUIs;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.ImpressaoUIs;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using Util;
using MibeVio.Estoque;
using Util.CustomClasses;
using Util.Exceptions;
using System.Windows.Forms;
using MibeVio.Estoque.Contagem_EstoqueUIs;
using MibeVio.Estoque.ProdutoUIs;
using System.Linq;
using DevExpress.Xpf.Data;
using System.Threading.Tasks;
using Entity.Models.View.ExpedicaoViewModels;
using Util.Collections;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class ExpedicaoSaidaUI : ThemedWindow
    {
        /// <summary>
        /// Current expedição. Every `ExpedicaoBLL` operation returns a new instance that is stored
        /// here. An empty `Ide` means no expedição is loaded, which `setVisibilities` treats as its
        /// first state.
        /// </summary>
        public Expedicao expedicao = new Expedicao();
        public List<ExpedicaoProduto> listMovimentoProdutosExepedicao = new List<ExpedicaoProduto>();
        /// <summary>
        /// Movement loaded when working by movimento. It stays a fresh `Movimento` in romaneio
        /// mode, yet it is still passed to every BLL call.
        /// </summary>
        public Movimento movimento = new Movimento();

        /// <summary>
        /// Product resolved from `txtProduto`, whether typed, searched or picked from a grade.
        /// `clearBusca` resets it after each add.
        /// </summary>
        public Produto selProduto = new Produto();

        /// <summary>
        /// The product search dialog receives this parameter after `configBuscaInlcuirInsumo` has
        /// been called on it.
        /// </summary>
        public SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

        /// <summary>
        /// Despite its name, only `buscarRomaneio` fills this, and `upgradeGridRomaneio` then
        /// copies it into the static `periodoParaBuscar`.
        /// </summary>
        public DateRangeVr periodoBuscaMovimento = new DateRangeVr();
        /// <summary>
        /// True means searches, start, open and print work on movements; false means romaneios.
        /// Only the two radio-button handlers change it.
        /// </summary>
        public bool expedicaoPorMovimento = true;
        public string Sequencia;
        /// <summary>
        /// These static criteria exist because `FetchRowsRomaneio` is static and can only read
        /// static state. `upgradeGridRomaneio` writes them just before it builds the source, so
        /// page fetches use the latest search.
        /// </summary>
        private static int filialCodigo;
        private static int numeroRomaneio;
        private static DateRangeVr periodoParaBuscar;
        private static int statusExpedicaoBusca;
        /// <summary>
        /// Filial used to filter both searches. It starts as a copy of the logged-in user's filial
        /// and is replaced by the filial search or by a lookup of the typed code.
        /// </summary>
        public Filial selFilial = new Filial();
        /// <summary>
        /// Romaneio loaded when working by romaneio. It stays a fresh instance in movement mode.
        /// </summary>
        private Romaneio romaneio = new Romaneio();
        /// <summary>
        /// Loaded in `initializeWindow`. Its `QuantidadeManual` flag is saved back every time the
        /// checkbox changes.
        /// </summary>
        private ExpedicaoConfig expedicaoConfig = new ExpedicaoConfig();
        /// <summary>
        /// The source currently bound to each search grid is kept so the next search, or unloading
        /// the window, can dispose it.
        /// </summary>
        private InfiniteAsyncSource sourceMovimento;
        private InfiniteSource sourceRomaneio;
        /// <summary>
        /// Movement search criteria. The advanced search dialog edits this same object, and
        /// `buscarMovimentos` then writes period, sequence, status and filial from the form into
        /// it.
        /// </summary>
        public SuperBuscaExpedicaoParameter expedicaoParameter = new SuperBuscaExpedicaoParameter();
        /// <summary>
        /// Replaced by the out parameter of every `addItemExpedicao` call. The collector import
        /// reads it after each call to gather product codes that were not found.
        /// </summary>
        public List<string> produtosNaoListados = new List<string>();

        /// <summary>
        /// The permission and active-user checks run before `InitializeComponent`, ahead of
        /// building any control. `initializeWindow` calls `setWindow` itself, and the constructor
        /// calls it once more afterwards.
        /// </summary>
        public ExpedicaoSaidaUI()
        {
            ExpedicaoBLL.checkPermissaoAcessoTelaExpedicao();
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();

            setVisibilities();
            initializeWindow();
            setWindow();
        }

        /// <summary>
        /// Refreshes the screen after `expedicao` changes. Control states come first, then the
        /// product grid and focus, then the header fields.
        /// </summary>
        public void setWindow()
        {
            setVisibilities();
            fillForm();
            setDadosExpedicao();
        }

        /// <summary>
        /// Search dates default to today. Romaneio search is disabled when the config is in
        /// programmed-delivery mode. The responsible-employee picker is shown only to users with
        /// that permission, and everyone else keeps the logged-in user.
        /// </summary>
        public void initializeWindow()
        {
            expedicaoConfig = BLL.Configs.ExpedicaoConfigBLL.get();
            chkQtdManual.EditValue = expedicaoConfig.QuantidadeManual;
            txtSearch_DataIN.EditValue = DateTime.Now.Date;
            txtSearch_DataFN.EditValue = DateTime.Now.Date;
            selFilial = Login.get.copyFilial;
            fillFilial();
            rdbBuscarPorMovimento.IsChecked = true;
            rdbBuscarPorRomaneio.IsEnabled = !expedicaoConfig.isModoEntregaProgramada();
            funcionarioComponent.Funcionario = Login.get.User;
            liFuncionarioResponsavel.Visibility = PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAlterarFuncionarioResponsavelExpedicao, TipoPermissionEnumerator.Acessar) ?
                Visibility.Visible : Visibility.Collapsed;
            setWindow();
        }

        /// <summary>
        /// Down arrow opens the product search dialog. Up arrow resolves the typed code and opens
        /// the grade picker for it.
        /// </summary>
        private void txtProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchProduto();
            else if (e.Key.Equals(Key.Up))
                pegarProdutoGrade();
        }

        /// <summary>
        /// A product whose `Codigo` is empty counts as not found. The `ExceptionFP` thrown for it
        /// is caught below and shown in the status bar, like any other error.
        /// </summary>
        public void pegarProdutoGrade()
        {
            try
            {
                selProduto = ProdutoBLL.get(txtProduto.getStringValue());
                if (selProduto.Codigo.isNotEmpty())
                    callGradeProdutoExpedicao(txtProduto.getStringValue());
                else
                    throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The modal search runs with this window as owner. When nothing is chosen (empty `Ide`),
        /// focus returns to the product field. `fillItemExpedicao` still runs, and a grade product
        /// without a grade makes it throw, which is shown in the status bar.
        /// </summary>
        private void callSearchProduto()
        {
            try
            {
                superBuscaProdutoParameter.configBuscaInlcuirInsumo();
                using (ProdutoSearchUI prodSW = new ProdutoSearchUI(txtProduto.getStringValue(), superBuscaProdutoParameter))
                {
                    prodSW.Owner = this;
                    prodSW.ShowDialog();

                    selProduto = prodSW.selectedObject;
                    if (selProduto.Ide.isEmpty())
                        txtProduto.focusAndSelectAll();

                    fillItemExpedicao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The grade dialog starts from `selProduto` and returns the product with `SelectedGrade`
        /// set. The grade code is written to the field, and `fillItemExpedicao` then replaces it
        /// with the filial's standard code.
        /// </summary>
        private void callGradeProdutoExpedicao(string codigo)
        {
            try
            {
                using (ProdutosUI_SearchGrade prod = new ProdutosUI_SearchGrade(this.selProduto,false,0,true))
                {
                    prod.ShowDialog();

                    selProduto = prod.selProduto;
                    txtProduto.EditValue = selProduto.SelectedGrade.Codigo.ToString();
                    fillItemExpedicao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Leaving the product field resolves the text with `getAllCodigoForMovimento`; empty text
        /// clears the selection. A leading `*` is not stripped here, unlike in
        /// `getItemParaAdicionarNaExpedicao`.
        /// </summary>
        private void txtProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtProduto.getStringValue().isNotEmpty())
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtProduto.getStringValue());
                else
                    selProduto = new Produto();

                fillItemExpedicao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Enter in the product field adds the item right away, using whatever `txtQtde` holds.
        /// </summary>
        private void txtProduto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                getItemParaAdicionarNaExpedicao();
        }

        /// <summary>
        /// Users without the divergence permission see only lines with a shipped quantity above
        /// zero. With it they see every line, including ones not yet shipped. `setVisibilities`
        /// ties the quantity, balance and color columns to the same permission.
        /// </summary>
        public void fillGridProdutosParaExpedicao()
        {
            try
            {
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteVerDivergenciaNaExpedicao, TipoPermissionEnumerator.Acessar))
                    grdProdutosExpedicao.ItemsSource = expedicao.ProdutosExpedidos.Where(i => i.QuantidadeExpedida.isGreaterThanZero());
                else
                    grdProdutosExpedicao.ItemsSource = expedicao.ProdutosExpedidos;

                grdProdutosExpedicao.RefreshData();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// `fQtde` is read from the raw text before `txtProduto` is overwritten below, so the `*`
        /// prefix is only seen here. For example, `*123` moves focus to the quantity, and so does
        /// any code when manual quantity is on. Empty text gives false.
        /// </summary>
        private void fillItemExpedicao()
        {
            bool fQtde = txtProduto.getStringValue().isNotEmpty() ? txtProduto.getStringValue().First().ToString().Equals("*") || expedicaoConfig.QuantidadeManual : false;
            // This throws instead of returning, so every caller must catch it. The base code is
            // put back first, so pressing Up afterwards opens the grade picker for it.
            if (selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty())
            {
                txtProduto.EditValue = selProduto.Codigo;
                throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
            }
            // The quantity mask follows the product, so its format can differ between products.
            txtQtde.Mask = selProduto.getMaskQtde;
            txtProduto.EditValue = selProduto.getCodigo_PadraoFilial;
            lblNomeProduto.Label = selProduto.getNome;
            if (fQtde) txtQtde.focusAndSelectAll();
        }

        /// <summary>
        /// Strips one leading `*` before the lookup; for example, `*7891` is resolved as `7891`.
        /// When resolving or adding throws, `clearBusca` is skipped, so the typed code stays on
        /// screen for correction.
        /// </summary>
        private void getItemParaAdicionarNaExpedicao()
        {
            try
            {
                if (txtProduto.getStringValue().isNotEmpty())
                {
                    var descImprod = txtProduto.getStringValue();
                    if (descImprod.First().ToString().Equals("*"))
                        descImprod = descImprod.Substring(1);

                    selProduto = txtProduto.getStringValue().isNotEmpty() ? ProdutoBLL.getAllCodigoForMovimento(descImprod) : new Produto();
                    fillItemExpedicao();
                    addItemExpedicao();
                    clearBusca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            
        }

        /// <summary>
        /// With no argument it adds `selProduto` with the quantity typed in `txtQtde`. With a
        /// product, as in the collector import, it uses that product's `QtdeColetada`. Only the
        /// grid is refreshed here, not the whole window through `setWindow`.
        /// </summary>
        private void addItemExpedicao(Produto produto = null)
        {
            if (produto is null)
                expedicao = ExpedicaoBLL.incrementarItemExpedicaoAndRetornarMovimentoAtualizadoTransaction(expedicao,
               selProduto, txtQtde.getDecimalValue(), expedicaoConfig, movimento, out produtosNaoListados);
            else
                expedicao = ExpedicaoBLL.incrementarItemExpedicaoAndRetornarMovimentoAtualizadoTransaction(expedicao,
               produto, produto.QtdeColetada, expedicaoConfig, movimento, out produtosNaoListados);

            fillGridProdutosParaExpedicao();
            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Resets the whole entry line, with quantity set to `0m`, and focuses the product field
        /// for the next item.
        /// </summary>
        private void clearBusca()
        {
            selProduto = new Produto();
            lblNomeProduto.Label = string.Empty;
            txtQtde.EditValue = 0m;
            txtProduto.EditValue = string.Empty;
            txtProduto.focusAndSelectAll();
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            callSearchProduto();
        }

        private void txtQtde_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                getItemParaAdicionarNaExpedicao();
        }

        private void biIniciarExpedicao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            iniciarExpedicao();
        }

        private void biReiniciarExpedicao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            reiniciarExpedicao();
        }

        /// <summary>
        /// After confirmation the BLL resets the expedição. `iniciarExpedicao` then starts again
        /// from the row selected in the search grid, not from the `movimento` held in the field.
        /// </summary>
        public void reiniciarExpedicao()
        {
            try
            {
                if (MessageBox.Show("Tem certeza que deseja reiniciar a expedição?", "Atenção", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation).Equals(MessageBoxResult.OK))
                {
                    ExpedicaoBLL.reiniciarExpedicaoTransaction(expedicao, expedicaoConfig, movimento);
                    iniciarExpedicao();
                    setWindow();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biExpedicaoRapida_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            expedicaoRapida();
        }

        /// <summary>
        /// Quick expedition needs confirmation. The expedição the BLL returns, built with the
        /// selected responsible employee, replaces the current one and the screen is redrawn.
        /// </summary>
        public void expedicaoRapida()
        {
            try
            {
                if (MessageBox.Show("Deseja realizar a expedição rápida?", "Confirmar expedição rápida", MessageBoxButton.OKCancel, MessageBoxImage.Question).Equals(MessageBoxResult.OK))
                {
                    expedicao = ExpedicaoBLL.expedicaoRapida(expedicao, funcionarioComponent.Funcionario, movimento, expedicaoConfig);
                    setWindow();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        public void fillForm()
        {
            fillGridProdutosParaExpedicao();
            txtProduto.Focus();
        }

        /// <summary>
        /// Movement mode shows note number and sequence; romaneio mode shows only the romaneio
        /// number. Numbers go through `emptyIfZero` and dates through `toStringDateOrEmpty` before
        /// display.
        /// </summary>
        public void setDadosExpedicao()
        {
            if (expedicaoPorMovimento)
            {
                txtNumeroNota.Text = movimento.NFe__Numero_Nota.emptyIfZero();
                txtSequencia.Text = movimento.Sequencia.emptyIfZero();
                lyNumeroRomaneioDados.Visibility = Visibility.Collapsed;
                lySequenciaDados.Visibility = Visibility.Visible;
                lyNumeroNotaDados.Visibility = Visibility.Visible;
            }
            else
            {
                txtNumero.Text = romaneio.Numero.emptyIfZero();
                lyNumeroRomaneioDados.Visibility = Visibility.Visible;
                lySequenciaDados.Visibility = Visibility.Collapsed;
                lyNumeroNotaDados.Visibility = Visibility.Collapsed;
            }

            txtDataInicial.Text = expedicao.DataInicio.toStringDateOrEmpty();
            txtDataFinal.Text = expedicao.DataFim.toStringDateOrEmpty();
            txtResponsavel.Text = expedicao.FuncionarioResponsavel.Codigo.emptyIfZero();
            lblResponsavelNome.Label = expedicao.FuncionarioResponsavel.Nome;
            txtSituacao.Text = expedicao.getExpedicaoSituacaoDescricao();
            txtObs.EditValue = expedicao.Observacao;
        }

        private void biFinalizarExpedicao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            finalizarExpedicao();
        }

        /// <summary>
        /// After confirmation the BLL finalizes with the selected responsible employee. `setWindow`
        /// then switches the controls to the finished state.
        /// </summary>
        public void finalizarExpedicao()
        {
            try
            {
                if (MessageBox.Show("Deseja finalizar a expedição?", "Confirmar finalização", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation).Equals(MessageBoxResult.OK))
                {
                    expedicao = ExpedicaoBLL.finalizarExpedicao(expedicao, funcionarioComponent.Funcionario);
                    setWindow();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// All three fields are reset before loading, so the side not chosen reaches
        /// `validMovimentoSaidaForExpedicao` and `iniciarExpedicao` as an empty instance. The
        /// selected row's `Ide` is validated by `getIdeFromSelectedItemAndValidateRow`. On success
        /// the products tab is shown.
        /// </summary>
        public void iniciarExpedicao()
        {
            try
            {
                movimento = new Movimento();
                romaneio = new Romaneio();
                expedicao = new Expedicao();

                if (expedicaoPorMovimento)
                    movimento = MovimentoBLL.get(gridMovimentoBusca.getIdeFromSelectedItemAndValidateRow());
                else
                    romaneio = RomaneioBLL.getRomaneioFullToExpedicao(gridRomaneioBusca.getIdeFromSelectedItemAndValidateRow());

                ExpedicaoBLL.validMovimentoSaidaForExpedicao(movimento, romaneio);
                expedicao = ExpedicaoBLL.iniciarExpedicao(movimento, romaneio, expedicaoConfig, funcionarioComponent.Funcionario);

                setWindow();
                tabControlExpedicao.SelectTabItem(tabProdutos);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void grdProdutosExpedicao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
                apagarExpedicaoProduto();
        }

        /// <summary>
        /// A selected line with an empty `Ide` is ignored. Otherwise the BLL resets that item
        /// against the movement and returns the updated expedição.
        /// </summary>
        public void apagarExpedicaoProduto()
        {
            try
            {
                var expProd = grdProdutosExpedicao.getSelectedItem<ExpedicaoProduto>();
                if (expProd.Ide.isNotEmpty())
                {
                    expedicao = ExpedicaoBLL.resetItemFromExpedicaoTransaction(expedicao, expProd, expedicaoConfig, movimento);
                    setWindow();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            buscarMovimentoOrRomaneio();
        }

        /// <summary>
        /// Shared by the Buscar button, every Enter key in the search fields and the advanced
        /// search.
        /// </summary>
        public void buscarMovimentoOrRomaneio()
        {
            if (expedicaoPorMovimento)
                buscarMovimentos();
            else
                buscarRomaneio();
        }

        /// <summary>
        /// The permission check runs first, with the default permission type. The form values are
        /// then copied into `expedicaoParameter` before a new grid source is built to read them.
        /// </summary>
        public void buscarMovimentos()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.BuscaVendas, default(TipoPermissionEnumerator));

                expedicaoParameter.PeriodoBusca.StartDate = txtSearch_DataIN.getDateTimeValue();
                expedicaoParameter.PeriodoBusca.EndDate = txtSearch_DataFN.getDateTimeValue();
                expedicaoParameter.Sequencia = txtMovimentoSequencia.getStringValue();
                expedicaoParameter.StatusExpedicaoPesquisa = cbStatusExpedicao.getIntValue();
                expedicaoParameter.FilialCodigo = selFilial.Codigo;
                upgradeGridMovimento();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Fills the instance criteria for romaneios. `upgradeGridRomaneio` copies them into the
        /// static fields that the fetch reads.
        /// </summary>
        public void buscarRomaneio()
        {
            try
            {
                periodoBuscaMovimento.StartDate = txtSearch_DataIN.getDateTimeValue();
                periodoBuscaMovimento.EndDate = txtSearch_DataFN.getDateTimeValue();
                Sequencia = txtMovimentoSequencia.getStringValue();
                statusExpedicaoBusca = cbStatusExpedicao.getIntValue();
                upgradeGridRomaneio();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A new source is created for each search. The `Unloaded` handler is attached only on the
        /// first search, while `sourceMovimento` is still null. Because it reads the field when the
        /// window unloads, it disposes whichever source is current then.
        /// </summary>
        private void upgradeGridMovimento()
        {
            InfiniteAsyncSource source = new InfiniteAsyncSource
            {
                ElementType = typeof(MovimentoExpedicaoViewModel)
            };

            // Each search disposes the source it replaces, and the last source is disposed when
            // the window unloads.
            if (sourceMovimento is null)
                this.Unloaded += delegate (object o, RoutedEventArgs e)
                {
                    sourceMovimento.Dispose();
                };

            // Each page request from the grid, with skip and sort order, is answered by
            // `FetchRowsMovimentoAsync`.
            source.FetchRows += delegate (object o, FetchRowsAsyncEventArgs e)
            {
                e.Result = FetchRowsMovimentoAsync(e);
            };

            // The new source is bound to the grid before the previous one is disposed.
            gridMovimentoBusca.ItemsSource = source;
            sourceMovimento?.Dispose();
            sourceMovimento = source;
        }

        private void upgradeGridRomaneio()
        {
            // Runs before anything is built, so a refused permission leaves the previous grid
            // unchanged.
            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarRomaneio, TipoPermissionEnumerator.Acessar);

            // These statics are the only way the static `FetchRowsRomaneio` receives the period,
            // romaneio number and filial.
            periodoParaBuscar = periodoBuscaMovimento;
            numeroRomaneio = txtNumeroRomaneio.getIntValue();
            filialCodigo = selFilial.Codigo;

            InfiniteSource source = new InfiniteSource
            {
                ElementType = typeof(Romaneio)
            };

            if (sourceRomaneio is null)
                this.Unloaded += delegate (object o, RoutedEventArgs e)
                {
                    sourceRomaneio.Dispose();
                };

            // The synchronous source expects rows and a more-rows flag instead of a result object,
            // so the fetch result is split into both.
            source.FetchRows += delegate (object o, FetchRowsEventArgs e)
            {
                FetchRowsResult result = FetchRowsRomaneio(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };

            gridRomaneioBusca.ItemsSource = source;
            sourceRomaneio?.Dispose();
            sourceRomaneio = source;
        }

        /// <summary>
        /// The query runs on a thread-pool thread through `Task.Run`, and the page size is the
        /// user's `Linhas` setting. A full page reports more rows: with `Linhas` = 50, 50 rows lead
        /// to a request at skip 50, while 37 rows end the list.
        /// </summary>
        private async Task<FetchRowsResult> FetchRowsMovimentoAsync(FetchRowsAsyncEventArgs e)
        {
            List<MovimentoExpedicaoViewModel> issues = await Task.Run(() => MovimentoBLL.listMovimentoForExpedicao(expedicaoParameter, customOrderBy(e), e.Skip,
                Login.get.User.Linhas));
            return new FetchRowsResult(issues.ToArray(), issues.Count.Equals(Login.get.User.Linhas), null);
        }

        /// <summary>
        /// Turns the grid's sort columns into an ORDER BY list, mapping each property through
        /// `getCustomOrderBySaidasView`. For example, sorting by A descending then B ascending
        /// yields `mapA DESC, mapB ASC`. With no sort it returns an empty string.
        /// </summary>
        static string customOrderBy(FetchRowsAsyncEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                var sortDesc = string.Empty;
                foreach (var sort in e.SortOrder)
                {
                    var customOrdenacao = MovimentoBLL.getCustomOrderBySaidasView(sort.PropertyName);
                    // A separator is added only after the first term, so the list never starts
                    // with a comma.
                    var setVirgula = sortDesc.isEmpty() ? string.Empty : ", ";

                    sortDesc += sort.Direction.Equals(System.ComponentModel.ListSortDirection.Ascending) ?
                        setVirgula + customOrdenacao + " ASC" : setVirgula + customOrdenacao + " DESC";
                }
                return sortDesc;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Deferred through the dispatcher at `SystemIdle` priority, so the mode flag and layout
        /// change after pending dispatcher work has run, not during the click itself. The romaneio
        /// grid is emptied.
        /// </summary>
        private void rdbBuscarPorMovimento_Checked(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                new Action(() =>
                {
                    cntGridMovimento.Visibility = Visibility.Visible;
                    cntRomaneioBusca.Visibility = Visibility.Hidden;
                    lyNumeroRomaneio.Visibility = Visibility.Collapsed;
                    lyNumeroSequencia.Visibility = Visibility.Visible;
                    expedicaoPorMovimento = true;
                    clearGridRomaneio();
                }));
        }

        /// <summary>
        /// Reads only the static criteria and uses the same full-page rule as movements. Ordering
        /// comes from the `getOrderBy` extension on the event args.
        /// </summary>
        private static FetchRowsResult FetchRowsRomaneio(FetchRowsEventArgs e)
        {
            List<Romaneio> resultCollection = RomaneioBLL.listRomaneioToExpedicao(statusExpedicaoBusca, filialCodigo, periodoParaBuscar, e.getOrderBy(),
                e.Skip, Login.get.User.Linhas, numeroRomaneio);

            return new FetchRowsResult(resultCollection.ToArray(), resultCollection.Count.Equals(Login.get.User.Linhas), null);
        }

        /// <summary>
        /// Applied immediately, unlike the movement handler. It hides the movement grid and empties
        /// it.
        /// </summary>
        private void rdbBuscarPorRomaneio_Checked(object sender, RoutedEventArgs e)
        {
            cntGridMovimento.Visibility = Visibility.Hidden;
            cntRomaneioBusca.Visibility = Visibility.Visible;
            lyNumeroRomaneio.Visibility = Visibility.Visible;
            lyNumeroSequencia.Visibility = Visibility.Collapsed;
            expedicaoPorMovimento = false;
            clearGridMovimento();
        }

        /// <summary>
        /// Chooses one of four states. No expedição: only Iniciar. Created but not started
        /// (`DataInicio` default): Iniciar and Rápida. Started but not finished: every editing
        /// control. Finished (`DataFim` set): product entry, import, observation, quick and
        /// finalize are off, while the grid, Limpar, Reiniciar and Iniciar stay on. Iniciar is
        /// enabled in every state.
        /// </summary>
        public void setVisibilities()
        {
            if (expedicao.Ide.isEmpty())
            {
                btnSalvarObs.IsEnabled = btnImportar.IsEnabled = btnLocalizarArquivoColetor.IsEnabled = biExpedicaoRapida.IsEnabled =
                    biLimpar.IsEnabled = biReiniciarExpedicao.IsEnabled = biFinalizarExpedicao.IsEnabled = grdProdutosExpedicao.IsEnabled = btnAddProduto.IsEnabled =
                    lyQtde.IsEnabled = lyProduto.IsEnabled = false;
                biIniciarExpedicao.IsEnabled = true;
                bStatus.Content = string.Empty;
                txtProduto.Focus();
            }
            else if (expedicao.DataInicio.isDefaultDate())
            {
                btnSalvarObs.IsEnabled = btnImportar.IsEnabled = btnLocalizarArquivoColetor.IsEnabled = biFinalizarExpedicao.IsEnabled =
                    biLimpar.IsEnabled = biReiniciarExpedicao.IsEnabled = grdProdutosExpedicao.IsEnabled = btnAddProduto.IsEnabled =
                    lyQtde.IsEnabled = lyProduto.IsEnabled = false;
                biExpedicaoRapida.IsEnabled = biIniciarExpedicao.IsEnabled = true;
                bStatus.Content = string.Empty;
                txtProduto.Focus();
            }
            else if (expedicao.DataInicio.isNotDefaultDate() && expedicao.DataFim.isDefaultDate())
            {
                btnSalvarObs.IsEnabled = btnImportar.IsEnabled = btnLocalizarArquivoColetor.IsEnabled = lyProduto.IsEnabled =
                    lyQtde.IsEnabled = btnAddProduto.IsEnabled = grdProdutosExpedicao.IsEnabled = biFinalizarExpedicao.IsEnabled = biExpedicaoRapida.IsEnabled =
                    biLimpar.IsEnabled = biReiniciarExpedicao.IsEnabled = true;
                biIniciarExpedicao.IsEnabled = true;
                bStatus.Content = string.Empty;
                txtProduto.Focus();
            }
            else
            {
                btnSalvarObs.IsEnabled = btnImportar.IsEnabled = biExpedicaoRapida.IsEnabled = biFinalizarExpedicao.IsEnabled =
                    lyProduto.IsEnabled = lyQtde.IsEnabled = btnAddProduto.IsEnabled = false;
                biIniciarExpedicao.IsEnabled = grdProdutosExpedicao.IsEnabled = biLimpar.IsEnabled = biReiniciarExpedicao.IsEnabled = true;
                bStatus.Content = string.Empty;
                txtProduto.Focus();
            }

            // The quantity, balance and color columns follow the same divergence permission that
            // filters the grid's lines.
            colQtde.Visible = colSaldo.Visible = colCor.Visible = PermissionValidatorBLL.valPermissaoBool(Tela.PermiteVerDivergenciaNaExpedicao, TipoPermissionEnumerator.Acessar);
        }

        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilialCodigo.getStringValue());
        }

        /// <summary>
        /// The selected filial replaces `selFilial` unchanged and the code and name fields are
        /// redrawn.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search scfilUI = new FilialUI_Search(start_filtro))
            {
                scfilUI.ShowDialog();
                selFilial = scfilUI.filialSelected;
                fillFilial();
            }
        }

        private void fillFilial()
        {
            txtFilialCodigo.EditValue = selFilial.Codigo.emptyIfZero();
            lblFilialNome.Label = selFilial.Nome;
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            getAndFillFilial();
        }

        /// <summary>
        /// Looks up the typed code. On failure the message goes to the status bar and the previous
        /// filial stays selected.
        /// </summary>
        public void getAndFillFilial()
        {
            try
            {
                selFilial = FilialBLL.get(txtFilialCodigo.getIntValue());
                fillFilial();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilialCodigo.getStringValue());
        }

        private void biAbrirMovimentoOuRomaneio_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            abrirMovimentoOuRomaneio();
        }

        /// <summary>
        /// Opens the selected row's movement, in a `SaidaUI` created with `false` as its second
        /// argument, or its full romaneio, in a window that is not modal. A missing selection is
        /// rejected by the row validation and shown in the status bar.
        /// </summary>
        public void abrirMovimentoOuRomaneio()
        {
            try
            {
                if (expedicaoPorMovimento)
                {
                    SaidaUI saida = new SaidaUI(MovimentoBLL.get(gridMovimentoBusca.getIdeFromSelectedItemAndValidateRow()), false);
                    saida.Show();
                }
                else
                {
                    RomaneioUI romane = new RomaneioUI(RomaneioBLL.getFull(gridRomaneioBusca.getIdeFromSelectedItemAndValidateRow()));
                    romane.Show();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnAddProduto_Click(object sender, RoutedEventArgs e)
        {
            getItemParaAdicionarNaExpedicao();
        }

        /// <summary>
        /// F3 finalizes only when an expedição exists and is not yet finished. F2 starts from the
        /// selected row, F4 prints a sale ticket, and F5 clears the screen.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F3) && expedicao.Ide.isNotEmpty() && expedicao.DataFim.isDefaultDate())
                finalizarExpedicao();
            else if (e.Key.Equals(Key.F2))
                iniciarExpedicao();
            else if (e.Key.Equals(Key.F4))
                imprimirTicketMovimentoExpedicao();
            else if (e.Key.Equals(Key.F5))
                callLimpar();
        }

        private void gridMovimentoBusca_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            iniciarExpedicao();
        }

        private void gridRomaneioBusca_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            iniciarExpedicao();
        }

        /// <summary>
        /// Every toggle saves the config at once, so the choice persists for the next time the
        /// window opens.
        /// </summary>
        private void chkQtdManual_EditValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                expedicaoConfig.QuantidadeManual = (bool)chkQtdManual.EditValue;
                BLL.Configs.ExpedicaoConfigBLL.save(expedicaoConfig);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The filial is reloaded from the typed code before searching, so the search uses that
        /// code.
        /// </summary>
        private void txtFilialCodigo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                getAndFillFilial();
                buscarMovimentoOrRomaneio();
            }
        }

        private void txtMovimentoSequencia_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                buscarMovimentoOrRomaneio();
        }

        /// <summary>
        /// Only the grid's items are replaced. The field still holds the old source, which is
        /// disposed on the next search or when the window unloads.
        /// </summary>
        public void clearGridMovimento()
        {
            gridMovimentoBusca.ItemsSource = new List<Movimento>();
        }

        private void biImprimirTicket_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            imprimirTicketMovimentoExpedicao();
        }

        /// <summary>
        /// The steps run in order: validate; copy shipped quantities into the movement; optionally
        /// pick a printer, where cancelling stops; optionally pick a layout for the ticket type;
        /// then print a clone built from expedição and movement. The printer stays an empty string
        /// when none is requested.
        /// </summary>
        public void imprimirTicketMovimentoExpedicao(TIPO_IMPRESSAO_TICKET tipoTicket = TIPO_IMPRESSAO_TICKET.VENDA)
        {
            bStatus.Content = string.Empty;

            try
            {
                validExpedicaoForImpressao();

                string selecionada = string.Empty;

                BLL.ExpedicaoBLL.fillQtdeExpedidaParaImpressao(movimento, expedicao);

                if (movimento.Operacao.Solicitar_Impressora)
                {
                    using (ImpressoraUI_Search faImp = new ImpressoraUI_Search() { Owner = this })
                    {
                        if (faImp.ShowDialog().Value)
                            selecionada = faImp.selObj;
                        else
                            throw new ExceptionFP("Selecione uma impressora!");
                    }
                }

                if (movimento.Operacao.Solicitar_Ticket)
                {
                    using (LayoutImpressaoUISearch sLayoutSW = new LayoutImpressaoUISearch(tipoTicket) { Owner = this })
                    {
                        bool? retorno = sLayoutSW.ShowDialog().Value;

                        // The chosen layout is stored on the movement's operation under the field
                        // for the ticket type. A cancelled dialog, or any type other than sale or
                        // service order, ends in the same error.
                        if (retorno.Value && tipoTicket.Equals(TIPO_IMPRESSAO_TICKET.VENDA))
                            movimento.Operacao.Layout_Ticket = sLayoutSW.selObj;
                        else if (retorno.Value && tipoTicket.Equals(TIPO_IMPRESSAO_TICKET.ORDEM_SERVICO))
                            movimento.Operacao.Layout_Ticket_OS = sLayoutSW.selObj;
                        else
                            throw new ExceptionFP("Selecione um layout de ticket!");
                    }
                }

                Movimento movClone = ExpedicaoBLL.cloneMovimentoForPrintExpedicao(expedicao, movimento, expedicaoConfig);

                TicketBLL.printTermica_Ticket(movClone, selecionada, tipoTicket, false, false, false, false);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        public void clearGridRomaneio()
        {
            gridRomaneioBusca.ItemsSource = new List<Romaneio>();
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            AbrirNavegador.padrao("https://ajuda.example/publico/post/expedicao/f6abf94e-ef58-45c3-bfd8-e59bbe31727a");
        }

        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ExpedicaoUIConfig config = new ExpedicaoUIConfig();
                config.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtConfirmBusca_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                buscarMovimentoOrRomaneio();
        }

        /// <summary>
        /// Drops the movement, romaneio and expedição. `setWindow` then shows the no-expedição
        /// state, and the search tab is selected.
        /// </summary>
        private void callLimpar()
        {
            try
            {
                movimento = new Movimento();
                romaneio = new Romaneio();
                expedicao = new Expedicao();
                tabControlExpedicao.SelectTabItem(tabBuscar);
                setWindow();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biLimpar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callLimpar();
        }

        private void biBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callBuscaAvancada();
        }

        private void txtNumeroRomaneio_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                buscarMovimentoOrRomaneio();
        }

        /// <summary>
        /// The checks run in order. The status must be Expedida unless the user may print
        /// unfinished expedições. Romaneio mode is refused. The movement must have an `Ide`.
        /// </summary>
        public void validExpedicaoForImpressao()
        {
            if (expedicao.getExpedicaoSituacao().isNotEquals(StatusExpedicao.Expedida.toStringDescription()) &&
                !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteImprimirExpedicaoSemEstarFinalizada))
                throw new ExceptionFP("Não é possível imprimir o ticket antes de finalizar a expedição");

            if (!expedicaoPorMovimento)
                throw new ExceptionFP("Não é possível imprimir o ticket para expedição de romaneio");

            if (movimento.Ide.isEmpty())
                throw new ExceptionFP("Expedição não encontrada");
        }

        /// <summary>
        /// Only stores the chosen path; nothing is read until Importar is pressed.
        /// </summary>
        private void btnLocalizarArquivoColetor_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog arquivo = new OpenFileDialog();
            arquivo.Filter = "Arquivo de Contagem (*.txt,*.csv)|*.txt; *.csv|Todos Arquivos (*.*)|*.*";
            arquivo.FilterIndex = 1;

            if (arquivo.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
                txtArquivo.EditValue = arquivo.FileName;
        }

        /// <summary>
        /// The local `produtosNaoListados` starts with the codes the file reader could not match.
        /// Each product is then added with its collected quantity through a separate
        /// `addItemExpedicao` call. An exception stops the loop, and `finally` still hides the
        /// splash screen and shows the products tab.
        /// </summary>
        private void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtArquivo.getStringValue().isEmpty())
                    throw new ExceptionFP("Não foi possível carregar o arquivo.");

                List<string> produtosNaoListados = new List<string>();
                App.initializeSplashScreen("Aguarde, carregando arquivo de contagem...");

                List<Produto> listProdArquivoCol = MovimentoBLL.readArquivoColetor(txtArquivo.getStringValue(), out produtosNaoListados);

                // After each addItemExpedicao call, the field's list, which that call replaced
                // through its out parameter, is added to the file reader's list.
                foreach (var prod in listProdArquivoCol)
                {
                    addItemExpedicao(prod);
                    produtosNaoListados.AddRange(this.produtosNaoListados);
                }

                CommonVr.setSplashScreenState("Aguarde, atualizando itens na contagem...");
                clearBusca();
                txtArquivo.EditValue = string.Empty;

                if (produtosNaoListados.Count().isNotZero())
                {
                    // This count is replaced by the success text once the not-found dialog closes.
                    bStatus.Content = $"{produtosNaoListados.Count} Produto não existe na lista de expedição ou não cadastrado no sistema";
                    CommonVr.hideSplashScreen();
                    using (ProdutosNaoEncontradosUI mensagem = new ProdutosNaoEncontradosUI(produtosNaoListados))
                    {
                        mensagem.ShowDialog();
                    }
                }

                bStatus.Content = "Importado com sucesso";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
                tabControlExpedicao.SelectTabItem(tabProdutos);
            }
        }

        /// <summary>
        /// Copies the observation text into the current expedição and saves it through the BLL.
        /// </summary>
        private void btnSalvarObs_Click(object sender, RoutedEventArgs e)
        {
            expedicao.Observacao = txtObs.getStringValue();
            ExpedicaoBLL.save(expedicao);
            bStatus.Content = "Observação salva com sucesso";
        }

        /// <summary>
        /// The dialog edits `expedicaoParameter` in place, and the search then reruns in the
        /// current mode.
        /// </summary>
        private void callBuscaAvancada()
        {
            try
            {
                ExpedicaoSuperBuscaUI supBusca = new ExpedicaoSuperBuscaUI(expedicaoParameter);
                supBusca.ShowDialog();
                buscarMovimentoOrRomaneio();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// With no argument the status bar is cleared.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
