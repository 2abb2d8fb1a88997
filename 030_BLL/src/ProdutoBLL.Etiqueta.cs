/*
 * Fills a product's six promotion quantity/price slots from its active bulk-sale promotions and
 * builds sample product lists for label layouts. setValoresPromocaoAtacarejoDeMaiorQtde treats
 * each of six price tables on its own: for each table with a non-empty Ide it picks one matching
 * promotion and writes that promotion's quantity and computed price into the slot with the same
 * number. Prices come from ProdutoPromocaoBLL.calculaValorPromocao. produtosMocados returns a list
 * of a fixed sample product whose slots are already filled, so layouts can be rendered without
 * real data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using DAL;
using System.Data;
using ApiCcmPedido;
using ApiGalnoVia;
using Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zen.Barcode;
using ApiClubCotacao;
using static Entity.ProdutoPromocao;
using static DevExpress.XtraPrinting.Native.ExportOptionsPropertiesNames;
using ApiTelriBex;
using System.Data.Entity.Validation;

namespace BLL
{
    public partial class ProdutoBLL
    {
	    /// <summary>
	    /// Each tabelaPrecoN feeds only slot N (QtdeN_Promocao, PrecoN_Promocao), and the six
	    /// blocks do not depend on each other. A table whose Ide is Guid.Empty, or one with no
	    /// matching promotion, leaves its slot as it was, so earlier values on p survive.
	    /// </summary>
	    public static void setValoresPromocaoAtacarejoDeMaiorQtde(Entity.Produto p, TabelaPreco tabelaPreco1, TabelaPreco tabelaPreco2, TabelaPreco tabelaPreco3, TabelaPreco tabelaPreco4, TabelaPreco tabelaPreco5, TabelaPreco tabelaPreco6)
	    {
	        if (tabelaPreco1.Ide != Guid.Empty)
	        {
	            // A promotion matches if it is "a cada" for any table, or "a partir" and bound to
	            // tabelaPreco1. Sorting by Qtde descending keeps the largest. For example, matches
	            // with Qtde 3 and 10 give 10. The ?? fallback removes null, so the next line can
	            // read Ide without a null test.
	            ProdutoPromocao promocaoAtacarejoMaiorQtde = p.Promocao_OnlyActive.Where(i => i.isAtacarejoACada() || (i.isAtacarejoAPartir() && i.Tabela.Ide.Equals(tabelaPreco1.Ide))).OrderByDescending(i => i.Qtde).FirstOrDefault() ?? new ProdutoPromocao();
                if (!promocaoAtacarejoMaiorQtde.Ide.Equals(Guid.Empty))
	            {
	                p.Qtde1_Promocao = promocaoAtacarejoMaiorQtde.Qtde;
                    // The base price is read from the promotion's own Tabela, not from
                    // tabelaPreco1. For an "a cada" match those two tables can differ.
                    // Preco_Decimal and the two zeros are passed as they stand.
                    p.Preco1_Promocao = ProdutoPromocaoBLL.calculaValorPromocao((TIPO)promocaoAtacarejoMaiorQtde.Tipo, p.getPrecoTabela(promocaoAtacarejoMaiorQtde.Tabela, true), promocaoAtacarejoMaiorQtde.Perc, promocaoAtacarejoMaiorQtde.Valor, p.Preco_Decimal, 0, 0);
                }
	        }

	        // Same selection as slot 1, but "a partir" promotions must be bound to tabelaPreco2.
	        // "A cada" promotions can therefore fill several slots with the same Qtde.
	        if (tabelaPreco2.Ide != Guid.Empty)
	        {
	            var promocaoAtacarejoMaiorQtde = p.Promocao_OnlyActive.Where(i => i.isAtacarejoACada() || (i.isAtacarejoAPartir() && i.Tabela.Ide.Equals(tabelaPreco2.Ide))).OrderByDescending(i => i.Qtde).FirstOrDefault() ?? new ProdutoPromocao();
                if (!promocaoAtacarejoMaiorQtde.Ide.Equals(Guid.Empty))
	            {
	                p.Qtde2_Promocao = promocaoAtacarejoMaiorQtde.Qtde;
                    p.Preco2_Promocao = ProdutoPromocaoBLL.calculaValorPromocao((TIPO)promocaoAtacarejoMaiorQtde.Tipo, p.getPrecoTabela(promocaoAtacarejoMaiorQtde.Tabela, true), promocaoAtacarejoMaiorQtde.Perc, promocaoAtacarejoMaiorQtde.Valor, p.Preco_Decimal, 0, 0);
                }
	        }

	        if (tabelaPreco3.Ide != Guid.Empty)
	        {
	            var promocaoAtacarejoMaiorQtde = p.Promocao_OnlyActive.Where(i => i.isAtacarejoACada() || (i.isAtacarejoAPartir() && i.Tabela.Ide.Equals(tabelaPreco3.Ide))).OrderByDescending(i => i.Qtde).FirstOrDefault() ?? new ProdutoPromocao();
                if (!promocaoAtacarejoMaiorQtde.Ide.Equals(Guid.Empty))
	            {
	                p.Qtde3_Promocao = promocaoAtacarejoMaiorQtde.Qtde;
                    p.Preco3_Promocao = ProdutoPromocaoBLL.calculaValorPromocao((TIPO)promocaoAtacarejoMaiorQtde.Tipo, p.getPrecoTabela(promocaoAtacarejoMaiorQtde.Tabela, true), promocaoAtacarejoMaiorQtde.Perc, promocaoAtacarejoMaiorQtde.Valor, p.Preco_Decimal, 0, 0);
                }
	        }

	        if (tabelaPreco4.Ide != Guid.Empty)
	        {
	            var promocaoAtacarejoMaiorQtde = p.Promocao_OnlyActive.Where(i => i.isAtacarejoACada() || (i.isAtacarejoAPartir() && i.Tabela.Ide.Equals(tabelaPreco4.Ide))).OrderByDescending(i => i.Qtde).FirstOrDefault() ?? new ProdutoPromocao();
                if (!promocaoAtacarejoMaiorQtde.Ide.Equals(Guid.Empty))
	            {
	                p.Qtde4_Promocao = promocaoAtacarejoMaiorQtde.Qtde;
                    p.Preco4_Promocao = ProdutoPromocaoBLL.calculaValorPromocao((TIPO)promocaoAtacarejoMaiorQtde.Tipo, p.getPrecoTabela(promocaoAtacarejoMaiorQtde.Tabela, true), promocaoAtacarejoMaiorQtde.Perc, promocaoAtacarejoMaiorQtde.Valor, p.Preco_Decimal, 0, 0);
                }
	        }

	        if (tabelaPreco5.Ide != Guid.Empty)
	        {
	            var promocaoAtacarejoMaiorQtde = p.Promocao_OnlyActive.Where(i => i.isAtacarejoACada() || (i.isAtacarejoAPartir() && i.Tabela.Ide.Equals(tabelaPreco5.Ide))).OrderByDescending(i => i.Qtde).FirstOrDefault() ?? new ProdutoPromocao();
                if (!promocaoAtacarejoMaiorQtde.Ide.Equals(Guid.Empty))
	            {
	                p.Qtde5_Promocao = promocaoAtacarejoMaiorQtde.Qtde;
                    p.Preco5_Promocao = ProdutoPromocaoBLL.calculaValorPromocao((TIPO)promocaoAtacarejoMaiorQtde.Tipo, p.getPrecoTabela(promocaoAtacarejoMaiorQtde.Tabela, true), promocaoAtacarejoMaiorQtde.Perc, promocaoAtacarejoMaiorQtde.Valor, p.Preco_Decimal, 0, 0);
                }
	        }

	        // Last slot. The steps match slot 1 with tabelaPreco6 as the bound table.
	        if (tabelaPreco6.Ide != Guid.Empty)
	        {
	            var promocaoAtacarejoMaiorQtde = p.Promocao_OnlyActive.Where(i => i.isAtacarejoACada() || (i.isAtacarejoAPartir() && i.Tabela.Ide.Equals(tabelaPreco6.Ide))).OrderByDescending(i => i.Qtde).FirstOrDefault() ?? new ProdutoPromocao();
                if (!promocaoAtacarejoMaiorQtde.Ide.Equals(Guid.Empty))
	            {
	                p.Qtde6_Promocao = promocaoAtacarejoMaiorQtde.Qtde;
                    p.Preco6_Promocao = ProdutoPromocaoBLL.calculaValorPromocao((TIPO)promocaoAtacarejoMaiorQtde.Tipo, p.getPrecoTabela(promocaoAtacarejoMaiorQtde.Tabela, true), promocaoAtacarejoMaiorQtde.Perc, promocaoAtacarejoMaiorQtde.Valor, p.Preco_Decimal, 0, 0);
                }
	        }
	    }

        /// <summary>
        /// Returns length entries, or an empty list when length is zero or negative. No database or
        /// price table is read.
        /// </summary>
        public static List<Entity.Produto> produtosMocados(int length)
        {
            List<Entity.Produto> produtos = new List<Entity.Produto>();

            var unidade = new UnidadeMedida();
            unidade.Nome = "Unidade";
            unidade.Codigo = "UNID";

            var produto = new Entity.Produto();
            produto.Nome = "PRODUTO DE TESTE PARA ETIQUETAS";
            produto.Codigo_Fabricante1 = "1234";
            produto.Codigo_Fabricante2 = "2345";
            // The unit is built inline and assigned to the sample, so its Nome and Codigo are
            // available without a lookup.
            produto.Unidade = unidade; ;
            produto.Codigo = "1001";
            produto.Codigo_EAN = "7891234567890";
            // All six prices are 100, each promotion price is 90 and each promotion quantity is 5.
            // Every price and promotion slot that the method above fills is therefore set.
            produto.SelectedPreco = 100;
            produto.Preco1 = 100;
            produto.Preco2 = 100;
            produto.Preco3 = 100;
            produto.Preco4 = 100;
            produto.Preco5 = 100;
            produto.Preco6 = 100;
            produto.Preco1_Promocao = 90;
            produto.Preco2_Promocao = 90;
            produto.Preco3_Promocao = 90;
            produto.Preco4_Promocao = 90;
            produto.Preco5_Promocao = 90;
            produto.Preco6_Promocao = 90;
            produto.Qtde1_Promocao = 5;
            produto.Qtde2_Promocao = 5;
            produto.Qtde3_Promocao = 5;
            produto.Qtde4_Promocao = 5;
            produto.Qtde5_Promocao = 5;
            produto.Qtde6_Promocao = 5;
            produto.Sequencia__Etiqueta = 999999;

            for (int i = 0; i < length; i++)
            {
                // The same object is added each time, so the list holds length references to one
                // instance. Changing any entry changes them all. Callers that need distinct items
                // must copy them.
                produtos.Add(produto);
            }

            return produtos;
        }
    }
}
