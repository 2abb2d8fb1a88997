/*
 * Two tests of the entry reports in RelEntradasBLL. The first posts a purchase of 10 milks at 3
 * from a supplier, a sale of 4 at 5 and a customer return of 1. It then checks the detailed and
 * summarised entries and the purchase performance, and that yesterday lists nothing. The second
 * posts two purchases from ALFA and BETA with chosen supplier codes, product codes, line order and
 * issue dates. It then checks the order in which each ordering option returns their lines. Each
 * entry is saved with saveTransaction and then posted with efetivarEntrada.
 */
using System;
using System.Linq;
using BLL;
using BLL.Reports;
using DAL;
using Entity;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using Tests.BLL.Com;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The entry report window (RelEntradaUI, its Result's MakeFactory): the detailed and summarised
    /// entries and the purchase performance, over a posted purchase of 10 milks at 3 from a supplier,
    /// a posted sale of 4 of them at 5 and a customer's return of 1.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EntradaRelatorioTests
    {
        [Fact]
        public void each_entry_report_lists_the_purchase_and_an_empty_period_nothing()
        {
            // ComercialLoja supplies the branch, the sale operation, the customer and the products
            // used below.
            var loja = new ComercialLoja();
            var fornecedor = new Cli_For { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "LATICINIO" };
            new Cli_ForDAL().save(fornecedor);
            // A cost table, made the default cost table on the shared login config before any
            // movement is built.
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            new TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var leite = loja.produto("LEITE");
            // Builds a one-line movement and sets the line's final value to qtde × unitario before
            // recalculating the totals. For example, 10 × 3 = 30 is the purchase total the
            // summarised report shows.
            Movimento movimento(Operacao operacao, decimal qtde, decimal unitario)
            {
                var m = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (leite, qtde, unitario));
                m.Produtos[0].Valor_Final = qtde * unitario;
                m.calcTotais();
                return m;
            }
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            operacao.Estoque = true;
            var compra = movimento(operacao, 10m, 3m);
            compra.Cli_For = fornecedor;
            compra.Sequencia = Tests.BLL.Mv.MovimentoDados.codigo();
            // Receipt date today; the issue date given here is overwritten on the next line.
            compra.Nota_Entrada_Emissao = compra.NotaEntradaRecebimento = DateTime.Now;
            // The note was issued 40 days before it was entered.
            compra.Nota_Entrada_Emissao = DateTime.Now.AddDays(-40);
            MovimentoBLL.saveTransaction(compra, validarEstoque: false);
            // Posting follows saving; the purchase is only saved above.
            MovimentoBLL.efetivarEntrada(compra, false, false, new global::Entity.Configs.Entrada_Config(), "123");
            var venda = movimento(loja.Venda, 4m, 5m);
            venda.Cli_For = loja.Cliente;
            venda.Produtos[0].CFOP = 5102;
            venda.Produtos[0].ICMS_CST = "00";
            venda.Produtos[0].PIS_CST = venda.Produtos[0].COFINS_CST = "01";
            // The sale is saved and the saved movement is then posted with the TROCO financial
            // type.
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.saveTransaction(venda, validarEstoque: false), Movimento_Financeiro.TIPO.TROCO, false);
            // The return is also an entry, but it is tied to the store's customer rather than the
            // supplier.
            var devolucao = movimento(Tests.BLL.Mv.MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.DEVOLUCAO), 1m, 5m);
            devolucao.Cli_For = loja.Cliente;
            MovimentoBLL.saveTransaction(devolucao, validarEstoque: false);
            MovimentoBLL.efetivarEntrada(devolucao, false, false, new global::Entity.Configs.Entrada_Config(), "124");

            // Today's range and yesterday's range; nothing was entered yesterday.
            DateRangeVr hoje = new DateRangeVr(DateTime.Today, DateTime.Today.endOfDay()), ontem = new DateRangeVr(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1).endOfDay());
            // As the window sends them: no price table picked, the date combo and the three order
            // combos on their first items.
            RelEntradaDetalhadoParameter detalhado(DateRangeVr periodo) => new RelEntradaDetalhadoParameter(loja.Filial, periodo, fornecedor, new Operacao(), new TabelaPreco(), leite,
                RelEntradaParameter.ORDENACAO.POR_DATA, string.Empty, (RelEntradas.TIPO_DATA)0);
            var entradas = RelEntradasBLL.list(detalhado(hoje));
            var resumido = RelEntradasBLL.listResumido(new RelEntradaResumidoParameter(loja.Filial, hoje, fornecedor, new Operacao(), new TabelaPreco(), leite,
                RelEntradaParameter.ORDENACAO.POR_DATA, string.Empty, (RelEntradas.TIPO_DATA)0));
            // Stock is read back rather than fixed, because the performance row's QtdeEstoque must
            // match the stock left after the purchase, the sale and the return.
            var estoque = Estoque_AtualBLL.get(loja.Filial.Codigo, leite).Qtde;
            // A blank Cli_For is passed as the supplier, with the first date type and the first
            // order.
            var desempenho = RelEntradasBLL.listDesempenhoDeCompras(new RelDesempenhoDeComprasParameter(loja.Filial, hoje) { Produto = leite, Fornecedor = new Cli_For(),
                TipoDeData = (RelDesempenhoDeComprasParameter.TIPO_DATA)0, Ordem = (RelDesempenhoDeComprasParameter.ORDENACAO)0 });
            var nenhum = RelEntradasBLL.list(detalhado(ontem));

            // The detailed and summarised parameters filter by the supplier, so the customer's
            // return, though an entry, is left out and only the purchase's 10 remain.
            Assert.Equal(new[] { (compra.Sequencia, leite.Codigo, 10m) }, entradas.Select(i => (i.Movimento.Sequencia, i.Produto.Codigo, i.Movimento_Produto.Qtde)));
            Assert.Equal(new[] { (compra.Sequencia, fornecedor.Nome, 30m) }, resumido.Select(i => (i.Movimento.Sequencia, i.Fornecedor.Nome, i.Movimento.Total_Final)));
            // The expected profit of 8 is the sale's 20 (4 × 5) less 4 × 3 of cost. QtdeVenda
            // stays 4, not 3, after the return of 1.
            Assert.Equal(new[] { (leite.Codigo, 10m, 30m, 4m, 20m, estoque, 8m) }, desempenho.Select(i => (i.Produto.Codigo, i.QtdeCompra, i.TotalCusto, i.QtdeVenda, i.TotalVenda, i.QtdeEstoque, i.Lucro)));
            Assert.Empty(nenhum);
        }

        /// <summary>
        /// Two posted purchases of one operation today: the first (entered first, issued a day ago)
        /// from ALFA, lines BOLACHA, CAFE, ACUCAR (codes CAFE, ACUCAR, BOLACHA ascending); the
        /// second (issued five days ago) of CAFE from BETA, whose code is below ALFA's. Each order
        /// the window's two entry order combos offer.
        /// </summary>
        [Fact]
        public void the_entries_list_in_each_order_their_combos_offer()
        {
            var loja = new ComercialLoja();
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            // A fresh base code: BETA gets it and ALFA gets the next one, so BETA sorts first by
            // supplier code.
            int codigo = Tests.BLL.Mv.MovimentoDados.codigo();
            Cli_For fornecedor(string nome, int cod) { var f = new Cli_For { Ide = Guid.NewGuid(), Codigo = cod, Nome = nome }; new Cli_ForDAL().save(f); return f; }
            // Product codes are the base code followed by 1, 2 or 3. With a base of 42, CAFE is
            // 421, ACUCAR 422 and BOLACHA 423.
            Produto produto(string nome, int ordem) { var p = loja.produto(nome); p.Codigo = $"{codigo}{ordem}"; new ProdutoDAL().save(p); return p; }
            Cli_For alfa = fornecedor("ALFA", codigo + 1), beta = fornecedor("BETA", codigo);
            Produto cafe = produto("CAFE", 1), acucar = produto("ACUCAR", 2), bolacha = produto("BOLACHA", 3);
            // Saves and posts a purchase of one unit at 2 of each given product, in the given line
            // order, issued diasEmissao days before today.
            Movimento compra(Cli_For f, int diasEmissao, params Produto[] produtos)
            {
                var m = Tests.BLL.Mv.MovimentoDados.movimento(operacao, produtos.Select(p => (p, 1m, 2m)).ToArray());
                m.Cli_For = f;
                m.Sequencia = Tests.BLL.Mv.MovimentoDados.codigo();
                m.Nota_Entrada_Emissao = DateTime.Now.AddDays(-diasEmissao);
                MovimentoBLL.saveTransaction(m, validarEstoque: false);
                MovimentoBLL.efetivarEntrada(m, false, false, new global::Entity.Configs.Entrada_Config(), "123");
                return m;
            }
            // ALFA's lines are entered as BOLACHA, CAFE, ACUCAR; the order by receipt has to
            // reproduce this.
            var primeira = compra(alfa, 1, bolacha, cafe, acucar);
            // Entered after the first purchase but issued earlier, five days back against one.
            compra(beta, 5, cafe);

            var hoje = new DateRangeVr(DateTime.Today, DateTime.Today.endOfDay());
            // Renders each row as 1 or 2, for which purchase it belongs to, optionally followed by
            // the product name, all joined by spaces.
            string linhas(System.Collections.Generic.IEnumerable<RelEntradas> lista, bool nomes) =>
                string.Join(" ", lista.Select(i => (i.Movimento.Sequencia == primeira.Sequencia ? "1" : "2") + (nomes ? i.Produto.Nome : "")));
            // Blank supplier and product filters, so only the operation and the date limit the
            // lines.
            string detalhado(RelEntradaParameter.ORDENACAO ordem, bool nomes = false) => linhas(RelEntradasBLL.list(new RelEntradaDetalhadoParameter(loja.Filial, hoje,
                new Cli_For(), operacao, new TabelaPreco(), new Produto(), ordem, string.Empty, (RelEntradas.TIPO_DATA)0)), nomes);
            string resumido(RelEntradaParameter.ORDENACAO ordem) => linhas(RelEntradasBLL.listResumido(new RelEntradaResumidoParameter(loja.Filial, hoje,
                new Cli_For(), operacao, new TabelaPreco(), new Produto(), ordem, string.Empty, (RelEntradas.TIPO_DATA)0)), false);

            // By entry date: the first purchase was entered first, so its three lines lead.
            Assert.Equal("1 1 1 2", detalhado(RelEntradaParameter.ORDENACAO.POR_DATA));
            // By issue date: the second purchase, issued five days ago, comes before the one
            // issued a day ago.
            Assert.Equal("2 1 1 1", detalhado(RelEntradaParameter.ORDENACAO.POR_DATA_EMISSAO));
            // By supplier code: BETA's lower code puts its purchase first.
            Assert.Equal("2 1 1 1", detalhado(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_COD));
            // Within ALFA's purchase, the lines follow the product codes: CAFE, ACUCAR, BOLACHA.
            Assert.Equal("1CAFE 1ACUCAR 1BOLACHA 2CAFE", detalhado(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR, true));
            // Within ALFA's purchase, the lines follow the product names alphabetically.
            Assert.Equal("1ACUCAR 1BOLACHA 1CAFE 2CAFE", detalhado(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_ORD_NOME_PRODUTO, true));
            // Within ALFA's purchase, the lines keep the order they were entered in.
            Assert.Equal("1BOLACHA 1CAFE 1ACUCAR 2CAFE", detalhado(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_RECEBIMENTO, true));
            // The summarised report has one row per purchase, ordered the same way for the three
            // options.
            Assert.Equal(("1 2", "2 1", "2 1"), (resumido(RelEntradaParameter.ORDENACAO.POR_DATA), resumido(RelEntradaParameter.ORDENACAO.POR_DATA_EMISSAO),
                resumido(RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_COD)));
        }
    }
}
