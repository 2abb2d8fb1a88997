/*
 * Runs a whole loan settlement twice, once for exit loans and once for entry loans. A shared body
 * flips the movement types, operation kinds and expected stock by direction. Two loans are posted,
 * the settlement settings are stored and read back to supply the sale (purchase) and return
 * operations, and the open loans are listed and added to a settlement. The lines are split into
 * sold and returned, turned into two generated movements, and posted. The saved settlement is then
 * read and searched, the return is posted and the sale reversed, with the FURADEIRA count checked
 * after each step. The loans are posted before they are listed, and the return and the reversal
 * act on the movements that the settlement generated.
 */
using System;
using System.Linq;
using BLL;
using BLL.Configs;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Parameter;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// Loans settled as the loan windows do it, exit loans (SaidaUI) and entry loans (EntradaUI):
    /// two loans under the loan operation (moving stock), items added after it is chosen, a
    /// settlement date, posted; the settlement's operations from its settings
    /// (AcertoEmprestimo_ConfigUI); AcertoEmprestimoUI: search the partner's loans, add them, mark
    /// sold and returned, generate the sale (purchase) and the return, post; the saved settlement
    /// read back and listed (AcertoEmprestimoView); the return posted and the sale reversed.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EmprestimoTests
    {
        /// <summary>
        /// With false the test uses exit loans under sale rules; with true it uses entry loans
        /// under purchase rules.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void two_loans_settle_into_a_sale_and_a_return_and_the_settlement_lists_and_posts(bool entrada)
        {
            var vendedor = Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            // A branch code of 0 from get means the logged-in branch is not stored yet, so it is
            // saved.
            if (FilialBLL.get(Login.get.Filial.Codigo).Codigo == 0) new global::DAL.FilialDAL().save(Login.get.Filial);
            // The cost table is set as the default, and the purchase posting at the end is checked
            // against it (CustoBase 100).
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            new global::DAL.TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "PARCEIRO EMPRESTIMO" };
            new global::DAL.Cli_ForDAL().save(cliente);
            // es is the loan's direction, and the return goes the other way.
            string es = entrada ? "E" : "S", devolucaoES = entrada ? "S" : "E";
            var emprestimo = MovimentoDados.operacao("EMPRESTIMO", es, entrada ? Operacao.TIPO.EMPRESTIMO_ENTRADA : Operacao.TIPO.EMPRESTIMO_SAIDA);
            var venda = MovimentoDados.operacao("VENDA/COMPRA", es, entrada ? Operacao.TIPO.COMPRA : Operacao.TIPO.VENDA);
            // The return kind the settings, the settlement window and the BLL agree on.
            var tipoDevolucao = entrada ? Operacao.TIPO.ACERTO_EMPRESTIMO_SAIDA : Operacao.TIPO.ACERTO_EMPRESTIMO_ENTRADA;
            var devolucao = MovimentoDados.operacao("DEVOLUCAO EMPRESTIMO", devolucaoES, tipoDevolucao);
            var furadeira = MovimentoDados.produto("FURADEIRA");
            var serra = MovimentoDados.produto("SERRA");
            // All three operations move stock, so every step shows in the FURADEIRA count.
            foreach (var o in new[] { emprestimo, venda, devolucao }) { o.Estoque = true; new global::DAL.OperacaoDAL().save(o); }
            // Only FURADEIRA gets a stock of 10; SERRA is lent with no balance set.
            var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, furadeira);
            estoque.Qtde = 10m;
            Estoque_AtualBLL.save(estoque);
            decimal furadeiras() => Estoque_AtualBLL.get(Login.get.Filial.Codigo, furadeira).Qtde;
            string novo = global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription();
            // One loan each: FURADEIRA 3 x 100 and SERRA 2 x 60.
            var loans = new[] { (furadeira, 3m, 100m), (serra, 2m, 60m) }.Select(i =>
            {
                var loan = MovimentoDados.movimento(emprestimo);
                loan.Cli_For = cliente;
                // Entry loans go through addItemForEntrada with the unit value as cost; exit loans
                // go through addItemForSaida with the unit value as the campaign price.
                if (entrada)
                    MovimentoBLL.addItemForEntrada(loan, i.Item1, loan.Vendedor, new global::Entity.Configs.Entrada_Config(), i.Item2, i.Item3, 0, "", loan.TabelaPreco, 0, false, false, Guid.Empty, null);
                else
                    MovimentoBLL.addItemForSaida(loan, i.Item1, loan.Vendedor, i.Item2, loan.TabelaPreco, novo, valorCampanha: i.Item3, modeloEnum: Movimento_Produto.TIPO.PRODUTO);
                // The settlement date is a week ahead and is copied to each line, so the lines
                // carry it too.
                loan.DataAcerto = DateTime.Today.AddDays(7);
                loan.ProdutosOnlyEntradaSaida.ForEach(p => p.DataAcerto = loan.DataAcerto);
                MovimentoBLL.saveTransaction(loan, validarEstoque: false);
                // Each loan is posted and the posted movement is kept, so its Ide can be matched
                // against the open list.
                return entrada ? MovimentoBLL.efetivarEntrada(loan) : MovimentoBLL.efetivarSaidaTransaction(loan, Movimento_Financeiro.TIPO.SAIDA, false);
            }).ToList();

            // The settings window: the sale (purchase) among its kind, the return among the loan
            // returns of the other direction.
            var tipoLoan = entrada ? Operacao.TIPO.COMPRA_ENTRADA : Operacao.TIPO.VENDA_SAIDA;
            // The sale and return operations are looked up by code and direction and written to
            // the config slots, the config is saved and reread, and the operations resolved from
            // the reread codes must be the ones created above.
            var config = AcertoEmprestimoConfigBLL.get();
            var opVenda = OperacaoBLL.getByTipo(venda.Codigo, entrada ? OperacaoTipoEntradaSaidaEnumerator.E : OperacaoTipoEntradaSaidaEnumerator.S, entrada ? Operacao.TIPO.ENTRADA_COMPRA : Operacao.TIPO.NI);
            var opDevolucao = OperacaoBLL.getByTipo(devolucao.Codigo, entrada ? OperacaoTipoEntradaSaidaEnumerator.S : OperacaoTipoEntradaSaidaEnumerator.E, tipoDevolucao);
            if (tipoLoan.Equals(Operacao.TIPO.EMPRESTIMO_COMPRA)) (config.OperacaoEntradaCompra, config.OperacaoEntradaDevolucao) = (opVenda.Codigo, opDevolucao.Codigo);
            else (config.OperacaoSaidaVenda, config.OperacaoSaidaDevolucao) = (opVenda.Codigo, opDevolucao.Codigo);
            AcertoEmprestimoConfigBLL.save(config);
            config = AcertoEmprestimoConfigBLL.get();
            opVenda = OperacaoBLL.get(entrada ? config.OperacaoEntradaCompra : config.OperacaoSaidaVenda);
            opDevolucao = OperacaoBLL.get(entrada ? config.OperacaoEntradaDevolucao : config.OperacaoSaidaDevolucao);
            Assert.Equal((venda.Ide, devolucao.Ide), (opVenda.Ide, opDevolucao.Ide));

            // The settlement window: the partner's open loans of today, sold and returned.
            var hoje = new DateRangeVr(DateTime.Today, DateTime.Today);
            // Lists this partner's open loans issued today; both posted loans must come back, in
            // any order.
            var abertos = MovimentoEmprestimoBLL.listMovimentoForAcerto(tipoLoan, MovimentoEmprestimo.DATA_FILTRO.DATA_EMISSAO, hoje, cliente, 0, "", 0);
            Assert.Equal(loans.Select(i => i.Ide).OrderBy(i => i), abertos.Select(i => i.Ide).OrderBy(i => i));
            var acerto = new MovimentoEmprestimo();
            // Each loan contributes its single line, giving two settlement lines.
            MovimentoEmprestimoBLL.addMovToAcerto(acerto, abertos.Select(i => i.Ide).ToList());
            Assert.Equal(2, acerto.ListAcertos.Count);
            var linhaFuradeira = acerto.ListAcertos.Single(i => i.MovimentoProduto.Produto__Ide.Equals(furadeira.Ide));
            var linhaSerra = acerto.ListAcertos.Single(i => i.MovimentoProduto.Produto__Ide.Equals(serra.Ide));
            (linhaFuradeira.Vendido, linhaFuradeira.Devolvido, linhaSerra.Vendido, linhaSerra.Devolvido) = (2, 1, 1, 1);
            // Called once per operation, the sale first and then the return, and each call
            // generates its movement on the settlement.
            MovimentoEmprestimoBLL.genMovimentoByMovEmprestimo(acerto, opVenda, cliente, vendedor, global::Util.Tool.getDefaultDateTime());
            MovimentoEmprestimoBLL.genMovimentoByMovEmprestimo(acerto, opDevolucao, cliente, vendedor, global::Util.Tool.getDefaultDateTime());
            acerto.UsuarioAcerto = vendedor;
            // The settlement is posted with its user set.
            MovimentoEmprestimoBLL.efetivaEmprestimo(acerto);

            var lido = MovimentoEmprestimoBLL.get(acerto.Ide);
            Assert.Equal((acerto.Ide, true, 2), (lido.Ide, lido.Efetivado, lido.ListAcertos.Count));
            var vendaGerada = MovimentoBLL.get(lido.MovimentoVenda.Ide);
            // The sale is 2 x 100 + 1 x 60 = 260, in the loan's direction.
            Assert.Equal((260m, 2, es), (vendaGerada.Total_Final, vendaGerada.ProdutosOnlyEntradaSaida.Count, vendaGerada.Tipo));
            var retorno = MovimentoBLL.get(lido.MovimentoDevolvido.Ide);
            // The return is 1 x 100 + 1 x 60 = 160, in the opposite direction.
            Assert.Equal((160m, 2, devolucaoES), (retorno.Total_Final, retorno.ProdutosOnlyEntradaSaida.Count, retorno.Tipo));
            // Once settled, the loans leave the open list.
            Assert.Empty(MovimentoEmprestimoBLL.listMovimentoForAcerto(tipoLoan, MovimentoEmprestimo.DATA_FILTRO.DATA_EMISSAO, hoje, cliente, 0, "", 0));

            // A search by today and the settlement's sequence in the loan's direction must find
            // exactly this settlement, with the sequences of both generated movements.
            var busca = new SuperBuscaAcertoEmprestimoParameter { PeriodoPesquisa = hoje, Sequencia = lido.Sequencia, TipoOperacao = entrada ? OperacaoTipoEntradaSaidaEnumerator.Entrada : OperacaoTipoEntradaSaidaEnumerator.Saida };
            var listado = Assert.Single(MovimentoEmprestimoBLL.list(busca));
            Assert.Equal((acerto.Ide, vendaGerada.Sequencia, retorno.Sequencia), (listado.Ide, listado.MovimentoVenda.Sequencia, listado.MovimentoDevolvido.Sequencia));

            // Stock 10, 3 lent (borrowed: 13); 2 sold: the sale takes nothing again (they left with
            // the loan); 1 returned, its return posted (8; 12); the sale reversed gives its 2 back
            // (10). The purchase, posted in EntradaUI, takes nothing again (they came with the loan)
            // but its cost; reversed, it takes its 2 out (10).
            Assert.Equal(entrada ? 13m : 7m, furadeiras());
            new global::DAL.FuncionarioDAL().save(vendedor);
            // The return runs against the loan's direction: an exit for entry loans and an entry
            // for exit loans.
            if (entrada) MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.get(retorno.Ide), Movimento_Financeiro.TIPO.SAIDA, false); else MovimentoBLL.efetivarEntrada(retorno);
            Assert.Equal(entrada ? 12m : 8m, furadeiras());
            if (entrada)
            {
                // Posting the purchase leaves the count at 12 and sets the cost base to the loan
                // price of 100; reversing it then takes 2 out.
                MovimentoBLL.efetivarEntrada(vendaGerada, false, false, new global::Entity.Configs.Entrada_Config(), "1");
                Assert.Equal((12m, 100m), (furadeiras(), ProdutoPrecoBLL.get(furadeira.Ide, custo.Ide).CustoBase));
                MovimentoBLL.desefetivarEntradaTransaction(vendaGerada);
            }
            else MovimentoBLL.desefetivarSaidaTransaction(vendaGerada, Tela.Desefetivar_Saida);
            // Both directions end at the starting 10.
            Assert.Equal(10m, furadeiras());
        }
    }
}
