/*
 * Builds and runs one report query that lists stock rows for one branch whose current quantity is
 * below a positive minimum stock, then sorts the result in memory. The static list method fills
 * the select, join, where and parameter list of a RelProdutoComprarDAL instance. It adds optional
 * filters only when the matching field of the parameter object is set, and calls listJoin after
 * all pieces are in place. Each condition added to the where text is paired with a parameter built
 * from the same field expression, so the two must be changed together.
 */
using DAL;
using DAL.DataRecords;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util;
using Util.Enumerators;
using Util.Extensions;


namespace BLL.Reports
{
    public class RelProdutosComprarBLL
    {
        /// <summary>
        /// Returns the rows to be reordered, already filtered by branch, price table and the
        /// optional classification, supplier, quantity and branch-code filters, and sorted by the
        /// chosen order.
        /// </summary>
        public static List<RelProdutosComprar> list(RelEstoqueProdutoComprarParameter parameter)
        {
            var db = new RelProdutoComprarDAL();
            // The column list covers the six records joined below: product, grid, color, size,
            // current stock and price.
            db.@select = db.tbl.ProdutoDR.allFields() + @",
                           " + db.tbl.ProdutoDR.ProdutoGradeDR.allFields() + @",
                           " + db.tbl.ProdutoDR.ProdutoGradeDR.CorDR.allFields() + @",
                           " + db.tbl.ProdutoDR.ProdutoGradeDR.TamanhoDR.allFields() + @",
                           " + db.tbl.Estoque_AtualDR.allFields() + @",
                           " + db.tbl.ProdutoDR.ProdutoPrecoDR.allFields() + @"
                        ";
            // Current stock drives the query, and product is inner joined, so a stock row without
            // a matching product is dropped. The grid join matches on both product and grid ids.
            // Color and size hang off the grid, so rows without a grid still appear with those
            // columns empty. The price table condition sits in the ON clause of a LEFT join, so a
            // product with no price in the chosen table is still listed.
            db.@join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Estoque_AtualDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.Estoque_AtualDR.TABLE_ALIAS) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.ProdutoGradeDR.TABLE_ALIAS, new List<Expression<Func<int>>> { () => db.tbl.Estoque_AtualDR.Produto__Ide, () => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide }, new List<Expression<Func<int>>> { () => db.tbl.ProdutoDR.ProdutoGradeDR.Produto__Ide, () => db.tbl.ProdutoDR.ProdutoGradeDR.Ide }) + @" 
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.ProdutoGradeDR.Cor__Ide, () => db.tbl.ProdutoDR.ProdutoGradeDR.CorDR.Ide) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.ProdutoGradeDR.Tamanho__Ide, () => db.tbl.ProdutoDR.ProdutoGradeDR.TamanhoDR.Ide) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.ProdutoPrecoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide) + @"
                            AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.ProdutoPrecoDR.TabelaPreco__Ide) + @"
                        ";
            // A row qualifies only when Qtde is below Estoque_Minimo and that minimum is above
            // zero. For example, minimum 10 and quantity 4 is listed, but minimum 0 is never
            // listed, whatever the quantity.
            db.@where = $@"{SqlFilter.equal(()=> db.tbl.Estoque_AtualDR.Filial)} AND
                          {SqlFilter.notEqual(()=> db.tbl.Estoque_AtualDR.Status)} AND 
                          {SqlField.tableAndField(() => db.tbl.Estoque_AtualDR.Qtde)} < {SqlField.tableAndField(() => db.tbl.Estoque_AtualDR.Estoque_Minimo)} AND
                          {SqlField.tableAndField(() => db.tbl.Estoque_AtualDR.Estoque_Minimo)} > 0 ";
            // These three values fill the placeholders that SqlFilter.equal and notEqual wrote
            // above for branch, stock status and price table.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Estoque_AtualDR.Filial),System.Data.SqlDbType.Int,parameter.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Estoque_AtualDR.Status),System.Data.SqlDbType.Bit,Util.Enumerators.Registro.Status.INATIVO.toInt()),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.ProdutoPrecoDR.TabelaPreco__Ide),System.Data.SqlDbType.UniqueIdentifier,parameter.TabelaPreco.Ide)
            };

            // A classification level is filtered only when its code is not zero, so zero means any
            // value.
            if (parameter.ClassificacaoCollection.Classe.Codigo.isNotZero())
            {
            db.@where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Classe);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.Classe),System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Classe.Codigo));
            }
            if (parameter.ClassificacaoCollection.Subclasse.Codigo.isNotZero())
            {
                db.@where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Subclasse);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Subclasse.Codigo));
            }
            if (parameter.ClassificacaoCollection.Grupo.Codigo.isNotZero())
            {
                db.@where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Grupo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Grupo), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Grupo.Codigo));
            }
            if (parameter.ClassificacaoCollection.Familia.Codigo.isNotZero())
            {
                db.@where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Familia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Familia), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Familia.Codigo));
            }
            // Brand and merchandise classification are keyed by Ide and are skipped when that Ide
            // is empty.
            if (parameter.ClassificacaoCollection.Marca.Ide.isNotEmpty())
            {
                db.@where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Marca);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Marca), System.Data.SqlDbType.UniqueIdentifier,parameter.ClassificacaoCollection.Marca.Ide));
            }
            if (parameter.ClassificacaoMercadologica.Ide.isNotEmpty())
            {
                db.@where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.ClassificacaoMercadologica.Ide));
            }
            // When Inativo is false, only products stored with Inativo equal to false are kept.
            // When it is true, no condition is added and both kinds are listed.
            if (!parameter.Inativo)
            {
                db.@where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Inativo), System.Data.SqlDbType.Bit,parameter.Inativo));
            }
            // The supplier link is joined only when a supplier is chosen. Although the join is
            // LEFT, the where conditions require that supplier and a link status other than
            // inactive, so products without such a link drop out.
            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                db.@join += SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.Produto_FornecedorDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Ide, () => db.tbl.ProdutoDR.Produto_FornecedorDR.Produto__Ide);
                db.@where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Produto_FornecedorDR.Cli_For__Ide) + @"
                                AND " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Produto_FornecedorDR.Status);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Produto_FornecedorDR.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Produto_FornecedorDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.INATIVO.toInt()));
            }   
            // If either bound is non-zero, both bounds are applied. The "IN" and "FN" suffixes
            // give the two conditions on the same Qtde field distinct parameter names. With start
            // 5 and end 0, the filter becomes Qtde >= 5 and Qtde <= 0.
            if (parameter.QtdeRange.StartInt.isNotZero() || parameter.QtdeRange.EndInt.isNotZero())
            {
                db.@where += " AND " + SqlFilter.greaterEqual(() => db.tbl.Estoque_AtualDR.Qtde, null, "IN") + @"
                                AND " + SqlFilter.lessEqual(() => db.tbl.Estoque_AtualDR.Qtde, null, "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Qtde, null, "IN"),System.Data.SqlDbType.Decimal,parameter.QtdeRange.StartInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Qtde, null, "FN"), System.Data.SqlDbType.Decimal, parameter.QtdeRange.EndInt));
            }
            // A branch-code filter is added only for a non-empty list that does not already hold
            // 0. The 0 is appended to the caller's own list, so after one call the same list
            // object no longer enters this block.
            if (!parameter.FiliaisFiltroProdutos.Contains(0) && parameter.FiliaisFiltroProdutos.Count.isNotZero())
            {
                parameter.FiliaisFiltroProdutos.Add(0);
                db.@where += $" AND ({SqlFilter.likeAll(()=> db.tbl.ProdutoDR.ProdutoFilialCodigo, parameter.FiliaisFiltroProdutos.Select(i=> i.convertToStringVirgulas()).ToList(), true, null, "", null, false, true)})";
            }            
            
            // The query runs here, after every select, join, where and parameter piece has been
            // set.
            var lDs = db.listJoin();
            
            // Sorting happens in memory after the query. An order value not matched here keeps the
            // order the rows came back from the database. ESTOQUE_MINIMO sorts by product name,
            // not by the minimum.
            if (parameter.OrderBy.Equals(RelEstoqueProdutoComprarParameter.ORDEM_REL_ESTOQUE.ESTOQUE_ATUAL_ASC))
                lDs = lDs.OrderBy(i => i.Estoque.Qtde).ToList();
            else if (parameter.OrderBy.Equals(RelEstoqueProdutoComprarParameter.ORDEM_REL_ESTOQUE.REFERENCIA))
                lDs = lDs.OrderBy(i => i.Produto.getCodigo_PadraoFilialOrdenado).ToList();
            else if (parameter.OrderBy.Equals(RelEstoqueProdutoComprarParameter.ORDEM_REL_ESTOQUE.ESTOQUE_MINIMO))
                lDs = lDs.OrderBy(i => i.Produto.getNome).ToList();

            // The result is an empty list, not null, when no row matches, provided listJoin
            // returns an empty list in that case.
            return lDs;
        }
    }
}
