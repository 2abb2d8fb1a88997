/*
 * Loads products, totals, status icons, service-order details and customer warnings into the
 * service-order window, saves it, and clears it back to defaults. Most methods read the shared
 * `movimento`, `selProduto`, `selComposicao` and `configTela` fields and write straight into
 * controls. `fillItemEdicao` sets `ideMovimentoProdutoParaAtualizar`, and `fillItem` tests that id
 * to decide whether to keep the loaded composition and complement. `saveForm` validates, persists
 * through `saveTransaction`, replaces `movimento` with the returned object and refreshes the
 * screen from it. `clearForm` builds fresh movements, resets every section and refills the form
 * with the default customer and operation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using Entity;
using Entity.Parameter;
using Util;
using Util.Extensions;
using BLL;
using static BLL.MovimentoBLL;
using static BLL.PermissionValidatorBLL;
using DevExpress.Xpf.Core.Native;
using static BLL.ProdutoBLL;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using Util.Exceptions;
using System.Windows.Markup;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class OrdemServicoUI : ThemedWindow, IComponentConnector
    {
        /// <summary>
        /// Fills the item-entry fields from `selProduto`, or zeroes them when no product code is
        /// selected. Any exception, including one from `isValidFillItem`, goes to the status bar
        /// and leaves the fields only partly filled.
        /// </summary>
        private void fillItem()
        {
            try
            {
                if (Util.Extensions.StringExtension.isNotEmpty(selProduto.Codigo))
                {
                    // Runs before any field is written, so if validation throws, the previous
                    // item's values stay on screen.
                    isValidFillItem();

                    txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial;
                    lblProduto__Nome.Label = selProduto.getNome;
                    TabelaPreco tabela = (TabelaPreco)cbxTabela.SelectedItem;

                    // A new item starts at quantity 1, so total and final below simply equal the
                    // unit price.
                    txtQtde.EditValue = "1";

                    var preco = selProduto.getPrecoTabela(tabela, true);
                    var mask_valor = selProduto.getMaskValor;
                    var mask_qtde = selProduto.getMaskQtde;
                    // The price is formatted with the product's own value mask, and total and
                    // final copy that displayed text.
                    txtValor_Unit.EditValue = preco.ToString(mask_valor);
                    txtValor_Total.EditValue = txtValor_Unit.DisplayText;
                    txtValor_Total.EditValue = txtValor_Total.DisplayText;
                    txtValor_Final.EditValue = txtValor_Unit.DisplayText;

                    // Stock is read for the logged-in user's branch and shown with the product's
                    // quantity mask.
                    estoqueAtual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, selProduto);
                    txtEstoqueAtual.EditValue = estoqueAtual.Qtde.ToString(selProduto.getMaskQtde);

                    // Runs when either percentage is positive: with a 0% discount and a 5%
                    // surcharge it still copies the 0 discount and runs `calculaDescontoValor`.
                    if (movimento.Cli_For.Desc_Percentual.isGreaterThanZero() || movimento.Cli_For.AcrescimoPercentual.isGreaterThanZero())
                    {
                        txtDesc_Perc.EditValue = movimento.Cli_For.Desc_Percentual;
                        calculaDescontoValor();
                    }
                    else
                    {
                        // A customer with no discount and no surcharge gets both discount fields
                        // reset, so nothing from a previous item carries over.
                        txtDesc_Valor.EditValue = decimal.Zero;
                        txtDesc_Perc.EditValue = decimal.Zero;
                    }

                    txtCodigo.SelectAll();
                    // Masks are set after the values, so earlier writes were not parsed under
                    // them.
                    txtQtde.Mask = mask_qtde;
                    txtValor_Unit.Mask = mask_valor;

                    if (selProduto.Fabricado)
                    {
                        // Loads the default composition only for a new item with none loaded yet,
                        // so an edited item keeps the composition from `fillItemEdicao`.
                        if (ideMovimentoProdutoParaAtualizar.isEmpty() && selComposicao.Ide.isEmpty())
                            selComposicao = ProdutoComposicaoBLL.getByProdutoToLight(selProduto.Ide);

                        // Equivalent to "does not lower stock and allows changes":
                        // `BaixarEstoque`=false and `AlterarComposicao`=true gives Visible, and
                        // any other pair gives Collapsed.
                        btnAlteraComposicao.Visibility = !(selComposicao.BaixarEstoque || !selComposicao.AlterarComposicao) ? Visibility.Visible : Visibility
                            .Collapsed;

                    }
                    else
                    {
                        // Non-manufactured products get an empty composition, so no old one stays
                        // attached.
                        selComposicao = new ProdutoComposicao();
                        btnAlteraComposicao.Visibility = Visibility.Collapsed;
                    }

                    // The complement is cleared only for a new item; an edited item keeps the text
                    // loaded by `fillItemEdicao`.
                    if (ideMovimentoProdutoParaAtualizar.isEmpty())
                        strComplemento = string.Empty;

                    //verifica se depois de mostrar composição o usuario pode alterar os impostos
                    btnAlteraImposto.Visibility = selProduto.PermiteAlterarImposto ? Visibility.Visible : Visibility.Collapsed;
                    btnComplemento.Visibility = selProduto.Complemento ? Visibility.Visible : Visibility.Collapsed;
                    // Raised only after every field above has been written.
                    _handler = true;
                    txtQtde.selectAllAndFocus();
                }
                else
                {
                    // "f0" is the .NET fixed-point format with no decimals, so the empty state
                    // shows whole zeros.
                    txtQtde.Mask = "f0";
                    txtQtde.Text = "0";
                    txtValor_Unit.Text = "0";
                    txtValor_Total.Text = "0";
                    txtDesc_Valor.EditValue = decimal.Zero;
                    txtDesc_Perc.EditValue = decimal.Zero;
                    txtValor_Final.Text = "0";
                    txtEstoqueAtual.EditValue = "0";

                    lblProduto__Nome.Label = string.Empty;
                    txtCodigo.Text = string.Empty;
                    lblCodigo.Label = "Código";
                }

                // Runs in both branches, so unit-price editing always follows the screen setting.
                txtValor_Unit.IsEnabled = configTela.ProdAlteraPreco;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows the stock and financial status icons with their dates, then locks fields that can
        /// no longer be edited.
        /// </summary>
        private void fillIconEfetivado()
        {
            // Both icons start hidden, so an icon from a previously loaded movement never stays on
            // screen.
            imgEfetivado_Estoque.Visibility = Visibility.Collapsed;
            imgEfetivado_Financ.Visibility = Visibility.Collapsed;

            #region Desefetivado

            // A reversed movement shows the same two icons with different images, and both
            // tooltips use the reversal date.
            if (movimento.Desefetivado)
            {
                // The stock icon needs at least one entry/exit product as well as the stock flag.
                if (movimento.ProdutosOnlyEntradaSaida.Any() && movimento.EfetivadoEstoque)
                {
                    imgEfetivado_Estoque.Visibility = Visibility.Visible;
                    imgEfetivado_Estoque.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri(@"SvgImages\Business Objects\BO_Price_Item.svg"), null);
                    imgEfetivado_Estoque.ToolTip = "Desefetivado Estoque em " + movimento.Desefetivado_Data.toStringDateTimeOrEmpty();
                }

                if (movimento.EfetivadoFinanceiro)
                {
                    imgEfetivado_Financ.Visibility = Visibility.Visible;
                    imgEfetivado_Financ.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri(@"SvgImages\Outlook Inspired\BuyNow.svg"), null);
                    imgEfetivado_Financ.ToolTip = "Desefetivado Financeiro em " + movimento.Desefetivado_Data.toStringDateTimeOrEmpty();
                }

                #endregion
            }
            else
            {
                #region Efetivado

                if (movimento.ProdutosOnlyEntradaSaida.Any() && movimento.EfetivadoEstoque)
                {
                    imgEfetivado_Estoque.Visibility = Visibility.Visible;
                    imgEfetivado_Estoque.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri(@"SvgImages\Business Objects\BO_Security_Permission_Type.svg"), null);
                    // The `Any()` check above guarantees `Max` has items; the tooltip shows the
                    // latest stock date among those products.
                    imgEfetivado_Estoque.ToolTip = "Efetivado Estoque em " + movimento.ProdutosOnlyEntradaSaida.Max(i => i.Efetivado_Estoque_Data).toStringDateTimeOrEmpty();
                }

                if (movimento.EfetivadoFinanceiro)
                {
                    imgEfetivado_Financ.Visibility = Visibility.Visible;
                    imgEfetivado_Financ.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri(@"SvgImages\Icon Builder\Travel_CurrencyExchange.svg"), null);
                    imgEfetivado_Financ.ToolTip = "Efetivado Financeiro em " + movimento.EfetivadoFinanceiroData.toStringDateTimeOrEmpty();
                }

                #endregion
            }

            // Runs after the icons so the editable state matches the status just shown.
            bloqueiaCamposParaMovimentosNaoEditaveis();

            App.DoEvents();
        }

        /// <summary>
        /// Loads an existing line into the entry fields for editing and records its id, which
        /// `fillItem` and later saving use to tell edits from new items.
        /// </summary>
        private void fillItemEdicao(Movimento_Produto movimentoProduto)
        {
            ideMovimentoProdutoParaAtualizar = movimentoProduto.Ide;
            strComplemento = movimentoProduto.Complemento;
            selComposicao = movimentoProduto.Composicao;
            // The price uses `selProduto`'s mask, while the quantity mask below comes from the
            // line's own product.
            txtValor_Unit.EditValue = movimentoProduto.Valor_Unit.ToString(selProduto.getMaskValor);
            txtQtde.EditValue = movimentoProduto.Qtde;
            txtQtde.Mask = movimentoProduto.Produto.getMaskQtde;
            txtDesc_Valor.EditValue = movimentoProduto.Desc_Valor;
            txtValor_Total.EditValue = movimentoProduto.Valor_Total;
            txtValor_Final.EditValue = movimentoProduto.Valor_Final;

            // The stored line keeps the discount value, so the percentage field is derived from it
            // here.
            calculaDescontoPercentual();
        }

        /// <summary>
        /// Recomputes total and final from quantity, unit price, discount percentage and the
        /// customer's surcharge percentage.
        /// </summary>
        private void fillItemCalculate(bool recalcDesconto = false)
        {
            try
            {
                // Passed by ref. `ProdutoBLL.fillItemCalculate` may change it, but it is written
                // back to the field only when `recalcDesconto` is true.
                var _desc_valor = txtDesc_Valor.getDecimalValue();
                decimal _total, _final;

                ProdutoBLL.fillItemCalculate(txtQtde.getDecimalValue(), txtValor_Unit.getDecimalValue(), txtDesc_Perc.getDecimalValue(),
                    movimento.Cli_For.AcrescimoPercentual, ref _desc_valor, out _total, out _final, recalcDesconto);

                if (recalcDesconto)
                    txtDesc_Valor.EditValue = _desc_valor.toStringFormat(2);

                // Total and final are always shown with two decimals, whatever the product's value
                // mask.
                txtValor_Total.EditValue = _total.toStringFormat(2);
                txtValor_Final.EditValue = _final.toStringFormat(2);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows the service-order panel with its number, tinted with the order status colour. A
        /// movement without an OS record hides the panel.
        /// </summary>
        private void fillBorderOS()
        {
            if (movimento.Movimento_OS.Ide.isEmpty())
                lycOS.Visibility = Visibility.Collapsed;
            else
            {
                lycOS.Visibility = Visibility.Visible;
                txtNumOS.Text = movimento.Movimento_OS.Codigo_OS.ToString();

                Brush colorBrush;
                if (movimento.Movimento_OS.OS_Situacao.Cor.isNotEmpty())
                {
                    // `ColorConverter` accepts hex strings like "#FF0000" or named colours like
                    // "Red"; an unparseable value throws, and this method does not catch it.
                    var color = (Color)ColorConverter.ConvertFromString(movimento.Movimento_OS.OS_Situacao.Cor);
                    colorBrush = new SolidColorBrush(color);
                }
                else
                    colorBrush = Brushes.Black;

                // The chained assignment gives the same brush to both borders and both text
                // backgrounds.
                borderNumOS.BorderBrush = borderOS.BorderBrush = txtOS.Background = txtNumOS.Background = colorBrush;
            }
        }

        /// <summary>
        /// Shows the customer's note when `Cli_ForBLL.isValidCallObsCliente` allows it.
        /// </summary>
        private void fillClienteObs()
        {
            if (Cli_ForBLL.isValidCallObsCliente(movimento, configTela.ExibirObsCliente, isWindowClosing, clientePadrao))
            {
                // Queued at SystemIdle, so the message box opens after pending window work and
                // does not block the caller.
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => { MessageBox.Show(movimento.Cli_For.Obs); }));
            }
        }

        /// <summary>
        /// Shows the customer's available credit in green or red when credit checks are on.
        /// </summary>
        private void fillLimiteDisponivel()
        {
            try
            {
                // The status and the panel are reset first, so a customer who fails the checks
                // leaves no stale limit shown.
                bStatus.resetContent();
                llyLimite.Visibility = Visibility.Collapsed;

                // Skipped for the customer whose code equals 1, as well as when either screen
                // setting is off.
                if (configTela.VerificarLimiteCredito && configTela.IsExibirLimiteCredito() && !movimento.Cli_For.Codigo.Equals(1))
                {
                    var limite_diponivel = Financeiro_ContaBLL.getTotalLimiteCreditoDisponivel(movimento.Cli_For);
                    // A zero result keeps the panel hidden, so the green branch below is only ever
                    // reached with a positive value.
                    if (limite_diponivel.isNotZero())
                    {
                        llyLimite.Visibility = Visibility.Visible;

                        llyLimite.ToolTip = "Limite disponível.\nLimite total: " + movimento.Cli_For.Limite_Credito.toCurrencyString();
                        lblLimite.Label = limite_diponivel.toCurrencyString();
                        llyLimite.Background = limite_diponivel.isGreaterThanEqualToZero() ? new SolidColorBrush(Colors.Green) : new SolidColorBrush(Colors.Red);
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillContasEmAberto()
        {
            try
            {
                bStatus.resetContent();
                // Both conditions must hold; the overdue check receives the default customer's id
                // along with the current customer.
                btnContaEmAberto.Visibility = configTela.VerificarContasVencidas && Cli_ForBLL.checkEmAtrasoByBridge(movimento.Cli_For, clientePadrao.Ide) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Every control ends with the same value, `movimento.isNotEfetivado()`, passed down the
        /// chain one control at a time.
        /// </summary>
        private void setLayoutEnabled()
        {
            cbxPrioridade.IsEnabled = cbxSituacaoOS.IsEnabled = movimento.isNotEfetivado();
            txtConclusao.IsEnabled = cbxSituacaoOS.IsEnabled;
            cbxTipoOS.IsEnabled = txtConclusao.IsEnabled;
            lblData.IsEnabled = cbxTipoOS.IsEnabled;
            txtCadastroOS.IsEnabled = lblData.IsEnabled;
            txtPrevisao.IsEnabled = txtCadastroOS.IsEnabled;
            txtResponsavel.IsEnabled = txtPrevisao.IsEnabled;
            cbxTabela.IsEnabled = txtResponsavel.IsEnabled;
            fieldVendedor2MovimentoProduto.IsEnabled = cbxTabela.IsEnabled;
            fieldVendedorMovimentoProduto.IsEnabled = fieldVendedor2MovimentoProduto.IsEnabled;
            fieldVendedor2Movimento.IsEnabled = fieldVendedorMovimentoProduto.IsEnabled;
            fieldVendedorMovimento.IsEnabled = fieldVendedor2Movimento.IsEnabled;
            lgDadosClientes.IsEnabled = fieldVendedorMovimento.IsEnabled;
            grpPersonalizados.IsEnabled = lgDadosClientes.IsEnabled;
            lgProblemaRelatado.IsEnabled = grpPersonalizados.IsEnabled;
            lbProblemaEncontrado.IsEnabled = lgProblemaRelatado.IsEnabled;
            grpFecharOS.IsEnabled = lbProblemaEncontrado.IsEnabled;
        }

        /// <summary>
        /// Loads the related product and service movements only for a saved service order;
        /// otherwise the previous values stay.
        /// </summary>
        private void carregarMovimentoFilho()
        {
            if (movimento.isOrdemServico() && movimento.Ide.isNotEmpty())
            {
                movFilhoProduto = MovimentoBLL.getDadosNFParaMovRelacionado(movimento.Ide);
                movFilhoServico = MovimentoBLL.getDadosNFParaMovServicoRelacionado(movimento.Ide);
            }
        }

        /// <summary>
        /// Blocks adding a service item while billing data is pending and the tax setup computes
        /// the ISS percentage automatically.
        /// </summary>
        private void checkFaturamentoPendente(Movimento mov, Produto prod)
        {
            if (prod.isServico() && Login.get.FaturamentoPendente)
            {
                var clasImpostOper = ClasseImpostoOperacaoBLL.get(prod.ClasseImposto.Ide, mov.Operacao.Codigo, mov.Cli_For.UF);
                if (clasImpostOper.CalculoAutomaticoIssPerc)
                {
                    var ui = new MibeVio.Estoque.ImpostoUIs.TabelaSimplesNacionalFaturamentoUI() { Owner = this };
                    // The modal dialog lets the user fill in the billing data, and the flag is
                    // read again after it closes.
                    ui.ShowDialog();

                    // If the data is still pending, the exception stops the caller from adding the
                    // product.
                    if (Login.get.FaturamentoPendente)
                        throw new ExceptionFP("Não é possivel lançar esse produto com dados do faturamento pendente.");
                }
            }
        }

        /// <summary>
        /// Validates, saves and refreshes the window. Any failure stops before or during the save
        /// and only shows its message.
        /// </summary>
        private void saveForm()
        {
            try
            {
                bStatus.Content = "Aguarde enviando...";

                // Commits any grid row still being edited so its values are included in the save.
                tableView1.UpdateRow();

                App.DoEvents();

                #region Valida Permissao FP

                // Seller checks, the permission check and the editable-movement check each throw
                // to abort the save before anything is written.
                verificaVendedor();
                verificaVendedor2();

                PermissionValidatorBLL.valPermissao(Tela.TelaOrdemServico, Entity.Enumerators.PermissionValidatorEnumerators
                    .TipoPermissionEnumerator.Gravar);

                #endregion

                #region Verifica se o movimento pode ser alterado

                validMovimentoEfetivadoOuMesclado(movimento);

                #endregion

                // With no price table selected, the name comes from an empty `TabelaPreco`.
                movimento.Tabela_Preco = ((TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco()).Nome;
                movimento.Tipo_Operacao = movimento.Operacao.Tipo;
                setFreteCliente(movimento);

                if (movimento.isOrdemServico())
                {
                    // The OS fields are copied onto `Movimento_OS` only for service orders, and
                    // before the save so they are stored with it.
                    CamposOrdemServicoParaSalvarParameter _paramCampos = fillCamposOsParaSalvar();

                    movimento.Movimento_OS.fillCamposOrdemServicoParaSalvar(_paramCampos);
                }

                // The returned movement replaces the field, so the labels below show the values
                // assigned by the save.
                movimento = saveTransaction(movimento, true, false, true, default(Movimento.LIBERAR_MOVIMENTO), configTela.VerificarEstoque, false, true, null);

                lblSequencia.Label = movimento.Sequencia.ToString();
                lblData.Label = movimento.Data.toStringDateOrEmpty();
                lblCodigoOS.Label = movimento.Movimento_OS.Codigo_OS.emptyIfZero();
                txtCadastroOS.EditValue = movimento.Movimento_OS.Cadastro_Data.toDateTimeOrNull();
                bloqueiaCamposParaMovimentosNaoEditaveis();
                fillListProdutos();
                fillIconEfetivado();
                fillBorderOS();
                // Cleared only after a successful save; on failure the form stays marked as
                // changed.
                blnAlterado = false;

                bStatus.Content = "Gravado com sucesso!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reads the current OS header, dates, problem texts and ten custom fields from the
        /// controls into one parameter object.
        /// </summary>
        private CamposOrdemServicoParaSalvarParameter fillCamposOsParaSalvar()
        {
            return new CamposOrdemServicoParaSalvarParameter
            {
                Responsavel = txtResponsavel.getStringValue(),
                Prioridade = cbxPrioridade.getIntValue(false),
                DataPrevisaoConclusao = txtPrevisao.getDateTimeValue(),
                DataConclusao = txtConclusao.getDateTimeValue(),
                DataRetirada = txtDataRetirada.getDateTimeValue(),
                DataCadastro = txtCadastroOS.getDateTimeValue(),
                RetiradoPor = txtRetiradoPor.getStringValue(),
                ProblemaEncontrado = txtProblemaEncontrado.getStringValue(),
                ProblemaRelatado = txtProblemaRelatado.getStringValue(),
                DescricaoEquip = txtDescricaoEqpto.getStringValue(),
                OsTipo = cbxTipoOS.toObj<OS_Tipo>(),
                OsSituacao = cbxSituacaoOS.toObj<OS_Situacao>(),
                #region Campos personalizados para salvar
                Campo1 = txtCampo1.getStringValue(),
                Campo2 = txtCampo2.getStringValue(),
                Campo3 = txtCampo3.getStringValue(),
                Campo4 = txtCampo4.getStringValue(),
                Campo5 = txtCampo5.getStringValue(),
                Campo6 = txtCampo6.getStringValue(),
                Campo7 = txtCampo7.getStringValue(),
                Campo8 = txtCampo8.getStringValue(),
                Campo9 = txtCampo9.getStringValue(),
                Campo10 = txtCampo10.getStringValue()
                #endregion
            };
        }

        /// <summary>
        /// Resets the window to a new service order with the default seller, operation, customer
        /// and OS type.
        /// </summary>
        private void clearForm()
        {
            tableView1.CanCancelRowChanges();
            // Fresh objects replace the old ones, so nothing from the previous order stays shared
            // with the new one.
            movimento = new Movimento();
            movFilhoProduto = new Movimento();
            movFilhoServico = new Movimento();
            movimento.Vendedor = vendedorPadrao;
            movimento.Operacao = operacaoPadrao;
            fieldVendedorMovimento.clearContent();
            fieldVendedor2MovimentoProduto.clearContent();
            // The product-level second seller is visible only when a second seller is enabled and
            // changing the seller does not rewrite the product lines.
            lyVendedor2Movimento.SetVisible(configTela.HabilitarVendedor2);
            lyVendedor2MovimentoProduto.SetVisible(configTela.HabilitarVendedor2 && !configTela.TrocarVendedorAlteraMovProd);
            lyVendedorMovimentoProduto.SetVisible(!configTela.TrocarVendedorAlteraMovProd);
            clearVendedores();

            btnAlteraComposicao.Visibility = Visibility.Collapsed;
            btnAlteraImposto.Visibility = Visibility.Collapsed;
            btnComplemento.Visibility = Visibility.Collapsed;
            imgEfetivado_Estoque.Visibility = Visibility.Collapsed;
            imgEfetivado_Financ.Visibility = Visibility.Collapsed;
            lgpClientesComissao1.Visibility = configTela.HabilitarClienteComissionado1 ? Visibility.Visible : Visibility.Collapsed;
            lgpClientesComissao2.Visibility = configTela.HabilitarClienteComissionado2 ? Visibility.Visible : Visibility.Collapsed;

            // The whole commissioned-customer section is hidden when both groups are off; this
            // method never makes it visible again.
            if (lgpClientesComissao1.Visibility.Equals(Visibility.Collapsed) && lgpClientesComissao2.Visibility.Equals(Visibility.Collapsed))
                lbClientesComissionados.Visibility = Visibility.Collapsed;

            imgContato.Visibility = Visibility.Collapsed;
            clearProduto();
            clearGeral();
            clearCamposPersonalizados();
            clearDadosCliente();
            clearOutrosCampos();
            clearListMovimentosImportados();

            // Runs after the defaults are set on `movimento`, passing the same operation and
            // seller.
            MovimentoBLL.clearMovimentoToSaida(movimento, operacaoPadrao, vendedorPadrao);
            changeCliente(clientePadrao);

            // The default customer is set first so `fillForm` shows its data.
            fillForm();

            // Uses the configured default OS type, or an empty one when no loaded type matches its
            // id.
            cbxTipoOS.SelectedItem = tiposOS.Find(i => i.Ide.Equals(configTela.TipoOrdemServicoPadrao__Ide)) ?? new OS_Tipo();

            setFocoPadrao();
        }

        /// <summary>
        /// Clears the general header fields and selects the first item of the table, priority and
        /// status lists.
        /// </summary>
        private void clearGeral()
        {
            //Geral
            txtOperacao.EditValue = lblOperacao__Nome.Label = lblSequencia.Label = txtResponsavel.EditValue = lblData.Label =
                lblCodigoOS.Label = txtCadastroOS.EditValue = txtPrevisao.EditValue = txtConclusao.EditValue = string.Empty;
            // Index 0 selects the first entry of each list rather than leaving none selected.
            cbxTabela.SelectedIndex = cbxPrioridade.SelectedIndex = cbxSituacaoOS.SelectedIndex = 0;
            clearVendedores();
        }
    }
}
