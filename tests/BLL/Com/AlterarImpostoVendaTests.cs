using System;
using BLL;
using DAL;
using Entity;
using Entity.Configs;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Com
{
    /// <summary>
    /// The sale screen's "Alterar imposto" (SaidaUI.callAlteraImpostos): the item added as the
    /// window adds it (addItemForSaida with TIPO.DEVOLUCAO_VENDA_XPF) before the tax dialog opens.
    /// </summary>
    [Collection("ArqID.txt")]
    public class AlterarImpostoVendaTests
    {
        /// <summary>
        /// SUCO without stock is refused at the add; with stock 4, PAO 20.00 added
        /// plainly and SUCO 20.00 through "Alterar imposto", 10 % off the sale is 4.00, total 36.00.
        /// </summary>
        [Fact]
        public void the_item_added_to_alter_its_taxes_is_a_sale_line()
        {
            var loja = new ComercialLoja();
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(loja.Venda);
            venda.Cli_For = loja.Cliente;
            venda.TabelaPreco = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            var (pao, suco) = (loja.produto("PAO"), loja.produto("SUCO"));
            string incluir = Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription();
            Func<Produto, Movimento_Produto.TIPO, Movimento_Produto> add = (p, tipo) => MovimentoBLL.addItemForSaida(venda, p, venda.Vendedor, 1, venda.TabelaPreco, incluir,
                0, false, false, false, 20.00m, tipo, null, "", venda.Operacao.TotalSomaComissao, 0, null, true, false, true, tipo != Movimento_Produto.TIPO.PRODUTO);

            Assert.ThrowsAny<Exception>(() => add(suco, Movimento_Produto.TIPO.DEVOLUCAO_VENDA_XPF));
            foreach (var p in new[] { pao, suco })
                new Estoque_AtualDAL().insert(new Estoque_Atual { Ide = Guid.NewGuid(), Filial = Login.get.Filial.Codigo, Produto = p.Codigo, Produto__Ide = p.Ide, Qtde = 4, Data_Alteracao = DateTime.Now });
            add(pao, Movimento_Produto.TIPO.PRODUTO);
            add(suco, Movimento_Produto.TIPO.DEVOLUCAO_VENDA_XPF);
            MovimentoBLL.aplicaDescontoVenda(venda, 0, 10m);

            Assert.Equal((4.00m, 36.00m), (venda.Total_Desconto, venda.Total_Final));
        }
    }
}
