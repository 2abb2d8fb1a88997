/*
 * Lets a user review and apply price readjustments for the product lines of a stock movement. The
 * constructor checks the current user and permission, keeps the caller's movement as objOriginal
 * and works on a deep clone in obj. It then prepares costs and prices for the chosen cost mode and
 * binds the lines to one of two grids, chosen by whether the configured display uses a single
 * price table. Bar-item handlers filter the lines, edit one price through a composition dialog,
 * copy markup across lines, and apply or schedule readjustments for all or only the selected
 * lines; each handler refreshes the grid while keeping the selection. On closing, the original and
 * working product lists are both passed to atualizaPrecoAjustados.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class EntradaUI_ReajustarPrecos : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// The constructor replaces this instance with the stored configuration, so the new object
        /// created here only covers the time before that assignment.
        /// </summary>
        private Entity.Configs.ReajustePrecoEntradaConfig configReajustePrecoEntrada = new Entity.Configs.ReajustePrecoEntradaConfig();
        /// <summary>
        /// objOriginal is the caller's movement and is used only in the constructor and on closing;
        /// every edit and readjustment in this window acts on obj, the deep clone.
        /// </summary>
        private Movimento obj, objOriginal;
        private Entity.Configs.Entrada_Config configEntrada;
        /// <summary>
        /// Chooses the layout: true binds gridControlColunas, with one price per line, and false
        /// binds gridControl, whose price tables are edited in the detail grid gridControlPV.
        /// </summary>
        private bool tabelaUnica;
        /// <summary>
        /// Current expand state of the master rows. It is toggled by callExpandirTodos and only
        /// matters in the multi-table layout.
        /// </summary>
        private bool itensExpandidos;
        private FILTRO tipoFiltro;

        /// <summary>
        /// Placeholder grid and view until the constructor points these fields at one of the grids
        /// from the markup.
        /// </summary>
        DevExpress.Xpf.Grid.GridControl gridProdutos = new DevExpress.Xpf.Grid.GridControl();
        DevExpress.Xpf.Grid.TableView tableViewProdutos = new DevExpress.Xpf.Grid.TableView();

        /// <summary>
        /// Full set of lines shown. A filter replaces the grid's ItemsSource with a query over this
        /// collection and leaves the collection itself unchanged.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Movimento_Produto> itensObservableCollection = new System.Collections.ObjectModel.ObservableCollection<Movimento_Produto>();
        /// <summary>
        /// Holds the lines selected when labels were last requested; it is passed to the label
        /// window.
        /// </summary>
        private List<Movimento_Produto> filtroMovProdutos = new List<Movimento_Produto>();
        private ProdutoPreco linhaSelecionada = new ProdutoPreco();
        /// <summary>
        /// Deep copy of obj.Produtos, taken before an immediate readjustment, so obj.Produtos can
        /// be put back if the transaction throws.
        /// </summary>
        List<Movimento_Produto> listMovimentoProdutoBackup = new List<Movimento_Produto>();
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static so that the class-wide TextEdit focus handler is registered once per process and
        /// not once per opened window.
        /// </summary>
        private static bool selecionaTextoRegistrado;
        private ProdutoPreco.TIPO_CUSTO tipoCusto = ProdutoPreco.TIPO_CUSTO.PADRAO;

        /// <summary>
        /// Identifies which filter button was last used, so that pressing the same one again
        /// toggles row expansion instead of keeping it.
        /// </summary>
        private enum FILTRO
        {
            TODOS = 1, AUMENTARAM = 2, DIMINUIRAM = 3
        }

        public EntradaUI_ReajustarPrecos(Movimento selObj, Entity.Configs.Entrada_Config configTelaEntrada)
        {
            // Runs before InitializeComponent and before any data is loaded, so an inactive user
            // or a missing permission stops construction by throwing.
            App.valCurrentUserActive();
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Reajustar_Preco_Entrada);
            BLL.LogBLL.save(Tela.Reajustar_Preco_Entrada.logAcessou());

            objOriginal = selObj;
            // Every change below acts on this clone. The caller's movement stays as it was until
            // the closing handler passes both lists on.
            obj = selObj.deepCloneByExpressionTree();
            configEntrada = configTelaEntrada;
            configReajustePrecoEntrada = BLL.Configs.ReajustePrecoEntradaConfigBLL.get();
            // Must be set before callChangeModoCusto, which uses it to pick which column headers
            // to rename.
            tabelaUnica = BLL.Configs.ReajustePrecoEntradaConfigBLL.isLayoutTabelaPrecoVendaUnicaByConfig(configReajustePrecoEntrada.TabelaPrecoExibicao);
            // Runs while gridProdutos is still the placeholder, so its refresh acts on that unused
            // grid; the visible grid is bound further down.
            callChangeModoCusto(ProdutoPreco.TIPO_CUSTO.PADRAO);

            if (tabelaUnica)
            {
                gridProdutos = gridControlColunas;
                tableViewProdutos = tableViewColunas;
                gridControl.Visibility = Visibility.Hidden;
                gridControlColunas.Visibility = Visibility.Visible;
            }
            else
            {
                gridProdutos = gridControl;
                tableViewProdutos = tableView;
                gridControlColunas.Visibility = Visibility.Hidden;
                gridControl.Visibility = Visibility.Visible;

                tipoFiltro = FILTRO.TODOS;
                itensExpandidos = false;
            }

            // Price tables that the configuration does not allow to display are removed before the
            // costs are filled and the rows are built.
            BLL.Configs.ReajustePrecoEntradaConfigBLL.removeTabelaPrecoNaoPermitidas(obj.ProdutosOnlyEntradaSaida, configReajustePrecoEntrada.TabelaPrecoExibicao);
            BLL.Produto_RemarcaPrecoBLL.fillMovForReajustePreco(obj, tipoCusto, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);
            itensObservableCollection = new System.Collections.ObjectModel.ObservableCollection<Movimento_Produto>(obj.ProdutosOnlyEntradaSaida);

            // Each active price of each line is recalculated with rounding, so the grid opens with
            // proposed prices already computed.
            foreach(Movimento_Produto movP in itensObservableCollection)
                foreach(ProdutoPreco produtoPreco in movP.Produto.PrecosOnlyAtivo)
                    BLL.ProdutoPrecoBLL.recalculaPrecoComArredondamento(configReajustePrecoEntrada, produtoPreco);

            gridProdutos.ItemsSource = itensObservableCollection;
            gridProdutos.RefreshData();

            // faz com que o textBox selecione todo o texto ao entrar na célula
            if (!selecionaTextoRegistrado)
            {
                selecionaTextoRegistrado = true;
                // A class handler applies to every TextEdit in the application, not just this
                // window. SelectAll is queued on the dispatcher so it runs after the current focus
                // event has finished.
                EventManager.RegisterClassHandler(typeof(TextEdit), GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    var currentBox = (TextEdit)s;
                    currentBox.Dispatcher.BeginInvoke(new SimpleDelegate(currentBox.SelectAll), new object[] { });
                }));
            }

        }

        // --- BUTTON COMUM
        private void BiModoCustoMedio_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // The cost mode buttons switch between PADRAO and MEDIO; only the button for the mode
            // not in use is visible.
            callChangeModoCusto(ProdutoPreco.TIPO_CUSTO.MEDIO);
        }

        private void BiModoCustoPadrao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callChangeModoCusto(ProdutoPreco.TIPO_CUSTO.PADRAO);
        }

        private void biConfiguracao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callConfiguracao();
        }

        /// <summary>
        /// Refills the movement for the new cost mode and then adjusts the UI. Both mode buttons
        /// and all four difference columns are hidden first, and only the ones for this mode are
        /// shown again. In PADRAO the columns read "Custo Atual" and "Custo novo"; in MEDIO the
        /// same columns read "Custo novo" and "Custo médio". The difference columns are shown only
        /// in the multi-table layout.
        /// </summary>
        private void callChangeModoCusto(ProdutoPreco.TIPO_CUSTO tipoCusto)
        {
            try
            {
                this.tipoCusto = tipoCusto;
                BLL.Produto_RemarcaPrecoBLL.fillMovForReajustePreco(obj, tipoCusto, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);
                // Hiding everything first means that switching mode never leaves the other mode's
                // difference columns visible.
                biModoCustoPadrao.IsVisible = biModoCustoMedio.IsVisible = colDif_Perc.Visible = colDif_Valor.Visible = colDif_PercMedio.Visible = colDif_ValorMedio.Visible = false;
                if (tipoCusto.Equals(ProdutoPreco.TIPO_CUSTO.PADRAO))
                {
                    biModoCustoMedio.IsVisible = true;
                    if (tabelaUnica)
                    {
                        colUltimaCompraColunas.Header = "Custo Atual";
                        colPrecoUnitColunas.Header = "Custo novo";
                    }
                    else
                    {
                        colDif_Perc.Visible = colDif_Valor.Visible = true;
                        colUltima_Compra.Header = "Custo Atual";
                        colPreco_Unit.Header = "Custo novo";
                    }
                }
                else
                {
                    biModoCustoPadrao.IsVisible = true;
                    if (tabelaUnica)
                    {
                        colUltimaCompraColunas.Header = "Custo novo";
                        colPrecoUnitColunas.Header = "Custo médio";
                    }
                    else
                    {
                        colDif_PercMedio.Visible = colDif_ValorMedio.Visible = true;
                        colUltima_Compra.Header = "Custo novo";
                        colPreco_Unit.Header = "Custo médio";
                    }

                }
                // Keeps the current ItemsSource, so an active filter query is re-evaluated against
                // the new values and not dropped.
                refreshGridProdutosMantendoItensSelecionados();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biFiltroSubiram_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                gridProdutos.ItemsSource = tipoCusto.Equals(ProdutoPreco.TIPO_CUSTO.MEDIO) ? itensObservableCollection.Where(i => i.DifValorMedio.isGreaterThanZero()) : itensObservableCollection.Where(i => i.Dif_Valor.isGreaterThanZero());
                gridProdutos.RefreshData();
                callExpandirTodos(FILTRO.AUMENTARAM);
            }
            catch (Util.Exceptions.ExceptionFP fp)
            {
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biFiltroBaixaram_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Mirror of the "subiram" filter, keeping lines whose difference for the current
                // mode is negative.
                gridProdutos.ItemsSource = tipoCusto.Equals(ProdutoPreco.TIPO_CUSTO.MEDIO) ? itensObservableCollection.Where(i => i.DifValorMedio.isLessThanZero()) : itensObservableCollection.Where(i => i.Dif_Valor.isLessThanZero());
                gridProdutos.RefreshData();
                callExpandirTodos(FILTRO.DIMINUIRAM);
            }
            catch (Util.Exceptions.ExceptionFP fp)
            {
                this.bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biFiltroTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Restores the full collection as the source, which undoes either filter.
                gridProdutos.ItemsSource = itensObservableCollection;
                gridProdutos.RefreshData();
                callExpandirTodos(FILTRO.TODOS);
            }
            catch (Util.Exceptions.ExceptionFP fp)
            {
                this.bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.Close();
        }

        private void biComposicaoPreco_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                validSelectedRowComposicao();

                // In the single-table layout the price row is the selected line's
                // ProdutoPrecoUnico; otherwise it is the row selected in the detail grid
                // gridControlPV.
                object produtoPrecoSelecionado = tabelaUnica ? (object)((Movimento_Produto)gridProdutos.SelectedItem).ProdutoPrecoUnico : gridControlPV.SelectedItem;
                if (produtoPrecoSelecionado == null)
                    throw new Util.Exceptions.ExceptionFP("Selecione uma tabela de preço");

                // A clone is passed to the dialog so that edits there reach the grid rows only
                // through the write-back below, after the dialog is confirmed.
                ProdutoPreco produto_Preco = (ProdutoPreco)produtoPrecoSelecionado.deepCloneByExpressionTree();
                List<ProdutoPreco> produto_Precos = BLL.ProdutoPrecoBLL.list(produto_Preco.Produto__Ide);
                // Finds the stored entry for the standard cost table set in Login. A result of -1
                // means the product has no such entry yet.
                int indexCustoPadrao = produto_Precos.FindIndex(i => i.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide));
                Movimento_Produto movProduto = (tabelaUnica ? (Movimento_Produto)gridProdutos.SelectedItem : (Movimento_Produto)tableViewProdutos.Grid.SelectedItem);

                // The standard cost shown in the dialog is always computed in PADRAO mode from
                // this movement line, whatever mode the window is in.
                ProdutoPreco custoPadrao = BLL.ProdutoPrecoBLL.calcNovoCustoPadrao(movProduto, configEntrada, Login.get.TabelaPrecoCustoPadrao__Ide, ProdutoPreco.TIPO_CUSTO.PADRAO, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);

                // Either replaces the stored standard-cost entry with the computed one or appends
                // it, so the dialog always sees exactly one current cost.
                if (indexCustoPadrao.isGreaterThanEqualToZero())
                    produto_Precos[indexCustoPadrao] = custoPadrao;
                else
                    produto_Precos.Add(custoPadrao);

                // Puts the proposed margin and price into Margem and Preco so that the dialog
                // opens with the new values and not the stored ones.
                produto_Preco.Margem = produto_Preco.MargemNovo;
                produto_Preco.Preco = produto_Preco.PrecoNovo;

                using (MibeVio.Estoque.ProdutoUIs.ProdutosUI_ComposicaoPreco cp = new Estoque.ProdutoUIs.ProdutosUI_ComposicaoPreco(produto_Preco, produto_Precos))
                {
                    if (cp.ShowDialog().Value)
                    {
                        // A product can appear on more than one line, so the confirmed margin and
                        // price are written to the matching price table on every such line, and
                        // the tables derived from it are recalculated.
                        foreach (Movimento_Produto movP in itensObservableCollection.Where(i => i.Produto.Ide.Equals(cp.newProduto_Preco.Produto__Ide)))
                        {
                            movP.Produto__Precos.Where(i => i.Ide.Equals(cp.newProduto_Preco.Ide)).ToList().ForEach(i => { i.MargemNovo = cp.newProduto_Preco.Margem; i.PrecoNovo = cp.newProduto_Preco.Preco; i.NotifyAllPropertiesChanged(); });
                            BLL.ProdutoPrecoBLL.recalculeTabelaCalculaReajustePrecosEntrada(movP.Produto__Precos, cp.newProduto_Preco.TabelaPreco.Ide, cp.newProduto_Preco.Preco, movP.Produto.Preco_Decimal, configReajustePrecoEntrada);
                        }
                        refreshGridProdutosMantendoItensSelecionados();
                    }
                }
            }
            catch (Util.Exceptions.ExceptionFP fp)
            {
                this.bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Requires exactly one selected row. It throws a plain Exception, not ExceptionFP, so the
        /// caller shows these messages in a message box and not in the status bar.
        /// </summary>
        private void validSelectedRowComposicao()
        {           
            if (tableViewProdutos.Grid.GetSelectedRowHandles().Length.isZero())
                throw new Exception("Selecione um produto");

            if (tableViewProdutos.Grid.GetSelectedRowHandles().Length > 1)
                throw new Exception("Selecione somente um produto");
        }

        private void biReajustarAgora_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The backup is taken right before the transaction. If it throws, obj.Produtos is
                // reassigned to the backup so the screen matches the state before the click.
                this.bStatus.resetContent();
                App.initializeSplashScreen("Reajustando preços...");
                listMovimentoProdutoBackup = obj.Produtos.deepCloneByExpressionTree();
                // Only the entry and exit lines are sent, while the backup above covers all of
                // obj.Produtos.
                BLL.Produto_RemarcaPrecoBLL.reajustarPrecosNowByEntradaTransaction(obj.ProdutosOnlyEntradaSaida, configReajustePrecoEntrada.NaoReajustarPrecoCasoMarkupZerado);
                refreshGridProdutosMantendoItensSelecionados();
                BLL.LogBLL.save(Tela.Reajustar_Preco_Entrada.logClicou(biReajustarAgora.Content.ToString()), Tela.Reajustar_Preco_Entrada, obj.Ide);
                this.bStatus.Content = "Processo concluído.";
                Entity.CommonVr.hideSplashScreen();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                obj.Produtos = listMovimentoProdutoBackup;
                this.bStatus.setExceptionMessage(ex);
            }
        }

        private void biReajustarSelecionadosAgora_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();
                App.initializeSplashScreen("Reajustando preços...");
                // Cleared first: a failed selection check changes nothing, so nothing is put back.
                listMovimentoProdutoBackup = null;
                List<Guid> idesProdutosSelecionados = gridProdutos.listIdesFromSelectedItemsAndValidateRow();
                listMovimentoProdutoBackup = obj.Produtos.deepCloneByExpressionTree();
                // Selected ids are matched against each line's Ide, so only lines that are both
                // selected and in ProdutosOnlyEntradaSaida are readjusted.
                BLL.Produto_RemarcaPrecoBLL.reajustarPrecosNowByEntradaTransaction(obj.ProdutosOnlyEntradaSaida.Where(i => idesProdutosSelecionados.Contains(i.Ide)).ToList(), configReajustePrecoEntrada.NaoReajustarPrecoCasoMarkupZerado);
                refreshGridProdutosMantendoItensSelecionados();
                BLL.LogBLL.save(Tela.Reajustar_Preco_Entrada.logClicou(biReajustarSelecionadosAgora.Content.ToString()), Tela.Reajustar_Preco_Entrada, obj.Ide);
                this.bStatus.Content = "Processo concluído.";
                Entity.CommonVr.hideSplashScreen();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                if (listMovimentoProdutoBackup != null)
                    obj.Produtos = listMovimentoProdutoBackup;
                this.bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Scheduling takes no backup and restores nothing on failure; the catch only hides the
        /// splash screen and reports the error.
        /// </summary>
        private void biReajustarAgendar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();
                App.initializeSplashScreen("Agendando reajuste de preços...");
                BLL.Produto_RemarcaPrecoBLL.createReajustePrecosScheduleTransaction(obj.ProdutosOnlyEntradaSaida, obj.Ide, obj.Vendedor.Ide, configReajustePrecoEntrada.NaoReajustarPrecoCasoMarkupZerado);
                refreshGridProdutosMantendoItensSelecionados();
                BLL.LogBLL.save(Tela.Reajustar_Preco_Entrada.logClicou(biReajustarAgendar.Content.ToString()), Tela.Reajustar_Preco_Entrada, obj.Ide);
                // When lines with a zero markup are skipped by configuration, the status message
                // says so whenever any line in the movement has a zero Margem.
                this.bStatus.Content = configReajustePrecoEntrada.NaoReajustarPrecoCasoMarkupZerado && obj.ProdutosOnlyEntradaSaida.Any(i => i.Produto.Margem.isZero()) ? "Processo concluído. Tabelas sem markup não foram agendadas." : "Processo concluído.";
                Entity.CommonVr.hideSplashScreen();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.setExceptionMessage(ex);
            }
        }

        private void biReajustarSelecionadosAgendar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();
                App.initializeSplashScreen("Agendando reajuste de preços...");
                // Throws before anything is scheduled if the selection is not valid, and the catch
                // reports the error.
                List<Guid> idesProdutosSelecionados = gridProdutos.listIdesFromSelectedItemsAndValidateRow();
                BLL.Produto_RemarcaPrecoBLL.createReajustePrecosScheduleTransaction(obj.ProdutosOnlyEntradaSaida.Where(i => idesProdutosSelecionados.Contains(i.Ide)).ToList(), obj.Ide, obj.Vendedor.Ide, configReajustePrecoEntrada.NaoReajustarPrecoCasoMarkupZerado);
                refreshGridProdutosMantendoItensSelecionados();
                BLL.LogBLL.save(Tela.Reajustar_Preco_Entrada.logClicou(biReajustarSelecionadosAgendar.Content.ToString()), Tela.Reajustar_Preco_Entrada, obj.Ide);
                this.bStatus.Content = configReajustePrecoEntrada.NaoReajustarPrecoCasoMarkupZerado && obj.ProdutosOnlyEntradaSaida.Any(i => i.Produto.Margem.isZero()) ? "Processo concluído. Tabelas sem markup não foram agendadas." : "Processo concluído.";
                Entity.CommonVr.hideSplashScreen();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.setExceptionMessage(ex);
            }
        }

        private void biCarregarComposicoes_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();
                App.initializeSplashScreen("Carregando composições...");
                BLL.ProdutoComposicaoBLL.loadComposicoesForReajuste(obj, configEntrada, tipoCusto, configReajustePrecoEntrada);
                // Loading compositions can change the movement's lines, so the collection is
                // rebuilt and rebound. This drops any active filter, because ItemsSource becomes
                // the full collection again.
                itensObservableCollection = new System.Collections.ObjectModel.ObservableCollection<Movimento_Produto>(obj.ProdutosOnlyEntradaSaida);
                gridProdutos.ItemsSource = itensObservableCollection;
                gridProdutos.RefreshData();
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.Content = "Composições carregadas com sucesso";
            }
            catch (Util.Exceptions.ExceptionFP fp)
            {
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biAtualizarCustos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                App.initializeSplashScreen("Atualizando preço das composições...");
                // obj is reassigned to the movement returned here. The grid is refreshed in place,
                // and its source collection is not rebuilt.
                obj = BLL.ProdutoComposicaoBLL.ajustaPrecoCustoByComposicoes(obj, tipoCusto);
                refreshGridProdutosMantendoItensSelecionados();
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.Content = "Preços das composições atualizados com sucesso";
            }
            catch (Util.Exceptions.ExceptionFP fp)
            {
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biGerarEtiquetas_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callAgendarEtiquetaSelecionado();
        }

        /// <summary>
        /// The label window is opened modelessly with Show. The success message is therefore set as
        /// soon as it opens and does not wait for anything done in that window.
        /// </summary>
        private void callAgendarEtiquetaSelecionado()
        {
            this.bStatus.Content = string.Empty;
            try
            {
                gridProdutos.validSelectedRows();
                filtroMovProdutos = gridProdutos.getListSelectedItems<Movimento_Produto>();

                EtiquetaUIGerenciarEtiquetaPerguntaAbertura uiEtiquetaClassificar = new EtiquetaUIGerenciarEtiquetaPerguntaAbertura(obj.Ide, filtroMovProdutos);
                uiEtiquetaClassificar.Show();

                refreshGridProdutosMantendoItensSelecionados();
                this.bStatus.Content = "As impressões de etiqueta foram agendadas com sucesso!";

            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }

        }

        private void callExpandirTodos(FILTRO filtroNovo)
        {
            try
            {
                if (!tabelaUnica)
                {
                    if (tipoFiltro.Equals(filtroNovo))
                    {

                        for (int i = 0; i < gridProdutos.VisibleRowCount; i++)
                        {
                            if (itensExpandidos)
                                gridProdutos.CollapseMasterRow(i);
                            else
                                gridProdutos.ExpandMasterRow(i);
                        }
                        itensExpandidos = !itensExpandidos;
                    }
                    else
                    {
                        for (int i = 0; i < gridProdutos.VisibleRowCount; i++)
                        {
                            if (itensExpandidos)
                                gridProdutos.ExpandMasterRow(i);
                            else
                                gridProdutos.CollapseMasterRow(i);
                        }
                    }
                    tipoFiltro = filtroNovo;
                }
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biAtualizarCustosMovimento_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                // Needs its own permission on top of the window's, and it runs only after the user
                // answers Yes to the warning.
                BLL.PermissionValidatorBLL.valPermissao(Tela.PodeAjustarCustosMovimentoSemEfetivar);

                if (System.Windows.MessageBox.Show("O processo ideal é atualizar o preço ao efetivar, tem certeza que deseja atualizar os custos do movimento sem passar pelo processo normal?\n\nNão recomendável caso use custo médio, pois este processo interfere no cálculo.", "Tem certeza que deseja prosseguir?", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    App.initializeSplashScreen("Aguarde...");
                    BLL.ProdutoPrecoBLL.atualizaCustoSemEfetivarEntrada(obj, configEntrada);
                    Entity.CommonVr.hideSplashScreen();
                    this.bStatus.Content = "Preços de custo alterados com sucesso!";
                }
            }
            catch (Exception ex)
            {
                Entity.CommonVr.hideSplashScreen();
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Row handles are taken before RefreshData and then selected again afterwards. A null
        /// result counts as no selection. The current ItemsSource, which may be a filter query, is
        /// kept, and the full collection is used only when the source is null.
        /// </summary>
        public void refreshGridProdutosMantendoItensSelecionados()
        {
            int[] selectedRows = gridProdutos.GetSelectedRowHandles() ?? new int[0];

            gridProdutos.ItemsSource = gridProdutos.ItemsSource ?? itensObservableCollection;
            gridProdutos.RefreshData();

            foreach (int i in selectedRows)
                gridProdutos.SelectItem(i);
        }

        /// <summary>
        /// Editing is refused for rows whose table is calculated, whose values come from other
        /// tables.
        /// </summary>
        private void tableViewColunas_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if ((e.Row as Movimento_Produto).ProdutoPrecoUnico.TabelaPreco.isTabelaCalculada())
                e.Cancel = true;
        }

        /// <summary>
        /// The same rule as in the single-table view, checked on the line's ProdutoPrecoUnico.
        /// </summary>
        private void tableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if ((e.Row as Movimento_Produto).ProdutoPrecoUnico.TabelaPreco.isTabelaCalculada())
                e.Cancel = true;
        }

        /// <summary>
        /// In the detail grid each row is a ProdutoPreco, so the check uses that row's own table.
        /// </summary>
        private void tableViewPV_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if ((e.Row as ProdutoPreco).TabelaPreco.isTabelaCalculada())
                e.Cancel = true;
        }

        /// <summary>
        /// After a price row is edited, that row is recalculated with rounding. If any table of the
        /// same product uses the edited table as its base, those dependent tables are recalculated
        /// from the new price. Only the first line carrying this product is searched.
        /// </summary>
        private void tableViewPV_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            ProdutoPreco produtoPreco = ((e.Row as ProdutoPreco));
            Movimento_Produto movProduto = itensObservableCollection.FirstOrDefault(i => i.Produto__Ide.Equals(produtoPreco.Produto__Ide));

            BLL.ProdutoPrecoBLL.recalculaPrecoComArredondamento(configReajustePrecoEntrada, produtoPreco);

            // The grid is refreshed only when dependent tables exist, because otherwise only the
            // edited row changed.
            if (movProduto.Produto__Precos.Any(i => i.TabelaPreco.TabelaBase__Ide.Equals(produtoPreco.TabelaPreco.Ide)))
            {
                BLL.ProdutoPrecoBLL.recalculeTabelaCalculaReajustePrecosEntrada(movProduto.Produto__Precos, produtoPreco.TabelaPreco.Ide, produtoPreco.PrecoNovo, movProduto.Produto.Preco_Decimal, configReajustePrecoEntrada);
                refreshGridProdutosMantendoItensSelecionados();
            }
        }

        private void biCopiarMarkup_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();
                // The source is the selected line's single price in the single-table layout, or
                // the row selected in gridControlPV otherwise.
                linhaSelecionada = tabelaUnica ? gridProdutos.getSelectedItem<Movimento_Produto>().ProdutoPrecoUnico : gridControlPV.getSelectedItem<ProdutoPreco>();

                if (linhaSelecionada == null)
                    throw new Exception("Selecione uma tabela");

                if (linhaSelecionada.isTabelaCalculada)
                    throw new Exception("Não é possível aplicar o markup de uma tabela calculada");

                // The selected table's MargemNovoCalc is copied to the same active table on every
                // line, and lines without that table are skipped. Example: if the selected table's
                // margin is 35, every line with that table gets 35, is recalculated with rounding,
                // and has its dependent tables recalculated.
                foreach (Movimento_Produto movProduto in itensObservableCollection)
                {
                    ProdutoPreco produtoPreco = movProduto.Produto.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(linhaSelecionada.TabelaPreco__Ide));
                    if (produtoPreco == null)
                        continue;

                    produtoPreco.MargemNovoCalc = linhaSelecionada.MargemNovoCalc;
                    BLL.ProdutoPrecoBLL.recalculaPrecoComArredondamento(configReajustePrecoEntrada, produtoPreco);

                    if (movProduto.Produto__Precos.Any(i => i.TabelaPreco.TabelaBase__Ide.Equals(linhaSelecionada.TabelaPreco__Ide)))
                    {
                        BLL.ProdutoPrecoBLL.recalculeTabelaCalculaReajustePrecosEntrada(movProduto.Produto__Precos, linhaSelecionada.TabelaPreco__Ide, produtoPreco.PrecoNovo, movProduto.Produto.Preco_Decimal, configReajustePrecoEntrada);
                        refreshGridProdutosMantendoItensSelecionados();
                    }
                }
                // In the single-table layout refresh again after the loop, since the loop
                // refreshes only for lines with dependent tables.
                if (tabelaUnica)
                    gridProdutos.RefreshData();

            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Runs on every close, including the one triggered by biFechar, and hands both the
        /// original and the working product lists to atualizaPrecoAjustados.
        /// </summary>
        private void ThemedWindow_Closing(object sender, CancelEventArgs e)
        {
            BLL.Produto_RemarcaPrecoBLL.atualizaPrecoAjustados(objOriginal.Produtos, obj.Produtos);
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Opens the help article for this window through AbrirNavegador.padrao.
            AbrirNavegador.padrao("https://ajuda.example/publico/post/reajuste-de-preco/024ec353-17e8-43a9-a762-668e424ec141");
        }

        /// <summary>
        /// The settings window is opened modelessly. configReajustePrecoEntrada is read only in the
        /// constructor, so settings saved there do not reach this already open window.
        /// </summary>
        private void callConfiguracao()
        {
            this.bStatus.resetContent();
            try
            {
                EntradaUI_ReajustarPrecosConfig entradaUI_ReajustarPrecosConfig = new EntradaUI_ReajustarPrecosConfig();
                entradaUI_ReajustarPrecosConfig.Show();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
