/*
 * Derives payment, change and receipt totals for a movement from its active financial entries, and
 * evens out commission rounding across groups of items. It also renumbers item lines, computes
 * customer freight and fills fiscal observation templates with tax totals. Totals come from
 * ProdutosOnlyEntradaSaida or FinanceiroOnlyAtivos and are recomputed on every access. Several
 * NFe-related totals are built from the others: Recebido_Dinheiro_NFe, Recebido_OutroPrintNFe and
 * Recebido_TrocoNFe read the card, cheque, installment, other and change totals.
 * corrigeComissaoDeItem is the only member here that changes an item.
 */
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Util.Extensions;
using OperacaoEnumerators = Entity.Enumerators.OperacaoEnumerators;

namespace Entity
{
    public partial class Movimento : ICloneable
    {
        /// <summary>
        /// Compares the commission stored across a group of items with what the group's combined
        /// net value should yield, and books the whole difference on the given item. For example,
        /// three items of 0.15 at 5% may each store 0.01, giving 0.03, while 0.45 × 5/100 = 0.0225
        /// rounds to 0.02, so this item's commission drops by 0.01.
        /// </summary>
        public void corrigeComissaoDeItem(Movimento_Produto item)
        {
            // When the operation has no commission flag, the item is left unchanged.
            if (Operacao.Comissao)
            {
                // This branch handles undefined-type products with a positive seller percentage.
                // The group is items with Calcula_Comissao, the same commission type and the same
                // seller percentage: the sale rate for non-services, the service rate for
                // services.
                if (item.Produto.Tipo_Comissao.Equals(Produto.TIPO_COMISSAO.NAO_DEFINIDO.toInt()) && item.getPercComissaoByProdutoTipo.isGreaterThanZero())
                {
                    // The stored sum includes zero-commission items, but the two base sums below
                    // skip them, so those items add nothing to the expected value.
                    decimal valorComissaoReal = ProdutosOnlyEntradaSaida.Where(i => i.Calcula_Comissao
                                                  && i.Produto.Tipo_Comissao.Equals(item.Produto.Tipo_Comissao)
                                                  && (i.Produto.isNotServico() ? i.Vendedor.ComissaoVenda : i.Vendedor.ComissaoServico).Equals(item.getPercComissaoByProdutoTipo)
                                                ).Sum(i => i.Comissao);

                    decimal totalItensVenda = ProdutosOnlyEntradaSaida.Where(i => i.Calcula_Comissao
                                                  && i.Produto.Tipo_Comissao.Equals(item.Produto.Tipo_Comissao)
                                                  && (i.Produto.isNotServico() ? i.Vendedor.ComissaoVenda : i.Vendedor.ComissaoServico).Equals(item.getPercComissaoByProdutoTipo)
                                                  && i.Comissao.isGreaterThanZero()
                                                ).Sum(i => i.Valor_Total);


                    decimal totalItensDescontoVenda = ProdutosOnlyEntradaSaida.Where(i => i.Calcula_Comissao
                                               && i.Produto.Tipo_Comissao.Equals(item.Produto.Tipo_Comissao)
                                               && (i.Produto.isNotServico() ? i.Vendedor.ComissaoVenda : i.Vendedor.ComissaoServico).Equals(item.getPercComissaoByProdutoTipo)
                                               && i.Comissao.isGreaterThanZero()
                                             ).Sum(i => i.getValorDescontoTotal);

                    // The base is the net sale (total minus discount) times the percentage over
                    // 100, rounded to two places with midpoints away from zero.
                    decimal valorComissaoCerto = decimal.Round(((totalItensVenda - totalItensDescontoVenda) * (item.getPercComissaoByProdutoTipo / 100)), 2, MidpointRounding.AwayFromZero);

                    if (valorComissaoCerto != valorComissaoReal)
                    {
                        // Only this item absorbs the gap; the other items in the group keep their
                        // commissions.
                        item.Comissao += (valorComissaoCerto - valorComissaoReal);
                        // A negative result is clamped to zero, so after a large negative
                        // correction the group sum can still differ from the expected value.
                        item.Comissao = item.Comissao.getPositiveOrZero();
                        // The final value is rebuilt from the taxed total, and the commission is
                        // added on top only when SomaComissao is set.
                        item.Valor_Final = item.getTotal_Com_Impostos;
                        if (item.SomaComissao)
                            item.Valor_Final += item.getTotalComissao();
                    }
                }
                else if (item.Produto.Tipo_Comissao.Equals(1))
                {
                    decimal valorComissaoReal = ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals(item.Produto.Tipo_Comissao)
                                                && i.Calcula_Comissao
                                                && i.Produto.Comissao_Perc.Equals(item.Produto.Comissao_Perc)
                                                && i.Produto.Comissao_Valor.Equals(item.Produto.Comissao_Valor)
                                             ).Sum(i => i.Comissao);

                    decimal totalItensVenda = ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals(item.Produto.Tipo_Comissao)
                                                  && i.Calcula_Comissao
                                                  && i.Produto.Comissao_Perc.Equals(item.Produto.Comissao_Perc)
                                                  && i.Produto.Comissao_Valor.Equals(item.Produto.Comissao_Valor)
                                                  && i.Comissao > 0
                                                ).Sum(i => i.Valor_Total);


                    decimal totalItensDescontoVenda = ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals(item.Produto.Tipo_Comissao)
                                                && i.Calcula_Comissao
                                                && i.Produto.Comissao_Perc.Equals(item.Produto.Comissao_Perc)
                                                && i.Produto.Comissao_Valor.Equals(item.Produto.Comissao_Valor)
                                                && i.Comissao > 0
                                             ).Sum(i => i.getValorDescontoTotal);

                    // The expected value is net base × product percentage/100 plus fixed value ×
                    // quantity for every group item, including zero-commission items. It goes
                    // through truncaEmDuasCasas rather than the decimal.Round used in the first
                    // branch.
                    decimal valorComissaoCerto = (((totalItensVenda - totalItensDescontoVenda) * (item.Produto.Comissao_Perc / 100))
                                               + (ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo_Comissao.Equals(item.Produto.Tipo_Comissao)
                                                 && i.Calcula_Comissao
                                                 && i.Produto.Comissao_Perc.Equals(item.Produto.Comissao_Perc)
                                                 && i.Produto.Comissao_Valor.Equals(item.Produto.Comissao_Valor)
                                                ).Sum(i => i.Produto.Comissao_Valor * i.Qtde))).truncaEmDuasCasas();

                    if (valorComissaoCerto != valorComissaoReal)
                    {
                        item.Comissao += (valorComissaoCerto - valorComissaoReal);
                        item.Comissao = item.Comissao.getPositiveOrZero();
                        item.Valor_Final = item.getTotal_Com_Impostos;
                        if (item.SomaComissao)
                            item.Valor_Final += item.getTotalComissao();
                    }
                }
            }
        }

        /// <summary>
        /// A non-empty Recebedor.Ide selects the recebedor's CNPJ; otherwise the client's is used.
        /// The next method uses the same rule for the legal-entity check.
        /// </summary>
        public string getRecebedorOrClienteCnpj() => Recebedor.Ide.isNotEmpty() ? Recebedor.Cnpj : Cli_For.CNPJ;
        public bool isRecebedorOrClienteJuridica() => Recebedor.Ide.isNotEmpty() ? Recebedor.isTipoJuridica() : Cli_For.isTipoJuridica();
        public void recalculeLinhas_Produtos()
        {
            int linha = default;
            foreach (var i in ProdutosOnlyEntradaSaida)
            {
                i.Linha = ++linha;
            }
        }

        /// <summary>
        /// Fixed client freight plus a percentage of the net total of items not altered by XML. For
        /// example, 10 + 200 × 5/100 = 20.00, rounded to two places away from zero.
        /// </summary>
        public decimal calcValorFreteCliente() => decimal.Round(Cli_For.Frete_Valor + (ProdutosOnlyEntradaSaida.Where(i => i.AlteradoXml.Equals(false)).Sum(i => i.Total_Liquido) * Cli_For.Frete_Perc / 100), 2, MidpointRounding.AwayFromZero);

        public decimal Recebido_Total
        {
            get
            {
                // Change and credit-generation entries are left out, so only tendered amounts
                // count.
                return FinanceiroOnlyAtivos.Where(i => i.isNotTroco() && i.isNotGerarCredito()).Sum(i => i.Valor);
            }
        }

        public decimal RecebidoTotalComDevolucao
        {
            get
            {
                // Before the movement is Efetivado, the exchange total is added to the receipts;
                // once it is efetivado, only Recebido_Total is returned.
                return Efetivado ? Recebido_Total : getTroca__Total_Final + Recebido_Total;
            }
        }

        /// <summary>
        /// Sums type "D" entries with no Apagado filter, unlike the cheque, installment and card
        /// totals below.
        /// </summary>
        public decimal Recebido_Dinheiro
        {
            get
            {
                decimal total = 0;
                foreach (var i in FinanceiroOnlyAtivos)
                {
                    if (i.Tipo.Equals("D"))
                        total += i.Valor;
                }
                return total;
            }
        }

        public decimal Recebido_Dinheiro_NFe
        {
            get
            {
                decimal total = 0;
                foreach (var i in FinanceiroOnlyAtivos)
                {
                    if (i.Tipo.Equals("D"))
                        total += i.Valor;
                }
                decimal recebidoWithoutDinheiro = Recebido_Cartao + Recebido_Cheques + Recebido_Outro + Recebido_Parcelamento;

                // The expression reduces to Total_Final minus the non-cash receipts. For example,
                // Total_Final 100 with card 30 gives 70, whatever the "D" entries summed to.
                total -= (total - (Total_Final - recebidoWithoutDinheiro));

                return total;
            }
        }

        public decimal getValorRetorno
        {
            get
            {
                // Total_Final plus every change-type amount counted by Recebido_Troco.
                return Total_Final + Recebido_Troco;
            }
        }
        public string getStrPedido__Filial
        {
            get
            {
                // Only purchase orders produce a value: filial 0 is shown as "A", any other as its
                // number. Every other operation type gets an empty string.
                if (Operacao.Tipo.Equals(Operacao.TIPO.PEDIDO_DE_COMPRA.toStringDescription()))
                    return Pedido_Filial.Equals(0) ? "A" : Pedido_Filial.ToString();

                return string.Empty;
            }
        }

        public decimal Recebido_TrocoNFe
        {
            get
            {
                // Starts from the regular change total and overrides it only in the exchange or
                // cash-return cases below.
                decimal retorno = Recebido_Troco;
                // All() is also true when there are no active entries, so an empty list with zero
                // change enters this branch.
                if (FinanceiroOnlyAtivos.All(i => (i.isCreditoTroca() || i.isDevolveDinheiro()) && i.Status.isNotApagado())
                    && retorno.isZero())
                {
                    // Cash-return entries are used when present. Otherwise, with no cash, card,
                    // cheque or installment receipts, change is exchange total minus final total
                    // (e.g. 150 − 100 = 50); when such receipts exist it is final total minus
                    // Recebido_Outro.
                    if (FinanceiroOnlyAtivos.Any(i => i.isDevolveDinheiro() && i.Status.isNotApagado()))
                        retorno = FinanceiroOnlyAtivos.Where(i => i.isDevolveDinheiro() && i.Status.isNotApagado()).Sum(i => i.Valor);
                    else
                        retorno = RecebidoWithoutOutro == 0 ? getTroca__Total_Final - Total_Final : Total_Final - Recebido_Outro;
                }
                else if (RecebidoWithoutOutro == 0 && getTroca__Total_Final == Total_Final)
                    retorno = 0;
                else if (hasNotTroca()
                    && FinanceiroOnlyAtivos.Any(i => i.isDevolveDinheiro() && i.Status.isNotApagado()))
                    retorno = FinanceiroOnlyAtivos.Where(i => i.isDevolveDinheiro() && i.Status.isNotApagado()).Sum(i => i.Valor);

                return retorno;
            }
        }

        public decimal Recebido_Troco
        {
            get
            {
                // Entry types that count as change or credit, including the cash and credit
                // entries generated when an exchange exceeds the sale.
                List<string> tiposTroco = new List<string>()
                {
                      Movimento_Financeiro.TIPO.TROCO.toStringDescription(), 
                      Movimento_Financeiro.TIPO.GERAR_CREDITO.toStringDescription(),
                      Movimento_Financeiro.TIPO.DINHEIRO_ENTRADA.toStringDescription(),

                      Movimento_Financeiro.TIPO.DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR.toStringDescription(), 
                      Movimento_Financeiro.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription(),
                };

                // No status filter is applied here, unlike the cheque and card totals.
                return FinanceiroOnlyAtivos.Where(i => tiposTroco.Contains(i.Tipo)).Sum(i => i.Valor);
            }
        }

        /// <summary>
        /// Cheques ("C") and, on the next line, installments ("P"), both excluding Apagado entries.
        /// </summary>
        public decimal Recebido_Cheques => FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("C") && !i.Status.Equals(Util.Enumerators.Registro.Status.Apagado.toInt())).Sum(i => i.Valor);
        public decimal Recebido_Parcelamento => FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("P") && !i.Status.Equals(Util.Enumerators.Registro.Status.Apagado.toInt())).Sum(i => i.Valor);
        /// <summary>
        /// Card entries ("T") are split into credit and debit by the administrator's card type.
        /// Recebido_Cartao counts every non-Apagado card entry, whatever its type.
        /// </summary>
        public decimal Recebido_CartaoCredito => FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("T") && !i.Status.Equals(Util.Enumerators.Registro.Status.Apagado.toInt())
                                                                                                             && i.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription())).Sum(i => i.Valor);

        public decimal Recebido_CartaoDebito => FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("T") && !i.Status.Equals(Util.Enumerators.Registro.Status.Apagado.toInt())
                                                                                                             && i.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription())).Sum(i => i.Valor);
        public decimal Recebido_Cartao => FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("T")
                                                                           && !i.Status.Equals(Util.Enumerators.Registro.Status.Apagado.toInt())).Sum(i => i.Valor);
        /// <summary>
        /// Customer-credit entries, excluding Apagado ones.
        /// </summary>
        public decimal Recebido_Outro => FinanceiroOnlyAtivos.Where(i => i.isCreditoCliente()
                                                                         && i.Status.isNotApagado()).Sum(i => i.Valor);

        /// <summary>
        /// Pix entries are summed with no status filter.
        /// </summary>
        public decimal RecebidoPix => FinanceiroOnlyAtivos.Where(i => i.isPix()).Sum(i => i.Valor);


        /// <summary>
        /// Sums bank-account, customer-credit, exchange-credit, return-credit and other entries.
        /// Change is subtracted only when Recebido_Dinheiro_NFe is zero or negative, because
        /// otherwise cash already carries it.
        /// </summary>
        public decimal Recebido_OutroPrintNFe => FinanceiroOnlyAtivos.Where(i => (i.isContaBancaria()
                                                                              || i.isCreditoCliente()
                                                                              || i.isCreditoTroca()
                                                                              || i.isCreditoDevolucao()
                                                                              || i.Tipo.Equals(Movimento_Financeiro.TIPO.OUTRO.toStringDescription()))).Sum(i => i.Valor) - (Recebido_Dinheiro_NFe > 0 ? 0 : Recebido_Troco);

        /// <summary>
        /// Card, cheque, cash and installment receipts; this is used above to tell whether anything
        /// other than credits was received.
        /// </summary>
        public decimal RecebidoWithoutOutro => Recebido_Cartao + Recebido_Cheques + Recebido_Dinheiro + Recebido_Parcelamento;

        public decimal Recebido_Outro_NFe
        {
            get
            {
                decimal recebidoOutro = FinanceiroOnlyAtivos.Where(i => (i.Tipo.Equals(Movimento_Financeiro.TIPO.CONTA_BANCARIA.toStringDescription())
                                                                     || i.Tipo.Equals(Movimento_Financeiro.TIPO.CREDITO_CLIENTE.toStringDescription())
                                                                     || i.Tipo.Equals(Movimento_Financeiro.TIPO.OUTRO.toStringDescription()))
                                                                         && !i.Status.Equals(Util.Enumerators.Registro.Status.Apagado.toInt())).Sum(i => i.Valor);

                // When other receipts exist, or nothing was paid by cash, card, cheque or
                // installment, the exchange total is added. Otherwise a positive exchange total
                // replaces the zero; for example, card 50 with exchange 30 gives 30.
                if (recebidoOutro != 0 || RecebidoWithoutOutro == 0)
                    recebidoOutro += getTroca__Total_Final;
                else if (recebidoOutro == 0 && getTroca__Total_Final > 0)
                    recebidoOutro = getTroca__Total_Final;
                return recebidoOutro;
            }
        }

        public decimal getValor_Frete
        {
            get
            {
                // Freight type 9 yields zero freight; any other type returns Valor_Frete.
                return Frete_Tipo == 9 ? 0 : Valor_Frete;
            }
        }
        /// <summary>
        /// Delivery without CPF also reports zero freight on the NFe.
        /// </summary>
        public decimal getValorFreteNfe => isDeliverySemCpf() ? 0
                                                              : getValor_Frete;
        public string getOperacao__ObsFiscais => getOperacaoObsFiscais();
        /// <summary>
        /// Takes the NFCe observation template for the NFCe model and the fiscal one otherwise,
        /// then swaps each token for its formatted total.
        /// </summary>
        public string getOperacaoObsFiscais()
        {
            string retorno = string.Empty;

            if (tipo_NFe_Emissao == Movimento_NFe.MODELO.NFCe)
                retorno = Operacao.ObsNFCe;
            else
                retorno = Operacao.ObsFiscais;

            // These tokens pass the helper methods below to replaceIfContains instead of
            // precomputed strings.
            retorno = retorno.replaceIfContains(OperacaoEnumerators.AtalhoObsEnumerator.PercentualIcmsAprov.toStringDescription(), getMediaPercentualCredIcms);
            retorno = retorno.replaceIfContains(OperacaoEnumerators.AtalhoObsEnumerator.ValorIcmsCred.toStringDescription(), getValorCredIcms);
            retorno = retorno.replaceIfContains(OperacaoEnumerators.AtalhoObsEnumerator.ValorIss.toStringDescription(), getTotalIss);
            retorno = retorno.replaceIfContains(OperacaoEnumerators.AtalhoObsEnumerator.PercentualIss.toStringDescription(), getMediaPercentualIss);
            retorno = retorno.replaceIfContains(OperacaoEnumerators.AtalhoObsEnumerator.PercentualIpi.toStringDescription(), getMediaPercentualIpi);
            retorno = retorno.replaceIfContains(OperacaoEnumerators.AtalhoObsEnumerator.ValorCsll.toStringDescription(), getValorCsll);
            retorno = retorno.replaceIfContains(OperacaoEnumerators.AtalhoObsEnumerator.ValorIrrf.toStringDescription(), getValorIrrf);
            retorno = retorno.replaceIfContains(OperacaoEnumerators.AtalhoObsEnumerator.PercentualIrrf.toStringDescription(), getPercIrrf);

            // These use plain Replace with values formatted to two decimals, so each value is
            // formatted even when its token is absent.
            retorno = retorno.Replace(OperacaoEnumerators.AtalhoObsEnumerator.ValorIcms.toStringDescription(), Valor_ICMS.toStringFormat(2));
            retorno = retorno.Replace(OperacaoEnumerators.AtalhoObsEnumerator.ValorBaseIcms.toStringDescription(), Base_ICMS.toStringFormat(2));
            retorno = retorno.Replace(OperacaoEnumerators.AtalhoObsEnumerator.ValorBaseIcmsSt.toStringDescription(), Base_ICMS_ST.toStringFormat(2));
            retorno = retorno.Replace(OperacaoEnumerators.AtalhoObsEnumerator.ValorIpi.toStringDescription(), Valor_IPI.toStringFormat(2));
            retorno = retorno.Replace(OperacaoEnumerators.AtalhoObsEnumerator.ValorIcmsSt.toStringDescription(), Valor_ICMS_ST.toStringFormat(2));
            retorno = retorno.Replace(OperacaoEnumerators.AtalhoObsEnumerator.ValorBaseIpi.toStringDescription(), Base_IPI.toStringFormat(2));

            return retorno;
        }

        /// <summary>
        /// Sums ISS across items, formatted to two decimals; an empty list gives zero.
        /// </summary>
        public string getTotalIss() => ProdutosOnlyEntradaSaida.Sum(i => i.IssValor).toStringFormat(2);
        /// <summary>
        /// Averages only positive ISS percentages, and returns 0 when there are none, because
        /// Average throws on an empty sequence. For example, 2%, 5% and 0% give 3.50.
        /// </summary>
        public string getMediaPercentualIss() => (ProdutosOnlyEntradaSaida.Any(i => i.IssPerc.isGreaterThanZero()) ? ProdutosOnlyEntradaSaida.Where(i => i.IssPerc.isGreaterThanZero()).Average(j => j.IssPerc)
                                                                                                                 : 0).toStringFormat(2);
        public string getValorCredIcms() => ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Cred_ICMS).toStringFormat(2);
        /// <summary>
        /// Uses the same positive-only average with a zero fallback for the ICMS credit percentage,
        /// and on the next method for IPI.
        /// </summary>
        public string getMediaPercentualCredIcms() =>
            ((ProdutosOnlyEntradaSaida.Where(i => i.Perc_Cred_ICMS.isGreaterThanZero())).Any() ? ProdutosOnlyEntradaSaida.Where(i => i.Perc_Cred_ICMS.isGreaterThanZero()).Average(j => j.Perc_Cred_ICMS)
                                                                                               : 0).toStringFormat(2);
        public string getMediaPercentualIpi() => ((ProdutosOnlyEntradaSaida.Where(i => i.getIPI_Perc.isGreaterThanZero())).Any() ? ProdutosOnlyEntradaSaida.Where(i => i.getIPI_Perc.isGreaterThanZero()).Average(j => j.getIPI_Perc)
                                                                                                                                  : 0).toStringFormat(2);
        public string getValorCsll() => ProdutosOnlyEntradaSaida.Sum(i => i.CsllValor).toStringFormat(2);
        public string getValorIrrf() => ProdutosOnlyEntradaSaida.Sum(i => i.IrrfValor).toStringFormat(2);
        /// <summary>
        /// Averages IRRF over all items, zeros included, unlike the other averages. For example,
        /// 1.5 and 0 give 0.75.
        /// </summary>
        public string getPercIrrf() => (ProdutosOnlyEntradaSaida.Any() ? ProdutosOnlyEntradaSaida.Average(i => i.IrrfPerc)
                                                                       : 0).toStringFormat(2);

        /// <summary>
        /// True for an NFe whose linked NFCe or CFe has a non-empty access key.
        /// </summary>
        public bool isNfeComNfceOuCfeReferenciada() => Dados_NFe.isNfe() && (NFCe.Chave_Acesso.isNotEmpty() || CFe.Chave_Acesso.isNotEmpty());
    }
}
