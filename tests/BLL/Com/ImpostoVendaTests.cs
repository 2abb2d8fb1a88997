using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BLL;
using DAL;
using Entity;
using Entity.Configs;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Com
{
    /// <summary>
    /// The sale screen's "recalculate taxes" (SaidaUI.callRecalcularImpostos) on a saved sale of a
    /// product with a tax class: each item's taxes by the class's operation for the customer's
    /// state, through the tax calculator's AutoMapper copies. The amounts set on a sale's lines
    /// after the add reach its total and its NF-e (ICMSTot).
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImpostoVendaTests
    {
        [Fact]
        public void the_items_taxes_come_from_the_products_tax_class()
        {
            var loja = new ComercialLoja();
            var venda = loja.venda((loja.produto("CANETA"), 5m, 15.55m));

            var sel = MovimentoBLL.get(venda.Ide);
            MovimentoBLL.recalculoDeImposto(sel);

            // 77.75: ICMS 18% = 14.00 (13.995); PIS 1.65% = 1.28; COFINS 7.6% = 5.91.
            var item = Assert.Single(sel.ProdutosOnlyEntradaSaida);
            Assert.Equal(("00", 77.75m, 14.00m), (item.ICMS_CST, item.Base_ICMS, item.Valor_ICMS));
            Assert.Equal((1.28m, 5.91m), (item.Valor_PIS, item.Valor_COFINS));
            Assert.Equal(14.00m, sel.Valor_ICMS);
        }

        /// <summary>
        /// CAFE x 7 at 5.00 of the tax class added as SaidaUI_Itens adds it (addItemForSaida), on the table VAREJO;
        /// with desagrupar, CAFE is a composition of one PO DE CAFE split on the invoice; with custo, CAFE
        /// costs that at the default cost table.
        /// </summary>
        static Movimento cafe(ComercialLoja loja, out Produto produto, bool desagrupar = false, decimal custo = 0)
        {
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(loja.Venda);
            venda.Cli_For = loja.Cliente;
            venda.TabelaPreco = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(venda.TabelaPreco);
            produto = loja.produto("CAFE", desagrupar);
            if (custo > 0)
            {
                var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO" };
                new TabelaPrecoDAL().save(tabela);
                Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = tabela.Ide;
                new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = produto.Ide, Produto__Codigo = produto.Codigo, TabelaPreco = tabela, Preco = custo });
            }
            if (desagrupar) Tests.Gourmet.GourmetLoja.compor(produto, loja.produto("PO DE CAFE"), 1, true);
            MovimentoBLL.addItemForSaida(venda, produto, venda.Vendedor, 7, venda.TabelaPreco, Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valorCampanha: 5.00m, blnSomaTotalComissao: venda.Operacao.TotalSomaComissao);
            return venda;
        }

        /// <summary>
        /// The sale saved, read back and its NF-e written (NFeBLL.getXML): ICMSTot by tag, its vNF
        /// the sale's total and vProd - vDesc + vFrete + vSeg + vOutro + vIPI.
        /// </summary>
        internal static Dictionary<string, decimal> icmsTot(Movimento venda)
        {
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);
            var sel = MovimentoBLL.get(venda.Ide);
            sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            MovimentoBLL.saveNfeTransaction(sel, false);
            sel.Dados_NFe.Chave_Acesso = sel.genChave_AcessoNF();
            var xml = XDocument.Parse(NFeBLL.getXML(sel)).Descendants().ToList();
            var tot = xml.First(i => i.Name.LocalName == "ICMSTot").Elements().ToDictionary(i => i.Name.LocalName, i => decimal.Parse(i.Value, CultureInfo.InvariantCulture));
            tot["itens.vIPI"] = xml.Where(i => i.Name.LocalName == "vIPI" && i.Parent.Name.LocalName == "IPITrib").Sum(i => decimal.Parse(i.Value, CultureInfo.InvariantCulture));
            tot["itens.vICMSDeson"] = xml.Where(i => i.Name.LocalName == "vICMSDeson" && i.Parent.Name.LocalName != "ICMSTot").Sum(i => decimal.Parse(i.Value, CultureInfo.InvariantCulture));
            Assert.Equal(sel.Total_Final, tot["vNF"]);
            Assert.Equal(tot["vProd"] - tot["vDesc"] - tot["vICMSDeson"] + tot["vFrete"] + tot["vSeg"] + tot["vOutro"] + tot["vIPI"], tot["vNF"]);
            return tot;
        }

        /// <summary>
        /// CAFE x 7 (35.00) with a promotion of 1.00 a unit (callCalcPromocao),
        /// a payment form's 1.50 off or 1.50 of interest (the payment window's
        /// recalculeJurosDescontoFormaPagamentoMovimento) or a CresceVendas voucher of 1.50
        /// (calcFormaPagamentoValeComprasItens): the sale and its NF-e come to 28.00, 33.50,
        /// 36.50, 33.50.
        /// </summary>
        [Theory]
        [InlineData("promocao", 28.00)]
        [InlineData("desconto", 33.50)]
        [InlineData("juros", 36.50)]
        [InlineData("vale", 33.50)]
        public void a_promotion_a_payment_forms_discount_or_interest_and_a_voucher_reach_the_total(string caso, decimal total)
        {
            var venda = cafe(new ComercialLoja(), out var produto);
            if (caso == "promocao")
            {
                ProdutoPromocaoBLL.addItemPromocao(produto, new ProdutoPromocao { Tipo = ProdutoPromocao.TIPO.PROMOCAO_TEMPO.toInt(), Tabela = venda.TabelaPreco, Valor = 1.00m });
                ProdutoPromocaoBLL.saveByProduto(produto);
                venda.ProdutosOnlyEntradaSaida.Single().Produto = produto;
                ProdutoPromocaoBLL.calcPromocaoMovimento(venda);
            }
            if (caso == "desconto" || caso == "juros")
                Movimento_FinanceiroBLL.recalculeJurosDescontoFormaPagamentoMovimento(venda, new List<Movimento_Financeiro>
                    { new Movimento_Financeiro { FormaPagamentoDesconto = caso == "desconto" ? 1.50m : 0, FormaPagamentoJuros = caso == "juros" ? 1.50m : 0 } });
            if (caso == "vale")
            {
                venda.TotalDescontoValeComprasCresceVendas = 1.50m;
                MovimentoBLL.calcFormaPagamentoValeComprasItens(venda);
            }

            Assert.Equal(total, venda.Total_Final);
            Assert.Equal(total, icmsTot(venda)["vNF"]);
        }
    
        /// <summary>
        /// An operation that sums a 10 % service into the sale (38.50), its seller
        /// changed to one of 5 % (recalculaComissaoAoTrocarDeVendedor, resetComissao): 36.75.
        /// </summary>
        [Fact]
        public void a_seller_change_remakes_the_service_summed_into_the_sale()
        {
            var loja = new ComercialLoja();
            loja.Venda.Comissao = loja.Venda.TotalSomaComissao = true;
            Login.get.User.ComissaoVenda = 10;
            var venda = cafe(loja, out _);
            Assert.Equal(38.50m, venda.Total_Final);

            venda.Vendedor = new Funcionario { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "VENDEDOR 5", ComissaoVenda = 5 };
            new FuncionarioDAL().save(venda.Vendedor);
            MovimentoBLL.recalculaComissaoAoTrocarDeVendedor(venda, true);

            Assert.Equal(36.75m, icmsTot(venda)["vNF"]);
        }

        /// <summary>
        /// "Análise de lucratividade" repricing CAFE (cost 2.00) at a markup of
        /// 100 % on a sale with freight 4.00 and other expenses 2.00: 28.00 + 4.00 + 2.00.
        /// </summary>
        [Fact]
        public void the_profit_analysis_repricing_keeps_the_freight_and_other_expenses()
        {
            var venda = cafe(new ComercialLoja(), out _, custo: 2.00m);
            venda.Pagamento_Frete = venda.Frete_Tipo = global::Entity.Enumerators.MovimentoEnumerators.TipoFreteEnumerator.Emitente.toInt();
            venda.Valor_Frete = 4.00m;
            MovimentoBLL.calcFreteItens(venda, false, false, new List<Guid>());
            MovimentoBLL.aplicaDescontoVenda(venda, 2.00m, 0, false);
            var linha = venda.ProdutosOnlyEntradaSaida.Single();

            MovimentoBLL.calculateMarkupParaMovimento(new List<Guid> { linha.Ide }, venda, 100);

            Assert.Equal(4.00m, linha.Valor_Unit);
            Assert.Equal(34.00m, icmsTot(venda)["vNF"]);
        }

        /// <summary>
        /// A quote of CAFE x 7 less 3.50 imported into a sale (SaidaUI_ImportProdutos,
        /// importProdutosMovimentoAgrupado) keeps its discount: 31.50.
        /// </summary>
        [Fact]
        public void a_quote_imported_into_a_sale_keeps_its_discount()
        {
            var loja = new ComercialLoja();
            var orcamento = cafe(loja, out _);
            Movimento_ProdutoBLL.aplicarDesconto(orcamento, orcamento.ProdutosOnlyEntradaSaida.Single(), 3.50m, false, false);
            MovimentoBLL.saveTransaction(orcamento, validarEstoque: false);
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(loja.Venda);
            venda.Cli_For = loja.Cliente;

            MovimentoBLL.importProdutosMovimentoAgrupado(MovimentoBLL.get(orcamento.Ide), venda, false);

            Assert.Equal(31.50m, icmsTot(venda)["vNF"]);
        }

        /// <summary>
        /// CAFE x 7 of IPI 10 %, "Recalcular impostos" twice: 38.50 both times,
        /// vIPI 3.50.
        /// </summary>
        [Fact]
        public void recalculating_the_taxes_again_adds_no_ipi_again()
        {
            var venda = cafe(new ComercialLoja(ipi: 10), out _);
            MovimentoBLL.recalculoDeImposto(venda);
            MovimentoBLL.recalculoDeImposto(venda);

            var tot = icmsTot(venda);
            Assert.Equal((3.50m, 38.50m), (tot["vIPI"], tot["vNF"]));
        }

        /// <summary>
        /// The CresceVendas discount of 1.00 on CAFE x 7 applied as
        /// sendVendaInicialAndCalculeDesconto applies the service's answer (34.00), then the
        /// payment cancelled (revertDescontosCresceVendas, the login past the module's licence): 35.00.
        /// Its save, as the PDV's payment window makes it, keeps the sale's release state.
        /// </summary>
        [Fact]
        public void the_cresce_vendas_discount_is_undone_when_the_payment_is_cancelled()
        {
            var venda = cafe(new ComercialLoja(), out _);
            Login.get.Filial.CresceVendasEmail = "loja@teste";
            Login.get.Filial.CresceVendasToken = "TOKEN";
            Login.get.Filial.IsCresceVendasEnabled = true;
            var produtos = venda.ProdutosOnlyEntradaSaida.ToList();
            produtos[0].QtdePromocaoCresceVendas = 7;
            ProdutoPromocaoBLL.diluiDesconto(venda, produtos, 1.00m, 7, true);
            produtos.ForEach(i => new Movimento_ProdutoBLL().calcularTotais(venda, i, true, false));
            venda.calcTotais();
            Assert.Equal(34.00m, venda.Total_Final);

            global::BLL.CresceVendas.CresceVendasBLL.revertDescontosCresceVendas(venda, true);

            Assert.Equal(Movimento.LIBERAR_MOVIMENTO.INATIVO.toInt(), MovimentoBLL.get(venda.Ide).Liberar_Movimento);
            Assert.Equal(35.00m, icmsTot(venda)["vNF"]);
        }
    
        /// <summary>
        /// A delivery with a fee of 4.00 (setMovimentoAsDeliveryTransaction,
        /// the value given) is the NF-e's freight, vFrete 4.00 and vNF 39.00; "Cancelar Taxa de
        /// Entrega" (DeliveryBLL.cancelaTaxaDeliveryTransaction) takes it off: 35.00.
        /// </summary>
        [Fact]
        public void a_delivery_fee_is_the_invoices_freight_and_its_cancel_takes_it_off()
        {
            var venda = cafe(new ComercialLoja(), out _);
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);
            MovimentoBLL.setMovimentoAsDeliveryTransaction(venda, Gourmet_Config.COBRANCA_TAXA_ENTREGA.NA_FORMA_PAGAMENTO, 4.00m);
            var tot = icmsTot(venda);
            Assert.Equal((4.00m, 39.00m), (tot["vFrete"], tot["vNF"]));

            DeliveryBLL.cancelaTaxaDeliveryTransaction(venda, Login.get.User);

            Assert.Equal(35.00m, icmsTot(venda)["vNF"]);
        }
    
        /// <summary>
        /// CAFE x 7 added (no "Recalcular impostos") is invoiced with its taxes:
        /// vBC 35.00, vICMS 6.30, vPIS 0.58, vCOFINS 2.66.
        /// </summary>
        [Fact]
        public void a_line_added_carries_its_taxes_without_the_button()
        {
            var tot = icmsTot(cafe(new ComercialLoja(), out _));

            Assert.Equal((35.00m, 6.30m, 0.58m, 2.66m), (tot["vBC"], tot["vICMS"], tot["vPIS"], tot["vCOFINS"]));
        }

        /// <summary>
        /// CAFE x 7 (35.00) less 3.50 on the sale (Desconto_PDV: aplicaDescontoVenda), with a
        /// promotion of 1.00 a unit (callCalcPromocao) or a payment form's 1.50 off, after its add: the sale
        /// and its NF-e carry the taxes of the net value; of IPI 10 %, it is charged 31.50 + 3.15.
        /// </summary>
        [Theory]
        [InlineData("desconto", 0, 31.50, 5.67, 0.52, 0.00, 31.50)]
        [InlineData("promocao", 0, 28.00, 5.04, 0.46, 0.00, 28.00)]
        [InlineData("forma", 0, 33.50, 6.03, 0.55, 0.00, 33.50)]
        [InlineData("desconto", 10, 31.50, 5.67, 0.52, 3.15, 34.65)]
        public void a_sale_discounted_or_promoted_after_its_add_carries_the_taxes_of_its_net_value(string caso, decimal ipi, decimal vBC, decimal vICMS, decimal vPIS, decimal vIPI, decimal vNF)
        {
            var venda = cafe(new ComercialLoja(ipi), out var produto);
            if (caso == "desconto") MovimentoBLL.aplicaDescontoVenda(venda, 3.50m, 10m, true);
            if (caso == "promocao")
            {
                ProdutoPromocaoBLL.addItemPromocao(produto, new ProdutoPromocao { Tipo = ProdutoPromocao.TIPO.PROMOCAO_TEMPO.toInt(), Tabela = venda.TabelaPreco, Valor = 1.00m });
                ProdutoPromocaoBLL.saveByProduto(produto);
                venda.ProdutosOnlyEntradaSaida.Single().Produto = produto;
                ProdutoPromocaoBLL.calcPromocaoMovimento(venda);
            }
            if (caso == "forma")
                Movimento_FinanceiroBLL.recalculeJurosDescontoFormaPagamentoMovimento(venda, new List<Movimento_Financeiro> { new Movimento_Financeiro { FormaPagamentoDesconto = 1.50m } });
            Assert.Equal(vNF, venda.Total_Final);

            var tot = icmsTot(venda);
            Assert.Equal((vBC, vICMS, vPIS, vIPI, vNF), (tot["vBC"], tot["vICMS"], tot["vPIS"], tot["vIPI"], tot["vNF"]));
        }

        /// <summary>
        /// CAFE of IPI 10 % split on the invoice into its PO DE CAFE, x 7 at 5.00: the
        /// input's item carries the IPI ICMSTot counts (3.50), so the items add up to vNF 38.50.
        /// </summary>
        [Fact]
        public void a_split_compositions_items_carry_its_ipi()
        {
            var tot = icmsTot(cafe(new ComercialLoja(ipi: 10), out _, desagrupar: true));

            Assert.Equal((3.50m, 3.50m, 38.50m), (tot["vIPI"], tot["itens.vIPI"], tot["vNF"]));
        }

        /// <summary>
        /// CAFE of ICMS CST 40 desonerated at 18 % (deducted) split into its PO DE CAFE, x 7
        /// at 5.00: the input's item carries the desoneration (6.30) ICMSTot counts and vNF deducts (28.70).
        /// </summary>
        [Fact]
        public void a_split_compositions_items_carry_its_desonerated_icms()
        {
            var tot = icmsTot(cafe(new ComercialLoja(deson: 18), out _, desagrupar: true));

            Assert.Equal((6.30m, 6.30m, 28.70m), (tot["vICMSDeson"], tot["itens.vICMSDeson"], tot["vNF"]));
        }
    }
}
