/*
 * Estimates a product's average unit cost from the purchase entries that still make up its current
 * stock, and builds the default paged product search. calcCustoMedio reads the stock quantity for
 * the logged-in branch, then loads purchase entries in pages and takes quantity from each until
 * that stock is covered. It weights each unit value by the quantity taken and can blend in a new
 * quantity at a given cost. When there is no stock or no entry, it returns the table cost price.
 */
using DAL;
using DAL.Repositorys;
using DALCore;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View;
using Entity.Models.View.ProdutoViewModel;
using Entity.Parameter;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class ProdutoBLL
    {
        public static decimal calcCustoMedio(
          Entity.Produto produto,
          decimal qtdeNova = 0,
          decimal valorCustoFinalUnitario = 0,
          bool ignorarDescontoCusto = false,
          bool adicionarDifalAntecipacaoIcmsCusto = false)
        {
            decimal estoque_Qtde = Estoque_AtualBLL.getEstoque__Qtde(Entity.Login.get.Filial.Codigo, produto);
            if (estoque_Qtde.isLessThanEqualToZero())
                return produto.getPrecoTabela(Entity.Login.get.TabelaPrecoCustoPadrao__Ide, true);
            // Page size is the stock rounded up, capped at 300; for example, stock 12.5 gives 13.
            int num1 = estoque_Qtde >= 300M ? 300 : Math.Ceiling(estoque_Qtde).toInt();
            int num2 = 0;
            List<Movimento_Produto> movimentoProdutoList1 = new List<Movimento_Produto>();
            decimal num3 = 0;
            decimal num4 = 0;
            decimal d = estoque_Qtde;
            int index = 0;
            do
            {
                List<Movimento_Produto> movimentoProdutoList2;
                decimal num5;
                // A new page is fetched only after every loaded entry is used, and the skip offset
                // num2 advances by the page size.
                if (index >= movimentoProdutoList1.Count)
                {
                    movimentoProdutoList2 = Movimento_ProdutoBLL.listUltimasComprasEntradas(produto.Ide, num2, num1);
                    num2 += num1;
                    // An empty first page falls back to the table price; an empty later page stops
                    // the loop, so the average covers only the quantity found.
                    if (index.isZero() && movimentoProdutoList2.isEmpty())
                        return produto.getPrecoTabela(Entity.Login.get.TabelaPrecoCustoPadrao__Ide, true);
                    if (movimentoProdutoList2.Any())
                        movimentoProdutoList1.AddRange(movimentoProdutoList2);
                    else
                        break;
                }
                // Takes the smaller of the entry's quantity and the stock still uncovered.
                num5 = d >= movimentoProdutoList1[index].Qtde ? movimentoProdutoList1[index].Qtde : d;
                num3 += num5;
                // Both flags are set on the entry before its Valor_Final_Unitario is read.
                movimentoProdutoList1[index].Ignorar_Desconto_Custo = ignorarDescontoCusto;
                movimentoProdutoList1[index].AdicionarDifalAntecipacaoIcmsCusto = adicionarDifalAntecipacaoIcmsCusto;
                num4 += num5 * movimentoProdutoList1[index].Valor_Final_Unitario;
                ++index;
                d -= num5;
            }
            while (d.isGreaterThanZero());
            // For stock 10 from entries of 6 at 5.00 and 8 at 7.00, num4 is 30 + 4×7 = 58; adding
            // 5 units at 8.00 gives 98/15, rounded to 6.53.
            return ((num4 + valorCustoFinalUnitario * qtdeNova) / (num3 + qtdeNova)).getRound(2);
        }


        /// <summary>
        /// Adds filters that require both the Insumo and Produto_Couvert bits to be false.
        /// </summary>
        private static void setFiltrosInsumoECouvert(ProdutoDAL db)
        {
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Insumo);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Insumo), SqlDbType.Bit, false));
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Produto_Couvert);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto_Couvert), SqlDbType.Bit, false));
        }


        public static List<ProdutoPesquisaPadraoViewModel> listDefault(string nome, string orderby, int skip, int take, List<LayoutImpressaoField> fields, List<FieldsForSearch> fieldsForSearches, SuperBuscaProdutoParameter superBuscaProdutoParameter)
        {
            ProdutoDAL db = createDalForListProdutosDefault(nome, orderby, skip, take, fields, fieldsForSearches, superBuscaProdutoParameter);
            // The query uses the filters, ordering and paging set up by
            // createDalForListProdutosDefault.
            return db.listJoinOrderByPagination(db.buildIndexForListProduto, db.fillForListProduto);
        }
    }
}
