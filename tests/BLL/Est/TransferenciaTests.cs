using System;
using System.Linq;
using BLL;
using BLL.Configs;
using DAL;
using Entity;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// A transfer between branches (TransferenciaUI, listed by Transferencia_View): saved, it is
    /// listed for the day; posted without receipt confirmation, the stock leaves the origin and
    /// enters the destination; reversed, both come back.
    /// </summary>
    [Collection("ArqID.txt")]
    public class TransferenciaTests
    {
        internal static Produto produto(string nome, bool fabricado = false)
        {
            var p = Tests.BLL.Mv.MovimentoDados.produto(nome, fabricado);
            p.ClasseImposto = new ClasseImposto { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "TRIBUTADO" };
            new ClasseImpostoDAL().save(p.ClasseImposto);
            new ProdutoDAL().save(p);
            var atual = Estoque_AtualBLL.get(1, p);
            atual.Qtde = 10m;
            Estoque_AtualBLL.save(atual);
            return ProdutoBLL.getAllCodigoForMovimento(p.Codigo);
        }

        static (decimal, decimal) estoque(int filial, Produto cafe, Produto acucar) =>
            (Estoque_AtualBLL.get(filial, cafe).Qtde, Estoque_AtualBLL.get(filial, acucar).Qtde);

        /// <summary>Branches 1 and 2 of the register, logged in at 1; the user, as the list joins the transfer to it.</summary>
        internal static void entrar()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 1);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            foreach (int codigo in new[] { 1, 2 })
                if (FilialBLL.get(codigo).Codigo == 0)
                    FilialBLL.save(new Filial { Codigo = codigo, Nome = "LOJA " + codigo }, create: true);
            new FuncionarioDAL().save(Login.get.User);
        }

        [Fact]
        public void a_transfer_is_listed_posted_from_origin_to_destination_and_reversed()
        {
            entrar();
            var cafe = produto("CAFE");
            var acucar = produto("ACUCAR");
            // The coffee is limited to branches 1 and 12 (ProdutoUI's branch list).
            ProdutoBLL.updateProdutoFilialCodigo(cafe.Ide, "1,12");
            cafe = ProdutoBLL.getAllCodigoForMovimento(cafe.Codigo);
            var config = Transferencia_ConfigBLL.get();

            // clearForm, the destination, two items, fillObject and the save.
            var transferencia = new Transferencia { Origem = Login.get.copyFilial, Data = DateTime.Now, Confirmacao_Recebimento = Login.get.BridgeOn };
            transferencia.Destino = FilialBLL.get(2);
            TransferenciaBLL.addItem(transferencia, cafe, config, 3m, 0m);
            TransferenciaBLL.addItem(transferencia, acucar, config, 2m, 0m);
            transferencia.Funcionario__Ide = Login.get.User.Ide;
            TransferenciaBLL.saveTransaction(transferencia, true);
            Assert.Contains(TransferenciaBLL.list(new DateRangeVr(DateTime.Today, DateTime.Today), 0), i => i.Ide == transferencia.Ide);

            // callEfetivar
            TransferenciaBLL.saveTransaction(transferencia, true);
            TransferenciaBLL.ajustaFilialCydaroNosProdutosSemFilialDestino(transferencia);
            Assert.Contains(ProdutoBLL.getAllCodigoForMovimento(cafe.Codigo).ProdutoFilialCodigo.Split(','), c => c == "2" || c == "0");
            transferencia = TransferenciaBLL.efetivarTransaction(transferencia);
            Assert.Equal((7m, 8m), estoque(1, cafe, acucar));
            Assert.Equal((3m, 2m), estoque(2, cafe, acucar));

            // callDesefetivar
            TransferenciaBLL.desefetivarTransferenciaTransaction(transferencia);
            Assert.Equal((10m, 10m), estoque(1, cafe, acucar));
            Assert.Equal((0m, 0m), estoque(2, cafe, acucar));
            Assert.True(TransferenciaBLL.get(transferencia.Ide).Desefetivado);
        }

        /// <summary>
        /// 3 of the 10 of branch 1 sent to branch 2 and posted today; the stock report's Modelo P7
        /// for yesterday (EstoqueRelUI.callModeloP7: every tax class, zero stocks shown) gives
        /// each branch its stock of yesterday: 10 at the origin, 0 at the destination.
        /// </summary>
        [Fact]
        public void the_p7_book_for_yesterday_shows_each_branch_stock_before_todays_transfer()
        {
            entrar();
            var cafe = produto("CAFE");
            var transferencia = new Transferencia { Origem = Login.get.copyFilial, Destino = FilialBLL.get(2), Data = DateTime.Now, Confirmacao_Recebimento = Login.get.BridgeOn, Funcionario__Ide = Login.get.User.Ide };
            TransferenciaBLL.addItem(transferencia, cafe, Transferencia_ConfigBLL.get(), 3m, 0m);
            TransferenciaBLL.saveTransaction(transferencia, true);
            TransferenciaBLL.efetivarTransaction(transferencia);

            Assert.Equal((10m, 0m), (p7(1, cafe), p7(2, cafe)));
        }

        /// <summary>The stock report's Modelo P7 for yesterday (EstoqueRelUI.callModeloP7: every tax class, zero stocks shown).</summary>
        internal static decimal p7(int filial, Produto produto) => RelModeloP7BLL.list(new global::Entity.Parameters.Reports.Estoque.RelModeloP7Parameter(FilialBLL.get(filial), DateTime.Today.AddDays(-1),
            new TabelaPreco(), ClasseImpostoBLL.listAll(false), false, true, 0, false)).Single(i => i.Produto.Ide == produto.Ide).Qtde;

        /// <summary>
        /// 10 at each branch, 4 sold today at branch 1 from branch 2's stock (SaidaUI_Itens with
        /// the branch chosen for the stock, posted): P7 for yesterday gives 10 at each.
        /// So for BOLO x 2 (2 REGUA each) sold so, whose inputs the posting takes at the
        /// line's branch (REGUA 10 / 6). So for BOLO sold at branch 1 whose
        /// input's stock record there points to branch 2, where the posting takes it (10 / 6).
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(true, true)]
        public void the_p7_book_for_yesterday_shows_each_branch_stock_before_a_sale_from_the_other_branch(bool fabricado, bool insumoRedirecionado)
        {
            entrar();
            var regua = produto("REGUA");
            var atual = Estoque_AtualBLL.get(2, regua);
            atual.Qtde = 10m;
            Estoque_AtualBLL.save(atual);
            var vendido = fabricado ? Tests.BLL.Mv.MovimentoDados.produto("BOLO", fabricado: true) : regua;
            if (fabricado) Tests.Gourmet.GourmetLoja.compor(vendido, regua, 2);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            operacao.Estoque = true;
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(operacao);
            if (insumoRedirecionado) Estoque_AtualBLL.updateCamposEmLote(new System.Collections.Generic.List<Produto> { regua }, 1, 2);
            MovimentoBLL.addItemForSaida(venda, ProdutoBLL.getAllCodigoForMovimento(vendido.Codigo), venda.Vendedor, fabricado ? 2m : 4m, venda.TabelaPreco, global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(),
                valorCampanha: 5m, filialCodigoEstoque: insumoRedirecionado ? 0 : 2);
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.saveTransaction(venda, validarEstoque: false), Movimento_Financeiro.TIPO.TROCO, false);

            Assert.Equal((10m, 6m), (Estoque_AtualBLL.get(1, regua).Qtde, Estoque_AtualBLL.get(2, regua).Qtde));
            Assert.Equal((10m, 10m), (p7(1, regua), p7(2, regua)));
        }

        /// <summary>
        /// BOLO x 2 (2 FARINHA each) added at branch 1, no branch named for the line, to a sale of branch 2 (opened
        /// there from "Histórico" or "Buscar encomendas"): the check and "Efetivar" with its stock
        /// check take FARINHA at the sale's branch, as its own lines: b1 0 / b2 10 gives b2 6;
        /// b1 10 / b2 0 is refused by both, b1 10 left. Added with branch 1 named for
        /// the line (SaidaUI_Itens' getFilialEfetivaEstoque), at branch 1, its input lines too:
        /// b1 10 / b2 0 gives b1 6; b1 0 / b2 10 is refused by both.
        /// </summary>
        [Theory]
        [InlineData(0, 10, 0)]
        [InlineData(10, 0, 0)]
        [InlineData(10, 0, 1)]
        [InlineData(0, 10, 1)]
        public void a_sales_inputs_are_checked_and_taken_at_the_lines_branch_else_the_sales(int b1, int b2, int filialLinha)
        {
            entrar();
            var farinha = produto("FARINHA");
            var bolo = Tests.BLL.Mv.MovimentoDados.produto("BOLO", fabricado: true);
            Tests.Gourmet.GourmetLoja.compor(bolo, farinha, 2, desagrupar: true);
            foreach (var (f, qtde) in new[] { (1, b1), (2, b2) }) { var e = Estoque_AtualBLL.get(f, farinha); e.Qtde = qtde; Estoque_AtualBLL.save(e); }
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            operacao.Estoque = true;
            new OperacaoDAL().save(operacao);
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(operacao);
            venda.Filial = FilialBLL.get(2);
            MovimentoBLL.addItemForSaida(venda, ProdutoBLL.getAllCodigoForMovimento(bolo.Codigo), venda.Vendedor, 2m, venda.TabelaPreco, global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valorCampanha: 5m, filialCodigoEstoque: filialLinha);
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);

            var lida = MovimentoBLL.get(venda.Ide);
            var tomada = filialLinha == 1 ? b1 : b2;
            Assert.Equal(new[] { filialLinha == 1 ? 1 : 2 }, lida.Produtos.Where(i => i.isIndustria()).Select(i => i.FilialEfetivaEstoque));
            var recusas = new Action[] { () => MovimentoBLL.checkEstoque(lida), () => MovimentoBLL.efetivarSaidaTransaction(lida, Movimento_Financeiro.TIPO.TROCO, true) }
                .Select(passo => Record.Exception(passo)?.Message).ToList();
            Assert.All(recusas, m => Assert.Equal(tomada == 0, m?.EndsWith("FARINHA não possui estoque suficiente") ?? false));
            Assert.Equal(tomada == 0 ? ((decimal)b1, (decimal)b2) : filialLinha == 1 ? (6m, 0m) : (0m, 6m), (Estoque_AtualBLL.get(1, farinha).Qtde, Estoque_AtualBLL.get(2, farinha).Qtde));
        }

        /// <summary>
        /// CLIPE 10, 4 sold and posted three days ago (the line's posting date set back), the sale
        /// read back and reversed today (SaidaUI.callDesefetivar): P7 for yesterday gives the 6
        /// of yesterday before and after the reversal.
        /// </summary>
        [Fact]
        public void the_p7_book_for_yesterday_keeps_a_sale_of_before_it_reversed_today()
        {
            entrar();
            var clipe = produto("CLIPE");
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            operacao.Estoque = true;
            new OperacaoDAL().save(operacao);
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(operacao);
            MovimentoBLL.addItemForSaida(venda, clipe, venda.Vendedor, 4m, venda.TabelaPreco, global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valorCampanha: 5m);
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.saveTransaction(venda, validarEstoque: false), Movimento_Financeiro.TIPO.TROCO, false);
            foreach (var linha in MovimentoBLL.get(venda.Ide).ProdutosOnlyEntradaSaida)
            {
                linha.Efetivado_Estoque_Data = DateTime.Now.AddDays(-3);
                Movimento_ProdutoBLL.save(linha, false);
            }
            var antes = p7(1, clipe);

            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);

            Assert.Equal((6m, 10m, 6m), (antes, Estoque_AtualBLL.get(1, clipe).Qtde, p7(1, clipe)));
        }
    }
}
