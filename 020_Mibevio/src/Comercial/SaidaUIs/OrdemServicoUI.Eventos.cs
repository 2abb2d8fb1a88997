/*
 * Drives the service-order window. It copies the shared `movimento` object into the order header,
 * the combos, the ten configurable custom fields, the two commission-client slots and the item
 * grid, and it routes toolbar clicks, buttons and function keys to the window's operation methods.
 * Filling runs in a fixed order: the type and situation lists are loaded into the `tiposOS` and
 * `situacaoOS` fields before any item is selected from them. `fillCampoPersonalizadoOS` stores
 * `osConfig`, which the custom-field-1 handlers later read. Grid contents and totals both depend
 * on `tipoProduto`, so `fillListProdutos` always finishes by calling `calcTotalNota`.
 */
using BLL;
using BLL.Configs;
using BLL.Tef;
using Entity;
using Entity.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Entity.Enumerators.ConfiguracaoEnumerators.SaidaEnumerators;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class OrdemServicoUI : ThemedWindow
    {

        #region "OS"
        /// <summary>
        /// Fills the service-order header from `movimento.Movimento_OS`. The combos are loaded
        /// first because the selections below search the lists that loading stores.
        /// </summary>
        private void fillOutrosCampos()
        {
            fillComboTipoOS();
            fillComboSituacaoOS();

            taiProdutos.IsTabStop = true;
            lblCodigoOS.Label = movimento.Movimento_OS.Codigo_OS.emptyIfZero();
            // A movement with an empty Ide has not been saved yet, so it starts in the situation
            // configured as the default for opening. A saved one shows the situation it has
            // stored.
            Guid situacaoOs = movimento.Ide.isNotEmpty() ? movimento.Movimento_OS.OS_Situacao.Ide : configTela.SituacaoPadrao_Abertura_OS;
            // Only active situations are in `situacaoOS`. If the wanted Ide is not in that list,
            // Find returns the default and the combo shows no selection.
            cbxSituacaoOS.SelectedItem = situacaoOS.Find(i => i.Ide.Equals(situacaoOs));
            cbxTipoOS.SelectedItem = tiposOS.Find(i => i.Ide.Equals(movimento.Movimento_OS.OS_Tipo.Ide));
            // Priority is matched by its string form against the combo's values, not by index.
            cbxPrioridade.selectIndexFromStringValue(movimento.Movimento_OS.Prioridade.ToString());
            txtResponsavel.EditValue = movimento.Movimento_OS.Responsavel;
            txtCadastroOS.EditValue = movimento.Movimento_OS.Cadastro_Data.toDateTimeOrNull();
            txtPrevisao.EditValue = movimento.Movimento_OS.Data_Prevista_Conclusao.toDateTimeOrNull();
            txtConclusao.EditValue = movimento.Movimento_OS.Data_Conclusao.toDateTimeOrNull();
            txtProblemaRelatado.EditValue = movimento.Movimento_OS.Problema_Relatado;
            txtProblemaEncontrado.EditValue = movimento.Movimento_OS.Problema_Encontrado;
            txtDataRetirada.EditValue = movimento.Movimento_OS.Data_Retirada.toDateTimeOrNull();
            txtRetiradoPor.EditValue = movimento.Movimento_OS.Retirado_Por;
            txtDescricaoEqpto.EditValue = movimento.Movimento_OS.Descricao_Equip;

            // Runs last. It also loads `osConfig`, which the custom-field-1 lookups depend on.
            fillCampoPersonalizadoOS();
        }

        private void fillComboTipoOS()
        {
            // Kept in a field so that `fillOutrosCampos` and `preencherUltimoOs_Click` can Find
            // the selected type by Ide.
            tiposOS = OS_TipoBLL.list("");
            cbxTipoOS.ItemsSource = tiposOS;
        }

        private void fillComboSituacaoOS()
        {
            // Only active situations are offered. See the matching note in `fillOutrosCampos`.
            situacaoOS = OS_SituacaoBLL.listOnlyAtivos();
            cbxSituacaoOS.ItemsSource = situacaoOS;
        }

        /// <summary>
        /// Rebinds the item grid to the subset chosen by `tipoProduto`. Servicos shows only service
        /// items, Produto shows only non-service items, and any other value binds the whole
        /// `ProdutosOnlyEntradaSaida` collection.
        /// </summary>
        private void fillListProdutos()
        {
            switch (tipoProduto)
            {
                case Enumerators.TipoBuscaProduto.Servicos:
                    // ToList binds a snapshot. Items added later appear only when this method runs
                    // again.
                    gridControl.ItemsSource = movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isServico()).ToList();
                    break;
                case Enumerators.TipoBuscaProduto.Produto:
                    gridControl.ItemsSource = movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isNotServico()).ToList();
                    break;
                default:
                    gridControl.ItemsSource = movimento.ProdutosOnlyEntradaSaida;
                    break;
            }

            MovimentoBLL.fillColorBaixaParcialEfetivado(movimento);

            gridControl.RefreshData();
            // Moves to the last row so that a newly added item is in view.
            gridControl.View.MoveLastRow();
            // Any refill counts as a change to the form.
            blnAlterado = true;
            calcTotalNota();
        }

        /// <summary>
        /// Recomputes the movement totals, then shows the total, caption and quantity for the
        /// current grid filter. Example: services worth 50 and 30 and one product worth 20 show 80
        /// under Servicos, 20 under Produto, and `Total_Final` otherwise.
        /// </summary>
        private void calcTotalNota()
        {
            // Must run before the sums below so that each item's `Valor_Final` and the movement's
            // `Total_Final` are current.
            movimento.calcTotais();

            string strCaptionTotal;
            decimal totalFinal;
            string strQtdeTotal;

            switch (tipoProduto)
            {
                case Enumerators.TipoBuscaProduto.Servicos:
                    totalFinal = movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isServico()).Sum(i => i.Valor_Final);
                    strCaptionTotal = "Total de serviços";
                    strQtdeTotal = movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isServico()).Sum(i => i.getQtde).toString();
                    break;
                case Enumerators.TipoBuscaProduto.Produto:
                    totalFinal = movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isNotServico()).Sum(i => i.Valor_Final);
                    strCaptionTotal = "Total de produtos";
                    strQtdeTotal = movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isNotServico()).Sum(i => i.getQtde).toString();
                    break;
                default:
                    totalFinal = movimento.Total_Final;
                    strCaptionTotal = "Total";
                    strQtdeTotal = movimento.getQtde_Total;
                    break;
            }

            // The "n" format gives grouped digits with two decimals in the current culture.
            lblTotal_Final.Label = totalFinal.ToString("n");
            lblTotal.Label = strCaptionTotal;
            lblQtdeFinal.Label = strQtdeTotal;
            // The operation can only be changed while the movement has no items at all, whatever
            // the grid filter shows.
            txtOperacao.IsEnabled = movimento.Produtos.isEmpty();
        }
        /// <summary>
        /// Loads the movement found by the value typed in custom field 1. Nothing happens when that
        /// field is empty.
        /// </summary>
        private void preencherUltimoOs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtCampo1.getStringValue().isNotEmpty())
                {
                    // The value is read into a local before clearForm runs, so the lookup uses
                    // what the user typed.
                    string numeroOS = txtCampo1.getStringValue();
                    clearForm();
                    // Matches against the field configured as `osConfig.Campo1`, which
                    // `fillCampoPersonalizadoOS` has loaded.
                    MovimentoBLL.fillMovimentoByCampoPersonalizado(movimento, osConfig.Campo1, numeroOS);
                    fillForm();
                    txtResponsavel.EditValue = movimento.Movimento_OS.Responsavel;
                    cbxTipoOS.SelectedItem = tiposOS.Find(i => i.Ide.Equals(movimento.Movimento_OS.OS_Tipo.Ide));
                    cbxPrioridade.selectIndexFromStringValue(movimento.Movimento_OS.Prioridade.ToString());
                }
            }
            catch (Exception ex)
            {
                // Failures are shown in the status bar instead of propagating out of the click
                // handler.
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Collapses all ten custom-field items, then lets the configuration reveal and fill each
        /// one from the stored OS values. The items are passed by ref so the business layer can
        /// adjust both the layout item and its editor.
        /// </summary>
        private void fillCampoPersonalizadoOS()
        {
            llyCampo1.Visibility = llyCampo2.Visibility = llyCampo3.Visibility = llyCampo4.Visibility = llyCampo5.Visibility =
                llyCampo6.Visibility = llyCampo7.Visibility = llyCampo8.Visibility = llyCampo9.Visibility = llyCampo10.Visibility = Visibility.Collapsed;
            osConfig = DadosOSConfigBLL.get();

            // Field 1 uses the button-edit variant, whose button and Down key open the history
            // search.
            DadosOSConfigBLL.customizeControlePersonalizadoButtonEditOS(ref llyCampo1, ref txtCampo1, osConfig.Campo1, movimento.Movimento_OS.Campo1);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo2, ref txtCampo2, osConfig.Campo2, movimento.Movimento_OS.Campo2);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo3, ref txtCampo3, osConfig.Campo3, movimento.Movimento_OS.Campo3);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo4, ref txtCampo4, osConfig.Campo4, movimento.Movimento_OS.Campo4);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo5, ref txtCampo5, osConfig.Campo5, movimento.Movimento_OS.Campo5);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo6, ref txtCampo6, osConfig.Campo6, movimento.Movimento_OS.Campo6);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo7, ref txtCampo7, osConfig.Campo7, movimento.Movimento_OS.Campo7);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo8, ref txtCampo8, osConfig.Campo8, movimento.Movimento_OS.Campo8);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo9, ref txtCampo9, osConfig.Campo9, movimento.Movimento_OS.Campo9);
            DadosOSConfigBLL.customizeControlePersonalizadoTextEditOS(ref llyCampo10, ref txtCampo10, osConfig.Campo10, movimento.Movimento_OS.Campo10);

            // Must follow the customizations, because group visibility is derived from the items
            // they made visible.
            hideCamposPersonalizados();
        }

        /// <summary>
        /// Shows the custom-field group when at least one item is Visible and collapses it
        /// otherwise, so an empty group takes no space.
        /// </summary>
        private void hideCamposPersonalizados()
        {
            if (layoutItemIsVisible(llyCampo1) || layoutItemIsVisible(llyCampo2) || layoutItemIsVisible(llyCampo3) || layoutItemIsVisible(llyCampo3) ||
                layoutItemIsVisible(llyCampo4) || layoutItemIsVisible(llyCampo5) || layoutItemIsVisible(llyCampo6) || layoutItemIsVisible(llyCampo7) ||
                layoutItemIsVisible(llyCampo8) || layoutItemIsVisible(llyCampo9) || layoutItemIsVisible(llyCampo10))
                grpPersonalizados.Visibility = Visibility.Visible;
            else
                grpPersonalizados.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hidden and Collapsed both count as not visible here.
        /// </summary>
        private bool layoutItemIsVisible(LayoutItem ly) => ly.Visibility.Equals(Visibility.Visible);

        #endregion

        #region ClienteComissionado1
        /// <summary>
        /// Shows the commission client's code, or nothing when it is zero, with the name beside it,
        /// and marks the form as changed.
        /// </summary>
        private void fillClienteComissao1()
        {
            txtClienteComissao1.EditValue = movimento.ClienteComissionado1.Codigo.emptyIfZero();
            lblClienteComissao1__Nome.Label = movimento.ClienteComissionado1.Nome;
            blnAlterado = true;
        }

        private void searchClienteComissao1_Click(object sender, RoutedEventArgs e) => callSearchClienteComissao1();

        private void callSearchClienteComissao1()
        {
            try
            {
                // Opens the client search already filtered by the typed text and restricted to
                // clients. Owner keeps the dialog over this window, and using disposes it
                // afterwards.
                using (CRM.Cliente_SearchUI ulfCliComissao1 = new CRM.Cliente_SearchUI(txtClienteComissao1.getStringValue(), Cli_For.TIPO.Cliente, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true) { Owner = this })
                {
                    ulfCliComissao1.ShowDialog();
                    // Whatever the dialog leaves in `selectedObject` replaces the first commission
                    // client.
                    movimento.ClienteComissionado1 = ulfCliComissao1.selectedObject;
                    fillClienteComissao1();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The Down arrow opens the same search as the button.
        /// </summary>
        private void txtClienteComissao1_PreviewKeyDown(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) callSearchClienteComissao1(); }

        private void txtClienteComissao1_LostFocus(object sender, RoutedEventArgs e) => clienteComissao1LostFocus();

        /// <summary>
        /// On leaving the field, the typed code is resolved to a client, commissions are
        /// recalculated on the movement, and the field is refilled from the result.
        /// </summary>
        private void clienteComissao1LostFocus()
        {
            try
            {
                movimento.ClienteComissionado1 = Cli_ForBLL.get(txtClienteComissao1.getLongValue());
                MovimentoBLL.updateClienteComissao(movimento);
                fillClienteComissao1();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region ClienteComissionado2
        /// <summary>
        /// Mirrors commission client 1 for the second slot, using the same refill, search, Down-key
        /// and lost-focus flow.
        /// </summary>
        private void fillClienteComissao2()
        {
            txtClienteComissao2.EditValue = movimento.ClienteComissionado2.Codigo.emptyIfZero();
            lblClienteComissao2__Nome.Label = movimento.ClienteComissionado2.Nome;
            blnAlterado = true;
        }

        private void searchClienteComissao2_Click(object sender, RoutedEventArgs e) => callSearchClienteComissao2();

        private void callSearchClienteComissao2()
        {
            try
            {
                using (CRM.Cliente_SearchUI ulfCliComissao2 = new CRM.Cliente_SearchUI(txtClienteComissao2.getStringValue(), Cli_For.TIPO.Cliente, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true) { Owner = this })
                {
                    ulfCliComissao2.ShowDialog();
                    movimento.ClienteComissionado2 = ulfCliComissao2.selectedObject;
                    fillClienteComissao2();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtClienteComissao2_PreviewKeyDown(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) callSearchClienteComissao2(); }

        private void txtClienteComissao2_LostFocus(object sender, RoutedEventArgs e) => clienteComissao2LostFocus();

        private void clienteComissao2LostFocus()
        {
            try
            {
                // Resolves the typed code and recalculates commissions through the same business
                // call as slot 1.
                movimento.ClienteComissionado2 = Cli_ForBLL.get(txtClienteComissao2.getLongValue());
                MovimentoBLL.updateClienteComissao(movimento);
                fillClienteComissao2();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Changing the price table re-prices the items already on the movement.
        /// </summary>
        private void cbxTabela_SelectedIndexChanged(object sender, RoutedEventArgs e) => changeTabelaPrecoAndRecalculaPrecoProdutos();

        private void biGravar_ItemClick(object sender, ItemClickEventArgs e) => saveForm();

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => clearForm();

        private void biFinanceiro_ItemClick(object sender, ItemClickEventArgs e) => callFinanceiro();

        private void biDesconto_ItemClick(object sender, ItemClickEventArgs e) => callDesconto();

        private void biFecharOS_ItemClick(object sender, ItemClickEventArgs e) => fecharOS();

        private void biReabrirOS_ItemClick(object sender, ItemClickEventArgs e) => reabrirOS();

        private void biGerarNF_OS_ItemClick(object sender, ItemClickEventArgs e) => callGerarNfProdutos();

        private void biGerarServicos_ItemClick(object sender, ItemClickEventArgs e) => callGerarNfServicos();

        private void biAbrirNF_OS_ItemClick(object sender, ItemClickEventArgs e) => abrirNfProdutos();

        private void biAbrirServicos_ItemClick(object sender, ItemClickEventArgs e) => abrirNfServicos();

        private void biEstornaEstoqueItem_ItemClick(object sender, ItemClickEventArgs e) => efetivarEstornoItem();

        private void biEfetivaEstoqueItem_ItemClick(object sender, ItemClickEventArgs e) => efetivarEstoqueItem();

        private void biOsProdutos_ItemClick(object sender, ItemClickEventArgs e) => filtraOnlyProdutos();

        private void biOsServicos_ItemClick(object sender, ItemClickEventArgs e) => filtraOnlyServicos();

        private void biOsProdutosServicos_ItemClick(object sender, ItemClickEventArgs e) => filtraProdutosAndServicos();

        /// <summary>
        /// NFCe and CFe pass the print-access-key setting. NFe passes false there and passes the
        /// automatic e-mail setting instead.
        /// </summary>
        private void biEnviarNFCe_ItemClick(object sender, ItemClickEventArgs e) => enviarDocFiscal(Movimento_NFe.MODELO.NFCe, configTela.PrintChaveAcesso);

        private void biEnviarNFe_ItemClick(object sender, ItemClickEventArgs e) => enviarDocFiscal(Movimento_NFe.MODELO.NFe, false, configTela.EnvioEmailAutomaticamenteNFe);

        private void biEnviarCFeSat_ItemClick(object sender, ItemClickEventArgs e) => enviarDocFiscal(Movimento_NFe.MODELO.CFe, configTela.PrintChaveAcesso);

        /// <summary>
        /// Each cancellation passes its document model, the screen used for permission, and its own
        /// message string.
        /// </summary>
        private void biCancelarNFCe_ItemClick(object sender, ItemClickEventArgs e) => cancelarDocFiscal(Movimento_NFe.MODELO.NFCe, Tela.Cancelar_NFCe, strCancelaNFCe);

        private void biCancelarNFe_ItemClick(object sender, ItemClickEventArgs e) => cancelarDocFiscal(Movimento_NFe.MODELO.NFe, Tela.Cancelar_NFe, strCancelaNFe);

        private void biCancelarCFeSat_ItemClick(object sender, ItemClickEventArgs e) => cancelarDocFiscal(Movimento_NFe.MODELO.CFe, Tela.Cancelar_CFe, strCancelaCFe);

        private void biPrintNFe_ItemClick(object sender, ItemClickEventArgs e) => printNFe();

        private void biPreVisualizar_ItemClick(object sender, ItemClickEventArgs e) => preVisualizarNfe();

        private void biPrintNFCe_ItemClick(object sender, ItemClickEventArgs e) => printNFCe();

        private void biPrintCFe_ItemClick(object sender, ItemClickEventArgs e) => printCFe();

        private void biAbrirMovimento_ItemClick(object sender, ItemClickEventArgs e) => abrirMovimentoNaTelaDeSaida();

        private void biImprimirTicketOS_ItemClick(object sender, ItemClickEventArgs e) => callImprimirTicketOS();

        private void searchCodigo_Click(object sender, RoutedEventArgs e) => callSearchProduto();

        private void newProduto_Click(object sender, RoutedEventArgs e) => callNewProduto();

        private void btnAlteraComposicao_Click(object sender, RoutedEventArgs e) => callAlteraComposicao();

        private void btnAlteraImposto_Click(object sender, RoutedEventArgs e) => callAlteraImpostos();

        private void biHistCliente_ItemClick(object sender, ItemClickEventArgs e) => callHistoricoPorClienteOrCampoPersonalizado("", "");

        /// <summary>
        /// Searches history by the value of custom field 1 and its configured name. It reads
        /// `osConfig`, so the custom fields must already have been filled.
        /// </summary>
        private void searchCampoPersonalizado1_Click(object sender, RoutedEventArgs e) => callHistoricoPorClienteOrCampoPersonalizado(txtCampo1.getStringValue(), osConfig.Campo1.CampoNome);

        private void grbSequencia_MouseDoubleClick(object sender, MouseButtonEventArgs e) => callSearchSeq();

        private void btnComplemento_Click(object sender, RoutedEventArgs e) => callComplementoProduto();

        private void biDesefetivar_ItemClick(object sender, ItemClickEventArgs e) => callDesefetivar();

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e) => callConfiguracao();

        private void BtnContaEmAberto_Click(object sender, RoutedEventArgs e) => callContaEmAberto();

        private void lblCodigoOS_MouseDoubleClick(object sender, MouseButtonEventArgs e) => callSearchCodigoOS();

        private void grbCodigoOS_MouseDoubleClick(object sender, MouseButtonEventArgs e) => callSearchCodigoOS();

        private void btnEtiqueta_Click(object sender, ItemClickEventArgs e) => callImpressaoEtiquetaEntrega(false);

        private void btnEtiquetaNfse_Click(object sender, ItemClickEventArgs e) => callImpressaoEtiquetaEntrega(true);

        private void biCalcPromocao_ItemClick(object sender, ItemClickEventArgs e) => calcPromocao();

        /// <summary>
        /// Opens the help page in the default browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/ordem-de-servico/7d038dbc-b829-463a-ac04-ab1f8d512829");

        private void txtCampo1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callHistoricoPorClienteOrCampoPersonalizado(txtCampo1.getStringValue(), osConfig.Campo1.CampoNome);
        }

        /// <summary>
        /// Prints the card-payment receipts. `validMovimentoSalvo` runs first, and any exception it
        /// raises ends up in the status bar before printing starts.
        /// </summary>
        private void biTef_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                validMovimentoSalvo();
                PrintTefBLL.printTEF(movimento);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnFotoOS_Click(object sender, RoutedEventArgs e) => callFotoMovimento();

        private void biFotoMovimento_ItemClick(object sender, ItemClickEventArgs e) => callFotoMovimento();

        /// <summary>
        /// Validates that the movement can take a photo, then opens the photo dialog. The success
        /// message appears only when the dialog returns true.
        /// </summary>
        private void callFotoMovimento()
        {
            try
            {
                bStatus.resetContent();
                FotoBLL.validFotoForMovimento(movimento);

                FotoMovimentoUI win = new FotoMovimentoUI(movimento);
                if (win.ShowDialog().Value)
                    bStatus.Content = "Foto gravada com sucesso!";
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Reloads the movement from storage and refills the form. This is skipped for a movement
        /// that has never been saved (empty Ide).
        /// </summary>
        private void btnRecarregaMovimento(object sender, RoutedEventArgs e)
        {
            try
            {
                if (movimento.Ide.isNotEmpty())
                {
                    // Replaces the `movimento` reference, so anything still holding the old object
                    // no longer matches the form.
                    this.movimento = MovimentoBLL.get(movimento.Ide, 0);
                    fillForm();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Keyboard shortcuts: F2 saves, F3 opens financials, F4 opens the sale screen, F5 starts a
        /// new order, F6 reverses the effectuation, and Ctrl+F searches by sequence.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) saveForm();
            else if (e.Key.Equals(Key.F3)) callFinanceiro();
            else if (e.Key.Equals(Key.F5)) clearForm();
            else if (e.Key.Equals(Key.F6)) callDesefetivar();
            else if (e.Key.Equals(Key.F4)) abrirMovimentoNaTelaDeSaida();
            else if (e.Key.Equals(Key.F) && Keyboard.Modifiers.Equals(ModifierKeys.Control))
            {
                e.Handled = true;
                callSearchSeq();
            }
            else if (e.SystemKey.Equals(Key.D) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
            {
                e.Handled = true;
                callDesconto();
            }
            else if (e.SystemKey.Equals(Key.X) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
            {
                e.Handled = true;
                calcPromocao();
            }
            else if (e.Key.Equals(Key.F8) && rpgApiPlacas.IsVisible)
                importarPlaca();
        }
        #endregion

        /// <summary>
        /// Validates and applies a new client to the movement. Any rejection is thrown to the
        /// caller.
        /// </summary>
        private void changeCliente(Cli_For novoCliente)
        {
            bool clienteAlterado = movimento.Cli_For.Ide.isNotEquals(novoCliente.Ide);

            // The password dialog is shown only when the new client is not the default client,
            // differs from the current one, and needs a password on an unfinished movement.
            // Cancelling it aborts the change.
            if (novoCliente.Ide.isNotEquals(clientePadrao.Ide) && clienteAlterado && movimento.isClienteSenhaOnMovimentoNaoEfetivado(novoCliente) && !new SaidaUIClienteSenhaVenda(novoCliente).ShowDialog().Value)
                throw new ExceptionFP("Senha do cliente não informada");

            // Blocked clients are refused only when the screen configuration enables the check.
            // The field is cleared before throwing.
            if (configTela.ClienteBloqueado && novoCliente.Bloqueado)
            {
                txtCliente.EditValue = string.Empty;
                throw new ExceptionFP("Cliente bloqueado.");
            }

            MovimentoBLL.changeClienteMovimento(movimento, novoCliente, configTela.VerificarEstoque, false, configTela.HabilitarClienteComissionado1, false, 9);
            verificaContatoAgregado();

            // The credit-bureau check runs only when the client actually changed, not when the
            // same client is reapplied.
            if (clienteAlterado) checkSituacaoSpc();

            fillCliente();
        }

        /// <summary>
        /// Shows the payment-method grid only when the screen's receiving type is the grid layout,
        /// and lists only the active financial entries.
        /// </summary>
        private void fillFinanceiros()
        {
            lygGridFormaPagamento.Visibility = configTela.TipoTelaRecebimento.Equals(TipoTelaRecebimentoEnumerator.GridFormaPagamento.toInt()).toVisibility(false);
            gridResumoFormaPagamento.ItemsSource = movimento.FinanceiroOnlyAtivos;
        }
    }
}
