/*
 * Opens the child dialogs this order-of-service window needs and writes each dialog's result back
 * into the window's shared state: selProduto, movimento, txtCodigo, txtQtde, strComplemento, the
 * dimension fields and blnAlterado. The screen is then refreshed through fillItem, fillForm,
 * fillListProdutos or fillDocFiscais. Most entry handlers catch any exception and show its message
 * in bStatus rather than letting it propagate. Every fiscal action first calls validSequencia and
 * sets movimento.setTipo_NFe_Emissao before sending, printing or cancelling. Reversing an effected
 * movement always goes through callDesefetivarBase, which checks permissions and an optional
 * cancellation reason before desefetivarMovimento runs.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using BLL;
using Entity;
using Entity.Enumerators;
using MibeVio.CRM;
using MibeVio.Estoque;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.VarianteUIs;
using Util.Exceptions;
using Util.Extensions;
using System.Collections.Generic;
using MibeVio.Configuracoes.ImpressaoUIs;
using MibeVio.Configuracoes.SaidasUIs;
using DevExpress.Xpf.Core;
using Util.CustomClasses;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using DevExpress.Xpf.Printing;
using Entity.Configs;
using Entity.Parameter;
using Entity.Models.View.FuncionarioViewModels;
using System.Windows.Controls;
using Entity.Models.View.MovimentoViewModels;
using DevExpress.Xpf.Bars;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interaction logic for OrdemServicoUI.xaml
    /// </summary>
    public partial class OrdemServicoUI : ThemedWindow
    {
        #region Call UIs

        /// <summary>
        /// Opens product registration. Only when it closes with OK does the new product become
        /// selProduto, with its branch default code in txtCodigo, before fillItem loads it into the
        /// item fields; a cancel leaves everything unchanged.
        /// </summary>
        private void callNewProduto()
        {
            try
            {
                using (ProdutoUI UI = new ProdutoUI())
                {
                    if (UI.ShowDialog().Value)
                    {
                        selProduto = UI.obj;
                        this.txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial;
                        fillItem();
                    }
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Searches products starting from the text in txtCodigo, restricted to the exit search
        /// window and defaulting to the Ide of the price table in cbxTabela.
        /// </summary>
        private void callSearchProduto()
        {
            try
            {
                using (ProdutoSearchUI UI = new ProdutoSearchUI(this.txtCodigo.getStringValue(), superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.SAIDA, false, tabelaPrecoIdeSelectedDefault: this.cbxTabela.toObj<TabelaPreco>().Ide)
                {
                    Owner = this
                })
                {
                    // The dialog result is not checked: selectedObject is read however the search
                    // closed, and any exception from reading it ends up as a status message.
                    UI.ShowDialog();
                    selProduto = UI.selectedObject;
                    this.txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial;
                    fillItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Has no try/catch of its own, so exceptions reach the caller. The dialog result is kept
        /// in the isWindowClosing field and also returned.
        /// </summary>
        private bool callVariacaoProduto(Entity.Produto selProduto)
        {
            using (VariacoesUISearch UI = new VariacoesUISearch(selProduto, (((TabelaPreco)this.cbxTabela.SelectedItem).Ide))
            {
                Owner = this
            })
            {
                this.isWindowClosing = UI.ShowDialog().Value;
                if (this.isWindowClosing)
                {
                    // The parameter shadows the selProduto field, so this assignment changes only
                    // the local parameter; the chosen variant's code reaches the form only through
                    // txtCodigo.
                    selProduto = UI.selProduto;
                    this.txtCodigo.EditValue = selProduto.Codigo;
                }
                else
                    this.txtCodigo.EditValue = String.Empty;

                return this.isWindowClosing;
            }
        }

        /// <summary>
        /// Opens at most one dialog, and the conversion factor wins. For example, a product with
        /// Fator 2 that is also sold by dimension only gets FatorConversaoUI. Each flag is true
        /// while its dialog is open, so a nested call made during that time skips the same dialog.
        /// </summary>
        private void callFatorConversaoOrVendaPorDimensaoUI()
        {
            try
            {
                if (!flagFatorConversao && selProduto.Fator > 0)
                    callFatorConversao();
                else if (!flagVendaPorDimensao && selProduto.isVendaPorDimensao())
                    callVendaPorDimensao();
            }
            catch (Exception ex)
            {
                // Both flags are reset on failure; otherwise a flag left true by a throwing dialog
                // would block that dialog on every later call.
                flagFatorConversao = false;
                flagVendaPorDimensao = false;
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Receives the current quantity. Only an OK replaces txtQtde with the converted quantity;
        /// a cancel keeps what was typed.
        /// </summary>
        private void callFatorConversao()
        {
            flagFatorConversao = true;

            FatorConversaoUI UI = new FatorConversaoUI(selProduto, this.txtQtde.getDecimalValue())
            {
                Owner = this
            };

            if (UI.ShowDialog().Value)
                this.txtQtde.EditValue = UI.qtdeConvertida;

            flagFatorConversao = false;
        }

        /// <summary>
        /// On OK, the calculated quantity and all three dimensions are stored for the item being
        /// added. A cancel keeps the dimensions from any earlier call.
        /// </summary>
        private void callVendaPorDimensao()
        {
            flagVendaPorDimensao = true;

            SaidaUIInformarDimensoes UI = new SaidaUIInformarDimensoes(selProduto, this.txtQtde.getDecimalValue())
            {
                Owner = this
            };

            if (UI.ShowDialog().Value)
            {
                this.txtQtde.EditValue = UI.QtdeCalculada;
                this.dimensaoLargura = UI.dimensaoLargura;
                this.dimensaoAltura = UI.dimensaoAltura;
                this.dimensaoProfundidade = UI.dimensaoProfundidade;
            }

            flagVendaPorDimensao = false;
        }

        /// <summary>
        /// Chooses a grade of the selected product. txtCodigo then gets the chosen grade's code
        /// rather than the base product code, so fillItem loads that specific grade.
        /// </summary>
        private void callGradeProduto()
        {
            try
            {
                using (ProdutosUI_SearchGrade UI = new ProdutosUI_SearchGrade(selProduto, false, 0, true)
                {
                    Owner = this
                })
                {
                    if (UI.ShowDialog().Value)
                    {
                        selProduto = UI.selProduto;
                        this.txtCodigo.EditValue = UI.selProduto.SelectedGrade.Codigo.toString();
                        fillItem();
                    }
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// The order is fixed: the movement must be saved, then printer and layout are chosen,
        /// promotions are calculated, and the OS ticket is printed, followed by the credit receipt
        /// and the optional raffle ticket. Refusing the printer or the layout throws before
        /// anything prints, and blnAlterado is then left unchanged.
        /// </summary>
        private void callImprimirTicketOS()
        {
            try
            {
                validMovimentoSalvo();
                string printName = "";

                //solicitar impressora
                callSolicitarImpressora(out printName);

                //solicitar tipo ticket
                callSolicitarLayoutImpressao();
                calcPromocao();

                TicketBLL.printTermica_Ticket(movimento, printName, LayoutImpressao.TIPO_IMPRESSAO_TICKET.OS, false);

                MovimentoBLL.checkPrintComprovanteCreditoCliente(movimento);

                if (configTela.TicketSorteio__Ide.isNotEmpty())
                    TicketBLL.prepareAndPrintSorteio(movimento, configTela.TicketSorteio__Ide);

                // Cleared only after every print step succeeded.
                this.blnAlterado = false;
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// When the operation does not ask for a printer, printName stays empty and is passed to
        /// the print call as is.
        /// </summary>
        private void callSolicitarImpressora(out string printName)
        {
            printName = String.Empty;

            if (movimento.Operacao.Solicitar_Impressora)
            {
                using (ImpressoraUI_Search UI = new ImpressoraUI_Search() { Owner = this })
                {
                    if (UI.ShowDialog().Value)
                        printName = UI.selObj;
                    else
                        throw new ExceptionFP("Selecione uma impressora!");
                }
            }
        }

        /// <summary>
        /// The chosen layout is stored on movimento.Operacao, so the ticket printed right after
        /// uses it.
        /// </summary>
        private void callSolicitarLayoutImpressao()
        {
            if (movimento.Operacao.Solicitar_Ticket)
            {
                using (LayoutImpressaoUISearch UI = new LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.OS) { Owner = this })
                {
                    if (UI.ShowDialog().Value)
                        movimento.Operacao.Layout_Ticket_OS = UI.selObj;
                    else
                        throw new ExceptionFP("Selecione um layout de ticket!");
                }
            }
        }

        /// <summary>
        /// The dialog edits a deep clone, so the current selComposicao stays untouched unless the
        /// dialog closes with OK. This method has no try/catch.
        /// </summary>
        private void callAlteraComposicao()
        {
            Venda_RapidaUI_AlteraComposicao UI = new Venda_RapidaUI_AlteraComposicao((ProdutoComposicao)selComposicao.deepClone(), true, this.movimento, this.txtValor_Final.getDecimalValue())
            {
                Owner = this
            };

            using (UI)
            {
                if (UI.ShowDialog().Value)
                {
                    selComposicao = UI.selProdutoComposicao;
                    this.txtQtde.Focus();
                }
            }
        }

        /// <summary>
        /// A deep clone of the movement is kept as a snapshot, because addItemForSaida adds the
        /// item to movimento before the tax dialog is shown. A cancel or any exception, including a
        /// failed password check, puts the snapshot back and drops the added item.
        /// </summary>
        private void callAlteraImpostos()
        {
            Entity.Movimento movimentoClone = (Entity.Movimento)movimento.deepClone();
            try
            {
                bStatus.resetContent();

                checkFaturamentoPendente(movimento, selProduto);

                // The composition is passed only when selComposicao has an Ide; otherwise null
                // goes in its place.
                Movimento_Produto movProd = MovimentoBLL.addItemForSaida(movimento, selProduto, movimento.Vendedor, this.txtQtde.getDecimalValue(), (TabelaPreco)this.cbxTabela.SelectedItem, configTela.ComportNovoItem, this.txtDesc_Valor.getDecimalValue(),
                    configTela.ProdSemEstoque, false, false, this.txtValor_Unit.getDecimalValue(), Movimento_Produto.TIPO.ORDEM_SERVICO, selComposicao.Ide.isNotEmpty() ? selComposicao : null, this.strComplemento,
                    movimento.Operacao.TotalSomaComissao, 0, tipoProduto, true, false, true, true, false, null, 0, 0, 0, 0, Guid.Empty, this.movimento.Vendedor2, 0);

                // The password prompt runs after the item is added but before the tax dialog, so a
                // refusal there also restores the snapshot.
                if (selProduto.ExigeSenha &&
                    PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    callExigeSenhaUser(Tela.LiberarProdutoComSenha);

                var UI = new SaidaUILancarImposto(movProd, this.movimento) { Owner = this };

                if (UI.ShowDialog().Value)
                {
                    // On OK, totals are recalculated from the items, the grid is refreshed, the
                    // product fields are cleared and focus goes back to the code box for the next
                    // item.
                    this.movimento.calcTotais();
                    fillListProdutos();
                    clearProduto();
                    this.txtCodigo.Focus();
                    this.blnAlterado = true;
                }
                else
                    this.movimento = movimentoClone;
            }
            catch (Exception ex)
            {
                this.movimento = movimentoClone;
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Starts from the current complement text and the product's Obs. The dialog result is
        /// ignored: whatever the dialog holds as strComplemento on close replaces the stored
        /// complement, and focus then moves to btnOK.
        /// </summary>
        private void callComplementoProduto()
        {
            try
            {
                using (SaidaUI_Complemento UI = new SaidaUI_Complemento(this.strComplemento, selProduto.Obs)
                {
                    Owner = this
                })
                {
                    UI.ShowDialog();
                    strComplemento = UI.strComplemento;
                    this.btnOK.Focus();
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void callConsultaInsumos()
        {
            try
            {
                // Finds the movement item whose Ide matches the selected grid row. First throws
                // when none matches, and this handler shows the complete exception message, unlike
                // the others.
                var itemFilho = this.movimento.ProdutosOnlyEntradaSaida.Where(e => e.Ide.Equals(gridControl.getIdeFromSelectedItemAndValidateRow())).First();

                if ((itemFilho.Composicao != null) && itemFilho.Composicao.Ide.isNotEmpty())
                {
                    var UI = new Venda_RapidaUI_AlteraComposicao(itemFilho.Composicao, false, this.movimento, itemFilho.Valor_Total)
                    {
                        Owner = this
                    };
                    // Opened with Show, so the composition window is not modal and this method
                    // returns right away.
                    UI.Show();
                }
                else
                {
                    // Items without a composition go to the normal product editor instead.
                    editarProduto();
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getCompleteExceptionMessage(); }
        }

        private void callSearchSeq()
        {
            bStatus.resetContent();
            try
            {
                // After a sequence is chosen, the loaded movement must pass the exit-type check
                // before it replaces movimento and fills the form.
                Venda_RapidaUI_Sequencia UI = new Venda_RapidaUI_Sequencia(Venda_RapidaUI_Sequencia.TIPO_BUSCA_SEQUENCIA.MIBEVIO, null, configTela.RecalcularProdutosMovimento) { Owner = this };
                if (UI.ShowDialog().Value)
                {
                    MovimentoBLL.isValidCarregarMovimentoTipoSaida(UI.movimento);
                    this.movimento = UI.movimento;
                    fillForm();
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
            finally { if (DXSplashScreen.IsActive) { DXSplashScreen.Close(); } }
        }

        /// <summary>
        /// Public, so other windows can trigger it. The form is filled before the Ide check, so a
        /// movement without an Ide is shown first and then reported as not being an order of
        /// service.
        /// </summary>
        public void callSearchCodigoOS()
        {
            bStatus.Content = string.Empty;
            try
            {
                SaidaUICodigoOS UI = new SaidaUICodigoOS(this);
                UI.ShowDialog();
                if (UI.DialogResult.Value)
                {
                    this.movimento = UI.movimento;
                    fillForm();
                    if (this.movimento.Ide.isEmpty())
                        throw new ExceptionFP("Código não corresponde a uma ordem de serviço.");
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
            finally { Entity.CommonVr.hideSplashScreen(); }
        }

        /// <summary>
        /// Needs a found or saved sequence and an explicit confirmation, because desefetivation
        /// cannot be undone.
        /// </summary>
        private void callDesefetivar()
        {
            try
            {
                if (lblSequencia.Label.toString().isEmpty())
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");

                if (CommonBLL.callMessageBox(this, "Desefetivar movimento", "Deseja DESEFETIVAR o movimento?\n\nEssa operação não poderá ser revertida."))
                    callDesefetivarBase();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void callConfiguracao()
        {
            try
            {
                var UI = new OrdemServicoUIConfig() { Owner = this };
                UI.ShowDialog();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// EtiquetaBLL.validPrintDav gets the movement and blnAlterado before the delivery label
        /// dialog opens. The dialog receives this single movement wrapped in a list.
        /// </summary>
        private void callImpressaoEtiquetaEntrega(bool isNfse = false)
        {
            try
            {
                EtiquetaBLL.validPrintDav(movimento, blnAlterado);

                var UI = new SaidaUIEtiquetaEntrega((new List<Movimento>() { movimento }), this, isNfse) { Owner = this };
                UI.ShowDialog();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Opens the customer screen for the movement's customer, so open accounts can be checked
        /// from the order.
        /// </summary>
        private void callContaEmAberto()
        {
            try
            {
                bStatus.resetContent();
                var UI = new ClienteUI(movimento.Cli_For, false, true, true) { Owner = this };

                UI.ShowDialog();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Derives the percentage from the discount value and the item total, rounded to 2 places,
        /// then recalculates the item with fillItemCalculate(false).
        /// </summary>
        private void calculaDescontoPercentual()
        {
            try
            {
                this.txtDesc_Perc.EditValue = Util.Extensions.DecimalExtensions.calcPercByValor(this.txtDesc_Valor.getDecimalValue(), this.txtValor_Total.getDecimalValue(), 2);
                fillItemCalculate(false);
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// The reverse of calculaDescontoPercentual: the value comes from the percentage applied to
        /// the item total. Passing MidpointRounding.ToEven rounds ties to the even digit, so a
        /// midpoint such as 2.125 becomes 2.12 and 2.135 becomes 2.14.
        /// </summary>
        private void calculaDescontoValor()
        {
            try
            {
                this.txtDesc_Valor.EditValue = this.txtValor_Total.getDecimalValue().calcValorDesconto(this.txtDesc_Perc.getDecimalValue(), 2, MidpointRounding.ToEven);
                fillItemCalculate(false);
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Prices are recalculated only when the setting allows it and the chosen table's Nome
        /// differs from the movement's table name, so picking the same table again does nothing.
        /// </summary>
        private void changeTabelaPrecoAndRecalculaPrecoProdutos()
        {
            bStatus.resetContent();
            try
            {
                TabelaPreco tabelaPreco = (TabelaPreco)this.cbxTabela.SelectedItem;

                if (configTela.AlteraTabelaRecalcula && (!movimento.Tabela_Preco.Equals(tabelaPreco.Nome)))
                {
                    MovimentoBLL.alteraTabelaRecalcula(movimento, tabelaPreco, configTela.VerificarEstoque, auto: false, recalcularProdutosMovimento: true);
                    fillListProdutos();
                }
            }
            // Refused: the box shows the order's own table again (its change, finding it unchanged, clears the status
            // first, so the message comes after).
            catch (Exception ex) { cbxTabela.SelectedItem = listTabelaPreco.Find(i => i.Nome.Equals(movimento.Tabela_Preco)); bStatus.Content = ex.getExceptionMessage(); }
        }

        #endregion

        #region Métodos gerais

        /// <summary>
        /// Logs under Tela.Cancelar_NFCe for every document model. The text is the message followed
        /// by the branch code and the movement Ide, for example "msg 01 Ide &lt;ide&gt;".
        /// </summary>
        private void saveLogCancelamento(string msg)
        {
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, String.Format("{0} {1} Ide {2}", msg, movimento.Filial__Codigo, movimento.Ide), Tela.Cancelar_NFCe);
        }

        /// <summary>
        /// Guard shared by every fiscal action: the sequence label is empty until a movement has
        /// been found or saved.
        /// </summary>
        private void validSequencia()
        {
            if (lblSequencia.Label.ToString().isEmpty())
                throw new ExceptionFP("Encontre ou grave uma sequência antes");
        }

        /// <summary>
        /// The emission model is set on the movement before the send dialog is chosen, and NFS-e
        /// goes through its own dialog. Either way, the movement returned by the dialog replaces
        /// the current one, and the fiscal document panel is refreshed.
        /// </summary>
        private void enviarDocFiscal(Movimento_NFe.MODELO modeloNota, bool printChave, bool enviarEmail = false)
        {
            try
            {
                validSequencia();

                OperacaoBLL.validEnviar(modeloNota, movimento);

                movimento.setTipo_NFe_Emissao = modeloNota;

                if (movimento.isNFSe())
                {
                    var UI = new SaidaUIEnviarNFSe(movimento, false) { Owner = this };
                    UI.ShowDialog();
                    movimento = UI.selObject;
                }
                else
                {
                    var UI = new MibeVio.Comercial.SaidaUI_EnviarNFe(movimento, false, true, printChave, false, false, false, enviarEmail, false, configTela.ImprimirBoletoComNfe) { Owner = this };
                    UI.ShowDialog();
                    movimento = UI.selObject;
                }

                fillDocFiscais();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Refuses non-authorized documents before checking permission. The cancellation dialog
        /// works on movimento, so Dados_NFe.Cancelado is read from it afterwards to decide what
        /// follows.
        /// </summary>
        private void cancelarDocFiscal(Movimento_NFe.MODELO modeloNota, Tela permissao, string messageSaveLog)
        {
            try
            {
                validSequencia();

                movimento.setTipo_NFe_Emissao = modeloNota;

                if (movimento.Dados_NFe.isNotAutorizada())
                    throw new ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");

                PermissionValidatorBLL.valPermissao(permissao);

                var UI = new SaidaUI_CancelarNFe(movimento) { Owner = this };
                UI.ShowDialog();

                if (movimento.Dados_NFe.Cancelado)
                {
                    saveLogCancelamento(messageSaveLog);

                    // When the movement has a bridge token, the login is a bridge server and the
                    // model is not NFe, desefetivation is left to the terminal; otherwise it runs
                    // here.
                    if (movimento.TokenBridge.isNotEmpty() && Entity.Login.get.BridgeServer && !modeloNota.Equals(Movimento_NFe.MODELO.NFe))
                        bStatus.Content = "Desefetive o movimento no terminal";
                    else
                        callDesefetivarBase();
                }

                // Runs whether or not the document ended up cancelled, so the panel always shows
                // the current state.
                fillDocFiscais();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// A document with no status or a pending one is sent, and that dialog reports whether it
        /// already printed the boleto. An existing document is only reprinted when it is authorized
        /// or cancelled.
        /// </summary>
        private void printNFe()
        {
            try
            {
                bool blnPrintBoleto = false;
                validSequencia();

                OperacaoBLL.validEnviar(Movimento_NFe.MODELO.NFe, movimento);

                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                if (movimento.Dados_NFe.NFe_Situacao.isEmpty() || movimento.Dados_NFe.isPendente())
                {
                    var UI = new SaidaUI_EnviarNFe(movimento, true, false, false, false, false, false, configTela.EnvioEmailAutomaticamenteNFe, false, configTela.ImprimirBoletoComNfe) { Owner = this };
                    UI.ShowDialog();
                    movimento = UI.selObject;
                    blnPrintBoleto = UI.boletoImpresso;
                    fillDocFiscais();
                }
                else
                {
                    if (movimento.Dados_NFe.isNotAutorizada() && movimento.Dados_NFe.isNotCancelada())
                        throw new ExceptionFP("Nota Fiscal deve estar Autorizada ou Cancelada para impressão");

                    var UI = new NFe_Print(movimento) { Owner = this };
                    UI.ShowDialog();
                }

                // imprimir depois para ficar em cima, por estar com a propriedade Topmost = true
                if (configTela.ImprimirBoletoComNfe && !blnPrintBoleto)
                {
                    // Boletos are shown non-modally only when the setting asks for them, none were
                    // printed yet and the generated HTML is not empty.
                    var textoHtmlBoletos = Financeiro_ContaBLL.genHTMLBoletos(movimento);
                    if (textoHtmlBoletos.isNotEmpty())
                        new SaidaUI_Boletos(movimento, textoHtmlBoletos).Show();
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Preview only: unlike printNFe, the document status is never checked, so it opens
        /// regardless of authorization.
        /// </summary>
        private void preVisualizarNfe()
        {
            try
            {
                validSequencia();

                OperacaoBLL.validEnviar(Movimento_NFe.MODELO.NFe, movimento);

                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                var UI = new NFe_Print(movimento) { Owner = this };
                UI.ShowDialog();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Sends when there is no status or it is pending. Otherwise it only reprints, and then the
        /// access key setting is passed on to the permission check.
        /// </summary>
        private void printNFCe()
        {
            try
            {
                validSequencia();

                OperacaoBLL.validEnviar(Movimento_NFe.MODELO.NFCe, movimento);

                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;

                if (movimento.Dados_NFe.NFe_Situacao.isEmpty() || movimento.Dados_NFe.isPendente())
                {
                    //enviar nfe
                    var UI = new SaidaUI_EnviarNFe(movimento, true, false, configTela.PrintChaveAcesso, false, false, false, false) { Owner = this };
                    UI.ShowDialog();
                    movimento = UI.selObject;
                    fillDocFiscais();
                }
                else
                {
                    // A cancelled document or one in contingency may be printed though not
                    // authorized; any other non-authorized state is refused.
                    if (movimento.Dados_NFe.isNotAutorizada() && movimento.Dados_NFe.isNotCancelada() && !movimento.Dados_NFe.isContingencia())
                        throw new ExceptionFP("Nota Fiscal deve estar Autorizada ou Cancelada para impressão");

                    // Reprint goes through the shared NFC-e/CF-e permission check rather than
                    // opening NFe_Print directly.
                    NFe_Print.checkPermissaoImpressaoNfceCfe(movimento, configTela.PrintChaveAcesso);
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Unlike NFe and NFC-e, only an empty status leads to sending; a pending CF-e falls into
        /// the reprint branch and its authorization check.
        /// </summary>
        private void printCFe()
        {
            try
            {
                validSequencia();

                OperacaoBLL.validEnviar(Movimento_NFe.MODELO.CFe, movimento);

                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.CFe;

                if (movimento.Dados_NFe.NFe_Situacao.isEmpty())
                {
                    //enviar nfe
                    var UI = new SaidaUI_EnviarNFe(movimento, true, false, configTela.PrintChaveAcesso, false, false, false, false) { Owner = this };
                    UI.ShowDialog();
                    movimento = UI.selObject;
                    fillDocFiscais();
                }
                else
                {
                    if (movimento.Dados_NFe.isNotAutorizada() && movimento.Dados_NFe.isNotCancelada())
                        throw new ExceptionFP("Cupom Fiscal Eletrônico deve estar autorizado para impressão");

                    NFe_Print.checkPermissaoImpressaoNfceCfe(movimento);
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// The desefetivation permission is checked first. When a cancellation reason is required,
        /// at least one reason of the order-of-service type must be registered, and one must be
        /// picked.
        /// </summary>
        private void callDesefetivarBase()
        {
            PermissionValidatorBLL.valPermissao(Tela.Desefetivar_Saida);

            if (PermissionValidatorBLL
                    .valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento))
            {
                if (!MotivoCancelamentoBLL.existsByTipo((Int32)MotivoCancelamento.TIPO_CANCELAMENTO.ORDEM_SERVICO))
                    throw new ExceptionFP("Obrigatório motivo para cancelar movimento mas não há motivos cadastrados. Faça o cadastro dos motivos.");

                using (var UI = new CancelarMovimentoSearch(MotivoCancelamento.TIPO_CANCELAMENTO.ORDEM_SERVICO) { Owner = this })
                {
                    // A null dialog result counts as a cancel and aborts before the movement is
                    // touched.
                    if (!(UI.ShowDialog() ?? false)) throw new ExceptionFP("Selecione um motivo de cancelamento!");
                    // Ide and Codigo of the reason are written onto the movement before
                    // desefetivation, so the transaction records them.
                    movimento.MotivoCancelamento__Ide = UI.selectedObject.Ide;
                    movimento.MotivoCancelamento__Codigo = UI.selectedObject.Codigo;

                    desefetivarMovimento();
                }
            }
            else
            {
                desefetivarMovimento();
            }
        }

        /// <summary>
        /// Runs the desefetivation transaction through the modal processing window, then refreshes
        /// the effected icon and the item list before reporting success.
        /// </summary>
        private void desefetivarMovimento()
        {
            ProcessamentoModalUI.desefetivarSaidaTransaction(this, movimento, Tela.Desefetivar_Saida);

            fillIconEfetivado();
            fillListProdutos();
            bStatus.Content = "Movimento desefetivado com sucesso.";
        }

        /// <summary>
        /// A fresh parameter object is filled from the movement and its product and service child
        /// movements. Each setter then reads its own document's data from it, and the coupon
        /// visibility comes from the movement itself.
        /// </summary>
        private void fillDocFiscais()
        {
            DocumentosFiscaisParameter documentosFiscaisParameter = new DocumentosFiscaisParameter();
            Movimento_NFeBLL.fillDocFiscais(movimento, movFilhoProduto, movFilhoServico, documentosFiscaisParameter);
            setNfeVisilityAndBackgroundColor(documentosFiscaisParameter);
            setNfceVisilityAndBackgroundColor(documentosFiscaisParameter);
            setCfeVisilityAndBackgroundColor(documentosFiscaisParameter);
            setNfseVisilityAndBackgroundColor(documentosFiscaisParameter);
            setCupomVisibility(movimento);
        }

        /// <summary>
        /// The NFe block is hidden when there is no NFe Ide. Otherwise it shows the formatted
        /// number and gives the same gradient brush to both borders and both text boxes through the
        /// chained assignment.
        /// </summary>
        private void setNfeVisilityAndBackgroundColor(DocumentosFiscaisParameter docFiscais)
        {
            if (docFiscais.NfeIde.isEmpty())
                this.lycNFe.Visibility = Visibility.Collapsed;
            else
            {
                this.lycNFe.Visibility = Visibility.Visible;
                this.txtNumNFe.Text = docFiscais.getNfeNumeroNotaFormat;
                this.borderNFe.BorderBrush =
                this.borderNumNFe.BorderBrush =
                this.txtNFe.Background =
                this.txtNumNFe.Background = docFiscais.GradientBrushNfe;
            }
        }
        #endregion
    }
}
