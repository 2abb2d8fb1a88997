/*
 * Builds and runs one joined query for the products flagged for NuvemShop sync that changed since
 * the last sync, then adds photos and parent ids to the rows it returns. The query text is put
 * together from the data-record objects on `db.tbl`, so those records must be created before the
 * select and join strings are built. The parameter values come from the logged-in session: the
 * last-sync time and the branch code. After the query, all photos are fetched in a single batch
 * and spread across the rows in memory.
 */
using DAL;
using DAL.DataRecords;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ProdutoNuvemShopViewModel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Returns one row per product that matches the query, priced by the `ideTabelaPreco` price
        /// table, with `Fotos` filled in and, for some rows, `IdProdutoPaiNuvemShop`.
        /// </summary>
        public static List<ProdutoNuvemShopViewModel> listProdutosForNuvemShopSync(Guid ideTabelaPreco)
        {
            var db = new ProdutoDAL();

            // These records are assigned before `db.select` and `db.join` are built because those
            // strings read their fields and `TABLE_ALIAS`. The second and third variation-type
            // records are kept as separate instances so that each can be joined under its own
            // suffix.
            db.tbl.TipoVariacaoCoreDR = new TipoVariacaoCoreDR();
            db.tbl.TipoVariacaoCoreDR2 = new TipoVariacaoCoreDR();
            db.tbl.TipoVariacaoCoreDR3 = new TipoVariacaoCoreDR();
            db.tbl.Estoque_AtualDR = new Estoque_AtualCoreDR();
            db.tbl.ProdutoVariacaoDR = new ProdutoVariacaoDR();

            db.select = $@"{db.tbl.allFields()},
                           {db.tbl.Classificacao_MercadologicaDR.allFields()},
                           {db.tbl.MarcaDR.allFields()},
                           {db.tbl.TipoVariacaoCoreDR.allFields()},
                           {db.tbl.TipoVariacaoCoreDR.allFields("2")},
                           {db.tbl.TipoVariacaoCoreDR.allFields("3")},
                           {db.tbl.ProdutoPrecoDR.allFields()},
                           {db.tbl.ProdutoVariacaoDR.allFields()},
                           {db.tbl.ProdutoVariacaoDR.variacao1CoreDR.allFields("1")},
                           {db.tbl.ProdutoVariacaoDR.variacao2CoreDR.allFields("2")},
                           {db.tbl.ProdutoVariacaoDR.variacao3CoreDR.allFields("3")},
                           {SqlField.get(() => db.tbl.Estoque_AtualDR.Qtde)},
                           {SqlField.get(() => db.tbl.Estoque_AtualDR.Data_Alteracao)}";

            // The stock join has an extra ON condition on `ProdutoGrade__Ide`, which is bound to
            // `Guid.Empty` below, so it only matches stock rows whose grade id is empty.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Classificacao_MercadologicaDR.TABLE_ALIAS, () => db.tbl.Classificacao_Mercadologica__Ide, () => db.tbl.Classificacao_MercadologicaDR.Ide, db.tbl.TABLE_ALIAS, null, null) }
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MarcaDR.TABLE_ALIAS, () => db.tbl.Marca, () => db.tbl.MarcaDR.Ide, "", null, null)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide, "", null, null)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TipoVariacaoCoreDR.TABLE_ALIAS, () => db.tbl.TipoVariacao1__Ide, () => db.tbl.TipoVariacaoCoreDR.Ide, "", null, null)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TipoVariacaoCoreDR2.TABLE_ALIAS, () => db.tbl.TipoVariacao2__Ide, () => db.tbl.TipoVariacaoCoreDR2.Ide, "", null, "2")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TipoVariacaoCoreDR3.TABLE_ALIAS, () => db.tbl.TipoVariacao3__Ide, () => db.tbl.TipoVariacaoCoreDR3.Ide, "", null, "3")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Estoque_AtualDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Estoque_AtualDR.Produto__Ide, "", null, null)} AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoVariacaoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoVariacaoDR.ProdutoFilho__Ide, "", null, null)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoVariacaoDR.variacao1CoreDR.TABLE_ALIAS, () => db.tbl.ProdutoVariacaoDR.Variacao1__Ide, () => db.tbl.ProdutoVariacaoDR.variacao1CoreDR.Ide, "", null, "1")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoVariacaoDR.variacao2CoreDR.TABLE_ALIAS, () => db.tbl.ProdutoVariacaoDR.Variacao2__Ide, () => db.tbl.ProdutoVariacaoDR.variacao2CoreDR.Ide, "", null, "2")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoVariacaoDR.variacao3CoreDR.TABLE_ALIAS, () => db.tbl.ProdutoVariacaoDR.Variacao3__Ide, () => db.tbl.ProdutoVariacaoDR.variacao3CoreDR.Ide, "", null, "3")}";

            // A product passes if it is flagged for sync and any one of its product, stock or
            // price change dates is at or after the last sync. For example, if only the stock
            // changed after the last sync, the product is still included.
            db.where = $@"{SqlFilter.equal(() => db.tbl.SincronizarNuvemShop)} AND 
                          ({SqlFilter.greaterEqual(() => db.tbl.Ultima_Alteracao)} OR
                           {SqlFilter.greaterEqual(() => db.tbl.Estoque_AtualDR.Data_Alteracao)} OR
                           {SqlFilter.greaterEqual(() => db.tbl.ProdutoPrecoDR.DataAlteracao)}) AND
                          {SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)} AND
                          {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}";

            // Each parameter name comes from `SqlFilter.get` on the same field used in the filter
            // strings above. Three of the date filters are all bound to the same
            // `NuvemShopLastSync` value.
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizarNuvemShop), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), System.Data.SqlDbType.DateTime, Login.get.Bridge.NuvemShopLastSync),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, ideTabelaPreco),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.DataAlteracao), System.Data.SqlDbType.DateTime, Login.get.Bridge.NuvemShopLastSync),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Filial), System.Data.SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Data_Alteracao), System.Data.SqlDbType.DateTime, Login.get.Bridge.NuvemShopLastSync)
            };

            // Runs the query with the `select`, `join`, `where` and `param` values set above.
            var produtosNuvemShop = db.listJoinProdutoForNuvemShop();
            // When the query returns no rows, the photo lookup and the parent lookups are skipped,
            // and the empty list is returned.
            if (produtosNuvemShop.Any())
            {
                // Fetches photos once for every row that has a non-empty `Foto__RelacionadoIde`,
                // instead of making one call per product.
                var fotos = FotoBLL.list(produtosNuvemShop.Where(i => i.Foto__RelacionadoIde.isNotEmpty()).Select(i => i.Foto__RelacionadoIde).ToList(), true);
                foreach (var produtoNuvemShop in produtosNuvemShop)
                {
                    // Each row gets the photos whose `RelacionadoIde` equals its own. Rows that
                    // share an id get the same photos, and a row with no matching photo gets an
                    // empty list.
                    produtoNuvemShop.Fotos = fotos.Where(i => i.RelacionadoIde.Equals(produtoNuvemShop.Foto__RelacionadoIde)).ToList();

                    // Only rows for which `isNotProdutoVarianteNuvemShop()` is true get a parent
                    // id, through one lookup call per such row.
                    if (produtoNuvemShop.isNotProdutoVarianteNuvemShop())
                        produtoNuvemShop.IdProdutoPaiNuvemShop = getIdPaiNuvemShopByProdutoIde(produtoNuvemShop.ProdutoIde);
                }
            }
            // Returns the list returned by `listJoinProdutoForNuvemShop`, after filling in the
            // rows above.
            return produtosNuvemShop;
        }
    }
}
