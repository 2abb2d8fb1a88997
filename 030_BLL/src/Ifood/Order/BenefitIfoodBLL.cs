/*
 * Turns an iFood order's benefits into discounts or coupon payments on a sale, then makes sure no
 * sale product ends at zero or below. Each non-zero sponsorship of each non-zero benefit is routed
 * by target and sponsor name. Sponsors other than OTHER become payments with the iFood coupon
 * form, while OTHER discounts the sale itself. The final step may add a cash payment, and it
 * throws if no cash form is configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using ApiIfood.Responses.Order;
using Entity;
using Util.Exceptions;

namespace BLL.Ifood.Order
{
    public class BenefitIfoodBLL
    {
        public static void parseBenefits(Movimento movimento, List<OrderBenefit> benefits)
        {
            foreach (var benefit in benefits.Where(i => i.value.isNotZero()))
            {
                foreach (var sponsorship in benefit.sponsorshipValues.Where(i => i.value.isNotZero()))
                {
                    if (benefit.target.Equals(OrderBenefit.Target.CART.toStringDescription()))
                    {
                        if (!sponsorship.name.Equals(OrderSponsorshipValues.Name.OTHER.toStringDescription()))
                            MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.OUTRO,
                                false, false, false, Login.get.Bridge.FormaPagamentoIfoodCupom, sponsorship.value, 
                                true, 0, false, true);
                        else
                        {
                            // A cart-wide OTHER value is spread over all products as a percentage
                            // of Total_Produtos: 10 off a product total of 50 gives 20. A zero
                            // Total_Produtos makes this decimal division throw
                            // DivideByZeroException.
                            decimal valueBenefitDivided = sponsorship.value, valorDilicaoPorProduto = ((valueBenefitDivided 
                                / movimento.Total_Produtos) * 100);

                            //aplica diluição de desconto e coloca no movimento financeiro apenas se o cupom for do vendedor e não do aplicativo
                            MovimentoBLL.diluirDesconto(movimento, valorDilicaoPorProduto, valueBenefitDivided);
                        }
                    }
                    else if (benefit.target.Equals(OrderBenefit.Target.ITEM.toStringDescription()) || benefit.target.Equals(OrderBenefit.Target.OPTION.toStringDescription()))
                    {

                        if (!sponsorship.name.Equals(OrderSponsorshipValues.Name.OTHER.toStringDescription()))
                            MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.OUTRO,
                                false, false, false, Login.get.Bridge.FormaPagamentoIfoodCupom, sponsorship.value, true, 0, false, true);
                        else
                        {
                            // The benefit's targetId is matched to the product's Linha. When
                            // nothing matches, the empty Movimento_Produto has no Ide and the
                            // discount is skipped.
                            var movimentoProduto = movimento.Produtos.Where(i => i.Linha.Equals(benefit.targetId.toInt()))
                                                                            .FirstOrDefault() ?? new Movimento_Produto();

                            if (movimentoProduto.Ide.isNotEmpty())
                                BLL.Movimento_ProdutoBLL.aplicarDesconto(movimento, movimentoProduto, sponsorship.value, false, false);
                        }
                    }
                    else if (benefit.target.Equals(OrderBenefit.Target.DELIVERY_FEE.toStringDescription()))
                    {
                        // Delivery-fee benefits only become coupon payments, and only for positive
                        // values; targets outside the three handled kinds are ignored.
                        if (sponsorship.value.isGreaterThanZero())
                            MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.OUTRO, false, false, false, Login.get.Bridge.FormaPagamentoIfoodCupom, sponsorship.value, true, 0, false, true);
                    }
                }
            }

            // Runs after all discounts, since they are what can bring a product to zero.
            verificaMovimentoZeradoInseriUmCentavo(movimento);
        }



        /// <summary>
        /// Gives each entry/exit product at zero or below a one-cent value and pays the sum of
        /// their new final values with the configured cash form. For example, two such products
        /// that end at 0.01 each add a 0.02 payment.
        /// </summary>
        public static void verificaMovimentoZeradoInseriUmCentavo(Movimento movimento)
        {            
            if (movimento.ProdutosOnlyEntradaSaida.Any(i => i.Valor_Final.isLessThanEqualToZero()))
            {
                // The OUTRO total is taken before the new payment is added and is passed to
                // efetuaPagamento.
                decimal somaValorFinalProdutos = 0, somaPagamentosJaRegistrados = movimento.FinanceiroOnlyAtivos.Where(i => i.Tipo
                                        .Equals(Movimento_Financeiro.TIPO.OUTRO.toStringDescription())).Sum(j => j.Valor);

                //Quando o produto tiver um total de venda igual a zero, Seta um valor de $.01 reais para ele não ser considerado com venda com total zero
                foreach (var produto in movimento.ProdutosOnlyEntradaSaida.Where(i => i.Valor_Final.isLessThanEqualToZero()).ToList())
                {
                    produto.resetValorUnitarioParaUmCentavo();
                    somaValorFinalProdutos += produto.Valor_Final;
                }

                if (Login.get.Bridge.FormaPagamentoIfoodDinheiro.Ide.isEmpty())
                    throw new ExceptionFP("Com valor zerado mas sem forma de dinheiro configurada no Bridge.");

                MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.OUTRO, false, false, false, Login.get.Bridge.FormaPagamentoIfoodDinheiro, somaValorFinalProdutos, true, somaPagamentosJaRegistrados, false, true);
            }
        }
    }
}
