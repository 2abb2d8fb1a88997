/*
 * Cancels a sale item and its linked lines, then spreads any commission rounding difference onto
 * the largest item. It also switches a movement's operation and records cash, credit, card and
 * cheque payments. cancelaItemTransaction wraps cancelaItem in a DbHelper transaction. cancelaItem
 * marks the item and its related lines as cancelled, restores and re-spreads the freight,
 * recalculates totals, corrects commission and renumbers lines. It can also persist the result,
 * and on any failure undoCancelaItem puts the in-memory types back before rethrowing. The payment
 * helpers each build Movimento_Financeiro entries and hand them to
 * Movimento_FinanceiroBLL.saveAndAdd, followed by createTroco for change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using DALCore;
using DALCore.Databases;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util;
using Util.Exceptions;
using Util.Extensions;
using Entity.Parameter;

namespace BLL
{
    public partial class MovimentoBLL
    {
        #region InsertPadrao
        #region calcDiferencaComissaoParaItemDeMaiorValor
        /// <summary>
        /// Applies the commission rate to the combined base of matching items and compares it with
        /// the sum of the items' own commissions. Any gap goes onto the matching item with the
        /// highest Valor_Total. For example, if the item commissions add up to 9.99 but the rate on
        /// the combined base gives 10.00, that item's Comissao rises by 0.01.
        /// </summary>
        public static void calcDiferencaComissaoParaItemDeMaiorValor(Movimento selObject, Movimento_Produto selMov_Prod, Boolean autosave)
        {
            // Nothing is adjusted unless both the operation and the chosen item compute
            // commission.
            if (selObject.Operacao.Comissao && selMov_Prod.Calcula_Comissao)
            {
                // Starts as an empty item whose empty Ide means nothing was adjusted, which the
                // save check at the end relies on.
                Movimento_Produto novoItem = new Movimento_Produto();

                if (selMov_Prod.Produto.Tipo_Comissao.Equals((int)Entity.Produto.TIPO_COMISSAO.PORC))
                {
                    // The percentage group is the items of percentage type whose seller has the
                    // same ComissaoVenda rate as the chosen item's seller.
                    decimal totalComissao = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals((int)Entity.Produto.TIPO_COMISSAO.PORC) && i.Calcula_Comissao && i.Vendedor.ComissaoVenda.Equals(selMov_Prod.Vendedor.ComissaoVenda)).Sum(i => i.Comissao);
                    // Items whose commission is zero add nothing to the base, although they are
                    // still summed into totalComissao above.
                    decimal base_calculo_comissao = selObject.ProdutosOnlyEntradaSaida
                        .Where(i => i.Produto.Tipo_Comissao.Equals((int)Entity.Produto.TIPO_COMISSAO.PORC) && i.Calcula_Comissao && i.Vendedor.ComissaoVenda.Equals(selMov_Prod.Vendedor.ComissaoVenda) && i.Comissao>0).Sum(i => i.getValorTotalMenosDesconto);
                    decimal comissaoSobreTotal = base_calculo_comissao.calcValorDesconto(selMov_Prod.Vendedor.ComissaoVenda);

                    // A zero result or an exact match leaves every item untouched.
                    if (comissaoSobreTotal.isGreaterThanZero() && comissaoSobreTotal != totalComissao)
                    {
                        // The target is chosen without the Comissao > 0 filter, so it can be an
                        // item that had no commission. When no item matches, the fallback has an
                        // empty Ide and is skipped.
                        novoItem = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals((int)Entity.Produto.TIPO_COMISSAO.PORC) && i.Calcula_Comissao && i.Vendedor.ComissaoVenda.Equals(selMov_Prod.Vendedor.ComissaoVenda))
                            .OrderByDescending(i => i.Valor_Total).FirstOrDefault() ?? new Movimento_Produto();

                        if (novoItem.Ide.isNotEmpty())
                        {
                            // The difference may be negative, which lowers this item's commission.
                            novoItem.Comissao += (comissaoSobreTotal - totalComissao);
                            // Valor_Final is rebuilt from the total with taxes so that a previous
                            // commission is not counted twice; the commission is added only when
                            // SomaComissao is set.
                            novoItem.Valor_Final = novoItem.getTotal_Com_Impostos;
                            if (novoItem.SomaComissao) novoItem.Valor_Final += novoItem.Comissao;
                        }

                        selObject.calcTotais();
                    }
                }
                else if (selMov_Prod.Produto.Tipo_Comissao.Equals(((int)Entity.Produto.TIPO_COMISSAO.VALOR)))
                {
                    // Value-type items are grouped by the product's Comissao_Perc instead of the
                    // seller's rate.
                    decimal totalComissao = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals((int)Entity.Produto.TIPO_COMISSAO.VALOR) && i.Calcula_Comissao && i.Produto.Comissao_Perc.Equals(selMov_Prod.Produto.Comissao_Perc)).Sum(i => i.Comissao);
                    decimal base_calculo_comissao = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals((int)Entity.Produto.TIPO_COMISSAO.VALOR) && i.Calcula_Comissao && i.Produto.Comissao_Perc.Equals(selMov_Prod.Produto.Comissao_Perc) && i.Comissao>0).Sum(i => i.getValorTotalMenosDesconto);
                    // For value-type commission, the fixed per-unit amounts of the matching items,
                    // each rounded to cents, are added on top of the percentage part.
                    decimal comissaoSobreTotal = base_calculo_comissao.calcValorDesconto(selMov_Prod.Produto.Comissao_Perc) + selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals((int)Entity.Produto.TIPO_COMISSAO.VALOR) && i.Calcula_Comissao && i.Produto.Comissao_Perc.Equals(selMov_Prod.Produto.Comissao_Perc) && i.Comissao>0).Sum(i => (i.Produto.Comissao_Valor * i.Qtde).getRound(2));

                    if (comissaoSobreTotal.isGreaterThanZero() && comissaoSobreTotal != totalComissao)
                    {
                        // Same highest-Valor_Total choice as the percentage branch, within the
                        // value-type group.
                        novoItem = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals((int)Entity.Produto.TIPO_COMISSAO.VALOR) && i.Calcula_Comissao && i.Produto.Comissao_Perc.Equals(selMov_Prod.Produto.Comissao_Perc))
                            .OrderByDescending(i => i.Valor_Total).FirstOrDefault() ?? new Movimento_Produto();

                        if (novoItem.Ide.isNotEmpty())
                        {
                            novoItem.Comissao += (comissaoSobreTotal - totalComissao);
                            novoItem.Valor_Final = novoItem.getTotal_Com_Impostos;
                            if (novoItem.SomaComissao) novoItem.Valor_Final += novoItem.Comissao;
                        }

                        selObject.calcTotais();
                    }
                }
                // Only the single adjusted item is saved, and only when autosave is on.
                if (novoItem.Ide.isNotEmpty() && autosave) Movimento_ProdutoBLL.save(novoItem, autoSave: false);
            }
        }
        #endregion
        #endregion

        #region Migracao

        #region cancelaItemTransaction_NovoControllerDeTransacao
        /// <summary>
        /// Runs cancelaItem with validaValor left at true inside a DbHelper transaction. Any
        /// exception rolls back and is rethrown, while cancelaItem has already undone its in-memory
        /// changes.
        /// </summary>
        public static void cancelaItemTransaction(Movimento selObject, Movimento_Produto selMov_Prod, Funcionario funcionario
            , Tela tela = null, bool autosave = true, Movimento_Produto.TIPO tipo = Movimento_Produto.TIPO.CANCELAMENTO_ITEM, Guid motivoIde = new Guid())
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                cancelaItem(selObject, selMov_Prod, funcionario, tela, autosave, tipo, motivoIde, true);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion

        #region cancelaItem
        /// <summary>
        /// Marks the item and its related lines cancelled in memory and brings freight, totals,
        /// commission and line numbers up to date. When autosave is set it also writes the result.
        /// On failure it restores the in-memory types and rethrows, and it does not touch the
        /// database itself.
        /// </summary>
        public static void cancelaItem(Movimento selObject, Movimento_Produto selMov_Prod, Funcionario funcionario
            , Tela tela = null, bool autosave = true, Movimento_Produto.TIPO tipo = Movimento_Produto.TIPO.CANCELAMENTO_ITEM, Guid motivoIde = new Guid()
            , bool validaValor = true, string MotivoDescricao = "")
        {
            // Validation runs before the try, so an invalid request throws without calling
            // undoCancelaItem.
            isValidCancelaItem(selObject, selMov_Prod);
            try
            {
                // EVITANDO QUE O FRETE SEJA ANULADO COMO PARTE DOS CUSTOS ACESSORIOS 26/09/2022
                // CHAMADO 9686

                decimal v = selObject.Valor_Frete;

                // The freight value is read before any item is cancelled so that it can be put
                // back after the related freight lines are cancelled.
                selMov_Prod.setCancelar(funcionario, tipo, motivoIde, MotivoDescricao);
                // Each related line gets a cancellation type that matches its own type and whether
                // this is a return reversal.
                List<Movimento_Produto> relacionados = selMov_Prod.getRelacionados(selObject);
                foreach (Movimento_Produto itemRelacionado in relacionados)
                {
                    Movimento_Produto.TIPO tipoRelacionado = Movimento_Produto.TIPO.CANCELAMENTO_ITEM;
                    // Freight lines become ESTORNO_FRETE_ITEM on a return reversal and
                    // CANCELAMENTO_FRETE otherwise. Funeral lines map the same way, and any other
                    // related line becomes ESTORNO_ITEM or COMPLEMENTO_ITEM.
                    if (itemRelacionado.Tipo.Equals(Movimento_Produto.TIPO.FRETE_PRODUTO.toStringDescription())) tipoRelacionado = (tipo.Equals(Movimento_Produto.TIPO.ESTORNO_DEVOLUCAO_ITEM)) ? Movimento_Produto.TIPO.ESTORNO_FRETE_ITEM : Movimento_Produto.TIPO.CANCELAMENTO_FRETE;
                    else if (itemRelacionado.Tipo.Equals(Movimento_Produto.TIPO.FUNERAL_PRODUTO.toStringDescription())) tipoRelacionado = (tipo.Equals(Movimento_Produto.TIPO.ESTORNO_DEVOLUCAO_ITEM)) ? Movimento_Produto.TIPO.ESTORNO_FUNERAL_ITEM : Movimento_Produto.TIPO.CANCELAMENTO_FUNERAL_ITEM;
                    else tipoRelacionado = (tipo.Equals(Movimento_Produto.TIPO.ESTORNO_DEVOLUCAO_ITEM)) ? Movimento_Produto.TIPO.ESTORNO_ITEM : Movimento_Produto.TIPO.COMPLEMENTO_ITEM;

                    itemRelacionado.setCancelar(funcionario, tipoRelacionado, motivoIde);

                    #region item do relacionado
                    List<Movimento_Produto> itensItemRelacionado = itemRelacionado.getRelacionados(selObject);
                    // Lines one level further down always receive a funeral cancellation type,
                    // whatever their own type is.
                    Movimento_Produto.TIPO tipoItemRelacionado = (tipo.Equals(Movimento_Produto.TIPO.ESTORNO_DEVOLUCAO_ITEM)) ? Movimento_Produto.TIPO.ESTORNO_FUNERAL_ITEM : Movimento_Produto.TIPO.CANCELAMENTO_FUNERAL_ITEM;
                    foreach (Movimento_Produto itemItemRelacionado in itensItemRelacionado) itemItemRelacionado.setCancelar(funcionario, tipoItemRelacionado, motivoIde);
                    #endregion
                }
                if (v.isGreaterThanZero())
                {
                    // Restores the saved freight and spreads it again. It passes the Ide list of
                    // items whose MovimentoProdutoEntrega reports store pickup, with a missing
                    // delivery counted as not pickup.
                    selObject.Valor_Frete = v; calcFreteItens(selObject, false, false, selObject.ProdutosOnlyEntradaSaida.Where(i => i.MovimentoProdutoEntrega?.isRetiradaLoja() ?? false).Select(i => i.Ide).ToList());
                    //Calcula valor do frete em todos os itens de cada rateio auxiliar e reculcula os totais
                }
                // Totals are recalculated before the commission adjustment, which itself
                // recalculates totals again if it changes an item. Line renumbering comes last.
                selObject.calcTotais();
                calcDiferencaComissaoParaItemDeMaiorValor(selObject, selMov_Prod, autosave);
                selObject.recalculeLinhas_Produtos();
                if (autosave)
                {
                    recalculaLinhasDb(selObject, (selMov_Prod.Linha - 1));

                    // With no freight the lighter saveLight is enough. Otherwise freight is
                    // recalculated over all items and the full save runs with validaValor passed
                    // on.
                    if (selObject.Valor_Frete.isZero()) saveLight(selObject, selMov_Prod, validaValor);//Caso nao tnha frete salva-se normalmente
                    else
                    {
                        calcFreteItens(selObject, false, false);//Caso contrario, recalcula-se frete
                        save(selObject, true, false, habilitaValidacaoMovimento: validaValor);
                    }
                }
                // Only a plain item cancellation made from a screen is logged; return reversals
                // and calls without a Tela are not.
                if (tipo.Equals(Movimento_Produto.TIPO.CANCELAMENTO_ITEM) && tela != null) LogBLL.save(TipoPermissionEnumerator.Gravar, tela.logPermitiu("Cancelou Item " + selMov_Prod.Ide + " - Filial" + Login.get.Filial.Codigo + " Ide " + selObject.Ide.ToString())
                    , tela, funcionario, selObject.Ide);
            }
            catch
            {
                // Puts the item types back in memory only. Anything already written is undone by
                // the caller's rollback when the call comes through cancelaItemTransaction.
                undoCancelaItem(selObject, selMov_Prod, tipo);
                throw;
            }
        }
        #endregion
        #region undoCancelaItem
        /// <summary>
        /// This reverses cancelaItem in memory only. The main item always returns to VENDA_ITEM
        /// regardless of tipo, and related items are mapped back from their cancelled type; a
        /// related line not cancelled (a refused move's combination part, input or add-on) keeps its own.
        /// </summary>
        public static void undoCancelaItem(Movimento selMov, Movimento_Produto selMov_Prod, Movimento_Produto.TIPO tipo)
        {
            // The main item goes back to VENDA_ITEM even when the cancellation was a return
            // reversal.
            selMov_Prod.undoCancelar(Movimento_Produto.TIPO.VENDA_ITEM);

            List<Movimento_Produto> relacionados = selMov_Prod.getRelacionados(selMov);
            foreach (Movimento_Produto itemRelacionado in relacionados)
            {
                Movimento_Produto.TIPO tipoRelacionado = Movimento_Produto.TIPO.CANCELAMENTO_ITEM;

                // Both the cancellation and the reversal variants of freight and funeral are
                // mapped back to their original type.
                if (itemRelacionado.Tipo.Equals(Movimento_Produto.TIPO.CANCELAMENTO_FRETE.toStringDescription())
                    || itemRelacionado.Tipo.Equals(Movimento_Produto.TIPO.ESTORNO_FRETE_ITEM.toStringDescription())) tipoRelacionado = Movimento_Produto.TIPO.FRETE_PRODUTO;
                else if (itemRelacionado.Tipo.Equals(Movimento_Produto.TIPO.CANCELAMENTO_FUNERAL_ITEM.toStringDescription())
                    || itemRelacionado.Tipo.Equals(Movimento_Produto.TIPO.ESTORNO_FUNERAL_ITEM.toStringDescription())) tipoRelacionado = Movimento_Produto.TIPO.FUNERAL_PRODUTO;
                else continue;

                itemRelacionado.undoCancelar(tipoRelacionado);
                // Second-level lines are always restored as FUNERAL_PRODUTO.
                foreach (Movimento_Produto itemItemRelacionado in itemRelacionado.getRelacionados(selMov)) itemItemRelacionado.undoCancelar(Movimento_Produto.TIPO.FUNERAL_PRODUTO);
            }
        }
        #endregion
        #region changeOperacao
        /// <summary>
        /// The movement is passed by ref so that a failure can replace the caller's object with a
        /// fresh copy reloaded by Ide, dropping every in-memory change made here.
        /// </summary>
        public static void changeOperacao(ref Movimento movimento, Operacao novaOperacao, Boolean verificarEstoque = true
            , Boolean verificarPermissao = true, bool salvarMovAutomaticamente = true)
        {
            isValidChangeOperacao(movimento, novaOperacao, verificarPermissao);
            try
            {
                // Moving from a non-sale operation into a sale clears ticket printing, so the
                // ticket can be printed again.
                if (movimento.Operacao.isNotVenda() && novaOperacao.isVenda())
                {
                    movimento.TicketImpresso = false;
                    movimento.TicketImpressoData = movimento.DavImpressoData = Tool.getDefaultDateTime();
                    movimento.TicketImpressoPor = new Funcionario();
                }
                movimento.Operacao = novaOperacao;
                movimento.Tipo_Operacao = novaOperacao.Tipo;

                setEmprestimoTotalPendenteForOperacaoEmprestimo(movimento);

                foreach (Movimento_Produto itemMovimento in movimento.ProdutosOnlyEntradaSaida)
                {
                    // Commission is set again from the new operation, or reset when that operation
                    // has no commission.
                    if (novaOperacao.Comissao) itemMovimento.setComissaoByOperacao(novaOperacao);
                    else itemMovimento.resetComissaoGeral();

                    // Items flagged AlteradoXml keep their totals as they are.
                    if (!itemMovimento.AlteradoXml) new Movimento_ProdutoBLL().calcularTotais(movimento, itemMovimento, true);
                }
                movimento.calcTotais();
                // A movement with no items is not saved even when automatic saving is requested.
                if (salvarMovAutomaticamente && movimento.ProdutosOnlyEntradaSaida.Any()) 
                    saveTransaction(movimento, true, validarEstoque: verificarEstoque, liberarMovimento: Movimento.LIBERAR_MOVIMENTO.NAO);
            }
            catch
            {
                // Reloads the stored state and rethrows; the caller's reference now points to the
                // reloaded object.
                movimento = get(movimento.Ide, 0);
                throw;
            }
        }
        #endregion
        #endregion

        #region changeOrcamentoToVenda
        /// <summary>
        /// Turns a quote into a sale in memory only and saves nothing. It needs the
        /// Transformar_Orc_Vnd write permission and a quote as the current operation. The date is
        /// set to now, ticket printing is reset and every item in Produtos is recalculated.
        /// </summary>
        public static void changeOrcamentoToVenda(Movimento movimento, Operacao novaOperacao)
        {
            PermissionValidatorBLL.valPermissao(Tela.Transformar_Orc_Vnd, TipoPermissionEnumerator.Gravar, null);
            validMovimentoNotEditableDb(movimento, true);
            if (movimento.Operacao.isNotOrcamento()) throw new ExceptionFP("Operação atual não é do tipo Orçamento.");

            isValidChangeOperacao(movimento, novaOperacao, false);
            movimento.Operacao = novaOperacao;
            movimento.Tipo_Operacao = novaOperacao.Tipo;
            movimento.Data = DateTime.Now;
            movimento.TicketImpresso = false;
            movimento.TicketImpressoData = movimento.DavImpressoData = Tool.getDefaultDateTime();
            movimento.TicketImpressoPor = new Funcionario();

            movimento.Produtos.ForEach(i => { new Movimento_ProdutoBLL().calcularTotais(movimento, i); });
            movimento.calcTotais();
        }
        #endregion

        #region manutenção de forma de pagamento
        /// <summary>
        /// Returns the recorded amount, or 0 without creating anything or any change when valor is
        /// not positive.
        /// </summary>
        private static decimal pgtoDinheiro(Movimento movimento, FormaPagamento formaPgto 
            , decimal valor, decimal troco, bool saveObj)
        {
            #region Regras
            if (!movimento.Operacao.Financeiro)
                throw new ExceptionFP("Operação não permite movimentação financeira");
            #endregion
            if (valor.isGreaterThanZero())
            {
                Movimento_Financeiro mov_fin = new Movimento_Financeiro();
                mov_fin.Ide = Guid.NewGuid();
                mov_fin.Filial = movimento.Filial.Codigo;
                mov_fin.Movimento__Ide = movimento.Ide;
                mov_fin.Tipo = Financeiro_Conta.TIPO.DINHEIRO.toStringDescription();
                mov_fin.Linha = movimento.FinanceiroOnlyAtivos.Where(j => j.Tipo.Equals(Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription())).Count() + 1;
                mov_fin.Total_Linhas = 1;
                mov_fin.Valor = valor;
                mov_fin.Forma_Pagamento = formaPgto;
                mov_fin.Vencimento = DateTime.Now.Date;
                mov_fin.setDadosSavesAoCriarNovoMovimentoFinanceiroCompativelIfoodCcmBridge();

                Movimento_FinanceiroBLL.saveAndAdd(mov_fin, movimento, saveObj);
                // Change is created only after the payment entry has been saved and added.
                createTroco(movimento, troco, saveObj);
                return mov_fin.Valor;
            }
            else return 0;
        }
        /// <summary>
        /// The entry always gets Linha 1 and Total_Linhas 1. Validation through isValidRecebCredito
        /// runs before the amount is checked.
        /// </summary>
        private static void pgtoCredito(Movimento movimento, FormaPagamento formaPgto
            , decimal valor, decimal troco, bool saveObj)
        {
            isValidRecebCredito(movimento, valor);
            if (valor.isGreaterThanZero())
            {
                Movimento_Financeiro mov_fin = new Movimento_Financeiro();
                mov_fin.Ide = Guid.NewGuid();
                mov_fin.Movimento__Ide = movimento.Ide;
                mov_fin.Tipo = Financeiro_Conta.TIPO.CREDITO.toStringDescription();
                mov_fin.Linha = 1;
                mov_fin.Total_Linhas = 1;
                mov_fin.Vencimento = DateTime.Now.Date;
                mov_fin.Valor = valor;
                mov_fin.Forma_Pagamento = formaPgto;
                mov_fin.setDadosSavesAoCriarNovoMovimentoFinanceiroCompativelIfoodCcmBridge();

                Movimento_FinanceiroBLL.saveAndAdd(mov_fin, movimento, saveObj);
                createTroco(movimento, troco, saveObj);
            }
        }
        private static void pgtoCartao(Movimento movimento, FormaPagamento formaPgto
            , Movimento_TEF tef, decimal valor, decimal troco, bool imprimir, bool saveObj, TefProgressoParameter progressoParameter = null)
        {
            #region Regras
            if (!movimento.Operacao.Financeiro)
                throw new ExceptionFP("Operação não permite movimentação financeira");
            #endregion
            // A DividirEm of zero or less is treated as one installment.
            int div = ((formaPgto.DividirEm > 0) ? formaPgto.DividirEm : 1);
            decimal valorParcela = (valor / div);
            // This check comes before the valor > 0 test, so a zero or tiny total throws here. For
            // example, 0.02 split into 5 gives 0.004, which rounds to 0.00 and fails.
            if (valorParcela.getRound(2).isLessThanEqualToZero())
                throw new ExceptionFP("Valor de uma ou mais parcelas igual a 0");

            if (valor.isGreaterThanZero())
            {
                Movimento_Financeiro mov_fin = new Movimento_Financeiro();
                mov_fin.Ide = Guid.NewGuid();
                mov_fin.Filial = movimento.Filial.Codigo;
                mov_fin.Movimento__Ide = movimento.Ide;
                mov_fin.Tipo = Financeiro_Conta.TIPO.CARTAO.toStringDescription();
                mov_fin.Linha = movimento.FinanceiroOnlyAtivos.Where(j => j.Tipo.Equals(Movimento_Financeiro.TIPO.CARTAO.toStringDescription())).Count() + 1;
                mov_fin.AdministradoraCartao = formaPgto.AdministradoraCartao;
                // Zero installments are stored as 1, matching the divisor above.
                mov_fin.Cartao_Qtde = formaPgto.DividirEm.isZero() ? 1 : formaPgto.DividirEm;
                mov_fin.Valor = valor;
                mov_fin.Forma_Pagamento = formaPgto;
                mov_fin.Vencimento = DateTime.Now.Date;
                mov_fin.setDadosSavesAoCriarNovoMovimentoFinanceiroCompativelIfoodCcmBridge();

                if (tef != null) mov_fin.Movimento_TEF = tef;
                // The TEF transaction runs before the entry is saved, and only for forms marked as
                // TEF on non-integration movements.
                if (formaPgto.isTef() && movimento.isNotIntegracao()) Tef.TransacaoVendaTefBLL.efetuar(mov_fin, progressoParameter);

                Movimento_FinanceiroBLL.saveAndAdd(mov_fin, movimento, saveObj, movimento.isNotIntegracao());
                createTroco(movimento, troco, saveObj);
                
                // Printing happens after the save, using the TEF data that the transaction
                // attached to the entry.
                if (formaPgto.isTef() & imprimir) Tef.PrintTefBLL.printTEF(mov_fin.Movimento_TEF, formaPgto.ViasTef, true);
            }
        }
        /// <summary>
        /// Creates one cheque entry per installment. The first installment absorbs the rounding
        /// remainder, and each due date is moved to the next business day.
        /// </summary>
        private static void pgtoCheque(Movimento movimento, Boolean clienteAtraso, Boolean verificarLimite, Boolean naoVenderSemLimite, FormaPagamento formaPgto
            , decimal valor, decimal troco, bool saveObj)
        {
            decimal valorParcelasFormaPagamento = 0;
            decimal valorParcelaDivisao = 0;
            #region Regras
            if (!movimento.Operacao.Financeiro)
                throw new ExceptionFP("Operação não permite movimentação financeira");
            // Releasing the exit through Liberou_Saida skips both the overdue check and the
            // credit-limit check.
            if (!movimento.Liberou_Saida
                && clienteAtraso && Cli_ForBLL.checkEmAtrasoByBridge(movimento.Cli_For))
                throw new ExceptionFP("Cliente possui contas em atraso, não é permitido vender a prazo para clientes com conta em atraso");
            // Applies when the client has a positive limit or naoVenderSemLimite is set. For
            // example, a limit of 1000 with 800 of debt and a 300 cheque gives 1100, which exceeds
            // the limit and throws. With naoVenderSemLimite and a zero limit, any positive total
            // fails.
            if (!movimento.Liberou_Saida && verificarLimite
                && (movimento.Cli_For.Limite_Credito.isGreaterThanZero() || naoVenderSemLimite)
                && ((valor + Financeiro_ContaBLL.getTotalDebitoServer(movimento.Cli_For))) > movimento.Cli_For.Limite_Credito)
                throw new ExceptionFP("O total deste parcelamento ultrapassa o limite de crédito disponível do cliente");
            #endregion
            // This changes the passed FormaPagamento, so the client's base day also applies to the
            // due dates calculated below.
            if (movimento.Cli_For.Dia_Base.isNotZero() && formaPgto.isParcelado()) formaPgto.DiaBase = movimento.Cli_For.Dia_Base;
            if (valor.isGreaterThanZero())
            {
                Int32 Div = formaPgto.DividirEm.isZero() ? 1 : formaPgto.DividirEm;
                // Total_Linhas counts the existing active cheques plus the new installments.
                Int32 TotalLinhas = movimento.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals(Movimento_Financeiro.TIPO.CH.toStringDescription())).Count() + Div;

                if (Div>1)
                {
                    // For example, 100.00 in 3 rounds to 33.33 each, which sums to 99.99. The 0.01
                    // difference makes the first cheque 33.34.
                    valorParcelaDivisao = decimal.Round(valor/(decimal)Div, 2, MidpointRounding.AwayFromZero);
                    valorParcelasFormaPagamento = valorParcelaDivisao;
                    decimal somaDasDivisoes = valorParcelaDivisao * Div;
                    decimal diferenca = valor - somaDasDivisoes;

                    if (diferenca.isNotZero()) 
                        valorParcelasFormaPagamento = decimal.Round(valorParcelasFormaPagamento + diferenca, 2, MidpointRounding.AwayFromZero);
                }
                else
                {
                    valorParcelasFormaPagamento = valor;
                }

                // Rejects installments that round to zero, such as 0.02 split into 3, and any
                // non-positive single cheque.
                if (valorParcelaDivisao.isLessThanEqualToZero() && Div > 1 || valorParcelasFormaPagamento.isLessThanEqualToZero())
                    throw new ExceptionFP("O valor dos cheques deve ser superior a R$ 0,01.");

                for (int d = 1; d <= Div; d++)
                {
                    Movimento_Financeiro mov_fin = new Movimento_Financeiro();
                    mov_fin.Ide = Guid.NewGuid();
                    mov_fin.Filial = movimento.Filial.Codigo;
                    mov_fin.Movimento__Ide = movimento.Ide;
                    mov_fin.Forma_Pagamento = formaPgto;
                    mov_fin.Tipo = Financeiro_Conta.TIPO.CH.toStringDescription();
                    // The line number is counted afresh on each pass from the active cheque
                    // entries.
                    mov_fin.Linha = movimento.FinanceiroOnlyAtivos.Where(j => j.Tipo.Equals(Movimento_Financeiro.TIPO.CH.toStringDescription())).Count() + 1;
                    mov_fin.Total_Linhas = TotalLinhas;
                    mov_fin.Vencimento = FeriadoBLL.proximoDiaUtil(formaPgto.calculaVencimento(d));
                    mov_fin.Tipo_Parcelamento = formaPgto.TipoParcelamento;
                    mov_fin.Banco = formaPgto.Banco;
                    // Cheque numbers are the installment index padded to six digits, for example
                    // 000001.
                    mov_fin.Cheque_Numero = d.ToString("000000");
                    // The first cheque carries the amount adjusted for the remainder, and the rest
                    // carry the plain division.
                    mov_fin.Valor = d.Equals(1) ? valorParcelasFormaPagamento : valorParcelaDivisao;
                    mov_fin.setDadosSavesAoCriarNovoMovimentoFinanceiroCompativelIfoodCcmBridge();

                    Movimento_FinanceiroBLL.saveAndAdd(mov_fin, movimento, saveObj);
                }
                // Unlike the other payment helpers, change is created here only when troco is
                // positive.
                if (troco.isGreaterThanZero()) createTroco(movimento, troco, saveObj);                
            }
        }
        #endregion
    }
}
