/*
 * Drives the service-order window's actions: adding, editing and removing item lines, opening,
 * closing and reopening the order, generating and opening the invoice movements built from it,
 * posting or reversing stock for selected lines, filtering the item grid, and calling the payment,
 * discount and history dialogs. Every action works on the shared `movimento` and the
 * `selProduto`/`selComposicao` selection, hands the business work to the BLL classes, and then
 * refreshes the screen through the fill methods. Errors are not rethrown: each action catches them
 * and shows the message in `bStatus`. `blnAlterado` is set when lines change and is read by the
 * save check and by the closing, stock and payment calls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using BLL;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.SaidaEnumerators;
using MibeVio.Estoque.ProdutoUIs;
using Util.Exceptions;
using Util.Extensions;
using Entity.Models.View.MovimentoViewModels;
using Entity.Models.View.FuncionarioViewModels;
using DevExpress.Xpf.Printing;
using ProdutoEnumerators = Entity.Enumerators.ProdutoEnumerators;

namespace MibeVio.Comercial.SaidaUIs {
    public partial class OrdemServicoUI : ThemedWindow, System.Windows.Markup.IComponentConnector {

        /// <summary>
        /// Limpa os dados do cliente e seus atributos na OS
        /// </summary>
        private void clearDadosCliente() {
            // Resets every customer text field and the customer name label to an empty string in
            // one chained assignment, then re-enables the customer field so another customer can
            // be typed in.
            txtCliente.EditValue = lblCliente__Nome.Label =            
            txtCpfCnpj.EditValue = txtCep.EditValue = txtUFCliente.EditValue = 
            txtCidadeCliente.EditValue = txtEnderecoCliente.EditValue = 
            txtNumCliente.EditValue = txtBairroCliente.EditValue =
            txtReferenciaCliente.EditValue = txtComplementoCliente.EditValue =             
            txtEmailCliente.EditValue = txtTel1Cliente.EditValue = 
            txtTel2Cliente.EditValue = txtCelularCliente.EditValue = string.Empty;
            txtCliente.IsEnabled = true;
        }

        /// <summary>
        /// Empties the ten custom fields of the order, leaving the customer and item data
        /// untouched.
        /// </summary>
        private void clearCamposPersonalizados() {
            txtCampo1.EditValue = txtCampo2.EditValue = txtCampo3.EditValue = 
            txtCampo4.EditValue = txtCampo5.EditValue = txtCampo6.EditValue =
            txtCampo7.EditValue = txtCampo8.EditValue = txtCampo9.EditValue = 
            txtCampo10.EditValue = string.Empty;
        }

        /// <summary>
        /// Empties the reported and found problem, the equipment description and the pickup fields.
        /// </summary>
        private void clearOutrosCampos() {
            txtProblemaEncontrado.EditValue = txtProblemaRelatado.EditValue =
            txtDescricaoEqpto.EditValue = txtRetiradoPor.EditValue = 
            txtDataRetirada.EditValue = string.Empty;
        }

        /// <summary>
        /// Drops the current item selection so the entry area is blank before the next code is
        /// typed. It replaces the product and composition with new instances, zeroes the dimensions
        /// and stored values, hides the complement button, clears the edit target, and then redraws
        /// the item area with `fillItem`.
        /// </summary>
        private void clearProduto() {
            selProduto = new Produto();
            selComposicao = new ProdutoComposicao();
            dimensaoLargura = 0;
            dimensaoAltura = 0;
            dimensaoProfundidade = 0;
            strComplemento = string.Empty;
            btnComplemento.Visibility = Visibility.Collapsed;
            dcmValorFinal = 0;
            dcmEstoqueAtual = 0;
            // Clearing the edit target here means a later `addItem` does not receive the id of a
            // line that was loaded for editing earlier.
            clearIdeMovimentoProdutoParaEdicao();
            fillItem();
            bStatus.resetContent();
        }

        /// <summary>
        /// Reset after a line is saved or removed and inside `clearProduto`, so the id that
        /// `addItem` passes as `ideMovimentoProdutoParaAtualizar` no longer points at an earlier
        /// row.
        /// </summary>
        private void clearIdeMovimentoProdutoParaEdicao() { ideMovimentoProdutoParaAtualizar = new Guid(); }

        /// <summary>
        /// Empties a static list on `MovimentoBLL`, so the clearing reaches whatever else reads
        /// that list and not only this window.
        /// </summary>
        private void clearListMovimentosImportados() => MovimentoBLL.movimentosImportados.Clear();

        /// <summary>
        /// Método que bloqueia os campos e desabilita botões necessários para movimentos canceladas e inutilizadas
        /// </summary>
        private void bloqueiaCamposParaMovimentosNaoEditaveis() {
            // Locks the seller fields and narrows the price table and payment grid for a movement
            // that can't be edited.
            bool isEditable;
            // Chained assignment: the second line-seller field gets `!isNotEditable`, and that
            // same value is stored in `isEditable` and in the first line-seller field, then reused
            // for both movement-level seller fields below.
            fieldVendedorMovimentoProduto.IsEnabled = isEditable = fieldVendedor2MovimentoProduto.IsEnabled = !movimento.isNotEditable;
            fieldVendedorMovimento.IsEnabled = fieldVendedor2Movimento.IsEnabled = isEditable;
            // Only ever disables the control. A price table that is already disabled stays
            // disabled even when the movement is editable.
            if (cbxTabela.IsEnabled) cbxTabela.IsEnabled = !movimento.isNotEditable;
            // The payment summary grid stays enabled only while the financial part is not yet
            // posted, and it is never re-enabled here.
            if (gridResumoFormaPagamento.IsEnabled) gridResumoFormaPagamento.IsEnabled = movimento.isNotEfetivadoFinanceiro();
        }

        /// <summary>
        /// Método que adiciona o item e chama o método responsável por fazer o controle de faturamento pendente
        /// </summary>
        private void addItem() {
            // Adds the typed item to the movement, or updates the line being edited, and then
            // resets the entry area. Any failure in the chain stops the add and is shown in the
            // status bar.
            bStatus.resetContent();
            try {
                // Runs before any value is read, so a pending-billing condition or a refused
                // password ends the method before the movement is changed.
                checkFaturamentoPendente(movimento, selProduto);
                // Asks for a user password only when the product requires one and the permission
                // check reports that the release is mandatory for this user.
                if (selProduto.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha)) callExigeSenhaUser(Tela.LiberarProdutoComSenha);
                // With `TrocarVendedorAlteraMovProd` on, the line takes the movement's sellers.
                // Otherwise it takes the sellers typed in the line fields.
                Funcionario vendedor = configTela.TrocarVendedorAlteraMovProd
                    ? movimento.Vendedor
                    : fieldVendedorMovimentoProduto.Funcionario;
                FuncionarioForComissaoViewModel vendedor2 = configTela.TrocarVendedorAlteraMovProd
                    ? movimento.Vendedor2
                    : fieldVendedor2MovimentoProduto.toFuncionarioForComissao();
                // Resolved before the BLL call because it may open a dialog, and cancelling that
                // dialog throws and aborts the add.
                int filialCodigo = getFilialEfetivaEstoque();
                // A composition whose Ide is empty is passed as null.
                // `ideMovimentoProdutoParaAtualizar` decides whether an existing line, loaded by
                // `editarProduto`, is updated.
                MovimentoBLL.addItemForSaida(
                    this.movimento,
                    this.selProduto, 
                    vendedor, 
                    txtQtde.getDecimalValue(), 
                    (TabelaPreco)cbxTabela.SelectedItem,
                    this.configTela.ComportNovoItem,             
                    this.txtDesc_Valor.getDecimalValue(), 
                    this.configTela.ProdSemEstoque,
                    this.movimento.Operacao.isNotVenda(),
                    false,
                    this.txtValor_Unit.getDecimalValue(),
                    Movimento_Produto.TIPO.SAIDA,
                    this.selComposicao.Ide.isEmpty() ? null : selComposicao,
                    strComplemento,
                    movimento.Operacao.TotalSomaComissao,
                    tipoBuscaProduto: tipoProduto,
                    acrescimo: acrescimoProduto,
                    dimensaoLargura: dimensaoLargura,
                    dimensaoAltura: dimensaoAltura,
                    dimensaoProfundidade: dimensaoProfundidade,
                    ideMovimentoProdutoParaAtualizar: ideMovimentoProdutoParaAtualizar,
                    vendedor2: vendedor2,
                    filialCodigoEstoque: filialCodigo
                );
                // The reset runs in this order: the edit target is cleared, the grid is refilled
                // with the new line, then the product, both line sellers, the tax button and the
                // complement are reset.
                clearIdeMovimentoProdutoParaEdicao();
                this.fillListProdutos();
                this.clearProduto();
                fieldVendedorMovimentoProduto.clearContent();
                fieldVendedor2MovimentoProduto.clearContent();
                btnAlteraImposto.Visibility = Visibility.Collapsed;
                strComplemento = string.Empty;
                btnComplemento.Visibility = Visibility.Collapsed;
                /*VERIFICA SE O VENDEDOR ALTERNATIVO NÃO ESTA VISIVEL PARA COLOCAR O FOCUS NO CODIGO DO PRODUTO */
                if (lyVendedorMovimentoProduto.Visibility.Equals(Visibility.Visible))
                    fieldVendedorMovimentoProduto.txtFuncionario.focusAndSelectAll();
                else this.txtCodigo.focusAndSelectAll();
                // Marks the order as changed, so `validMovimentoSalvo(true)` and the payment and
                // stock calls see unsaved edits.
                blnAlterado = true;
                // Queued at idle priority so the grid selection is cleared after the refill has
                // finished, not before.
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => {
                    gridControl.UnselectAll();
                }));
            } catch (Exception ex) {
                /// Zerando valor do frete do movimento que foi setado no calulo do total mas n foi confirmado o total do movimento.
                if (movimento.Total_Final.isZero() && movimento.Valor_Frete.isGreaterThanZero()) movimento.Valor_Frete = 0;
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Método chamdo na func addItem(). Faz a validação/verificação da filial da baixa no estoque
        /// </summary>
        /// <returns></returns>
        /// <exception cref="ExceptionFP"></exception>
        private int getFilialEfetivaEstoque() {
            // Picks the branch whose stock this line moves, based on the current stock
            // configuration. It returns a value that `addItem` passes to the BLL.
            int filialCodigo = estoqueAtual.FilialEfetivaEstoque;
            // `SelecionarUI` mode: the user chooses the branch in a dialog. Closing it without
            // confirming throws `ExceptionFP`, which cancels the add.
            if (estoqueAtual.FilialEfetivaEstoque.Equals(ProdutoEnumerators.FilialEfetivaEstoqueProdutoEnumerator.SelecionarUI.toInt())) {
                ProdutoSelecionarFilialEfetivaEstoqueUI produtoEstoqueFilialUI = new ProdutoSelecionarFilialEfetivaEstoqueUI(selProduto);
                if (produtoEstoqueFilialUI.ShowDialog().Value) {
                    filialCodigo = produtoEstoqueFilialUI.filialCodigoSelected;
                } else {
                    throw new ExceptionFP("Obrigatório informar filial para baixa estoque");
                }
            } else if (estoqueAtual.FilialEfetivaEstoque.Equals(ProdutoEnumerators.FilialEfetivaEstoqueProdutoEnumerator.FilialLogada.toInt())) {
                filialCodigo = Login.get.Filial.Codigo;
            }
            return filialCodigo;
        }

        /// <summary>
        /// Handles a typed product, barcode or serial code. `Movimento_ProdutoBLL.lancaItem`
        /// resolves the product and fills `code`, `valor_Final`, `qtde` and `addProduto` through
        /// ref parameters.
        /// </summary>
        private void lancaItem() {
            try {
                /// Código do produto ou barra ou serial
                string code = txtCodigo.getStringValue();
                decimal valor_Final = new decimal();
                decimal qtde = new decimal();
                bool addProduto = false;
                selProduto = Movimento_ProdutoBLL.lancaItem(
                    selProduto: selProduto,
                    configTela: configTela,
                    selTabelaPreco: (TabelaPreco)cbxTabela.SelectedItem,
                    code: ref code,
                    valor_Final: ref valor_Final,
                    qtde: ref qtde,
                    addProduto: ref addProduto
                );
                // In manual-quantity mode the code text loses its first character and focus moves
                // to the quantity field, so the user types the quantity before the item is added.
                if (code.isQtdeModoManual()) {
                    txtCodigo.Text = code.Substring(1);
                }
                if (code.isQtdeModoManual() || this.configTela.QtdeManual) {
                    txtQtde.Focus();
                } else {
                    // When the quantity isn't typed by hand, the value and quantity returned by
                    // the BLL are written straight into the fields.
                    this.dcmValorFinal = valor_Final;
                    this.txtValor_Final.EditValue = valor_Final;
                    this.txtQtde.EditValue = qtde;
                }
                this.fillItem();
                // If the BLL says the item can go in at once, it is added without a separate
                // confirmation step.
                if (addProduto) this.addItem();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }


        /// <summary>
        /// Método que exclui o produto do grid
        /// </summary>
        private void excluiProduto() {
            // Removes item lines after the movement and permission checks pass.
            try {
                MovimentoBLL.validExcluirProduto(movimento);
                PermissionValidatorBLL.valPermissao(Tela.Permite_Retirar_Item_Saida);
                ///LEITURA UNICA POP
                using (Popup_Remove msg = new Popup_Remove(true) { Owner = this }) {
                    // A non-negative `Linha` returned by the popup removes that one line by index.
                    // Otherwise the rows selected in the grid are validated and removed together.
                    if (msg.ShowDialog().Value) {
                        /// Linha selecionada ou selecionada todos
                        if (msg.Linha.isGreaterThanEqualToZero()) {
                            MovimentoBLL.removeProdutoSaida(movimento, msg.Linha);
                            clearIdeMovimentoProdutoParaEdicao();
                            if (movimento.Produtos.Count.isZero()) throw new ExceptionFP("Não existem linhas a remover");
                        } else MovimentoBLL.removeProdutosSaida(movimento, Entity.Extensions.getListSelectedItensAndValidateRows<Movimento_Produto>(gridControl));                        
                    }
                    // Runs whether or not the popup was confirmed, discarding any pending grid
                    // edit before the refill.
                    tableView1.CancelRowChanges();
                    this.fillListProdutos();
                    txtCodigo.Focus();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Método que coloca o produto no modo de edição para ser alterado
        /// </summary>
        public void editarProduto() {
            // Loads the selected grid line into the entry fields for changing.
            try {
                /* Permissão valida para editar se o produto na saida */
                PermissionValidatorBLL.valPermissao(Tela.PermiteEditarItensMovimento);
                // `First()` throws when no entry or exit line matches the selected Ide. That
                // exception is caught below like the others.
                Movimento_Produto mp = movimento.ProdutosOnlyEntradaSaida.Where(e => e.Ide == gridControl.getIdeFromSelectedItemAndValidateRow()).First();
                Movimento_ProdutoBLL.validAlteradoXmlOrEfetivado(mp);
                // `selProduto` has to be set before `fillItem`, and `fillItemEdicao` then
                // overwrites the fields with the line's own values.
                selProduto = mp.Produto;
                ///HABILITA OS CAMPOS QUANDO EXISTE VISÃO DE EXIBIÇÃO
                fillItem();
                /*preeche os campos na tela de edição*/
                fillItemEdicao(mp);
                txtQtde.selectAllAndFocus();
                // The line's sellers are restored last, so `addItem` reads them when the edit is
                // saved.
                fieldVendedorMovimentoProduto.Funcionario = mp.Vendedor;                
                fieldVendedor2MovimentoProduto.fromFuncionarioForComissao(mp.Vendedor2); 
            } catch (Exception ex) {
                // Unlike the other actions, the full exception message is shown here.
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Applies promotions to the whole movement and then refills the grid. `callFinanceiro`
        /// calls it before payment.
        /// </summary>
        private void calcPromocao() {
            ProdutoPromocaoBLL.calcPromocaoMovimento(movimento);
            this.fillListProdutos();
        }

        /// <summary>
        /// Método que verifica se o produto é do tipo  de tabela de preço e de tributação selecionada.
        /// </summary>
        private void isValidFillItem() {
            // Guard for filling the item area. It throws an `ExceptionFP` whose message tells the
            // user what is missing.
            if (this.cbxTabela.SelectedItem == null && cbxTabela.IsEnabled) throw new ExceptionFP("Não foi possível identificar a tabela de preço selecionada.");
            // A null selection in a disabled price table is reported as a missing access right
            // instead of a missing table.
            if (this.cbxTabela.SelectedItem == null && !cbxTabela.IsEnabled) throw new ExceptionFP("Usuário logado não possui acesso à tabela selecionada");
            if (this.selProduto == null || this.selProduto.Codigo.isEmpty()) throw new ExceptionFP("Não foi possível identificar o produto selecionado.");
            if (this.selProduto.isGrade() && this.selProduto.SelectedGrade.Codigo.isEmpty()) throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
            // For a variant product it throws when `callVariacaoProduto` returns true.
            if (this.selProduto.isVariante() && this.callVariacaoProduto(selProduto)) throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");
        }

        /// <summary>
        /// An empty sequence label means the order has never been saved or loaded, so every caller
        /// is stopped.
        /// </summary>
        private void validMovimentoSalvo(bool validOsFechada = false) {
            if (lblSequencia.Label.ToString().isEmpty()) throw new ExceptionFP("Encontre ou grave uma sequência antes");
            // The unsaved-changes check applies only when `validOsFechada` is true, and only if
            // the movement is not posted and the order is still open. Only `fecharOS` passes true.
            if (blnAlterado && movimento.isNotEfetivado() && !movimento.Movimento_OS.Fechada && validOsFechada)  throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");
        }

        /// <summary>
        /// Opens the same movement in the exit window and takes back the object that window returns
        /// before redrawing the form.
        /// </summary>
        private void abrirMovimentoNaTelaDeSaida() {
            bStatus.resetContent();
            try {
                validMovimentoSalvo();
                SaidaUI saida = new SaidaUI(movimento) {
                    Owner = this
                };
                saida.ShowDialog();
                movimento = saida.selObject;
                // Redraws the whole form from the movement returned by the exit window.
                fillForm();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Closes the order with the configured closing status and the conclusion date, or the
        /// current time if none is entered.
        /// </summary>
        private void fecharOS() {
            bStatus.resetContent();
            try {
                validMovimentoSalvo(true);
                Movimento_OSBLL.fechar(movimento, configTela.SituacaoPadrao_Fechamento_OS, txtConclusao.getDateTimeValueOrDateTimeNow(), blnAlterado);
                // Only the status-dependent fields and the border are redrawn, not the item grid.
                fillOutrosCampos(); fillBorderOS();
                bStatus.Content = "Ordem de serviço fechada com sucesso!";
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reopens the order with the configured reopening status. It has no saved-sequence check,
        /// unlike closing.
        /// </summary>
        private void reabrirOS() {
            bStatus.resetContent();
            try {
                Movimento_OSBLL.reabrir(movimento, configTela.SituacaoPadrao_Reabertura_OS);
                fillOutrosCampos(); fillBorderOS();
                bStatus.Content = "Ordem de serviço reaberta com sucesso!";
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the product invoice movement already generated from this order.
        /// </summary>
        private void abrirNfProdutos() {
            bStatus.resetContent();
            try {
                if (movFilhoProduto.Ide.isEmpty()) throw new ExceptionFP("Não foi possível encontrar movimento gerado da NF para a saída");
                // The child movement is loaded fresh by its Ide and not used as held.
                Movimento movtoNF = MovimentoBLL.get(movFilhoProduto.Ide);
                SaidaUI saida = new SaidaUI(movtoNF) {
                    Owner = this
                };
                saida.ShowDialog();
                // Reloads the parent from storage after the dialog, since changes made in the
                // child window may affect it.
                movimento = MovimentoBLL.get(movimento.Ide);
                fillForm();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Service-side twin of `abrirNfProdutos`, using `movFilhoServico`.
        /// </summary>
        private void abrirNfServicos() {
            bStatus.resetContent();
            try {
                if (movFilhoServico.Ide.isEmpty()) throw new ExceptionFP("Não foi possível encontrar movimento gerado da NF para a saída");
                Movimento movtoNF = MovimentoBLL.get(movFilhoServico.Ide);
                SaidaUI saida = new SaidaUI(movtoNF) {
                    Owner = this
                };
                saida.ShowDialog();
                movimento = MovimentoBLL.get(movimento.Ide);
                fillForm();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Builds an invoice movement from this order with the configured default operation and
        /// opens it for completion.
        /// </summary>
        private void callGerarNfProdutos() {
            bStatus.resetContent();
            try {
                validMovimentoSalvo();
                // The third argument is true here and false in `callGerarNfServicos`, which is the
                // only difference between the two methods.
                Movimento movtoNF = MovimentoBLL.gerarMovimentoParaNF_OS(movimento, configTela.OperacaoPadraoNF__Codigo, true);
                SaidaUI saida = new SaidaUI(movtoNF) {
                    Owner = this
                };
                saida.ShowDialog();
                // The order is read again after the invoice window closes, so the form shows its
                // links to the generated movement.
                movimento = MovimentoBLL.get(movimento.Ide);
                fillForm();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same flow as `callGerarNfProdutos`, with false as the third argument.
        /// </summary>
        private void callGerarNfServicos() {
            bStatus.resetContent();
            try {
                validMovimentoSalvo();
                Movimento movtoNF = MovimentoBLL.gerarMovimentoParaNF_OS(movimento, configTela.OperacaoPadraoNF__Codigo, false);
                SaidaUI saida = new SaidaUI(movtoNF) {
                    Owner = this
                };
                saida.ShowDialog();
                movimento = MovimentoBLL.get(movimento.Ide);
                fillForm();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reverses stock for the selected lines in one BLL transaction call.
        /// </summary>
        private void efetivarEstornoItem() {
            bStatus.resetContent();
            try {
                gridControl.validSelectedRows();
                // The boolean flags are false, false, true, true, while `efetivarEstoqueItem`
                // passes false, true, true, false. This order is the only thing that tells the two
                // operations apart.
                Movimento_ProdutoBLL.ajustaEstoqueListProdutoTransaction(movimento, gridControl.getListSelectedItems<Movimento_Produto>(), false, false, true, true, blnAlterado);
                bStatus.Content = "Estornado estoque com sucesso";
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            } finally {
                // The grid is refilled in `finally`, so line states are redrawn after a failure
                // too.
                fillListProdutos();
            }
        }

        /// <summary>
        /// Posts stock for the selected lines, and the grid is again refilled whether or not the
        /// call succeeds.
        /// </summary>
        private void efetivarEstoqueItem() {
            bStatus.resetContent();
            try {
                gridControl.validSelectedRows();
                Movimento_ProdutoBLL.ajustaEstoqueListProdutoTransaction(movimento, gridControl.getListSelectedItems<Movimento_Produto>(), false, true, true, false, blnAlterado);
                bStatus.Content = "Efetivado estoque com sucesso";
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            } finally {
                fillListProdutos();
            }
        }

        /// <summary>
        /// Método que atribui de acordo o novo filtro de produto
        /// </summary>
        private void setLabelProdutos() {
            // Sets the tab header from `tipoProduto`. Values not listed leave the header
            // unchanged.
            switch (tipoProduto) {
                case TipoBuscaProduto.ResultadosNaoAgrupados:
                    taiProdutos.Header = "Produtos / Serviços";
                    break;
                case TipoBuscaProduto.SOMENTE_PRODUTOS:
                    taiProdutos.Header = "Produtos";
                    break;
                case TipoBuscaProduto.SOMENTE_SERVICOS:
                    taiProdutos.Header = "Serviços";
                    break;
            }
        }
        /// <summary>
        /// Each filter sets `tipoProduto`, updates the header and refills the grid. `addItem` also
        /// passes `tipoProduto` to the BLL as `tipoBuscaProduto`.
        /// </summary>
        private void filtraOnlyProdutos() {
            bStatus.resetContent();
            try {
                tipoProduto = TipoBuscaProduto.SOMENTE_PRODUTOS;
                setLabelProdutos();
                this.fillListProdutos();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void filtraOnlyServicos() {
            bStatus.resetContent();
            try {
                tipoProduto = TipoBuscaProduto.SOMENTE_SERVICOS;
                setLabelProdutos();
                this.fillListProdutos();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void filtraProdutosAndServicos() {
            bStatus.resetContent();
            try {
                tipoProduto = TipoBuscaProduto.ResultadosNaoAgrupados;
                setLabelProdutos();
                this.fillListProdutos();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Método que abre a tela de histórico
        /// </summary>
        /// <param name="txtCampoPersonalizado"></param>
        /// <param name="campoNome"></param>
        private void callHistoricoPorClienteOrCampoPersonalizado(string txtCampoPersonalizado = "", string campoNome = "") {
            // Shows the history of the current customer, optionally narrowed by a custom field
            // value and name.
            try {
                OrdemServicoUIHistorico historicoClientesCamposPerso = new OrdemServicoUIHistorico(movimento.Cli_For, txtCampoPersonalizado, campoNome) {
                    Owner = this
                };
                // Only a confirmed pick replaces the open order: the form is cleared first, then
                // filled from the chosen movement.
                if (historicoClientesCamposPerso.ShowDialog().Value) {
                    clearForm();
                    movimento = historicoClientesCamposPerso.movimento;
                    fillForm();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

    /// <summary>
    /// Método que controla a chamada da pop de recebimentos, tendo o tipo de tela fixo ou por escolha
    /// </summary>
    private void callFinanceiro() {
            // Validates the movement for payment and checks the customer's overdue state before
            // the payment screen opens.
            try {
                MovimentoBLL.isValidCallFinanceiro(movimento, blnAlterado, true);
                bool existeNaoAptoClienteAtrasado = Cli_ForBLL.verificaClienteAtrasado(movimento, configTela.ClienteAtraso, configTela.ClientePadrao);
                // Promotions are recalculated just before payment, so the totals shown reflect
                // them.
                calcPromocao();
                // The screen type comes from configuration. The two known values choose a window,
                // and any other value does nothing.
                if (configTela.TipoTelaRecebimento.Equals(TipoTelaRecebimentoEnumerator.SaidaUI_Recebimento.toInt())) {
                    /// Abertura da tela de base para o recebimento
                    SaidaUI_Recebimento saidaUI_Recebimento = new SaidaUI_Recebimento(movimento, existeNaoAptoClienteAtrasado, configTela) { Owner = this };
                    using (saidaUI_Recebimento) {
                        if (saidaUI_Recebimento.ShowDialog().Value) {
                            // The returned movement replaces the current one before the
                            // post-payment steps run.
                            movimento = saidaUI_Recebimento.selObject;
                            this.runAfterEfetivacaoFinanceiro();
                        }
                    }
                } else if (configTela.TipoTelaRecebimento.Equals(TipoTelaRecebimentoEnumerator.SaidaUIRecebimento.toInt())) {
                    // True when the movement was not yet posted, or posted as exchange only,
                    // before the popup was built.
                    bool movimentoFoiEfetivadoTotalmente = !movimento.isMovEfetivadoOrMovOnlyTrocaEfetivado();
                    using (SaidaUIRecebimento popRecebimento = new SaidaUIRecebimento(movimento, configTela.VerificarEstoque, null, SaidaUIRecebimento.TIPO.OUTRAS_OPCOES, 0, this, configTela)) {
                        // If the dialog is cancelled, each line's promotion list is read again,
                        // all financial entries are removed through the processing modal, and the
                        // financial grid is refilled.
                        if (!(movimentoFoiEfetivadoTotalmente && movimento.isMovEfetivadoOrMovOnlyTrocaEfetivado()) && !popRecebimento.ShowDialog().Value) {
                            /// #Promocional
                            foreach (Movimento_Produto i in movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.hasPromocao))
                                i.Produto.Promocao = ProdutoPromocaoBLL.listByProduto(i.Produto__Ide);
                            ProcessamentoModalUI.removeAllFinanceiro(this, movimento, null);
                            fillFinanceiros();
                        }
                        // The post-payment and document-issuing steps run when the movement
                        // changed from unposted to posted, or when the dialog was confirmed.
                        if ((movimentoFoiEfetivadoTotalmente && movimento.isMovEfetivadoOrMovOnlyTrocaEfetivado()) || (popRecebimento.DialogResult.Value)) {
                            this.runAfterEfetivacaoFinanceiro();
                            runDfeBasedOnFormaPagamento();
                        }
                    }
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        
        /// <summary>
        /// Método que controla a abertura de desconto na Saida.
        /// </summary>
        private void callDesconto() {
            // Opens the discount window inside a bordered wrapper from `App.criaWindow`, with the
            // current user and the price-change permission from configuration.
            try {
                bStatus.resetContent();
                Window win = App.criaWindow(
                    new Desconto_PDV(
                        movimento, 
                        null, 
                        this.configTela.ProdAlteraPreco, 
                        null, 
                        Entity.Enumerators.TipoDescontoAcrescimo.DESCONTO,
                        Login.get.User
                    ) {
                        WindowStyle = WindowStyle.SingleBorderWindow,
                        ShowIcon = false
                    },
                    this,
                    null
                );
                // A confirmed discount triggers a recalculation of totals before the grid refill,
                // so the new values are shown.
                if (win.ShowDialog().Value) {
                    this.movimento.calcTotais();
                    this.fillListProdutos();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

    }
}
