/*
 * Saves a flyer holding one product at 9.90 through EncarteBLL.saveTransaction, then checks that
 * three readers return that product: the lookup by product, the paged search by code, and the
 * bridge listing for a sync window set just before it.
 */
using System;
using System.Linq;
using BLL;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using Tests.BLL.Mv;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// A flyer saved as EncarteUI saves it (its products as fillProdutosEncarteForSave builds
    /// them), then its products read back by product, by search and for the bridge.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EncarteTests
    {
        [Fact]
        public void the_products_of_a_saved_flyer_are_read_by_product_by_search_and_for_the_bridge()
        {
            CoreLogin.entrar(true);
            Produto produto = MovimentoDados.produto("CAFE");
            var encarte = new Encarte { Ide = Guid.NewGuid(), Descricao = "OFERTAS", TabelaPreco = new TabelaPreco { Ide = Guid.NewGuid() },
                Periodo = new DateRangeVr(DateTime.Today, DateTime.Today.AddDays(7)) };
            // Both lists name the same product at 9.90, so the reads below find that price
            // whichever list the save writes.
            encarte.Produtos.Add(new ProdutoEncarteViewModel { Produto__Ide = produto.Ide, Codigo = produto.Codigo, PrecoEncarte = 9.90m });
            encarte.ProdutosEncarte.Add(new ProdutoEncarte { Ide = Guid.NewGuid(), Encarte__Ide = encarte.Ide, Produto__Ide = produto.Ide, PrecoEncarte = 9.90m });
            EncarteBLL.saveTransaction(encarte);

            // The single row read by product must carry both this flyer's key and its price.
            Assert.Equal((encarte.Ide, 9.90m), (ProdutoEncarteBLL.get(produto.Ide).Encarte__Ide, ProdutoEncarteBLL.get(produto.Ide).PrecoEncarte));
            // Searches by the product's code on a page of 10 rows from 0; the row must also bring
            // its joined product with the name CAFE.
            Assert.Contains(ProdutoEncarteBLL.list(produto.Codigo, "", 0, 10), i => i.Produto__Ide == produto.Ide && i.Produto.Nome == "CAFE");
            // The window spans five minutes either side of now, so it takes in the moment of the
            // save above.
            BridgeBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
            Assert.Contains(ProdutoEncarteBLL.listAllBridge(), i => i.Produto__Ide == produto.Ide);
        }
    }
}
