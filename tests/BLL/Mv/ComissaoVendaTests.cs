using System;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Entity.Configs;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The commissions of a sale's lines as the sale screen adds them (the product its code picks,
    /// ProdutoBLL.getAllCodigoForMovimento; SaidaUI_Itens.addItem, MovimentoBLL.addItemForSaida):
    /// the seller Ana at 5 %, the second seller Bia at 2 %, KIT at 40.00 costing 16.00 at the
    /// default cost table (margin 150 %), of the variable kind with two bands: up to 50 % at 1 %,
    /// 50.01 % to 1000 % at 10 % (5 % for the second seller).
    /// </summary>
    [Collection("ArqID.txt")]
    public class ComissaoVendaTests
    {
        readonly TabelaPreco tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
        readonly Produto kit;

        public ComissaoVendaTests()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            (Login.get.Machine_Name, Login.get.Machine_Mac, Login.get.AppVersion) = (Environment.MachineName, "00:11:22:33:44:55", "1.0.0");
            new TabelaPrecoDAL().save(tabela);
            kit = MovimentoDados.produto("KIT");
            kit.Tipo_Comissao = Produto.TIPO_COMISSAO.VARIAVEL.toInt();
            new ProdutoDAL().save(kit);
            new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = kit.Ide, Produto__Codigo = kit.Codigo, TabelaPreco = tabela, Preco = 40m });
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO" };
            new TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = kit.Ide, Produto__Codigo = kit.Codigo, TabelaPreco = custo, Preco = 16m });
            new Produto_ComissaoDAL().save(new Produto_Comissao { Ide = Guid.NewGuid(), Produto__Ide = kit.Ide, Produto__Codigo = kit.Codigo, Margem_Final = 50m, Comissao_Perc = 1m, ComissaoPercVendedor2 = 1m });
            new Produto_ComissaoDAL().save(new Produto_Comissao { Ide = Guid.NewGuid(), Produto__Ide = kit.Ide, Produto__Codigo = kit.Codigo, Margem_Inicial = 50.01m, Margem_Final = 1000m, Comissao_Perc = 10m, ComissaoPercVendedor2 = 5m });
        }

        Movimento novaVenda(bool comissao = true)
        {
            var venda = MovimentoDados.movimento(MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA));
            venda.Operacao.Comissao = comissao;
            var ana = new Funcionario { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "VENDEDORA ANA", ComissaoVenda = 5m };
            var bia = new Funcionario { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "VENDEDORA BIA", ComissaoVendaVendedor2 = 2m };
            new FuncionarioDAL().save(ana);
            new FuncionarioDAL().save(bia);
            (venda.Vendedor, venda.Vendedor2, venda.TabelaPreco) = (ana, FuncionarioBLL.getVendedorForComissao(bia.Ide), tabela);
            return venda;
        }

        Movimento_Produto lancar(Movimento venda, decimal qtde = 1) =>
            MovimentoBLL.addItemForSaida(venda, ProdutoBLL.getAllCodigoForMovimento(kit.Codigo), venda.Vendedor, qtde, tabela, Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(),
                permiteValorZero: venda.Operacao.isNotVenda(), modeloEnum: Movimento_Produto.TIPO.PRODUTO, blnSomaTotalComissao: venda.Operacao.TotalSomaComissao,
                validarTipoParaSomenteInformacaoPedido: true, vendedor2: venda.Vendedor2);

        /// <summary>
        /// A KIT line on a sale through the commissioned customer Arq (4 %, SaidaUI's
        /// ClienteComissionado1) gets 4.00 / 2.00 by the band and Arq 1.60; on an operation
        /// without commission, none.
        /// </summary>
        [Fact]
        public void a_line_takes_the_band_and_the_sales_commissioned_customer_and_none_without_commission()
        {
            var venda = novaVenda();
            venda.ClienteComissionado1 = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "ARQ", Tipo = Cli_For.TIPO.COMISSIONADO.toStringDescription(), Comissao = 4m };
            new Cli_ForDAL().save(venda.ClienteComissionado1);
            var linha = lancar(venda);
            Assert.Equal((4.00m, 2.00m, 1.60m), (linha.Comissao, linha.ComissaoVendedor2, linha.ValorComissaoComissionado1));

            linha = lancar(novaVenda(comissao: false));
            Assert.Equal((0m, 0m), (linha.Comissao, linha.ComissaoVendedor2));
        }

        /// <summary>
        /// The sale saved and reopened (Saidas_View: MovimentoBLL.get), its commissions recomputed
        /// as after a discount (Desconto_PDV: resetComissao): the band's 4.00 / 2.00 stay.
        /// </summary>
        [Fact]
        public void a_reopened_sale_recomputed_keeps_the_band_commissions()
        {
            var venda = novaVenda();
            lancar(venda);
            venda = MovimentoBLL.get(MovimentoBLL.saveTransaction(venda, validarEstoque: false).Ide);

            venda.resetComissao();

            var linha = venda.ProdutosOnlyEntradaSaida.Single();
            Assert.Equal((4.00m, 2.00m), (linha.Comissao, linha.ComissaoVendedor2));
        }

        /// <summary>
        /// KIT lines of 4.00, 6.00 and 3.00 saved, line 3 removed (SaidaUI_Itens: removeProdutoSaida):
        /// the others keep 4.00 and 6.00, as saved.
        /// </summary>
        [Fact]
        public void removing_a_line_leaves_the_other_lines_commissions()
        {
            var venda = novaVenda();
            foreach (var qtde in new[] { 1m, 1.5m, 0.75m }) lancar(venda, qtde);
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);

            MovimentoBLL.removeProdutoSaida(venda, 3);

            Assert.Equal(new[] { 4.00m, 6.00m }, MovimentoBLL.get(venda.Ide).ProdutosOnlyEntradaSaida.Select(i => i.Comissao));
        }
    }
}
