/*
 * Handles the promotion, combination classification, kit flags, charts and expiry-date parts of
 * the product editing window, all working on the product held in obj. Errors are shown in the
 * bStatus status bar instead of leaving the event handlers. Promotion price and discount fields
 * are kept in step by callCalculatePricePromocao, which takes the active price of the chosen price
 * table and asks ProdutoPromocaoBLL for the result; calcularDescontoValorPromocaoByPrecoFinal
 * works the other way, from a typed final price. Chart loading reads the product code on the UI
 * thread, runs two queries in parallel off it, and binds the results back through the Dispatcher.
 * Expiry dates are edited in a grid bound to an ObservableCollection rebuilt from the product's
 * active entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BLL;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Parameter;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using System.Threading.Tasks;
using DAL;
using System.Windows.Resources;
using System.Drawing.Imaging;
using System.Windows.Interop;
using System.Windows.Input;
using Util.Exceptions;
using Util.Enumerators;
using Util.Extensions;

#nullable enable

namespace MibeVio.Estoque
{
    public partial class ProdutoUI : DXRibbonWindow, INotifyPropertyChanged
        {

        /// <summary>
        /// Derives a value-only discount from the final price the user typed: the discount is the
        /// table price minus that final price. Example: table price 10.00 and typed price 8.50 give
        /// a value discount of 1.50 and a percentage of 0. If the typed price is zero, or is not
        /// below the table price, the final price and both discount fields are reset to 0.
        /// </summary>
        private void calcularDescontoValorPromocaoByPrecoFinal()
        {
            try
            {
                var tp = cbTabelaPromocao.SelectedItem as TabelaPreco;
                // Finds the product's active price for the selected table; when the product has no
                // price in that table, the default Preco of a new ProdutoPreco becomes the base.
                var precoProduto = obj.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(tp.Ide)) != null ? obj.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(tp.Ide)).Preco : new Entity.ProdutoPreco().Preco;
                // Both tests keep the computed discount strictly positive; a final price equal to
                // or above the table price would give a zero or negative discount.
                if (txtPromoPrecoCalculado.getDecimalValue().isGreaterThanZero() && (precoProduto - txtPromoPrecoCalculado.getDecimalValue()).isGreaterThanZero())
                {
                    // Retira o valor do tipo de desconto percentual, para setar o desconto apenas em valor
                    txtPromocaoDescontoPerc.EditValue = 0m;
                    txtPromocaoDescontoValor.EditValue = precoProduto - txtPromoPrecoCalculado.getDecimalValue();

                }
                else
                    txtPromoPrecoCalculado.EditValue = txtPromocaoDescontoValor.EditValue = txtPromocaoDescontoPerc.EditValue = 0m;

            }
            catch (Exception ex)
            {
                // Failures are written to the status bar with the full message chain instead of
                // being raised to the caller.
                bStatus.Content = ex.getCompleteExceptionMessage();
            }

        }
        /// <summary>
        /// Recomputes the promotion's final price from several inputs: the selected table's active
        /// price, the promotion type, the percentage and value discounts, and the txtPromocaoQtde
        /// and txtPromocaoQtdeAPagar quantities. Rounding uses the decimal places in
        /// txtPrecoDecimais when chkCasasDecimais is checked; otherwise it uses 2. It does nothing
        /// while no price table is selected.
        /// </summary>
        private void callCalculatePricePromocao()
        {
            try
            {
                if (cbTabelaPromocao.SelectedItem is not null)
                {
                    var tabelaprecoid = cbTabelaPromocao.SelectedItem as TabelaPreco;
                    var precoProduto = obj.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(tabelaprecoid.Ide)) != null ? obj.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(tabelaprecoid.Ide)).Preco : new Entity.ProdutoPreco().Preco;
                    var desc = txtPromocaoDescontoPerc.getDecimalValue();
                    var dv = txtPromocaoDescontoValor.getDecimalValue();
                    // The integer read from cbTipoPromocao is cast directly to
                    // ProdutoPromocao.TIPO, so the combo's values must correspond to that enum's
                    // members.
                    txtPromoPrecoCalculado.EditValue = ProdutoPromocaoBLL.calculaValorPromocao((ProdutoPromocao.TIPO)cbTipoPromocao.getIntValue(false), precoProduto, desc, dv, chkCasasDecimais.IsChecked.Value ? txtPrecoDecimais.getIntValue() : 2, txtPromocaoQtde.getDecimalValue(), txtPromocaoQtdeAPagar.getDecimalValue());
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }

        }
        /// <summary>
        /// A different price table means a different base price, so the promotion price is
        /// recalculated.
        /// </summary>
        private void cbTabelaPromocao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            callCalculatePricePromocao();
        }                
        /// <summary>
        /// Recalculates the final promotion price each time a key is released in the value-discount
        /// field.
        /// </summary>
        private void txtPromocaoDescontoValor_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                callCalculatePricePromocao();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.Message;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage(), "Erro");
            }
        }
        private void searchClassificacaoCombinado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the classification search with empty search text, restricted to the
                // COMBINACAO classification type.
                callSearchClassificao_Mercadologica(string.Empty, TIPO_CLASSIFICACAO.COMBINACAO);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }
        private void newClassificacaoCombinado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The classification editor is shown modally. Its dialog result is not checked;
                // its obj is taken only when its Ide is non-empty.
                using (Classificacao_MercadologicaUIs.Classificacao_MercadologicaUI Classificacao_MercadologicaUI = new Classificacao_MercadologicaUIs.Classificacao_MercadologicaUI())
                {
                    var result = Classificacao_MercadologicaUI.ShowDialog();
                    if (Classificacao_MercadologicaUI.obj.Ide.isNotEmpty())
                    {
                        selCombinado_Classificacao = Classificacao_MercadologicaUI.obj;
                        // The label shows the name that montaNomeClassificacaoMercadologica builds
                        // from the chosen classification.
                        lbltxtClassificacaoCombinacao.Label = montaNomeClassificacaoMercadologica(selCombinado_Classificacao);
                    }
                }

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }
        private void removeClassificacaoCombinado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing assigns a new Classificacao_Mercadologica rather than null, so
                // selCombinado_Classificacao is not left null by this handler.
                selCombinado_Classificacao = new Entity.Classificacao_Mercadologica();
                lbltxtClassificacaoCombinacao.Label = string.Empty;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }
        /// <summary>
        /// Resets the promotion entry fields for a new entry. With resetTipo true, it also moves
        /// the price table back to the first item. It checks chkTodos again and re-enables the
        /// promotion grid. The final recalculation brings txtPromoPrecoCalculado back in line with
        /// the cleared discount and quantity fields.
        /// </summary>
        private void clearFormPromocao(bool resetTipo = true)
        {
            if (resetTipo)
                cbTabelaPromocao.SelectedIndex = 0;

            grdPromocao.IsEnabled = true;
            txtNomeCampanha.EditValue = string.Empty;
            txtPromocaoQtdeMaxima.EditValue = null;
            txtDataINPromo.EditValue = null;
            txtDataFNPromo.EditValue = null;
            txtHoraINPromo.EditValue = null;
            txtHoraFNPromo.EditValue = null;
            chkTodos.IsChecked = true;
            txtPromocaoQtde.EditValue = null;
            txtPromocaoQtdeAPagar.EditValue = null;
            txtPromocaoDescontoPerc.EditValue = null;
            txtPromocaoDescontoValor.EditValue = null;
            callCalculatePricePromocao();
        }
        /// <summary>
        /// Keeps product-type options consistent with chkKit. When kit is checked, the scale group
        /// and the type flags are disabled and unchecked, and the two kit-only options are enabled.
        /// When it is unchecked, the flags are re-enabled, and the kit options are cleared and
        /// disabled. Only chkKit's current value is read, so every change applies the whole state
        /// again.
        /// </summary>
        private void chkKit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (chkKit.IsChecked is true)
            {
                grpBalanca.IsEnabled =
                chkFabricado.IsEnabled =
                chkDesagregado.IsEnabled =
                chkFracionado.IsEnabled =
                chkInsumo.IsEnabled =
                chkProdutoCouvert.IsEnabled =
                chkAdicional.IsEnabled =
                chkCombinado.IsEnabled =
                grpClassCombinado.IsEnabled = false;

                // The flags are cleared as well as disabled, so no conflicting option stays set
                // while the user cannot change it. chkExportarBalanca and chkConfirmarPeso are
                // cleared here even though only their group, grpBalanca, is disabled.
                chkExportarBalanca.IsChecked =
                chkConfirmarPeso.IsChecked =
                chkFabricado.IsChecked =
                chkDesagregado.IsChecked =
                chkFracionado.IsChecked =
                chkInsumo.IsChecked =
                chkProdutoCouvert.IsChecked =
                chkAdicional.IsChecked =
                chkCombinado.IsChecked = false;
                chkAlterarKit.IsEnabled = true;
                chkDesagruparKitVenda.IsEnabled = true;
            }
            else
            {
                // Re-enabling does not restore flags that were cleared when kit was turned on;
                // they stay unchecked.
                grpBalanca.IsEnabled =
                chkFabricado.IsEnabled =
                chkDesagregado.IsEnabled =
                chkFracionado.IsEnabled =
                chkInsumo.IsEnabled =
                chkProdutoCouvert.IsEnabled =
                chkAdicional.IsEnabled =
                chkCombinado.IsEnabled =
                grpClassCombinado.IsEnabled = true;

                chkAlterarKit.IsChecked = false;
                chkAlterarKit.IsEnabled = false;
                chkDesagruparKitVenda.IsChecked = false;
                chkDesagruparKitVenda.IsEnabled = false;
            }
        }
        private void chkAdicional_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The additional-items limit is editable only while chkAdicional is unchecked, and it
            // is forced to 0 whenever it is checked.
            txtMaxAdicionais.IsEnabled = !chkAdicional.IsChecked.Value;
            if (chkAdicional.IsChecked.Value)
                txtMaxAdicionais.EditValue = 0;
        }
        private void chkCombinado_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The maximum-combinations field is editable only for combined products; its value is
            // left as it is when the box is unchecked.
            txtMaxCombinacoes.IsEnabled = chkCombinado.IsChecked.Value;
        }
        private void DXRibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // WPF reports F10 as a system key, with Key set to System, so SystemKey is tested
            // instead of Key. Handled stays false so the key still reaches other handlers after
            // the margin is recalculated from the price.
            if (e.SystemKey == Key.F10)
            {
                ajustaMargemPeloPreco();
                e.Handled = false;
            }
        }
        private void btnGrade_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callGrade();
        }
        private void btnConfigurar_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callConfiguracao();
        }
        private void GcMovimento_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // In any column whose field name contains Data, a value whose text contains 01/01/1900
            // is shown as an empty cell.
            if (e.Column.FieldName.Contains("Data"))
                if (e.Value.ToString().Contains("01/01/1900"))
                    e.DisplayText = "";
        }
        private void gridPromocao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected promotion through ProdutoPromocaoBLL.removeItemPromocao
            // and refreshes the grid. The status text tells the user to save for the removal to be
            // kept. A selection error raised by getIdeFromSelectedItemAndValidateRow ends up in
            // the status bar.
            if (e.Key.Equals(Key.Delete))
                try
                {
                    ProdutoPromocaoBLL.removeItemPromocao(obj, gridPromocao.getIdeFromSelectedItemAndValidateRow("Ide"));
                    fillGridPromocao();
                    bStatus.Content = "A promoção foi removida. Não esqueça de Salvar.";
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.Message;
                }
        }


        private void biClonePromocao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callClonarPromocaoSelecionadosTransaction();
        }
        /// <summary>
        /// Copies this product's promotions to products picked in the search window. The search
        /// opens only after a Yes answer to a prompt warning that the target products' earlier
        /// promotions will be deleted. If any picked product is already in a campaign, an exception
        /// is thrown before clonarPromocaoTransaction runs, so nothing is copied.
        /// </summary>
        private void callClonarPromocaoSelecionadosTransaction()
        {
            try
            {
                bStatus.Content = string.Empty;
                // Stops cloning when the product has an active campaign promotion and
                // campanhaProduto is a class campaign.
                if (obj.Promocao_OnlyActive.Exists(i => i.isCampanhaPromocional() && campanhaProduto.isCampanhaPorClasse()))
                    throw new ExceptionFP("Não é possível clonar promoções de classe para outro produto.");

                if (WinUIMessageBox.Show(System.Windows.Window.GetWindow(this), "Tem certeza que deseja prosseguir?", "Para que as novas promoções sejam aplicadas,\n todas as promoções anteriores dos produtos selecionados serão excluídas.", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None).Equals(MessageBoxResult.Yes))
                {
                    using (ProdutoSearchUI ProdutoSearchUI = new ProdutoSearchUI(string.Empty, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, true))
                    {
                        var result = ProdutoSearchUI.ShowDialog();
                        if (result.Value)
                        {
                            superBuscaProdutoParameter = ProdutoSearchUI.superBuscaProdutoParameter;
                            var message = "Aguarde, carregando lista de produtos...";
                            // hideSplashScreen in the finally block runs on every exit, whether
                            // the copy succeeds, is cancelled or fails.
                            App.initializeSplashScreen(message);
                            // With no multi-selection, the single selectedObject is wrapped in a
                            // list. Example: an empty produtosSelecionados and selected product P
                            // give the list [P].
                            List<Produto> produtos = ProdutoSearchUI.produtosSelecionados.isEmpty() ? new() { ProdutoSearchUI.selectedObject } : ProdutoSearchUI.produtosSelecionados;
                            if (produtos.Exists(i => i.Promocao_OnlyActive.Exists(j => j.isCampanhaPromocional())))
                                throw new ExceptionFP("Um ou mais produtos escolhidos estão em campanha. Retire-os da campanha e tente novamente.");

                            ProdutoPromocaoBLL.clonarPromocaoTransaction(produtos, obj);
                            bStatus.Content = $"Copiado promoção no(s) produto(s).";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }
        /// <summary>
        /// Uses the same campaign check and confirmation as the selected-products clone. The
        /// targets are chosen by ProdutoPromocaoBLL.clonarPromocaoRelacionadoTransaction from obj
        /// itself, without a search dialog.
        /// </summary>
        private void callClonarPromocaoRelacionadosTransaction()
        {
            try
            {
                bStatus.Content = string.Empty;
                if (obj.Promocao_OnlyActive.Exists(i => i.isCampanhaPromocional() && campanhaProduto.isCampanhaPorClasse()))
                    throw new ExceptionFP("Não é possível clonar promoções de classe para outro produto.");

                if (WinUIMessageBox.Show(System.Windows.Window.GetWindow(this), "Tem certeza que deseja prosseguir?", "Para que as novas promoções sejam aplicadas,\n todas as promoções anteriores dos produtos selecionados serão excluídas.", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None).Equals(MessageBoxResult.Yes))
                {
                    var message = "Aguarde, carregando lista de produtos...";
                    App.initializeSplashScreen(message);

                    ProdutoPromocaoBLL.clonarPromocaoRelacionadoTransaction(obj);
                    bStatus.Content = $"Copiado promoção no(s) produto(s).";

                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Charts and tiles are queried by the product code, so the code box must not be empty.
        /// </summary>
        private void isValidForGrafico()
        {
            if (txtCodigo.DisplayText.isEmpty())
                throw new ExceptionFP("Grave ou encontre um produto para gerar os gráficos.");
        }
        /// <summary>
        /// Runs on a worker thread. The product code is read through Dispatcher.Invoke because WPF
        /// controls may be touched only on their UI thread. Parallel.Invoke runs the daily and
        /// hourly queries concurrently and returns after both finish, and only then are the charts
        /// bound on the UI thread at background priority.
        /// </summary>
        private void fillGraficoByData(Util.Collections.DateRangeVr dateRange)
        {
            var codigoProduto = string.Empty;
            Dispatcher.Invoke(new Action(() =>
            {
                codigoProduto = txtCodigo.DisplayText;
            }));

            dateRange.isValid();

            List<Movimento_Produto> produtosVenda = new List<Movimento_Produto>();
            List<Movimento_Produto> lhProdutosVenda = new List<Movimento_Produto>();

            Parallel.Invoke(
                () => produtosVenda = Movimento_ProdutoBLL.listGraficoDiarioVendaByProduto(dateRange, codigoProduto),
                () => lhProdutosVenda = Movimento_ProdutoBLL.listGraficoVendaByHora(dateRange, codigoProduto));

            Dispatcher.Invoke(new Action(() =>
            {
                chartEvolucaoDiaria.DataSource =
                    chartAno.DataSource = produtosVenda;
                // The day-of-week chart reuses the daily list, converted by convertChartDiaSemana,
                // so no third query is needed.
                chartDiaSemana.DataSource = Movimento_ProdutoBLL.convertChartDiaSemana(produtosVenda);
                chartHora.DataSource = lhProdutosVenda;
            }), System.Windows.Threading.DispatcherPriority.Background);

        }
        /// <summary>
        /// Being async void, it lets the button handlers start a load without waiting for it.
        /// Exceptions from the worker are rethrown at the await and shown in the status bar,
        /// because callers have no task through which to observe them.
        /// </summary>
        private async void doFillGraficoByData(Util.Collections.DateRangeVr dateRange)
        {
            try
            {
                await Task.Run(() => fillGraficoByData(dateRange));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        /// <summary>
        /// Although callers start it with Task.Run, the whole body, including the
        /// ProdutoBLL.cardGraficoProduto query, runs on the UI thread inside Dispatcher.Invoke.
        /// </summary>
        private void fillTiles()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                gridTilesGrafico.ItemsSource = ProdutoBLL.cardGraficoProduto(txtCodigo.DisplayText);
            }), System.Windows.Threading.DispatcherPriority.Background);

        }
        /// <summary>
        /// Validates the product code, then fills the tiles and the charts one after the other. The
        /// default chart range runs from midnight 90 days ago to today's date, because Date drops
        /// the time part at both ends.
        /// </summary>
        private async void fillGraphics()
        {
            try
            {
                isValidForGrafico();

                await Task.Run(() => fillTiles());

                await Task.Run(() => fillGraficoByData(new Util.Collections.DateRangeVr(DateTime.Now.AddDays(-90).Date, DateTime.Now.Date)));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void btnOkEvolucaoDiaria_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                isValidForGrafico();

                // Uses the dates typed in the two date editors as the chart range.
                doFillGraficoByData(new Util.Collections.DateRangeVr(txtDataINGraficoDiario.getDateTimeValue(), txtDataFNGraficoDiario.getDateTimeValue()));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void btn90DiasEvolucaoDiaria_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                isValidForGrafico();

                doFillGraficoByData(new Util.Collections.DateRangeVr(DateTime.Now.AddDays(-90).Date, DateTime.Now.Date));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void btnUmAnoEvolucaoDiaria_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                isValidForGrafico();

                doFillGraficoByData(new Util.Collections.DateRangeVr(DateTime.Now.AddYears(-1).Date, DateTime.Now.Date));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void btnTodoPeriodoEvolucaoDiaria_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                isValidForGrafico();

                // The whole-period range starts one day after Util.Tool.getDefaultDateTime(), so
                // the default date itself is not the start of the range.
                doFillGraficoByData(new Util.Collections.DateRangeVr(Util.Tool.getDefaultDateTime().AddDays(1), DateTime.Now.Date));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Builds a new collection from the product's active expiry entries, so entries marked as
        /// deleted drop out of the grid. itemsValidade is also the collection that
        /// tableValidade_ValidateCell searches for duplicate dates.
        /// </summary>
        private void fillGridProdutoValidade()
        {
            itemsValidade = new ObservableCollection<ProdutoValidade>(obj.ProdutoValidadeOnlyAtivo);
            gcValidade.ItemsSource = itemsValidade;
            gcValidade.RefreshData();
        }

        private void delValidade()
        {
            try
            {
                bStatus.Content = string.Empty;

                // Deletion is logical: each selected row's ProdutoValidade is found in
                // obj.ProdutoValidade by Ide, and its Status is set to ExcluidoLogico. When no
                // entry matches, the status is set on a new throwaway object, so that row changes
                // nothing. With no rows selected, an ExceptionFP asks the user to select one.
                if (tableValidade.Grid.GetSelectedRowHandles().Count().isGreaterThanZero())
                    Array.ForEach(tableValidade.Grid.GetSelectedRowHandles(), x => (obj.ProdutoValidade.FirstOrDefault(i => i.Ide.Equals(gcValidade.getGuidValueFromSelectedItem(x, "Ide"))) ?? new()).Status = Util.Enumerators.Registro.Status.ExcluidoLogico.toInt());
                else
                    throw new ExceptionFP("Selecione um registro.");

                fillGridProdutoValidade();

            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void gcValidade_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete acts only when no cell is being edited, so it does not compete with text
            // editing, and only when a row has focus.
            if (e.Key.Equals(Key.Delete) &&
                !tableValidade.IsEditing &&
                tableValidade.FocusedRowHandle != DataControlBase.InvalidRowHandle)
                delValidade();
        }
        private void tableValidade_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                // The duplicate lookup compares Validade against the edited date value.
                var checkProdutoValidade = itemsValidade.FirstOrDefault(i => i.Validade.Equals(e.Value)) ?? new();
                // Rejects null, the default date from Util.Tool.getDefaultDateTime() and
                // DateTime's minimum value 1/1/0001. Then a found entry with a non-empty Ide marks
                // the date as already entered, because the fallback new() is used when there is no
                // match.
                if (!(e.Value is not null && !e.Value.Equals(Util.Tool.getDefaultDateTime())) || e.Value.Equals(new DateTime(1, 1, 1))) throw new ExceptionFP("Insira uma data válida.");
                if (checkProdutoValidade.Ide.isNotEmpty()) throw new ExceptionFP("Essa data de validade já foi inserida.");
            }
            catch (Exception ex)
            {
                // On any failure, the row edit is cancelled and the reason is written to the
                // status bar.
                tableValidade.CancelRowEdit();
                e.Handled = true;
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
