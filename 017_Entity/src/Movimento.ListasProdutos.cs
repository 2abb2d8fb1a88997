/*
 * Builds derived views over a Movimento's products and payments: a list of point-of-sale display
 * lines (products, returns, totals, payments, balance, cashback, dates and delivery status),
 * product subsets filtered by Tipo, and per-product quantity totals for stock checks. Every member
 * builds a new list from Produtos, Troca or FinanceiroOnlyAtivos on each access, so nothing is
 * cached and later changes to those collections show up on the next read. The PDV getter also
 * writes ModoRecebimento before choosing which sections to emit, so reading it can change the
 * object's state. The cancelled and non-cancelled product views are exact complements over the
 * same eleven Tipo values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity
{
    public partial class Movimento : ICloneable
    {
        /// <summary>
        /// Ordered display lines for the sale screen, ignored by Json.NET serialization. In return
        /// mode only the returned products and a closing MODO_TROCA line are emitted. Otherwise the
        /// product lines come first, and the receipt sections (total, payments, balance, credits,
        /// dates, delivery) are appended only when ModoRecebimento ends up true.
        /// </summary>
        [JsonIgnore]
        public List<Movimento_Linha_PDV> ProdutosLinhaForPDV
        {
            get
            {
                List<Movimento_Linha_PDV> __local_itens = new List<Movimento_Linha_PDV>();

                // ModoRecebimento is overwritten here and can only go from false to true, because
                // its own value is one of the OR terms. It becomes true once any active financial
                // entry exists, stock was posted, the movement was reversed, or isNotOnlyTroca()
                // is false and the linked Troca is Efetivado. It then stays true on later reads
                // even if those conditions no longer hold.
                ModoRecebimento = FinanceiroOnlyAtivos.Any() || ModoRecebimento || EfetivadoEstoque || Desefetivado || (!isNotOnlyTroca() && Troca?.Efetivado == true);
                // Normal sale branch; the else branch renders an exchange in progress.
                if (isNotModoTroca())
                {
                    foreach (Movimento_Produto prod in ProdutosOnlyEntradaSaida)
                    {
                        __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.PRODUTO, prod));
                    }

                    // Returned product lines are numbered from 1, separately from the payment
                    // numbering, which restarts further down.
                    int linha_counter = 1;
                    //- Caso Esteja efetivando uma venda e tenha uma devolução. 
                    if (getTroca__Total_Final.isGreaterThanZero())
                    {
                        // The header line starts at 0 and grows as each returned product is
                        // appended. For example, returned products worth 10.00 and 5.50 leave it
                        // at 15.50. The section is gated on getTroca__Total_Final but its lines
                        // come from Troca, so nothing is shown when Troca is null.
                        if (Troca != null)
                        {
                            __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.DEVOLUCAO_TITULO, 0M, "", null));
                            foreach (Movimento_Produto prod in Troca.ProdutosOnlyEntradaSaida)
                            {
                                __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.PRODUTO_DEVOLUCAO, prod, linha_counter.ToString()));
                                linha_counter++;
                                // Valor_Final on a PDV line is text. The running sum converts it
                                // with toDecimal, adds the product's value and stores the result
                                // as a string again. The header is found by comparing PDV_Mode
                                // with the enum's integer value, and it exists because it was
                                // added just above the loop.
                                var devolucao = __local_itens.FirstOrDefault(i => i.PDV_Mode.Equals(Movimento_Linha_PDV.PDV_MODE.DEVOLUCAO_TITULO.toInt()));
                                devolucao.Valor_Final = (prod.Valor_Final + devolucao.Valor_Final.toDecimal()).ToString();
                            }
                        }
                    }

                    // Without ModoRecebimento only product and return lines are shown.
                    if (ModoRecebimento)
                    {
                        #region itens fixos
                        // The discount line appears only when the PDV setting asks for promotional
                        // values and there is some discount. The TOTAL line always follows.
                        if (Login.get.PDV.ExibirValorPromocional && getTotalDescontoAndPromocao.isGreaterThanZero()) __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.TotalDesconto, getTotalDescontoAndPromocao));
                        //-> Total
                        __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.TOTAL, Total_Final));
                        #endregion

                        #region formas de pagamento em dinheiro
                        // Financial entry types kept out of the payment list: change, the credit
                        // entries and the cash-entry records. Entries for which isGerarCredito()
                        // is true are listed separately after the balance line, and change is
                        // shown as its own TROCO line.
                        List<string> tipoNaoPermitidos = new List<string>
                        {
                            Financeiro_Conta.TIPO.TROCO.toStringDescription(),
                            Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription(),
                            Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription(),
                            Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription(),
                            Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription(),
                            Financeiro_Conta.TIPO.DINHEIRO_ENTRADA.toStringDescription(),
                            Financeiro_Conta.TIPO.DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR.toStringDescription()
                        };

                        // Payment numbering restarts at 1, independent of the returned product
                        // lines.
                        linha_counter = 1;
                        // Payments are listed in order of Data_Alteracao, not by Linha.
                        List<Movimento_Financeiro> formas_de_pagamento = FinanceiroOnlyAtivos.Where(i => !tipoNaoPermitidos.Contains(i.Tipo)).OrderBy(i => i.Data_Alteracao).ToList();
                        //-> Devolução Totalizador
                        if (getTroca__Total_Final.isGreaterThanZero()) {
                            __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.DEVOLUCAO_TOTALIZADOR, getTroca__Total_Final, linha_counter.ToString()));
                            linha_counter++;
                        }
                        foreach (Movimento_Financeiro mov in formas_de_pagamento)
                        {
                            __local_itens.Add(new Movimento_Linha_PDV(mov, linha_counter));
                            linha_counter++;
                        }

                        #endregion

                        #region falta, troco, cashback
                        // A positive remaining amount is shown as FALTA. Otherwise the negated
                        // remainder is shown as change: a remainder of -3.00 becomes TROCO 3.00,
                        // and a remainder of 0 still gives a TROCO line of 0. The change line is
                        // suppressed when any active entry generates credit or has a TEF
                        // transaction for which isPixShipayPendente() is true.
                        if (getValorRestanteVenda > 0) __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.FALTA, getValorRestanteVenda));
                        else if (!FinanceiroOnlyAtivos.Exists(i => i.isGerarCredito() || (i.Movimento_TEF__Ide.isNotEmpty() && i.Movimento_TEF.isPixShipayPendente())))
                            __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.TROCO, getValorRestanteVenda * -1));
                        // Cashback is shown only when the operation has a positive Cashback and
                        // the computed amount is at least 0.01. The amount is computed twice with
                        // the same arguments, once for the test and once for the line.
                        if(Operacao.Cashback.isGreaterThanZero())
                        {
                            if (getValorFinalForCashback().calcValorDesconto(Operacao.Cashback, 2) >= 0.01M) 
                                __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.Cashback, getValorFinalForCashback().calcValorDesconto(Operacao.Cashback, 2)));
                        }
                        /////-> Gerar Credito
                        formas_de_pagamento = FinanceiroOnlyAtivos.Where(i => i.isGerarCredito()).OrderBy(i => i.Linha).ToList();
                        // Credit-generating entries are ordered by Linha and continue the payment
                        // numbering after the last payment line.
                        if (formas_de_pagamento.Any()) {
                            foreach (Movimento_Financeiro mov in formas_de_pagamento)
                            {
                                __local_itens.Add(new Movimento_Linha_PDV(mov, linha_counter));
                                linha_counter++;
                            }
                        }
                        #endregion

                        #region datas fixas
                        // At most one date line is shown; a reversal date takes precedence over
                        // the completion date.
                        if (Desefetivado) __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.DESEFETIVADO, 0, "", Desefetivado_Data));
                        else if (Efetivado) __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.Efetivado, 0, "", Efetivado_Data));
                        #endregion

                        #region delivery
                        // The checks run in order, so a delivery that is not yet efetivado shows
                        // as not received even if its status is BAIXA. BAIXA wins over received
                        // only for efetivado deliveries.
                        if (isDelivery() && isNotEfetivado()) __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.NAO_RECEBIDO_DELIVERY, 0));
                        else if (isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt())) __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.BaixadoDelivery, 0));
                        else if (isDelivery() && isEfetivado()) __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.RecebidoDelivery, 0));
                        #endregion
                    }
                }
                else
                {
                    // Return mode lists the returned products numbered from 1 and ends with one
                    // MODO_TROCA line carrying the return total. No totals, payments or change
                    // lines are produced. When Troca is null, only the closing line appears.
                    int linha_counter = 1;
                    if (Troca != null)
                    {
                        foreach (Movimento_Produto prod in Troca.ProdutosOnlyEntradaSaida)
                        {
                            __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.PRODUTO_DEVOLUCAO, prod, linha_counter.ToString()));
                            linha_counter++;
                        }
                    }

                    //- Caso Esteja efetivando uma venda e tenha uma devolução. 
                    __local_itens.Add(new Movimento_Linha_PDV(Movimento_Linha_PDV.PDV_MODE.MODO_TROCA, getTroca__Total_Final));
                }

                // Callers get a fresh list on each read, so changing it does not alter the
                // Movimento's collections.
                return __local_itens;
            }
        }
        /// <summary>
        /// Products counted as stock movements: inputs, outputs, reversed inputs and manually
        /// written-off outputs, in Produtos order.
        /// </summary>
        [JsonIgnore]
        public List<Movimento_Produto> ProdutosOnlyEntradaSaidaMaisEstorno { get { return Produtos.Where(i => i.Tipo.Equals(Movimento_Produto.TIPO.ENTRADA.toStringDescription()) || i.Tipo.Equals(Movimento_Produto.TIPO.SAIDA.toStringDescription()) || i.Tipo.Equals(Movimento_Produto.TIPO.ENTRADA_ESTORNADO.toStringDescription()) || i.Tipo.Equals(Movimento_Produto.TIPO.SAIDA_BAIXA_MANUAL.toStringDescription())).ToList(); } }
        /// <summary>
        /// Output lines for the gourmet view, cancelled ones included, ordered by Linha. Only lines
        /// whose product is already loaded and whose Relacionado__Ide is empty are kept.
        /// </summary>
        [JsonIgnore]
        public List<Movimento_Produto> ProdutosOnlySaidaToGourmet { get { return Produtos.Where(i => i.ProdutoCarregado && (i.Tipo.Equals(Movimento_Produto.TIPO.SAIDA.toStringDescription()) || i.Tipo.Equals(Movimento_Produto.TIPO.CANCELADO.toStringDescription())) && i.Relacionado__Ide.Equals(Guid.Empty)).OrderBy(i=> i.Linha).ToList(); } }
        /// <summary>
        /// Every item except the eleven cancelled or moved Tipo values; moved items count as
        /// cancelled here. A Tipo added to this filter must also be added to ProdutosCancelados, or
        /// items of that Tipo end up in neither list.
        /// </summary>
        [JsonIgnore]
        public List<Movimento_Produto> ProdutosNaoCancelados { get { return Produtos.Where(i => !i.Tipo.Equals(Movimento_Produto.TIPO.CANCELADO.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.INDUSTRIA_CANCELADO.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.ADICIONAL_CANCELADO.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.MOVIDO.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.INDUSTRIA_MOVIDO.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.ADICIONAL_MOVIDO.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.COMBINADO_CANCELADO.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.COMBINADO_MOVIDO.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.CanceladoConferenciaEntrada.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.CanceladoConferenciaSaida.toStringDescription())
                                                                                                && !i.Tipo.Equals(Movimento_Produto.TIPO.KIT_CANCELADO.toStringDescription())
                                                                                                ).ToList(); } }
        /// <summary>
        /// Exact complement of ProdutosNaoCancelados over the same eleven Tipo values.
        /// </summary>
        [JsonIgnore]
        public List<Movimento_Produto> ProdutosCancelados { get { return Produtos.Where(i => i.Tipo.Equals(Movimento_Produto.TIPO.CANCELADO.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.INDUSTRIA_CANCELADO.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.ADICIONAL_CANCELADO.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.MOVIDO.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.INDUSTRIA_MOVIDO.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.ADICIONAL_MOVIDO.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.COMBINADO_CANCELADO.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.COMBINADO_MOVIDO.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.CanceladoConferenciaEntrada.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.CanceladoConferenciaSaida.toStringDescription())
                                                                                                || i.Tipo.Equals(Movimento_Produto.TIPO.KIT_CANCELADO.toStringDescription())
                                                                                                ).ToList(); } }
        /// <summary>
        /// Totals quantities per product and composition for stock checks. Main items are grouped
        /// by the pair of Composicao.Ide and Produto.Ide into new Movimento_Produto objects,
        /// summing Qtde and the three shared-use discount values. For example, two lines of the
        /// same product and composition with Qtde 2 and 3 yield one entry with Qtde 5. Add-on
        /// quantities are then folded into matching groups or appended as their own entries. Every
        /// item needs a non-null Composicao and Produto for the grouping key.
        /// </summary>
        public List<Movimento_Produto> ProdutosAgrupadosToCheckEstoque()
        {
            // ProdutosNaoCancelados is rebuilt from Produtos on every access, and this method
            // reads it three times. Each group takes its Produto and Composicao from its first
            // member.
            var itensAgrupadosPorIde = (from itm in ProdutosNaoCancelados
                                        where !itm.isAdicional()
                                        group itm by new { itm.Composicao.Ide, ProdutoIde = itm.Produto.Ide } into grp
                                        select new Movimento_Produto
                                        {
                                            Qtde = grp.Sum(i => i.Qtde),
                                            Produto = grp.Select(i => i.Produto).FirstOrDefault(),
                                            Composicao = grp.Select(i => i.Composicao).FirstOrDefault(),
                                            Usocompartilhado_Desconto = grp.Sum(i => i.Usocompartilhado_Desconto),
                                            Usocompartilhado__Percentual = grp.Sum(i => i.Usocompartilhado__Percentual),
                                            Usocompartilhado_Promocao__Valor = grp.Sum(i => i.Usocompartilhado_Promocao__Valor),
                                        }).ToList();
            // Add-on handling runs only when at least one non-cancelled line in Produtos is itself
            // an add-on. Even then, the add-on quantities come from the Adicionais collections of
            // the main lines, not from those top-level lines.
            if (ProdutosNaoCancelados.Any(i => i.isAdicional()))
            {
                //- Adiciona Itens Adicionais
                List<Movimento_Produto> itensAdicionais = (from itm in ProdutosNaoCancelados.Where(i => !i.isAdicional()).SelectMany(i => i.Adicionais)
                                                           group itm by new { itm.Composicao.Ide, ProdutoIde = itm.Produto.Ide } into grp
                                                           select new Movimento_Produto
                                                           {
                                                               Qtde = grp.Sum(i => i.Qtde),
                                                               Produto = grp.Select(i => i.Produto).FirstOrDefault(),
                                                               Composicao = grp.Select(i => i.Composicao).FirstOrDefault(),
                                                               Usocompartilhado_Desconto = grp.Sum(i => i.Usocompartilhado_Desconto),
                                                               Usocompartilhado__Percentual = grp.Sum(i => i.Usocompartilhado__Percentual),
                                                               Usocompartilhado_Promocao__Valor = grp.Sum(i => i.Usocompartilhado_Promocao__Valor),
                                                           }).ToList();

                // For each main group whose itensAgrupados is non-empty, the quantities of add-on
                // groups whose Composicao.Ide matches the Ide of any of those entries are added to
                // its Qtde.
                foreach (var itemAgrupado in itensAgrupadosPorIde.Where(i => i.itensAgrupados.Any()))
                {
                    itemAgrupado.Qtde += itensAdicionais.Where(i => itemAgrupado.itensAgrupados.Any(r => r.Ide == i.Composicao.Ide)).Sum(i => i.Qtde);
                }
                
                // Add-on groups with an empty itensAgrupados become separate entries after the
                // main groups. Add-on groups with entries are not appended; their quantity counts
                // only where a main group matched them above.
                itensAgrupadosPorIde.AddRange(itensAdicionais.Where(i => !i.itensAgrupados.Any()));
            }

            // Main groups come first, followed by any standalone add-on groups.
            return itensAgrupadosPorIde;
        }
    }
}
