using System;
using System.Collections.Generic;
using System.Linq;
using ApiIfood.Responses.Order;
using BLL;
using Entity;
using Entity.Reports;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// Pure rules the sale, receivables and report jobs rest on, through the BLL's own methods.
    /// </summary>
    public class RegrasFinanceirasTests
    {
        [Fact]
        public void an_items_discount_is_the_percentage_of_its_total_rounded_half_up()
        {
            // 3 x 10.00 at 5% = 1.50.
            Assert.Equal(1.50m, Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(0, 3, 10.00m, 5));
            // A price label's value is the base: 12.35 at 10% = 1.235, rounded half up to 1.24.
            Assert.Equal(1.24m, Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(12.35m, 3, 10.00m, 10));
            // Sold by price: the quantity is the amount, 25.00 at 2% = 0.50.
            Assert.Equal(0.50m, Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(0, 25.00m, 4.99m, 2, true));
            Assert.Equal(0m, Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(0, 3, 10.00m, 0));
        }

        private static Movimento_Produto item(decimal total) => new Movimento_Produto
        {
            Ide = Guid.NewGuid(),
            Tipo = Movimento_Produto.TIPO.SAIDA.toStringDescription(),
            Qtde = 1,
            Valor_Unit = total,
            Valor_Total = total,
            Valor_Final = total
        };

        [Fact]
        public void a_sale_discount_spread_over_its_items_adds_up_exactly_with_the_rest_on_the_largest_item()
        {
            var movimento = new Movimento();
            var a = item(10.00m);
            var b = item(10.00m);
            var c = item(13.33m);
            movimento.Produtos.AddRange(new[] { a, b, c });

            // 5.00 over 33.33 is 15.0015% of each: 1.50 + 1.50 + 2.00.
            MovimentoBLL.aplicaDescontoVenda(movimento, 5.00m);
            Assert.Equal(1.50m, a.Desc_Valor);
            Assert.Equal(1.50m, b.Desc_Valor);
            Assert.Equal(2.00m, c.Desc_Valor);
            Assert.Equal(11.33m, c.Valor_Final);

            // 10.00 over three items of 10.00: 3.33 each leaves 0.01, which goes to the largest
            // (the first of equals), so the items add up to 10.00.
            var outro = new Movimento();
            var x = item(10.00m);
            var y = item(10.00m);
            var z = item(10.00m);
            outro.Produtos.AddRange(new[] { x, y, z });
            MovimentoBLL.aplicaDescontoVenda(outro, 10.00m);
            Assert.Equal(10.00m, x.Desc_Valor + y.Desc_Valor + z.Desc_Valor);
            Assert.Equal(3.34m, x.Desc_Valor);
            Assert.Equal(3.33m, y.Desc_Valor);
        }

        /// <summary>
        /// 10% off two receivables of 60.00 and 40.00 as Desconto_PDV's aplicaDescJurosContas
        /// gives it: checked on copies of the accounts, then spread over them.
        /// </summary>
        [Fact]
        public void a_discount_on_receivables_is_checked_on_their_copies_and_spread_over_them()
        {
            var contas = new List<Financeiro_Conta> { new Financeiro_Conta { Valor = 60m, Valor_Final = 60m }, new Financeiro_Conta { Valor = 40m, Valor_Final = 40m } };
            Financeiro_ContaBLL.validDiluirDesconto(contas, 10m, 10m, true);
            Financeiro_ContaBLL.diluirDesconto(contas, 10m, 10m, true);
            Assert.Equal(new[] { 6m, 4m }, contas.Select(i => i.Desconto));
        }

        /// <summary>
        /// An iFood order (OrderIfoodBLL): the store's cart coupon (BenefitIfoodBLL.parseBenefits,
        /// sponsor OTHER) of 3.00 on 30.00, then the order's additional fee of 1.99
        /// (TaxaAdicionalIFoodBLL.inserirTaxas): the fee is the sale's surcharge, the coupon stays
        /// its discount, 28.99.
        /// </summary>
        [Fact]
        public void an_ifood_fee_is_a_surcharge_on_the_order_and_keeps_its_coupon()
        {
            var movimento = new Movimento();
            movimento.Produtos.AddRange(new[] { item(10.00m), item(20.00m) });
            movimento.calcTotais();
            var cupom = new OrderBenefit { value = 3.00m, target = "CART" };
            cupom.sponsorshipValues.Add(new OrderSponsorshipValues { name = "OTHER", value = 3.00m });
            global::BLL.Ifood.Order.BenefitIfoodBLL.parseBenefits(movimento, new List<OrderBenefit> { cupom });

            global::BLL.Ifood.Order.TaxaAdicionalIFoodBLL.inserirTaxas(movimento, new List<OrderAdditionalFees> { new OrderAdditionalFees { value = 1.99m } });

            Assert.Equal(3.00m, movimento.Total_Desconto);
            Assert.Equal(1.99m, movimento.Valor_Outro);
            Assert.Equal(28.99m, movimento.Total_Final);
        }

        [Fact]
        public void a_receipt_is_a_renegotiation_when_other_receivables_replace_the_accounts()
        {
            var vazio = new List<Movimento_Financeiro>();
            var cheque = new List<Movimento_Financeiro> { new Movimento_Financeiro { Valor = 50 } };
            Assert.False(Financeiro_ContaBLL.possuiRecebimentoRenegociavel(vazio, vazio, vazio, new Movimento_Financeiro(), 100, 0));
            Assert.True(Financeiro_ContaBLL.possuiRecebimentoRenegociavel(cheque, vazio, vazio, new Movimento_Financeiro(), 0, 0));
            Assert.True(Financeiro_ContaBLL.possuiRecebimentoRenegociavel(vazio, vazio, vazio, new Movimento_Financeiro { Valor = 10 }, 0, 0));
            // Cash together with a bank deposit is split into receivables too.
            Assert.True(Financeiro_ContaBLL.possuiRecebimentoRenegociavel(vazio, vazio, vazio, new Movimento_Financeiro(), 50, 50));

            Assert.Equal(Financeiro_Conta.TIPO.Dinheiro.toStringDescription(),
                Financeiro_ContaBLL.getTipoRecebimento(100, 0, 0, vazio, vazio, vazio, new Movimento_Financeiro()));
            Assert.Equal(Financeiro_Conta.TIPO.Multiplo.toStringDescription(),
                Financeiro_ContaBLL.getTipoRecebimento(50, 0, 0, cheque, vazio, vazio, new Movimento_Financeiro()));
        }

        [Fact]
        public void the_simples_nacional_effective_rate_follows_the_bracket_of_the_twelve_month_revenue()
        {
            var faixas = new List<TabelaSimplesNacional>
            {
                new TabelaSimplesNacional { Anexo = 3, LimiteInferior = 0, LimiteSuperior = 180000, AliquotaNormal = 6.00m, ValorReduzir = 0 },
                new TabelaSimplesNacional { Anexo = 3, LimiteInferior = 180000.01m, LimiteSuperior = 360000, AliquotaNormal = 11.20m, ValorReduzir = 9360 },
            };
            var faixa = TabelaSimplesNacionalBLL.getFaixa(faixas, 300000);
            Assert.Equal(11.20m, faixa.AliquotaNormal);
            // (300000 x 11.2% - 9360) / 300000 = 8.08%.
            Assert.Equal(8.08m, TabelaSimplesNacionalBLL.calcAliquotaEfetiva(faixa, 300000));
            // No revenue yet: the first bracket's nominal rate.
            Assert.Equal(6.00m, TabelaSimplesNacionalBLL.calcAliquotaEfetiva(TabelaSimplesNacionalBLL.getFaixa(faixas, 0), 0));
        }

        [Fact]
        public void the_inventory_register_stock_on_a_past_date_undoes_what_was_posted_after_it()
        {
            // 40 today, 30 came in and 12 went out after the date: 22 on the date.
            Assert.Equal(22m, RelModeloP7BLL.calcQtdeNaData(40, 30, 12));
            Assert.Equal(31.50m, new RelModeloP7 { Qtde = 3, ValorUnitario = 10.50m }.ValorTotal);
        }

        [Fact]
        public void the_months_of_the_rbt12_are_the_twelve_before_the_current_one()
        {
            var meses = TabelaSimplesNacionalFaturamentoBLL.mesesRbt12(new DateTime(2024, 3, 15));
            Assert.Equal(12, meses.Count);
            Assert.Equal(new DateTime(2023, 3, 1), meses.First());
            Assert.Equal(new DateTime(2024, 2, 1), meses.Last());
        }
    }
}
