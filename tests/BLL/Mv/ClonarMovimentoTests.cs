/*
 * Exercises the clone path of a movement. Each test builds or loads a movement, deep-copies it
 * with deepCloneByExpressionTree, and passes the copy and the source to
 * MovimentoBLL.cloneMovimentoAndChangeOperacao, which turns the copy into a new movement under the
 * given operation and branch. The copy is then usually saved and posted. The asserts check what
 * the copy got and what the source kept: ids, sequence, posting flags, payments, fiscal documents,
 * add-on links, stock per branch and pending deliveries. The deep copy is taken before the clone
 * call because the call receives both objects and the source is expected to stay as it was. The
 * ArqID.txt collection keeps these tests from running in parallel with the others in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Util.CustomClasses;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// Cloning a posted and paid sale under another operation (ClonarMovimentoUI.callClonar, in
    /// the logged-in branch): a deep copy turned into a new, unposted, unpaid movement.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ClonarMovimentoTests
    {
        /// <summary>
        /// The source is posted in sale and stock with one payment of 19, which is CANETA 2 x 3.50
        /// = 7 plus CADERNO 1 x 12 = 12. The target is a quote operation, so both the operation and
        /// its type must change on the copy.
        /// </summary>
        [Fact]
        public void the_clone_has_new_ides_the_new_operation_the_same_items_and_no_posting_nor_payment()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var caneta = MovimentoDados.produto("CANETA");
            var caderno = MovimentoDados.produto("CADERNO");
            var original = MovimentoDados.movimento(MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA), (caneta, 2m, 3.5m), (caderno, 1m, 12m));
            // A nonzero sequence and set posting flags give the clone something to reset; the copy
            // must come back with sequence 0 and unposted.
            original.Sequencia = 41;
            original.Efetivado = original.EfetivadoEstoque = true;
            original.Efetivado_Data = DateTime.Now;
            original.Produtos.ForEach(i => i.Efetivado_Estoque = true);
            original.Financeiro.Add(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = original.Ide, Valor = 19m, Linha = 1 });
            var pedido = MovimentoDados.operacao("ORCAMENTO", "S", Operacao.TIPO.ORCAMENTO);

            // Called on the source before any copy is made; the test expects it to pass for a
            // posted, paid sale.
            MovimentoBLL.validOpenClonarMovimentoUI(original);
            // The copy is taken before the clone call, and the final asserts rely on the source
            // still having its posting and its single payment afterwards.
            var novo = original.deepCloneByExpressionTree();
            // Login.get.copyFilial supplies the branch stamped on the copy: the current one here,
            // and another branch in the branch test below.
            MovimentoBLL.cloneMovimentoAndChangeOperacao(novo, original, pedido, Login.get.copyFilial, false, false);

            Assert.NotEqual(original.Ide, novo.Ide);
            Assert.Equal(0, novo.Sequencia);
            Assert.Equal(pedido.Ide, novo.Operacao.Ide);
            Assert.Equal(pedido.Tipo, novo.Tipo_Operacao);
            Assert.False(novo.isEfetivado());
            Assert.False(novo.isEfetivadoEstoque());
            Assert.Empty(novo.Financeiro);
            // The lines are compared as ordered sequences, so the copy needs the same products,
            // quantities and totals in the same order.
            Assert.Equal(original.Produtos.Select(i => (i.Produto.Ide, i.Qtde, i.Valor_Total)), novo.Produtos.Select(i => (i.Produto.Ide, i.Qtde, i.Valor_Total)));
            // Every copied line gets a fresh id, and none is shared with the source's lines.
            Assert.Empty(novo.Produtos.Select(i => i.Ide).Intersect(original.Produtos.Select(i => i.Ide)));
            // Each copied line must point to the new movement and be unposted in stock.
            Assert.All(novo.Produtos, i => Assert.Equal((novo.Ide, false), (i.Movimento__Ide, i.Efetivado_Estoque)));
            Assert.Equal(original.Total_Final, novo.Total_Final);
            // The original is left as it was.
            Assert.True(original.isEfetivado());
            Assert.Single(original.Financeiro);
        }

        /// <summary>
        /// The source carries an NF-e numbered 201 and an MDF-e, both linked through its identifier
        /// fields. It is saved, paid 19 in cash, and then both cloned and followed up.
        /// </summary>
        [Fact]
        public void a_clone_and_a_follow_up_of_an_issued_sale_leave_its_documents_with_it()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            var original = MovimentoDados.movimento(venda, (MovimentoDados.produto("CANETA"), 2m, 3.5m), (MovimentoDados.produto("CADERNO"), 1m, 12m));
            original.NFe = new Movimento_NFe { Ide = Guid.NewGuid(), Modelo = Movimento_NFe.MODELO.NFe.toInt(), Numero_Nota = 201 };
            original.MDFe = new Movimento_NFe { Ide = Guid.NewGuid(), Numero_Nota = 7 };
            original.NFe_Identificador = original.NFe.Ide;
            original.MDFeIdentificador = original.MDFe.Ide;
            // The movement and its documents are saved before the payment and the copies, because
            // the asserts read all of them back from the database.
            MovimentoBLL.saveTransaction(original);
            // The cash installment of 19 equals the total, 2 x 3.50 + 12.
            Movimento_FinanceiroBLL.saveAndAdd(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = original.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1,
                Vencimento = DateTime.Today, Valor = 19m, Forma_Pagamento = new FormaPagamento { Ide = Guid.NewGuid(), Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() } }, original, true);
            // The profit analysis window opens on two copies of the received sale.
            Assert.Equal(original.Total_Final, ((Movimento)original.Clone()).Total_Final);

            // Cloned as ClonarMovimentoUI does and saved; then one item followed up (SaidaUI's partial movement).
            var clone = original.deepCloneByExpressionTree();
            // Cloned under the same sale operation, so only the new-movement rules apply and no
            // operation change takes place.
            MovimentoBLL.cloneMovimentoAndChangeOperacao(clone, original, venda, Login.get.copyFilial, false, false);
            MovimentoBLL.saveTransaction(clone);
            // The follow-up holds only the first line, CANETA.
            var seguinte = MovimentoBaixaParcialBLL.gerarMovimentoParcial(original, venda, new List<Guid> { original.Produtos[0].Ide });

            // Each document read back from the database still names the source as its movement.
            Assert.Equal(original.Ide, Movimento_NFeBLL.get(original.NFe.Ide).Movimento__Ide);
            Assert.Equal(original.Ide, Movimento_NFeBLL.get(original.MDFe.Ide).Movimento__Ide);
            Assert.Equal((original.NFe.Ide, original.MDFe.Ide), (MovimentoBLL.get(original.Ide).NFe_Identificador, MovimentoBLL.get(original.Ide).MDFeIdentificador));
            // Both saved copies carry empty document identifiers, so neither claims the source's
            // NF-e or MDF-e.
            foreach (var copia in new[] { MovimentoBLL.get(clone.Ide), MovimentoBLL.get(seguinte.Ide) })
                Assert.Equal((Guid.Empty, Guid.Empty), (copia.NFe_Identificador, copia.MDFeIdentificador));
        }

        /// <summary>
        /// A Gourmet table of PRATO + BACON + QUEIJO hung on BACON cloned
        /// (ClonarMovimentoUI) and posted: the clone holds its own QUEIJO under its BACON and takes it (10 -> 9).
        /// </summary>
        [Fact]
        public void a_clone_keeps_an_add_ons_own_add_on_and_posts_it()
        {
            // Store fixture whose table movement holds PRATO with BACON, plus QUEIJO hung on
            // BACON.
            var loja = new Tests.Gourmet.GourmetLoja();
            (loja.Operacao.Estoque, loja.Operacao.Financeiro, Login.get.AppVersion) = (true, false, "1.0.0");
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            var (mov, _, bacon, queijo) = loja.mesaComAdicionalDeAdicional();
            // Reread so that the copy starts from the saved lines together with their add-on
            // links.
            var original = MovimentoBLL.get(mov.Ide);
            var copia = original.deepCloneByExpressionTree();
            MovimentoBLL.cloneMovimentoAndChangeOperacao(copia, original, loja.Operacao, Login.get.copyFilial, false, false);
            MovimentoBLL.saveTransaction(copia);
            MovimentoBLL.efetivarSaidaTransaction(copia, Movimento_Financeiro.TIPO.TROCO, false);

            var queijoCopia = copia.Produtos.Single(i => i.Produto__Ide.Equals(queijo.Produto__Ide));
            // The add-on link is remapped: the copy's BACON line points to the copy's own QUEIJO
            // line, not to the source's.
            Assert.Equal(copia.Produtos.Single(i => i.Produto__Ide.Equals(bacon.Produto__Ide)).Adicionais.Single().Ide, queijoCopia.Ide);
            // The QUEIJO line has a new id, and posting took one unit, leaving 9.
            Assert.Equal((false, 9m), (queijoCopia.Ide.Equals(queijo.Ide), Estoque_AtualBLL.get(Login.get.Filial.Codigo, queijo.Produto).Qtde));
        }

        /// <summary>
        /// DOCE x 2 (2 ACUCAR each, split on the invoice) sold at branch 1, cloned
        /// to branch 2 (ClonarMovimentoUI saves it there) and posted: ACUCAR b2 10 -> 6, the input
        /// line in branch 2's history (0 -> -4); branch 1's lists only the original's, unposted (0 -> 0).
        /// </summary>
        [Fact]
        public void a_clone_to_another_branch_lists_its_input_lines_there()
        {
            // Login fixture with two branches; ACUCAR comes from the same fixture.
            Tests.BLL.Est.TransferenciaTests.entrar();
            var acucar = Tests.BLL.Est.TransferenciaTests.produto("ACUCAR");
            var doce = MovimentoDados.produto("DOCE", fabricado: true);
            // DOCE is composed of 2 ACUCAR and split on the invoice, so selling 2 DOCE consumes 2
            // x 2 = 4 ACUCAR.
            Tests.Gourmet.GourmetLoja.compor(doce, acucar, 2, desagrupar: true);
            // Only branch 2 gets a stock of 10, so the clone must draw its ACUCAR from there.
            var la = Estoque_AtualBLL.get(2, acucar);
            la.Qtde = 10;
            Estoque_AtualBLL.save(la);
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            venda.Estoque = true;
            new global::DAL.OperacaoDAL().save(venda);
            var original = MovimentoDados.movimento(venda);
            // DOCE x 2 at a campaign price of 5 on the source sale at branch 1.
            MovimentoBLL.addItemForSaida(original, ProdutoBLL.getAllCodigoForMovimento(doce.Codigo), original.Vendedor, 2m, original.TabelaPreco,
                global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valorCampanha: 5m);
            // Saved without stock validation and never posted, so the source gives branch 1's
            // history a line that moves nothing.
            MovimentoBLL.saveTransaction(original, validarEstoque: false);

            var copia = original.deepCloneByExpressionTree();
            MovimentoBLL.cloneMovimentoAndChangeOperacao(copia, original, venda, FilialBLL.get(2), false, false);
            // The sequence comes from branch 2's counter because the copy is saved under branch 2.
            copia.Sequencia = FilialBLL.upLastSequencia(2);
            // Stock is validated this time; branch 2 holds 10, which is enough for 4.
            MovimentoBLL.saveTransaction(copia, validarEstoque: true);
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.get(copia.Ide), Movimento_Financeiro.TIPO.TROCO, false);

            (decimal, decimal)[] saldos(int filial) => Movimento_ProdutoBLL.listByProduto(DateTime.Today, DateTime.Today, acucar, filial, new List<LayoutImpressaoField>())
                .Select(i => (i.Saldo_Anterior, i.Saldo_Final)).ToArray();
            // Branch 1 stays at 10, and branch 2 drops to 10 - 4 = 6.
            Assert.Equal((10m, 6m), (Estoque_AtualBLL.get(1, acucar).Qtde, Estoque_AtualBLL.get(2, acucar).Qtde));
            Assert.Equal(new[] { (0m, -4m) }, saldos(2));
            Assert.Equal(new[] { (0m, 0m) }, saldos(1));
        }

        /// <summary>
        /// Stock 4, 10 SOFA sold for delivery and posted (0, 6 pending); the sale reopened, cloned
        /// and the copy posted (SaidaUI): -10, the original's pending still 6.
        /// </summary>
        [Fact]
        public void a_clone_of_a_sale_for_delivery_leaves_the_originals_delivery_alone()
        {
            // The sale operation is made to move stock and saved so that posting touches SOFA's
            // count.
            var loja = new Tests.BLL.Com.ComercialLoja();
            loja.Venda.Estoque = true;
            new global::DAL.OperacaoDAL().save(loja.Venda);
            var sofa = loja.produto("SOFA");
            // Stock is 4, so posting 10 SOFA takes 4 and leaves 6 pending reservation on the
            // delivery.
            var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, sofa);
            estoque.Qtde = 4m;
            Estoque_AtualBLL.save(estoque);
            var venda = loja.venda((sofa, 10m, 900m));
            var entregas = MovimentoProdutoEntregaBLL.toMovimentoProdutoEntrega(venda);
            // The delivery is set three days ahead and then confirmed for the sale.
            MovimentoProdutoEntregaBLL.alterarEntrega(entregas, DateTime.Today.AddDays(3), global::Entity.Enumerators.MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Entrega.toInt());
            MovimentoProdutoEntregaBLL.confirmarTela(venda, entregas);
            // Posting the source brings stock to 0 with 6 pending.
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Movimento_Financeiro.TIPO.TROCO, false);

            // Reread so that the copy starts from the posted source.
            var original = MovimentoBLL.get(venda.Ide);
            var copia = original.deepCloneByExpressionTree();
            MovimentoBLL.cloneMovimentoAndChangeOperacao(copia, original, loja.Venda, Login.get.copyFilial, false, false);
            MovimentoBLL.saveTransaction(copia);
            // The copy takes all 10 from stock with no delivery of its own: 0 - 10 = -10.
            MovimentoBLL.efetivarSaidaTransaction(copia, Movimento_Financeiro.TIPO.TROCO, false);
            // The source still lists exactly one delivery row, and its pending quantity is still
            // 6.
            Assert.Equal((-10m, 6m), (Estoque_AtualBLL.get(Login.get.Filial.Codigo, sofa).Qtde, Assert.Single(MovimentoProdutoEntregaBLL.list(venda.Ide)).QtdePendenteReservar));
        }
    }
}
