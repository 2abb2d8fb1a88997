/*
 * Builds the SELECT field lists and JOIN clauses for product-variation queries, and reads the
 * results back. Each query shape has a select method, a join method and a buildIndex method, and
 * these must agree on table aliases. The NuvemShop shape joins the child product, three
 * variations, stock and price. The Variante shape also joins the variant product. The
 * VarianteProdutoPreco shape adds a price table with extra filters. For each row, a buildIndex
 * method must run on the reader before the matching fill method, because the nested records read
 * columns by the positions that buildIndex resolved.
 */
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ProdutoVariacaoDR : ProdutoVariacaoCoreDR
    {
        /// <summary>
        /// Relationship aliases for the three variation joins; the select methods write the same
        /// values as the literals "1", "2" and "3", so changing one side without the other breaks
        /// column lookup.
        /// </summary>
        private const string aliasTipoVariacao1 = "1";
        private const string aliasTipoVariacao2 = "2";
        private const string aliasTipoVariacao3 = "3";

        public const string aliasFilho = "Filho";
        public const string aliasVariante = "Variante";
        public const string aliasEstoque = "Estoque";

        /// <summary>
        /// Public copies with the same values as the private variation aliases, for callers outside
        /// this class.
        /// </summary>
        public const string aliasVariacao1 = "1";
        public const string aliasVariacao2 = "2";
        public const string aliasVariacao3 = "3";

        /// <summary>
        /// Selects this record's fields, the child product under the "Filho" alias, the three
        /// aliased variations, the price fields and two stock columns. The price and stock fields
        /// carry no alias, which matches buildIndexForProdutoVariacaoNuvemShop.
        /// </summary>
        public string selectForVarianteForNuvemShop()
        {
            return $@"{allFields()},
                      {produtoCoreDR.allFields(aliasFilho)},
                      {variacao1CoreDR.allFields("1")},
                      {variacao2CoreDR.allFields("2")},
                      {variacao3CoreDR.allFields("3")},
                      {produtoCoreDR.ProdutoPrecoDR.allFields()},
                      {SqlField.get(() => EstoqueAtualCoreDR.Qtde)},
                      {SqlField.get(() => EstoqueAtualCoreDR.Data_Alteracao)}";
        }

        /// <summary>
        /// All joins are inner joins, so a row survives only when the child product, all three
        /// variations, a stock row and a price row exist. For example, a variation whose
        /// Variacao2__Ide is NULL produces no row. The stock join is limited to the logged-in
        /// branch, whose code is written into the SQL text when this method is called.
        /// </summary>
        public string joinForVarianteForNuvemShop()
        {
            return $@"{SqlJoin.join(() => ProdutoFilho__Ide, () => produtoCoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, tableAlias: this.TABLE_ALIAS, aliasTabelaJoin: produtoCoreDR.TABLE_ALIAS, aliasRelacionamento: aliasFilho)}
                      {SqlJoin.join(() => Variacao1__Ide, () => variacao1CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao1CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao1)}
                      {SqlJoin.join(() => Variacao2__Ide, () => variacao2CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao2CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao2)}
                      {SqlJoin.join(() => Variacao3__Ide, () => variacao3CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao3CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao3)}
                      {SqlJoin.join(() => ProdutoFilho__Ide, () => EstoqueAtualCoreDR.Produto__Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: EstoqueAtualCoreDR.TABLE_ALIAS)} AND {SqlField.tableAndField(() => EstoqueAtualCoreDR.Filial)} = {Login.get.Filial.Codigo}
                      {SqlJoin.join(() => ProdutoFilho__Ide, () => produtoCoreDR.ProdutoPrecoDR.Produto__Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: produtoCoreDR.ProdutoPrecoDR.TABLE_ALIAS)}";
        }

        /// <summary>
        /// Resolves column positions for the NuvemShop query; call it before
        /// fillJoinForProdutoVariacaoNuvemShop. The variation aliases passed here must match the
        /// ones used in selectForVarianteForNuvemShop.
        /// </summary>
        public void buildIndexForProdutoVariacaoNuvemShop(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            produtoCoreDR.buildIndex(dr);
            variacao1CoreDR.buildIndex(dr, aliasTipoVariacao1);
            variacao2CoreDR.buildIndex(dr, aliasTipoVariacao2);
            variacao3CoreDR.buildIndex(dr, aliasTipoVariacao3);
            // Stock columns have no record of their own here, so their positions are stored
            // straight into EstoqueAtualCoreDR's fields.
            EstoqueAtualCoreDR.Qtde = SqlFunction.getIndex(() => EstoqueAtualCoreDR.Qtde, dr);
            produtoCoreDR.ProdutoPrecoDR.buildIndex(dr);
            EstoqueAtualCoreDR.Data_Alteracao = SqlFunction.getIndex(() => EstoqueAtualCoreDR.Data_Alteracao, dr);
        }

        /// <summary>
        /// Builds the variation, then attaches the child product, the three variations, the stock
        /// quantity (as a decimal) and the price onto the child product. It relies on the positions
        /// set by buildIndexForProdutoVariacaoNuvemShop.
        /// </summary>
        public ProdutoVariacao fillJoinForProdutoVariacaoNuvemShop(SqlDataReader dr)
        {
            ProdutoVariacao obj = fill(dr);
            obj.ProdutoFilho = produtoCoreDR.fill(dr);
            obj.Variacao1 = variacao1CoreDR.fill(dr);
            obj.Variacao2 = variacao2CoreDR.fill(dr);
            obj.Variacao3 = variacao3CoreDR.fill(dr);
            obj.ProdutoFilho.Estoque_Atual = dr.toDecimal(EstoqueAtualCoreDR.Qtde);
            obj.ProdutoFilho.Produto_Preco1 = produtoCoreDR.ProdutoPrecoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Resolves positions for the selectForVariante and joinForVariante shape. produtoCoreDR is
        /// indexed twice, once under the "Variante" alias and once under "Filho", on the same
        /// instance.
        /// </summary>
        public void buildIndexForProdutoVariacao(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            produtoCoreDR.buildIndex(dr, aliasVariante);
            produtoCoreDR.buildIndex(dr, aliasFilho);
            variacao1CoreDR.buildIndex(dr, aliasTipoVariacao1);
            variacao2CoreDR.buildIndex(dr, aliasTipoVariacao2);
            variacao3CoreDR.buildIndex(dr, aliasTipoVariacao3);
            // The stock quantity is looked up under the "Estoque" alias because selectForVariante
            // selects it with that alias.
            EstoqueAtualCoreDR.Qtde = SqlFunction.getIndex(() => EstoqueAtualCoreDR.Qtde, dr, aliasEstoque);
        }

        /// <summary>
        /// Same as buildIndexForProdutoVariacao, but also indexes the price record for the
        /// selectForVarianteProdutoPreco shape. The caller's alias goes to both this record and the
        /// price record.
        /// </summary>
        public void buildIndexForProdutoVariacaoProdutoPreco(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            produtoCoreDR.buildIndex(dr, aliasVariante);
            produtoCoreDR.buildIndex(dr, aliasFilho);
            variacao1CoreDR.buildIndex(dr, aliasTipoVariacao1);
            variacao2CoreDR.buildIndex(dr, aliasTipoVariacao2);
            variacao3CoreDR.buildIndex(dr, aliasTipoVariacao3);
            EstoqueAtualCoreDR.Qtde = SqlFunction.getIndex(() => EstoqueAtualCoreDR.Qtde, dr, aliasEstoque);
            ProdutoPrecoCoreDR.buildIndex(dr, alias);
        }

        /// <summary>
        /// Selects the variant and child products separately through their two aliases, plus the
        /// three variations and the aliased stock quantity.
        /// </summary>
        public string selectForVariante()
        {
            return $@"{allFields()},
                      {produtoCoreDR.allFields(aliasVariante)},
                      {produtoCoreDR.allFields(aliasFilho)},
                      {variacao1CoreDR.allFields("1")},
                      {variacao2CoreDR.allFields("2")},
                      {variacao3CoreDR.allFields("3")},
                      {SqlField.get(() => EstoqueAtualCoreDR.Qtde, aliasEstoque)}
                    ";
        }

        /// <summary>
        /// Only this record's fields and the three variations; pair it with joinVariacao, which
        /// supplies exactly those joins.
        /// </summary>
        public string selectFields(string alias = null)
        {
            return $@"
                {allFields()}, {variacao1CoreDR.allFields("1")}, {variacao2CoreDR.allFields("2")}, {variacao3CoreDR.allFields("3")}
                ";
        }

        public string selectForVarianteProdutoPreco()
        {
            return $@"{allFields()},
                      {produtoCoreDR.allFields(aliasVariante)},
                      {produtoCoreDR.allFields(aliasFilho)},
                      {variacao1CoreDR.allFields("1")},
                      {variacao2CoreDR.allFields("2")},
                      {variacao3CoreDR.allFields("3")},
                      {SqlField.get(() => EstoqueAtualCoreDR.Qtde, aliasEstoque)},
                      {ProdutoPrecoCoreDR.allFields()}
                    ";
        }

        /// <summary>
        /// Joins only the three variations. The first join names this table's alias, and the
        /// following joins chain onto it.
        /// </summary>
        public string joinVariacao()
        {
            return $@"
                         {SqlJoin.join(() => Variacao1__Ide, () => variacao1CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, tableAlias: this.TABLE_ALIAS, aliasTabelaJoin: variacao1CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao1)}
                         {SqlJoin.join(() => Variacao2__Ide, () => variacao2CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao2CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao2)}
                         {SqlJoin.join(() => Variacao3__Ide, () => variacao3CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao3CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao3)}
                    ";
        }

        /// <summary>
        /// Same joins as joinForVariante, plus an inner join to the price table. That join also
        /// carries the filters SqlFilter builds on the price table's TabelaPreco__Ide and Status,
        /// so rows with no matching price are dropped.
        /// </summary>
        public string joinForVarianteProdutoPreco()
        {
            return $@"{SqlJoin.join(() => ProdutoVariante__Ide, () => produtoCoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, tableAlias: this.TABLE_ALIAS, aliasTabelaJoin: produtoCoreDR.TABLE_ALIAS, aliasRelacionamento: aliasVariante)}
                      {SqlJoin.join(() => ProdutoFilho__Ide, () => produtoCoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: produtoCoreDR.TABLE_ALIAS, aliasRelacionamento: aliasFilho)}
                      {SqlJoin.join(() => Variacao1__Ide, () => variacao1CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao1CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao1)}
                      {SqlJoin.join(() => Variacao2__Ide, () => variacao2CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao2CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao2)}
                      {SqlJoin.join(() => Variacao3__Ide, () => variacao3CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao3CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao3)}
                      {SqlJoin.join(() => ProdutoFilho__Ide, () => EstoqueAtualCoreDR.Produto__Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: EstoqueAtualCoreDR.TABLE_ALIAS, aliasRelacionamento: aliasEstoque)} AND {SqlField.tableAndField(() => EstoqueAtualCoreDR.Filial, aliasEstoque)} = {Login.get.Filial.Codigo}
                      {SqlJoin.join(() => ProdutoFilho__Ide, () => ProdutoPrecoCoreDR.Produto__Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: ProdutoPrecoCoreDR.TABLE_ALIAS)} AND {SqlFilter.equal(() => ProdutoPrecoCoreDR.TabelaPreco__Ide, null, null, false, null, false)} AND {SqlFilter.notEqual(() => ProdutoPrecoCoreDR.Status)}
                    ";
        }

        /// <summary>
        /// Joins the product table twice under different aliases (variant and child), then the
        /// three variations and the aliased stock row for the logged-in branch. All are inner
        /// joins, so a missing link drops the row.
        /// </summary>
        public string joinForVariante()
        {
            return $@"{SqlJoin.join(() => ProdutoVariante__Ide, () => produtoCoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, tableAlias: this.TABLE_ALIAS, aliasTabelaJoin: produtoCoreDR.TABLE_ALIAS, aliasRelacionamento: aliasVariante)}
                      {SqlJoin.join(() => ProdutoFilho__Ide, () => produtoCoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: produtoCoreDR.TABLE_ALIAS, aliasRelacionamento: aliasFilho)}
                      {SqlJoin.join(() => Variacao1__Ide, () => variacao1CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao1CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao1)}
                      {SqlJoin.join(() => Variacao2__Ide, () => variacao2CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao2CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao2)}
                      {SqlJoin.join(() => Variacao3__Ide, () => variacao3CoreDR.Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: variacao3CoreDR.TABLE_ALIAS, aliasRelacionamento: aliasTipoVariacao3)}
                      {SqlJoin.join(() => ProdutoFilho__Ide, () => EstoqueAtualCoreDR.Produto__Ide, jt: SqlJoin.TIPO_JOIN.INNER_JOIN, aliasTabelaJoin: EstoqueAtualCoreDR.TABLE_ALIAS, aliasRelacionamento: aliasEstoque)} AND {SqlField.tableAndField(() => EstoqueAtualCoreDR.Filial, aliasEstoque)} = {Login.get.Filial.Codigo}
                    ";
        }
    }
}
