using System;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Tests.BLL.Mv;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Crm
{
    /// <summary>
    /// The customer window's history (visualizarMovimento): the page its grid fetches and the
    /// total under it, for the dates its editors hold and the movement type its combo leaves
    /// selected (the first item, "S"); its products tab, the lines of those days with their product
    /// and their sale's sequence; its addresses, saved and read back.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ClienteHistoricoTests
    {
        [Fact]
        public void the_history_lists_the_customers_sales_of_the_days_chosen_with_their_total()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            var produto = MovimentoDados.produto("CAFE");
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CLIENTE HISTORICO", Tipo = Cli_For.TIPO.CLIENTE.toStringDescription() };
            new Cli_ForDAL().save(cliente);
            Movimento vender(int dias)
            {
                var m = MovimentoDados.movimento(venda, (produto, 1m, 10m));
                m.Produtos[0].Valor_Final = 10m;
                m.calcTotais();
                m.Data = m.Data.AddDays(-dias);
                m.Cli_For = cliente;
                m.Sequencia = MovimentoDados.codigo();
                return MovimentoBLL.saveTransaction(m, validarEstoque: false);
            }
            var s = new[] { 2, 1, 1, 0, 0, 0 }.Select(vender).ToArray();

            void historico(DateTime inicio, int primeira, decimal total)
            {
                var periodo = new DateRangeVr(inicio, DateTime.Today.endOfDay());
                var linhas = MovimentoBLL.listHistoricoCliente(periodo, cliente.Ide, "S", string.Empty, 0, Login.get.User.Linhas);
                Assert.Equal(s.Skip(primeira).Select(i => i.Ide).OrderBy(i => i), linhas.Select(i => i.Ide).OrderBy(i => i));
                Assert.Equal(total, MovimentoBLL.sumTotalFinalMovimento(periodo, cliente.Ide, "S"));
            }
            historico(DateTime.Today, 3, 30m);
            historico(DateTime.Today.AddDays(-1), 1, 50m);

            // The products tab (visualizarMovimentoProduto, "Saída"): today's lines with their product.
            var itens = Movimento_ProdutoBLL.listByCliente(DateTime.Today, DateTime.Today, "S", cliente.Ide).ToList();
            Assert.Equal(3, itens.Count);
            Assert.All(itens, i => Assert.Equal((produto.Codigo, "CAFE"), (i.Produto__Codigo, i.getNome)));
            Assert.Equal(s.Skip(3).Select(i => i.Sequencia).OrderBy(i => i), itens.Select(i => i.Sequencia).OrderBy(i => i));
        }

        /// <summary>
        /// The addresses tab (EnderecoPessoaUI's address in the grid, marked inactive, then
        /// Gravar): the address is saved and read back inactive when the customer is opened.
        /// </summary>
        [Fact]
        public void an_address_marked_inactive_is_saved_and_read_back_so()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var cliente = new Cli_For { Codigo = MovimentoDados.codigo(), Nome = "CLIENTE ENDERECO", Tipo = Cli_For.TIPO.CLIENTE.toStringDescription() };
            cliente.Enderecos.Add(new EnderecoPessoa { Ide = Guid.NewGuid(), Descricao = "Entrega", Logradouro = "RUA C", Numero = "7", Inativo = true, DataAlteracao = DateTime.Now });
            Cli_ForBLL.saveWithValidPermissionTransaction(cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE.ModuloVendasPos);
            Assert.True(Assert.Single(Cli_ForBLL.getWithFoto(cliente.Codigo).Enderecos).Inativo);
        }
    }
}
