/*
 * Handles the item grid and the fiscal-document actions of the sale window, as one part of the
 * SaidaUI class. Adding an item runs a chain of checks (pending billing data, product password,
 * stock branch), hands the work to MovimentoBLL.addItemForSaida, may recalculate freight, and ends
 * in fillListProdutos, which rebinds the grid and recomputes totals. Item removal and discounts
 * also end by refilling the grid, and every refill sets blnAlterado. validEnviaNFe reads that flag
 * to block sending a document for an unsaved sequence. The NF-e and NFC-e handlers follow one
 * pattern: require a sequence in lblSequencia, set selObject.setTipo_NFe_Emissao, open a dialog,
 * and after a send dialog replace selObject with the dialog's object before calling
 * fillDocFiscais.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using MibeVio.Comercial.SaidaUIs;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ProdutoEnumerators;
using Util;
using Util.Exceptions;
using Entity.Reports;
using DevExpress.XtraReports.UI;
using MibeVio.Estoque.ImpostoUIs;
using MibeVio.CRM.PessoaUIs.ReceituarioPessoaUIs;
using DevExpress.Xpf.Core;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.Estoque.ProdutoUIs;
using DevExpress.Mvvm;
using DevExpress.Xpf.Printing;
using Util.Extensions;
namespace MibeVio.Comercial{
    public partial class SaidaUI : ThemedWindow {

        /// <summary>
        /// Binds the grid to the movement's items, filtered by tipoProduto. It then refreshes the
        /// row colours, marks the form as changed, moves to the last row and recomputes the totals.
        /// Because it always sets blnAlterado, any action that ends here counts as an unsaved
        /// change for validEnviaNFe.
        /// </summary>
        private void fillListProdutos() {
            switch (tipoProduto) {
                case TipoBuscaProduto.SoServico:
                    // The filtered cases bind a new list built by ToList, so the grid only shows
                    // later changes to the movement when this method runs again.
                    gridControl.ItemsSource = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isServico()).ToList();
                    break;
                case TipoBuscaProduto.ApenasProduto:
                    gridControl.ItemsSource = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isNotServico()).ToList();
                    break;
                default:
                    gridControl.ItemsSource = selObject.ProdutosOnlyEntradaSaida;
                    break;
            }
            // Runs before RefreshData so that whatever it sets on selObject is shown by the
            // refresh.
            MovimentoBLL.fillColorBaixaParcialEfetivado(selObject);
            gridControl.RefreshData();
            blnAlterado = true;
            gridControl.View.MoveLastRow();
            // Runs last so the totals reflect the list that was just bound.
            calcTotalNota();
        }
        /// <summary>
        /// Adds the product typed in the entry fields to the movement. Every check before
        /// addItemForSaida can throw ExceptionFP (refused password, cancelled branch choice,
        /// pending billing). That aborts the add with nothing changed, and the catch below shows
        /// the message in bStatus.
        /// </summary>
        private void addItem() {
            bStatus.resetContent();
            try {
                checkFaturamentoPendente(selObject, selProduto);
                // When FixarFrete is on, the client has a freight percent or value, and the
                // carrier record has a freight value above zero, that value is copied to the
                // movement before the item is added.
                if (FixarFrete && (selObject.Cli_For.Frete_Perc.isGreaterThanZero() || selObject.Cli_For.Frete_Valor.isGreaterThanZero()) && selMovimentoTransportadora.Valor_Frete.isGreaterThanZero())
                    selObject.Valor_Frete = selMovimentoTransportadora.Valor_Frete;
                // The password dialog opens only when the product demands it and the permission
                // check returns true. callExigeSenhaUser throws when the user is not validated,
                // which stops the add.
                if (selProduto.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha, TipoPermissionEnumerator.Permitir))
                    callExigeSenhaUser(Tela.LiberarProdutoComSenha);
                // May open a dialog; cancelling it throws and stops the add.
                int filialCodigoEstoque = getFilialEfetivaEstoque();
                // Captures the freight before addItemForSaida runs, so the amount reapplied below
                // is the one the movement had before the new item.
                decimal valorFreteTotal = selObject.Valor_Frete;
                // An empty composition Ide is passed as null. The last argument is true when
                // dcmValorFinal is zero. The branch code from getFilialEfetivaEstoque decides
                // where stock is taken from.
                MovimentoBLL.addItemForSaida(selObject, selProduto, selObject.Vendedor, txtQtde.getDecimalValue(), ((TabelaPreco)cbxTabela.SelectedItem), configTela.ComportNovoItem, txtDesc_Valor.getDecimalValue(), configTela.ProdSemEstoque, selObject.Operacao.isNotVenda(), false, txtValor_Unit.getDecimalValue(), Movimento_Produto.TIPO.PRODUTO, selComposicao.Ide.Equals(Guid.Empty) ? null : selComposicao, strComplemento, selObject.Operacao.TotalSomaComissao, dcmValorFinal, tipoProduto, true, false, true, false, FixarFrete, selMovimentoTransportadora, acrescimoProduto, dimensaoLargura, dimensaoAltura, dimensaoProfundidade, ideMovimentoProdutoParaAtualizar, selObject.Vendedor2, filialCodigoEstoque, dcmValorFinal.isZero());
                // Freight is recomputed when the configuration allows automatic freight for this
                // client, or when an item identifier is set and the captured freight is not zero.
                // For example, with an identifier set, freight 0 and automatic freight off, this
                // block is skipped.
                if (configTela.canCalcularFreteAutomatico(selObject.Cli_For__Codigo) || (ideMovimentoProdutoParaAtualizar.isNotEmpty() && valorFreteTotal.isNotZero())) {
                    // With an identifier set, the movement's current Frete_Tipo is kept; otherwise
                    // the configured default freight type is used.
                    if (ideMovimentoProdutoParaAtualizar.isNotEmpty())
                        selObject.informarFrete(selObject.Frete_Tipo, valorFreteTotal);
                    else
                        selObject.informarFrete(configTela.TipoFretePadrao, valorFreteTotal);
                    // Spreads the freight over the items, leaving out those in produtosRetirada.
                    MovimentoBLL.calcFreteItens(selObject, assumirInformado: false, reducao: false, itensNaoCalcFrete: produtosRetirada);
                }
                
                

                fillObsItem();
                // The identifier is cleared before the refill, so the next add does not reuse it
                // for the freight rule above.
                clearIdeMovimentoProdutoParaEdicao();
                fillListProdutos();
                clearProduto();
                txtCodigo.Focus();
                blnAlterado = true;

                // Deferred to SystemIdle so the unselect runs after the dispatcher has processed
                // the refill, the row move and the focus change. Otherwise a selection made by
                // that pending work could remain.
                base.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)(() => {
                    gridControl.UnselectAll();
                }));
            } catch (Exception ex) {
                // This runs for any failure in the add, including a refused password or a
                // cancelled branch dialog.
                if (selObject.Total_Final.isZero() && selObject.Valor_Frete.isGreaterThanZero()) selObject.Valor_Frete = decimal.Zero; //set de valor total final zerando, e valor frete está zerando o total final
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Resolves which branch's stock the item uses. The product's stored value is returned as
        /// is unless it is one of two markers. EmPergunta asks the user through a dialog, and
        /// cancelling throws. FilialLogada uses the branch of the current login.
        /// </summary>
        private int getFilialEfetivaEstoque() {
            int filialCodigoEstoque = estoqueAtual.FilialEfetivaEstoque;
            if (estoqueAtual.FilialEfetivaEstoque.Equals((short)FilialEfetivaEstoqueProdutoEnumerator.EmPergunta.toInt())) {
                ProdutoSelecionarFilialEfetivaEstoqueUI winSelecionaFilial = new ProdutoSelecionarFilialEfetivaEstoqueUI(selProduto);
                if (winSelecionaFilial.ShowDialog().Value)
                    filialCodigoEstoque = winSelecionaFilial.filialCodigoSelected;
                else
                    throw new ExceptionFP("Obrigatório informar filial para baixa estoque");
            } else if (estoqueAtual.FilialEfetivaEstoque.Equals((short)FilialEfetivaEstoqueProdutoEnumerator.FilialLogada)) {
                // The marker value itself is never returned in this case; it is replaced by the
                // logged branch's code.
                filialCodigoEstoque = Login.get.Filial.Codigo;
            }

            return filialCodigoEstoque;
        }

        /// <summary>
        /// Opens the password dialog for the given screen permission. userLiberou is stored before
        /// the result is checked, so it is updated even when validation fails. Callers rely on the
        /// throw to abort what they were doing.
        /// </summary>
        public void callExigeSenhaUser(Tela telaPermissao, bool validaPermissaoNegativa = false) {
            SaidaUIs.Venda_RapidaUI_ExigeSenhaUser winValidarSenha = new SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(telaPermissao, TipoPermissionEnumerator.Permitir, validaPermissaoNegativa);
            winValidarSenha.ShowDialog();
            userLiberou = winValidarSenha.userLiberou;
            if (!winValidarSenha.blnValidado) throw new ExceptionFP("Este usuário não pode executar essa função.");
        }

        /// <summary>
        /// Applies only to service products while the login reports billing data as pending. If the
        /// tax rule for the product's tax class, the operation and the client's state computes the
        /// ISS percent automatically, the billing dialog opens. Afterwards the login flag is read
        /// again, so the add goes ahead only if the user completed the data in that dialog.
        /// </summary>
        private void checkFaturamentoPendente(Movimento mov, Produto prod) {
            if (prod.Tipo.Equals(Produto.TIPO.Servico.toStringDescription()) && Login.get.FaturamentoPendente) {
                ClasseImpostoOperacao cio = ClasseImpostoOperacaoBLL.get(prod.ClasseImposto.Ide, mov.Operacao.Codigo, mov.Cli_For.UF);
                if (cio.CalculoAutomaticoIssPerc) {
                    TabelaSimplesNacionalFaturamentoUI winFaturamento = new TabelaSimplesNacionalFaturamentoUI();
                    winFaturamento.ShowDialog();
                    if (Login.get.FaturamentoPendente) throw new ExceptionFP("Não é possivel lançar esse produto com dados do faturamento pendente.");
                }
            }
        }

        /// <summary>
        /// Accepts exactly one selected row in the OS grid; zero or several selections throw.
        /// </summary>
        private void validSelectedRowOS() {
            if (!(tableView_OS.Grid.GetSelectedRowHandles().Length == 1)) throw new Exception("Selecione um registro.");
        }

        /// <summary>
        /// Same rule as above for the item grid.
        /// </summary>
        private void validSelectedRow() {
            if (!(tableView1.Grid.GetSelectedRowHandles().Length == 1)) throw new Exception("Selecione um registro.");
        }
        /// <summary>
        /// Opens the selected item's composition when it has one, or the product editor otherwise.
        /// First throws if no item matches the selected row's Ide, and every error is shown in a
        /// MessageBox.
        /// </summary>
        private void callConsultaInsumos() {
            try {
                Movimento_Produto mp = selObject.ProdutosOnlyEntradaSaida.Where(e => e.Ide.Equals(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"))).First();
                if (!(mp.Composicao is null) && mp.Composicao.Ide.isNotEmpty()) {
                    SaidaUIs.Venda_RapidaUI_AlteraComposicao win = new SaidaUIs.Venda_RapidaUI_AlteraComposicao(mp.Composicao, false, selObject, mp.Valor_Total);
                    // Opened with Show, not ShowDialog, so this window stays usable while the
                    // composition window is open.
                    win.Show();
                } else {
                    editarProduto();
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) => addItem();

        /// <summary>
        /// Removes either one line number chosen in the popup or the rows selected in the grid. A
        /// Linha of zero or more means a single line; a negative value means the grid selection.
        /// Exceptions are rethrown for btnRemoveProduto_Click to show in bStatus.
        /// </summary>
        private void callRemoveProduto() {
            try {
                MovimentoBLL.validExcluirProduto(selObject);
                PermissionValidatorBLL.valPermissao(Tela.Permite_Retirar_Item_Saida);
                using (Popup_Remove win = new Popup_Remove(true)) {
                    if (win.ShowDialog().Value) {
                        if (win.Linha.isGreaterThanEqualToZero()) {
                            MovimentoBLL.removeProdutoSaida(selObject, win.Linha);
                            // Checked after the removal. When the list is now empty it throws,
                            // which skips the refresh steps below and sends the message to the
                            // caller.
                            if (selObject.Produtos.Count.isZero()) throw new ExceptionFP("Não existem linhas a remover");
                        } else {
                            MovimentoBLL.removeProdutosSaida(selObject, gridControl.getListSelectedItensAndValidateRows<Movimento_Produto>());
                        }

                        // Pending edits in the grid row are discarded before the grid is rebound
                        // to the new list.
                        tableView1.CancelRowChanges();
                        clearIdeMovimentoProdutoParaEdicao();
                        clearProduto();
                        fillListProdutos();
                        txtCodigo.Focus();
                    }
                }
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Blocks item removal on a bridge server when the movement has Status 1, bridge mode is
        /// off and Liberar_Movimento is not 2. In bridge mode it blocks when Liberar_Movimento is
        /// 2. The isEfetivado check runs first, so its own rule applies before either of these.
        /// </summary>
        private void validExcluirProduto() {
            MovimentoBLL.isEfetivado(selObject, false);
            if (selObject.Status == 1 && !Login.get.ModoBridge && Login.get.BridgeServer && !selObject.Liberar_Movimento.Equals(2))
                throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge");

            if (Login.get.ModoBridge && selObject.Liberar_Movimento.Equals(2))
                throw new ExceptionFP("Necessário cancelar a liberação no servidor para poder editar o movimento");
        }
        private void btnRemoveProduto_Click(object sender, RoutedEventArgs e) {
            try {
                callRemoveProduto();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The search lists only sale operations. A change is applied only when the dialog returns
        /// true and the chosen code is not zero. changeOperacao takes selObject by ref, so
        /// fillOperacao reads whatever object it leaves there.
        /// </summary>
        private void callTrocaOperacao() {
            try {
                using (Configuracoes.OperacaoUIs.OperacaoSearchUI winOperacao = new Configuracoes.OperacaoUIs.OperacaoSearchUI(string.Empty, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.VENDA.toString(), "", true, null, false)) {
                    bool? dResult = winOperacao.ShowDialog();
                    if (dResult.HasValue && dResult.Value && winOperacao.selectedObject.Codigo.isNotZero()) {
                        MovimentoBLL.changeOperacao(ref selObject, winOperacao.selectedObject, true, true, false);
                        fillOperacao();
                    }
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biTrocarOperacao_ItemClick(object sender, ItemClickEventArgs e) {
            // An enabled operation field is taken to mean no item has been added yet, so the
            // change is refused with a message.
            if (txtOperacao.IsEnabled)
                bStatus.Content = "Adicione ao menos um item";
            else
                callTrocaOperacao();
        }

        private void biDesconto_ItemClick(object sender, ItemClickEventArgs e) {
            callDesconto();
        }

        /// <summary>
        /// Only ExceptionFP is caught here; any other exception goes up to the ribbon click
        /// handler. On confirmation the totals are recomputed before the grid is refilled.
        /// </summary>
        private void callDesconto() {
            try {
                bStatus.Content = string.Empty;
                Window win = App.criaWindow(new Desconto_PDV(selObject, null, configTela.ProdAlteraPreco, null, TipoDescontoAcrescimo.Desconto, Login.get.User) { WindowStyle = WindowStyle.SingleBorderWindow, ShowIcon = false }, this, null);
                bool b = win.ShowDialog().Value;
                if (b) {
                    selObject.calcTotais();
                    fillListProdutos();
                    blnAlterado = true;
                }
            } catch (ExceptionFP ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Preview needs a sequence and an operation that allows NF-e. The NF-e model is set before
        /// validEnviaNFe, so the checks see the NF-e data.
        /// </summary>
        private void biPreVisualizar_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString())) {

                    if (!selObject.Operacao.Nota) throw new ExceptionFP("Operação não permite a emissão de NF-e");

                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    validEnviaNFe();

                    NFe_Print win = new NFe_Print(selObject);
                    win.ShowDialog();

                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (ExceptionFP ex) {
                bStatus.Content = ex.getExceptionMessage();
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }

        }
        /// <summary>
        /// Unlike preview, this path does not check Operacao.Nota before sending.
        /// </summary>
        private void biEnviarNFe_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString())) {
                    validEnviaNFe();

                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    SaidaUI_EnviarNFe win = new SaidaUI_EnviarNFe(selObject, false, true, false, false, false, false, configTela.EnvioEmailAutomaticamenteNFe, false, configTela.ImprimirBoletoComNfe);
                    win.ShowDialog();
                    // The dialog may return a different movement object, so selObject is replaced
                    // before the fiscal documents are refreshed.
                    selObject = win.selObject;
                    
                    fillDocFiscais();
                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void biEnviarNFCe_ItemClick(object sender, ItemClickEventArgs e) => callNfce(Movimento_NFe.MODELO.NFCe);

        /// <summary>
        /// Sends an NFC-e of the given model. The operation must allow cupom fiscal, and the same
        /// unsaved-change checks apply.
        /// </summary>
        private void callNfce(Movimento_NFe.MODELO modelo) {
            try {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString())) {
                    validEnviaNFe();

                    if (!selObject.Operacao.CupomFiscal) throw new ExceptionFP("Operação não permite a emissão de NFC-e");

                    selObject.setTipo_NFe_Emissao = modelo;

                    SaidaUI_EnviarNFe win = new SaidaUI_EnviarNFe(selObject, false, true, configTela.PrintChaveAcesso);
                    win.ShowDialog();
                    selObject = win.selObject;

                    fillDocFiscais();
                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biVerificarTotais_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                SaidaUI_Totais win = new SaidaUI_Totais(selObject);
                win.ShowDialog();

            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biReceituario_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                // The client is loaded by the numeric code in txtCliente, and the prescription
                // search opens for that client.
                ReceituarioPessoaUISearch win = new CRM.PessoaUIs.ReceituarioPessoaUIs.ReceituarioPessoaUISearch(Cli_ForBLL.get(txtCliente.getLongValue()));
                win.ShowDialog();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Blocks a deactivated sequence unless its note is already cancelled. It also blocks
        /// unsaved changes, unless the movement is effected, stock-effected or its OS is closed.
        /// For example, blnAlterado true with none of the three set throws the "grave antes"
        /// message.
        /// </summary>
        private void validEnviaNFe() {
            if (selObject.Desefetivado && !selObject.Dados_NFe.isCancelada()) throw new ExceptionFP("Sequência desefetivada, não é possível enviar Nota Fiscal");
            if (blnAlterado && !selObject.Efetivado && !selObject.EfetivadoEstoque && !selObject.Movimento_OS.Fechada) throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

        }
        /// <summary>
        /// Sends or prints the NF-e depending on its situation. An empty situation or 'P' opens the
        /// send dialog in print mode; authorized, cancelled, contingency or denied notes are
        /// printed directly; any other situation throws.
        /// </summary>
        private void biPrintNFe_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                bool imprimirBoleto = false;
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString())) {
                    if (!selObject.Operacao.Nota) throw new ExceptionFP("Operação não permite a emissão de NF-e");

                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    validEnviaNFe();

                    if (String.IsNullOrEmpty(selObject.Dados_NFe.NFe_Situacao) || selObject.Dados_NFe.NFe_Situacao.Equals('P'.ToString())) {
                        //Envia
                        SaidaUI_EnviarNFe win = new SaidaUI_EnviarNFe(selObject, true, false, false, false, false, false, configTela.EnvioEmailAutomaticamenteNFe, false, configTela.ImprimirBoletoComNfe);
                        win.ShowDialog();
                        selObject = win.selObject;
                        // Only the send path records whether boletos were already printed; on the
                        // print-only path imprimirBoleto stays false.
                        imprimirBoleto = win.boletoImpresso;
                        fillDocFiscais();
                    } else {
                        if (selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isCancelada() || selObject.Dados_NFe.isContingencia() || selObject.Dados_NFe.isDenegada()) {
                            //Imprimir
                            NFe_Print win = new NFe_Print(selObject);
                            win.ShowDialog();
                        } else throw new ExceptionFP("Nota Fiscal deve estar Autorizada ou Cancelada para impressão");
                    }

                    // Boletos open afterwards when the note is authorized or pending, the
                    // configuration asks for them and the dialog did not print them. Nothing opens
                    // when the generated HTML is empty.
                    if ((selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isPendente()) && configTela.ImprimirBoletoComNfe && !imprimirBoleto) {
                        string htmlBoletos = Financeiro_ContaBLL.genHTMLBoletos(selObject);
                        if (htmlBoletos.isNotEmpty()) {
                            SaidaUI_Boletos win = new SaidaUI_Boletos(selObject, htmlBoletos);
                            win.Show();
                        }

                    }

                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Email does not run validEnviaNFe; it only needs a note that is authorized, cancelled, in
        /// contingency or denied.
        /// </summary>
        private void biEmailNFe_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (string.IsNullOrEmpty(lblSequencia.Label.ToString()) == false) {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    if (selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isCancelada() || selObject.Dados_NFe.isContingencia() || selObject.Dados_NFe.isDenegada()) {
                        SaidaUI_Enviar_EmailNFe win = new SaidaUI_Enviar_EmailNFe(selObject);
                        win.ShowDialog();
                    } else throw new ExceptionFP("Nota Fiscal deve estar Autorizada");

                    fillDocFiscais();
                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (ExceptionFP ex) {
                bStatus.Content = ex.getExceptionMessage();
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// NFC-e counterpart of biPrintNFe_ItemClick. Printing goes through
        /// NFe_Print.checkPermissaoImpressaoNfceCfe instead of opening a print window.
        /// </summary>
        private void biPrintNFCe_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString())) {
                    validEnviaNFe();

                    if (!selObject.Operacao.CupomFiscal) throw new ExceptionFP("Operação não permite a emissão de NFC-e");

                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;

                    //Envia a nota
                    if (String.IsNullOrEmpty(selObject.Dados_NFe.NFe_Situacao) || selObject.Dados_NFe.NFe_Situacao.Equals('P'.ToString())) {
                        //Envia
                        SaidaUI_EnviarNFe win = new SaidaUI_EnviarNFe(selObject, true, false, configTela.PrintChaveAcesso);
                        win.ShowDialog();
                        selObject = win.selObject;
                        fillDocFiscais();
                    } else {
                        if (selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isCancelada() || selObject.Dados_NFe.isContingencia() || selObject.Dados_NFe.isDenegada())
                            //Imprimir
                            NFe_Print.checkPermissaoImpressaoNfceCfe(selObject, configTela.PrintChaveAcesso);
                        else throw new ExceptionFP("Nota Fiscal deve estar autorizada para impressão");
                    }
                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (ExceptionFP ex) {
                bStatus.Content = ex.getExceptionMessage();
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void biEmailNFCe_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (string.IsNullOrEmpty(lblSequencia.Label.ToString()) == false) {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;

                    if (selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isCancelada() || selObject.Dados_NFe.isContingencia() || selObject.Dados_NFe.isDenegada()) {
                        SaidaUI_Enviar_EmailNFe win = new SaidaUI_Enviar_EmailNFe(selObject);
                        win.ShowDialog();
                    } else throw new ExceptionFP("Nota Fiscal deve estar Autorizada");

                    fillDocFiscais();
                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (ExceptionFP ex) {
                bStatus.Content = ex.getExceptionMessage();
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Cancellation needs an NF-e in situation 'A' and the Cancelar_NFe permission. If the
        /// dialog leaves Dados_NFe.Cancelado set, the action is logged and the movement is
        /// deactivated.
        /// </summary>
        private void biCancelarNFe_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (string.IsNullOrEmpty(lblSequencia.Label.ToString()) == false) {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    if (!selObject.Dados_NFe.NFe_Situacao.Equals('A'.ToString())) throw new ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");

                    PermissionValidatorBLL.valPermissao(Tela.Cancelar_NFe);

                    SaidaUI_CancelarNFe win = new SaidaUI_CancelarNFe(selObject);
                    win.ShowDialog();

                    if (selObject.Dados_NFe.Cancelado) {
                        LogBLL.save(TipoPermissionEnumerator.Permitir, string.Concat("Cancelou NF-e saída Filial ", selObject.Filial.Codigo.ToString(), " Ide ", selObject.Ide.ToString()), Tela.Cancelar_NFCe);
                        callDesefetivar();
                    }
                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            } finally {
                // Runs on every path, including the missing-sequence message and errors, so the
                // fiscal document view is always reloaded.
                fillDocFiscais();
            }
        }

        private void biExportarNFe_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString())) {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    SaidaUI_ExportarNFe win = new SaidaUI_ExportarNFe(selObject);
                    win.ShowDialog();
                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// The permission is checked and the access logged before the dialog opens. A refused
        /// permission throws ExceptionFP, which is shown in bStatus.
        /// </summary>
        private void biInutilizarNFe_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString())) {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

                    bStatus.Content = string.Empty;
                    PermissionValidatorBLL.valPermissao(Tela.InutilizarNF);
                    LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.InutilizarNF.logAcessou(), Tela.InutilizarNF);

                    SaidaUI_InutilizacaoNFe win = new SaidaUI_InutilizacaoNFe(selObject, true);
                    win.ShowDialog();

                    fillDocFiscais();
                } else {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            } catch (ExceptionFP ex) {
                bStatus.Content = ex.getExceptionMessage();
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}
