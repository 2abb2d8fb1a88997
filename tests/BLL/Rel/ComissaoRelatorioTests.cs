/*
 * Integration tests that build each commissions report from sales saved through the DAL and BLL
 * layers, and compare its rows with fixed tuples. Each test starts from a fresh VendasPostadas
 * fixture and casts its generic relatorio helper to a Func, so any parameter object can be passed
 * to it. Rows are read through linhas, with a selector that picks the fields being compared. The
 * second test adds a second seller, opens a till and posts a sale at term, while the third moves
 * the fixture's sales back a day before posting their stock. The ArqID.txt collection keeps xUnit
 * from running these tests in parallel with that collection's other classes.
 */
using System;
using System.Linq;
using Entity;
using Entity.GalnoVia;
using Entity.Parameter.RelatorioParameter.ComercialParameter.ComissaoParameter;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Entity.Reports.ComercialRelatorio.ComissaoRelatorio;
using MibeVio.Comercial.RelatorioUIs;
using Util.Extensions;
using Xunit;
using TipoData = global::Util.Enumerators.TipoData;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The commissions report window (ComissaoRelatorioUI): its report kinds on the sales' items,
    /// with the parameter its call methods fill (by the sale's date, no seller or customer chosen
    /// unless the kind asks for one, in the parameter's own order), built by its result window
    /// (ComissaoRelatorioUIResult). Both sales are the seller Ana's.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ComissaoRelatorioTests
    {
        /// <summary>
        /// Checks every report kind against the fixture's two sales for today, then checks that the
        /// same kinds return an empty list for yesterday's range.
        /// </summary>
        [Fact]
        public void each_report_kind_lists_the_two_posted_sales_and_a_day_without_sales_lists_nothing()
        {
            var d = new VendasPostadas();
            // The method group is cast to a Func taking object, so one delegate serves every
            // parameter type used below.
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<ComissaoRelatorioUIResult>;
            // An empty Funcionario stands for "no seller chosen" in the parameters that take a
            // seller.
            var nenhum = new Funcionario();
            // The seller choice is passed as the enum's int value, the same kind of number as the
            // literal choices 0 and 2 used further down.
            int vendedorDaVenda = global::Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.Vendedor_da_venda.toInt();

            // This report is built through report instead of relatorio, so the window itself is
            // returned and both its DataSource rows and its displayed cells can be checked.
            var previa = VendasPostadas.report<ComissaoRelatorioUIResult>(new RelComissaoPorProdutoParameter(d.Filial, d.Hoje, d.Vendedor, TipoData.Data, vendedorDaVenda) { Produto = new Produto() });
            var porProduto = VendasPostadas.linhas((System.Collections.IList)previa.DataSource, (RelComissoesPorProduto i) => (i.Produto.Nome, i.Qtde, i.Comissao));
            // Rows are sorted by product name because the report's own order is not asserted. BOLO
            // has 1 unit with a 3.00 commission and CAFE has 3 units with 1.50.
            Assert.Equal(new[] { ("BOLO", 1m, 3m), ("CAFE", 3m, 1.5m) }, porProduto.OrderBy(i => i.Item1));
            // The preview shows the line's product by its name.
            Assert.Contains(porProduto[0].Item1, VendasPostadas.celulas(previa));
            // "Apenas vendedor 2": the second seller's commission, none on these sales.
            var vendedor2 = VendasPostadas.linhas(rel(new RelComissaoPorProdutoParameter(d.Filial, d.Hoje, nenhum, TipoData.Data, 2) { Produto = new Produto() }), (RelComissoesPorProduto i) => (i.Produto.Nome, i.Comissao + i.ComissaoVendedor2));
            Assert.Equal(new[] { ("BOLO", 0m), ("CAFE", 0m) }, vendedor2.OrderBy(i => i.Item1));

            // By-sale rows are sorted by final value, so the 20.00 sale comes before the 40.00
            // one. Their commissions are 1.00 and 3.50, for a total of 4.50.
            var porVenda = VendasPostadas.linhas(rel(new RelComissaoPorVendaParameter(d.Filial, d.Hoje, nenhum, TipoData.Data, vendedorDaVenda)), (RelComissoesPorVenda i) => (i.Sequencia, i.Vendedor_Nome, i.Valor_Final, i.Comissao_Final));
            var esperadoPorVenda = new[] { (d.Venda1.Sequencia, "VENDEDORA ANA", 20m, 1m), (d.Venda2.Sequencia, "VENDEDORA ANA", 40m, 3.5m) };
            Assert.Equal(esperadoPorVenda, porVenda.OrderBy(i => i.Item3));
            // "Por vendas - líquido": its parameter is a by-sale one, the sale's seller fixed.
            var liquido = VendasPostadas.linhas(rel(new ComissaoPorVendaLiquidaRelatorioParameter(d.Filial, d.Hoje, nenhum, TipoData.Data, vendedorDaVenda)), (RelComissoesPorVenda i) => (i.Sequencia, i.Vendedor_Nome, i.Valor_Final, i.Comissao_Final));
            // The net report is expected to give exactly the same rows as the plain by-sale report
            // on these sales.
            Assert.Equal(esperadoPorVenda, liquido.OrderBy(i => i.Item3));

            var porCliente = VendasPostadas.linhas(rel(new RelComissaoClienteParameter(d.Filial, d.Hoje, nenhum, TipoData.Data)), (RelComissoesPorCliente i) => (i.Cliente__Nome, i.Vendedor__Nome, i.QtdeVendas, i.Valor, i.Comissao));
            // No OrderBy is applied, so this assertion also fixes the order: CLIENTE A first, then
            // CLIENTE B.
            Assert.Equal(new[] { ("CLIENTE A", "VENDEDORA ANA", 1, 20m, 1m), ("CLIENTE B", "VENDEDORA ANA", 1, 40m, 3.5m) }, porCliente);

            // The parameter's Cliente is the fixture's commissioned customer. Only the sale
            // carrying that customer is expected, and it pays 2.00 on its 40.00 value.
            var comissionado = VendasPostadas.linhas(rel(new RelComissaoClienteComissionadoParameter(d.Filial, d.Hoje, nenhum, TipoData.Data) { Cliente = d.Comissionado }),
                (RelComissoesClienteComissionado i) => (i.Comissionado__Nome, i.Sequencia, i.Cliente__Nome, i.Valor, i.Comissao));
            Assert.Equal(new[] { ("ARQUITETO", d.Venda2.Sequencia, "CLIENTE B", 40m, 2m) }, comissionado);

            var resumo = VendasPostadas.linhas(rel(new RelComissaoResumoPorVendedorParameter(d.Filial, d.Hoje, nenhum, TipoData.Data, 0) { Produto = new Produto() }),
                (RelComissaoResumoPorVendedor i) => (i.Vendedor__Nome, i.QtdeVendas, i.QtdePecasVendidas, i.ValorTotalVendido, i.ValorComissaoTotal));
            // The summary adds up both sales: 2 sales, 1 + 3 = 4 pieces, 20 + 40 = 60.00 sold, and
            // 1.00 + 3.50 = 4.50 in commission. This matches the by-product total of 3.00 + 1.50.
            Assert.Equal(new[] { ("VENDEDORA ANA", 2, 4m, 60m, 4.5m) }, resumo);

            var resumido = VendasPostadas.linhas(rel(new RelComissaoResumidoParameter(d.Filial, d.Hoje, nenhum, TipoData.Data) { Produto = new Produto() }),
                (RelComissoes i) => (i.Vendedor__Nome, i.Produto__Nome, i.Qtde, i.Valor, i.Comissao));
            // Each product line totals 30.00, and together they reach the same 60.00 as the
            // summary.
            Assert.Equal(new[] { ("VENDEDORA ANA", "BOLO", 1m, 30m, 3m), ("VENDEDORA ANA", "CAFE", 3m, 30m, 1.5m) }, resumido);

            // The class limits are 80 and 95. The expected class of the single seller is then "C".
            var abc = VendasPostadas.linhas(rel(new RelVendaPorVendedorAbcParameter(d.Filial, d.Hoje, nenhum, TipoData.Data) { ClasseA = 80, ClasseB = 95 }),
                (RelVendaPorVendedorAbc i) => (i.Vendedor__Nome, i.QtdeVendas, i.Qtde, i.ValorTotal, i.Classificacao));
            Assert.Equal(new[] { ("VENDEDORA ANA", 2, 4m, 60m, "C") }, abc);

            var diaria = VendasPostadas.linhas(rel(new RelComissaoVendaDiariaPorVendedorParameter(d.Filial, d.Hoje, nenhum, TipoData.Data)),
                (ComissoesVendaDiariaPorVendedorRelatorio i) => (i.Data, i.Vendedor_Nome, i.Cliente_Nome, i.Valor_Final, i.Comissao_Final, i.ClientesAtendidos));
            // The daily report is dated today and gives one row per customer, each counting one
            // customer served.
            Assert.Equal(new[] { (DateTime.Today, "VENDEDORA ANA", "CLIENTE A", 20m, 1m, 1), (DateTime.Today, "VENDEDORA ANA", "CLIENTE B", 40m, 3.5m, 1) }, diaria);

            // The fixture's sales are all dated today, so a range for yesterday must leave each of
            // these reports empty.
            Assert.Empty(rel(new RelComissaoClienteParameter(d.Filial, d.Ontem, nenhum, TipoData.Data)));
            Assert.Empty(rel(new RelComissaoClienteComissionadoParameter(d.Filial, d.Ontem, nenhum, TipoData.Data)));
            Assert.Empty(rel(new RelComissaoResumoPorVendedorParameter(d.Filial, d.Ontem, nenhum, TipoData.Data, 0)));
            Assert.Empty(rel(new RelComissaoResumidoParameter(d.Filial, d.Ontem, nenhum, TipoData.Data)));
            Assert.Empty(rel(new RelVendaPorVendedorAbcParameter(d.Filial, d.Ontem, nenhum, TipoData.Data)));
            Assert.Empty(rel(new RelComissaoVendaDiariaPorVendedorParameter(d.Filial, d.Ontem, nenhum, TipoData.Data)));
        }

        /// <summary>
        /// A sale at term with Ana as seller 1 (5.00) and Bia as seller 2 (2.00), posted with a
        /// till open: each choice of the window's combo ("Apenas vendedor 1/2", "Ambos") on "por
        /// venda" (no seller chosen) and "por recebíveis" (its date row hidden, so empty dates,
        /// the seller chosen) lists that seller's rows.
        /// </summary>
        [Fact]
        public void each_seller_choice_lists_that_sellers_commissions_by_sale_and_by_receivable()
        {
            // Builds a second seller, Bia, who shares the fixture seller's permission group.
            var d = new VendasPostadas();
            var bia = new Funcionario { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "VENDEDORA BIA", Permissao_Grupo = d.Vendedor.Permissao_Grupo };
            new global::DAL.FuncionarioDAL().save(bia);
            (Login.get.Machine_Name, Login.get.Machine_Mac, Login.get.AppVersion) = (Environment.MachineName, "00:11:22:33:44:55", "1.0.0");
            var caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "CAIXA COMISSAO" };
            new global::DAL.CaixaDAL().save(caixa);
            // The till movement is stored on the login before zerarCaixaEAbrirTransaction opens it
            // with a zero balance.
            Login.get.CaixaMov = new Financeiro_Caixa_Mov { Filial = d.Filial.Codigo, CaixaObj = caixa, Abertura_UsuarioObj = Login.get.copyUser };
            global::BLL.Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(false, Login.get.CaixaMov, 0m, "abertura");
            d.Venda.Financeiro = true;
            // One CAFE item of 50.00 is given to both sellers: Ana's commission is 5.00 and Bia's
            // is 2.00.
            var v = Tests.BLL.Mv.MovimentoDados.movimento(d.Venda, (d.Cafe, 1m, 50m));
            (v.Cli_For, v.Vendedor, v.Vendedor2, v.Caixa, v.Sequencia) = (d.ClienteA, d.Vendedor, new global::Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel { Ide = bia.Ide, Codigo = bia.Codigo, Nome = bia.Nome }, caixa, Tests.BLL.Mv.MovimentoDados.codigo());
            (v.Produtos[0].Valor_Final, v.Produtos[0].Vendedor, v.Produtos[0].Comissao, v.Produtos[0].Vendedor2, v.Produtos[0].ComissaoVendedor2) = (50m, d.Vendedor, 5m, v.Vendedor2, 2m);
            // The saved movement replaces v, so later steps work on the instance returned by
            // saveTransaction.
            v = global::BLL.MovimentoBLL.saveTransaction(v, validarEstoque: false);
            var prazo = new FormaPagamento { Ide = Guid.NewGuid(), Descricao = "PRAZO " + v.Sequencia, Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.PARCELADO.toInt() };
            new global::DAL.FormaPagamentoDAL().save(prazo);
            global::BLL.Movimento_FinanceiroBLL.saveAndAdd(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = v.Ide, Tipo = "P", Linha = 1, Total_Linhas = 1,
                Vencimento = DateTime.Today.AddDays(30), Valor = 50m, Forma_Pagamento = prazo, PlanoConta__Codigo = 10001 }, v, true);
            // The sale is posted only after its installment has been added.
            global::BLL.MovimentoBLL.efetivarSaidaTransaction(v, Movimento_Financeiro.TIPO.TROCO, false);
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<ComissaoRelatorioUIResult>;
            var semData = new global::Util.Collections.DateRangeVr(global::Util.Tool.getDefaultDateTime(), global::Util.Tool.getDefaultDateTime());

            // Each pair maps a combo choice to the seller texts expected for this sale. The
            // commissions are formatted with a comma decimal, so the test depends on the current
            // culture formatting n2 that way.
            foreach (var (escolha, vendedores) in new[] { (1, "VENDEDORA ANA 5,00"), (2, "VENDEDORA BIA 2,00"), (3, "VENDEDORA ANA 5,00 VENDEDORA BIA 2,00") })
            {
                var porVenda = VendasPostadas.linhas(rel(new RelComissaoPorVendaParameter(d.Filial, d.Hoje, new Funcionario(), TipoData.Data, escolha)), (RelComissoesPorVenda i) => (i.Sequencia, $"{i.Vendedor_Nome} {i.Comissao_Final:n2}"));
                // The choice is put on both sides of the tuple so that a failure names it. The
                // sale's texts are sorted and joined, so choice 3 gives Ana's entry followed by
                // Bia's.
                Assert.Equal((escolha, vendedores), (escolha, string.Join(" ", porVenda.Where(i => i.Sequencia == v.Sequencia).Select(i => i.Item2).OrderBy(i => i))));
                foreach (var vendedor in new[] { d.Vendedor, bia })
                {
                    var porRecebivel = rel(new RelComissaoRecebivelNaoEfetivadoParameter(d.Filial, semData, vendedor, TipoData.Data, escolha) { Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription() });
                    // A seller is expected to get exactly one receivable row when their name
                    // appears in the choice's expected text, and none otherwise. For example,
                    // choice 1 gives Ana 1 and Bia 0.
                    Assert.Equal((escolha, vendedor.Nome, vendedores.Contains(vendedor.Nome) ? 1 : 0), (escolha, vendedor.Nome, porRecebivel.Count));
                }
            }
        }

        /// <summary>
        /// Each date kind the window's combo offers (fillFrom_TIPO_DATA_COMPLETO: its distinct
        /// values) on the by-sale and by-product reports, the sales made yesterday and their items
        /// posted to stock today from the sale screen (callEfetivarEstoqueItem): "Data" and "Data e
        /// hora" list the two sales yesterday (to 23:59:59) and none today, "Data e hora
        /// efetivado" the other way round.
        /// </summary>
        [Fact]
        public void each_date_kind_of_the_combo_filters_the_sales_and_products_reports_by_its_date()
        {
            // The same login machine fields as in the previous test are set before stock is
            // posted.
            var d = new VendasPostadas();
            (Login.get.Machine_Name, Login.get.Machine_Mac, Login.get.AppVersion) = (Environment.MachineName, "00:11:22:33:44:55", "1.0.0");
            foreach (var venda in new[] { d.Venda1, d.Venda2 })
            {
                // The sale date is moved back a day and saved before stock is adjusted, so the
                // posting time lands today while the sale date stays yesterday.
                venda.Data = venda.Data.AddDays(-1);
                new global::DAL.MovimentoDAL().save(venda);
                global::BLL.Movimento_ProdutoBLL.ajustaEstoqueListProdutoTransaction(venda, venda.Produtos, false, true, true);
            }
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<ComissaoRelatorioUIResult>;
            int vendedorDaVenda = global::Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.Vendedor_da_venda.toInt();
            // Each range runs from midnight to one second before the next midnight. Today's range
            // ends at 23:59:59, and yesterday's range ends one second before today starts.
            var hoje = new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1));
            var ontem = new global::Util.Collections.DateRangeVr(DateTime.Today.AddDays(-1), DateTime.Today.AddSeconds(-1));
            // Distinct keeps one entry per enum value, so a value with two names is not checked
            // twice.
            foreach (TipoData tipo in Enum.GetValues(typeof(TipoData)).Cast<Enum>().Distinct())
                foreach (var (periodo, linhas) in new[] { (hoje, tipo == TipoData.DataHoraEfetivado ? 2 : 0), (ontem, tipo == TipoData.DataHoraEfetivado ? 0 : 2) })
                {
                    // Each count is paired with the date kind so that a failing assertion shows
                    // which kind failed.
                    Assert.Equal((tipo, linhas), (tipo, rel(new RelComissaoPorVendaParameter(d.Filial, periodo, new Funcionario(), tipo, vendedorDaVenda)).Count));
                    Assert.Equal((tipo, linhas), (tipo, rel(new RelComissaoPorProdutoParameter(d.Filial, periodo, d.Vendedor, tipo, vendedorDaVenda) { Produto = new Produto() }).Count));
                }
        }
    }
}
