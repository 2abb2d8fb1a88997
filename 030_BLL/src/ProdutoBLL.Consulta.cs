/*
 * Product lookups for the business layer. Most methods create a fresh ProdutoDAL, set its field,
 * select, join and where strings from the SqlField, SqlFilter and SqlJoin helpers, attach the
 * matching SqlParameter list, and then call one DAL executor. Each query also binds APAGADO to a
 * not-equal Status filter, so deleted rows are left out. Parameter names come from SqlFilter.get
 * on the same column expression used in the where clause, so a filter and its parameter must name
 * the same column. getByBuscaPreco and getAndValidProduto are built on other lookups rather than
 * building their own SQL.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using DAL;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity;
using Util.Enumerators;
using Util.Exceptions;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Returns only the Codigo column of the product with this Ide, through a scalar query.
        /// </summary>
        public static string getCodigoProduto(Guid ide)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.field = $"{SqlField.tableAndField(() => db.tbl.Codigo)}";
            // Status uses a not-equal filter, so binding APAGADO keeps every row with any other
            // status.
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)}) AND \r\n                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            return db.execScalar();
        }

        /// <summary>
        /// Looks a product up by the priority code column that getCodigoPrioritario picks for the
        /// logged-in user's Filial, and reads back name, code, Ide and Tipo.
        /// </summary>
        public static Produto getCodigoNomeProduto(string codigo)
        {
            ProdutoDAL db = new ProdutoDAL();
            // The priority column is aliased as Codigo, so the result carries it under the Codigo
            // name whichever column was picked.
            db.select = $@"{SqlField.get(() => db.tbl.Nome)},
                           {SqlField.tableAndField(db.tbl.getCodigoPrioritario(Login.get.Filial))} AS {SqlField.asTableAndField(() => db.tbl.Codigo)},
                           {SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.Tipo)}";
            // getCodigoPrioritario is called again here and for the parameter, and all three calls
            // must give the same column for the filter to bind to its value.
            db.where = $@"{SqlFilter.equal(db.tbl.getCodigoPrioritario(Login.get.Filial))} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(db.tbl.getCodigoPrioritario(Login.get.Filial)), System.Data.SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            // Uses a dedicated index builder and fill routine instead of the default get, to match
            // the four selected columns.
            return db.get(db.tbl.buildIndexProdutoSearchMenuFiscal, db.tbl.fillProdutoSearchMenuFiscal);
        }

        /// <summary>
        /// Searches the class-level db with First instead of building a SQL query here. When First
        /// yields null, a new empty Produto is filled instead.
        /// </summary>
        public static Produto getLightToGourmet(string codigo)
        {
            int apagado = (int)Registro.Status.APAGADO;
            Produto produto = db.First(i => i.Codigo.Equals(codigo) && !i.Status.Equals(apagado)) ?? new Produto();
            return fillLightProdutoToGourmet(produto);
        }

        /// <summary>
        /// Same lookup as getLightToGourmet; only the fill routine differs.
        /// </summary>
        public static Produto getLightToInsumos(string codigo)
        {
            int apagado = (int)Registro.Status.APAGADO;
            Produto produto = db.First(i => i.Codigo.Equals(codigo) && !i.Status.Equals(apagado)) ?? new Produto();
            return fillLightProdutoToInsumos(produto);
        }

        /// <summary>
        /// Full product row by Ide, with deleted rows left out.
        /// </summary>
        public static Produto getOnlyProduto(Guid ideProduto)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            return db.get();
        }

        /// <summary>
        /// Matches the main Codigo column only, not the manufacturer or EAN codes.
        /// </summary>
        public static Produto getOnlyProduto(string codigoPrincipal)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.Codigo)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, codigoPrincipal),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            return db.get();
        }

        /// <summary>
        /// The INNER join on Unidade_Venda__Ide means a product with no matching sale unit row
        /// gives no result here.
        /// </summary>
        public static Produto getJoinUnidade(string codigo)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.select = $"{db.tbl.allFields()}, {db.tbl.UnidadeVendaDR.allFields()}";
            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.UnidadeVendaDR.TABLE_ALIAS, () => db.tbl.Unidade_Venda__Ide, () => db.tbl.UnidadeVendaDR.Ide, db.tbl.TABLE_ALIAS)}";
            db.where = $"{SqlFilter.equal(() => db.tbl.Codigo)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            return db.getJoinUnidade();
        }

        /// <summary>
        /// Gets the selling price of a code in the given price table. It uses the promotional price
        /// when Tipo_Promocao is PERIODO_PROM and otherwise falls back to the table price.
        /// </summary>
        public static Produto getByBuscaPreco(string codigo, Guid tabela)
        {
            Produto produtoPesquisa = getAllCodigoForMovimento_OnlyProduto(codigo);

            if (produtoPesquisa.Tipo_Promocao.Equals((int)ProdutoPromocao.TIPO.PERIODO_PROM))
            {
                ProdutoPreco promocao = ProdutoPrecoBLL.getPrecoPromocaoPorTempoJoinTabelaByProdutoIde(produtoPesquisa.Ide, tabela);
                // The product's own Preco_Decimal is passed along with the promotion's percent and
                // value; the last two arguments are fixed at zero.
                produtoPesquisa.SelectedPreco = ProdutoPromocaoBLL.calculaValorPromocao((ProdutoPromocao.TIPO)produtoPesquisa.Tipo_Promocao, promocao.getPreco(), promocao.ProdutoPromocao.Perc, promocao.ProdutoPromocao.Valor, produtoPesquisa.Preco_Decimal, 0, 0);
            }

            // A zero SelectedPreco is replaced by the table's regular price, whether it was left
            // by the lookup or produced by the promotion calculation.
            if (produtoPesquisa.SelectedPreco.isZero())
                produtoPesquisa.SelectedPreco = ProdutoPrecoBLL.get(produtoPesquisa.Ide, tabela).getPreco();
            
            return produtoPesquisa;
        }

        /// <summary>
        /// Matches the code against Codigo, both manufacturer codes or the EAN. The product must
        /// also be not blocked, not inactive and not APAGADO.
        /// </summary>
        private static Produto getProduto(string codigo, Guid tabela)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.select = $@"{db.tbl.allFields()},
                           {db.tbl.ProdutoPrecoDR.allFields()}";
            // Although this is a LEFT join, the TabelaPreco__Ide filter in the where clause keeps
            // only products that have a price row in that table.
            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide, db.tbl.TABLE_ALIAS)}";
            db.where = $@"({SqlFilter.equal(() => db.tbl.Codigo)} OR
                          {SqlFilter.equal(() => db.tbl.Codigo_Fabricante1)} OR
                          {SqlFilter.equal(() => db.tbl.Codigo_Fabricante2)} OR
                          {SqlFilter.equal(() => db.tbl.Codigo_EAN)}) AND
                          {SqlFilter.equal(() => db.tbl.Bloqueado)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)} AND
                          {SqlFilter.equal(() => db.tbl.Inativo)}";
            // The same codigo value is bound to four parameters, one for each code column in the
            // OR group.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fabricante1), System.Data.SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fabricante2), System.Data.SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN), System.Data.SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bloqueado), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, tabela),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, false)
            };
            return db.getByBuscaPreco();
        }

        /// <summary>
        /// Throws ExceptionFP when the product found by main code has an empty Codigo; that is how
        /// a failed lookup is detected here.
        /// </summary>
        public static Produto getAndValidProduto(string codigo)
        {
            Produto produto = getOnlyProduto(codigo);
            if (produto.Codigo.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o produto selecionado.");
            return produto;
        }
    }
}
