/*
 * Builds and runs one SQL query for a product catalogue report and returns its rows as
 * CatalogoProdutoRelatorio objects. The single method fills a CatalogoProdutoRelatorioDAL's
 * select, join, where, param and orderby parts in sequence and then hands them to listJoinOrderBy.
 * Each optional filter appends a condition to where together with a matching SqlParameter built
 * from the same field expression, so the two must be added or removed as a pair. Stock filtering
 * adds an inner join to current stock only when asked, and the sort is by name or by the ordering
 * code.
 */
using System.Collections.Generic;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter;
using DAL;
using Entity;
using DAL.DataRecords;
using Entity.Reports;
using DALCore.DataRecords;
using Enum = Util.Enumerators;

namespace BLL.Reports.EstoqueRelatorioBLL.ProdutoRelatorioBLL
{
    public class CatalogoProdutoRelatorioBLL
    {
        public static List<CatalogoProdutoRelatorio> list(CatalogoProdutoRelatorioParameter parameter)
        {
            // The DAL instance holds every query fragment and parameter for this one call; nothing
            // is shared between calls.
            CatalogoProdutoRelatorioDAL db = new CatalogoProdutoRelatorioDAL();
            // Created before any query text is built, because the optional stock join and filters
            // further down read their alias and fields through db.tbl.ProdutoDR.Estoque_AtualDR.
            db.tbl.ProdutoDR.Estoque_AtualDR = new Estoque_AtualDR();
            // Product, grade, price and photo columns are selected together. ProdutoPreco and
            // ProdutoGrade are both joined on the product Ide, so one product yields a row for
            // each grade and price pairing: a product with 3 grades and 2 price rows gives 6 rows.
            db.select = SqlField.get(() => db.tbl.ProdutoDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Ide) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Codigo) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_Ordenacao) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.ClasseDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.SubclasseDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.ClasseImpostoDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.FamiliaDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.MarcaDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.GrupoDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.UnidadeVendaDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.NCM) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.CESTDR.Codigo) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Obs) + @",
                           " + SqlField.get(() => db.tbl.ProdutoGradeDR.Ide) + @",
                           " + SqlField.get(() => db.tbl.ProdutoGradeDR.Codigo) + @",
                           " + SqlField.get(() => db.tbl.ProdutoGradeDR.Produto__Ide) + @",
                           " + SqlField.get(() => db.tbl.ProdutoGradeDR.CodigoEan) + @",
                           " + SqlField.get(() => db.tbl.ProdutoGradeDR.TamanhoDR.Codigo) + @",
                           " + SqlField.get(() => db.tbl.ProdutoGradeDR.TamanhoDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.ProdutoGradeDR.CorDR.Codigo) + @",
                           " + SqlField.get(() => db.tbl.ProdutoGradeDR.CorDR.Nome) + @",
                           " + db.tbl.ProdutoPrecoDR.allFields() + @",
                           " + db.tbl.TabelaPrecoDR.allFields() + @",
                           " + db.tbl.FotoDR.allFields() + @"
            ";

            // Every join here is LEFT, so a product missing a class, brand, grade, photo and so on
            // still appears with those columns null. The photo join carries its own conditions:
            // only photos flagged as principal and whose status differs from the parameter value
            // attach.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.FotoDR.TABLE_ALIAS,
                                         () => db.tbl.ProdutoDR.Foto__RelacionadoIde, () => db.tbl.FotoDR.RelacionadoIde,
                                         db.tbl.ProdutoDR.TABLE_ALIAS) + " AND " + SqlFilter.equal(() => db.tbl.FotoDR.Principal)
                                         + " AND " + SqlFilter.notEqual(() => db.tbl.FotoDR.Status) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Ide,
                                            () => db.tbl.ProdutoPrecoDR.Produto__Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide,
                                            () => db.tbl.TabelaPrecoDR.Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.ClasseDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Classe,
                                            () => db.tbl.ProdutoDR.ClasseDR.Codigo, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.SubclasseDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Subclasse,
                                            () => db.tbl.ProdutoDR.SubclasseDR.Codigo, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.GrupoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Grupo,
                                            () => db.tbl.ProdutoDR.GrupoDR.Codigo, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.MarcaDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Marca,
                                            () => db.tbl.ProdutoDR.MarcaDR.Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.ClasseImpostoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.ClasseImposto__Ide,
                                             () => db.tbl.ProdutoDR.ClasseImpostoDR.Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.UnidadeVendaDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Unidade_Venda__Ide,
                                             () => db.tbl.ProdutoDR.UnidadeVendaDR.Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.CESTDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.CEST,
                                             () => db.tbl.ProdutoDR.CESTDR.Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.FamiliaDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Familia,
                                             () => db.tbl.ProdutoDR.FamiliaDR.Codigo, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Ide,
                                            () => db.tbl.ProdutoGradeDR.Produto__Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Tamanho__Ide,
                                             () => db.tbl.ProdutoGradeDR.TamanhoDR.Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Cor__Ide,
                                            () => db.tbl.ProdutoGradeDR.CorDR.Ide, "") + @"   
                        ";

            // Products whose status equals the Registro.Status.__NENHUM__ value are dropped. Only
            // price tables whose Custo flag is false are kept. Since this test sits in WHERE
            // rather than in the LEFT join, a product with no price row has a null Custo, fails
            // the comparison and is not listed.
            db.where = SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status) + @"
                      AND " + SqlFilter.equal(() => db.tbl.TabelaPrecoDR.Custo) + @"
            ";

            // Each entry supplies the value for the placeholder that the matching join or where
            // fragment above refers to. Removing one of those fragments without its parameter, or
            // the reverse, leaves the query out of step.
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.FotoDR.Principal), System.Data.SqlDbType.Bit, true),
                                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.FotoDR.Status), System.Data.SqlDbType.Int, Enum.Registro.Status.__NENHUM__.toInt()),
                                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.TabelaPrecoDR.Custo), System.Data.SqlDbType.Bit, false),
                                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Enum.Registro.Status.__NENHUM__.toInt())
            };

            // An empty price table Ide means no restriction, and every non-cost price table is
            // returned.
            if (parameter.TabelaPreco.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.TabelaPreco.Ide));
            }

            // The classification filters below follow one rule: a zero Codigo or empty Ide leaves
            // that level unfiltered, otherwise the product must match exactly. For example,
            // Classe.Codigo 0 with Grupo.Codigo 5 restricts by group only.
            if (parameter.ClassificacaoCollection.Classe.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Classe);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classe), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Classe.Codigo));
            }
            if (parameter.ClassificacaoCollection.Subclasse.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Subclasse);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Subclasse.Codigo));
            }
            if (parameter.ClassificacaoCollection.Grupo.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Grupo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Grupo), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Grupo.Codigo));
            }
            if (parameter.ClassificacaoCollection.Familia.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Familia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Familia), System.Data.SqlDbType.Int, parameter.ClassificacaoCollection.Familia.Codigo));
            }
            if (parameter.ClassificacaoCollection.Marca.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Marca);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Marca), System.Data.SqlDbType.UniqueIdentifier, parameter.ClassificacaoCollection.Marca.Ide));
            }
            // The mercadological classification and single-product filters are separate from
            // ClassificacaoCollection, but they follow the same empty-Ide rule.
            if (parameter.ClassificacaoMercadologica.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.ClassificacaoMercadologica.Ide));
            }
            if (parameter.Produto.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
            }

            // Inativo is compared against true with notEqual, so products marked inactive are left
            // out. When the flag is off, active and inactive products are both listed.
            if (parameter.NaoIncluirInativos)
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Inativo), System.Data.SqlDbType.Bit, true));
            }

            // The stock join is needed only when quantities are filtered. It is a plain JOIN
            // rather than LEFT, so a product or grade with no current-stock row for the chosen
            // filial drops out entirely.
            if (parameter.NaoIncluirEstoqueNegativo || parameter.NaoIncluirZerados)
            {
                // A stock row matches by grade Ide. When the LEFT grade join found nothing and the
                // grade Ide is null, the row matches by product Ide instead, which lets products
                // without grades still link to their stock. Stock rows with the excluded status or
                // another filial are ignored.
                db.join += @"
                   JOIN " + db.tbl.ProdutoDR.Estoque_AtualDR.TABLE_ALIAS + @" ON (" + SqlField.tableAndField(() => db.tbl.ProdutoDR.Estoque_AtualDR.ProdutoGrade__Ide) + @" = " +
                                                SqlField.tableAndField(() => db.tbl.ProdutoGradeDR.Ide) + @"
                   OR (" + SqlFilter.isNull(() => db.tbl.ProdutoGradeDR.Ide) + @" 
                   AND " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Estoque_AtualDR.Produto__Ide) + " = " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide) + @"))
                   AND " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Estoque_AtualDR.Status) + @"
                   AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Estoque_AtualDR.Filial);

                // All three comparisons use the single Qtde parameter, whose value is 0. With both
                // flags on, quantity must be greater than 0, so 0 and -3 are both excluded. With
                // only the negative flag on, the test is greater-or-equal, so 0 stays and -3 goes.
                // With only the zeros flag on, the test is not-equal, so -3 stays and 0 goes.
                if (parameter.NaoIncluirEstoqueNegativo && parameter.NaoIncluirZerados)
                {
                    db.where += " AND " + SqlFilter.greater(() => db.tbl.ProdutoDR.Estoque_AtualDR.Qtde);
                }
                else if (parameter.NaoIncluirEstoqueNegativo)
                {
                    db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.ProdutoDR.Estoque_AtualDR.Qtde);
                }
                else if (parameter.NaoIncluirZerados)
                {
                    db.where += " AND " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Estoque_AtualDR.Qtde);
                }

                // These parameters are added only inside this branch because their placeholders
                // exist only in the stock join and Qtde filter. Filial.Codigo is passed as given,
                // with no zero check.
                db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>() {
                                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Estoque_AtualDR.Status), System.Data.SqlDbType.Int, Enum.Registro.Status.__NENHUM__.toInt()),
                                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Estoque_AtualDR.Filial), System.Data.SqlDbType.Int, parameter.Filial.Codigo),
                                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Estoque_AtualDR.Qtde), System.Data.SqlDbType.Int, 0)});
            }

            // Any OrderBy other than NOME falls back to Codigo_Ordenacao. Both are ascending and
            // have no tie-breaker, so the order of rows sharing a name or code, such as a
            // product's grade and price rows, is not fixed by this query.
            if (parameter.OrderBy.Equals(CatalogoProdutoRelatorioParameter.ORDER.NOME))
            {
                db.orderby += SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome);
            }
            else
            {
                db.orderby += SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Codigo_Ordenacao);
            }

            // Runs the assembled select, joins, filters and ordering and returns one
            // CatalogoProdutoRelatorio per result row. Callers that want one entry per product
            // must group these rows themselves.
            return db.listJoinOrderBy();
        }
    }
}
