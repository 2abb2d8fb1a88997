/*
 * Adds NuvemShop sync queries, mobile product searches and small product helpers to the partial
 * ProdutoBLL. The sync query joins products to classification, brand, price, variation and stock
 * tables, keeps flagged rows that still carry a NuvemShop id, and then attaches photos and parent
 * ids in memory. The searches share one DAL builder and differ only in the fields they search.
 * Query methods set select, join, where and param on a fresh ProdutoDAL before calling its list,
 * get or update method.
 */
using DAL;
using DAL.Repositorys;
using Entity;
using Entity.Models.View;
using Entity.Parameter;
using Entity.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DAL.DataRecords;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using static DALCore.Databases.SqlRecords.SqlJoin;
using DALCore.Databases;
using Entity.Models.View.ProdutoViewModel;
using Entity.Models.View.ProdutoNuvemShopViewModel;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Returns products whose SincronizarNuvemShop equals 0 but whose IdNuvemShop or
        /// IdVariantNuvemShop is above 0. Only rows priced in the given table and stocked in the
        /// logged-in user's branch are kept. Each result comes back with its photos and, where
        /// applicable, its NuvemShop parent id.
        /// </summary>
        public static List<ProdutoNuvemShopViewModel> listProdutosNuvemShopToDelete(Guid ideTabelaPreco)
        {
            var db = new ProdutoDAL();
            // These related DRs must exist before their fields and aliases are read in the select
            // and join strings below. The three variation-type instances let the same table be
            // joined three times.
            db.tbl.TipoVariacaoCoreDR = new TipoVariacaoCoreDR();
            db.tbl.TipoVariacaoCoreDR2 = new TipoVariacaoCoreDR();
            db.tbl.TipoVariacaoCoreDR3 = new TipoVariacaoCoreDR();
            db.tbl.Estoque_AtualDR = new Estoque_AtualCoreDR();
            db.tbl.ProdutoVariacaoDR = new ProdutoVariacaoDR();

            // The suffixes "1", "2" and "3" give the repeated variation tables distinct column
            // aliases so the fill method can tell them apart.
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
                           {SqlField.@get(() => db.tbl.Estoque_AtualDR.Qtde)},
                           {SqlField.@get(() => db.tbl.Estoque_AtualDR.Data_Alteracao)}";

            // Every join is INNER. A product lacking a classification, brand, price row, any of
            // the three variation types, a matching stock row or a ProdutoVariacao row as child is
            // left out of the result.
            db.join = $@"{SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.Classificacao_MercadologicaDR.TABLE_ALIAS, () => db.tbl.Classificacao_Mercadologica__Ide, () => db.tbl.Classificacao_MercadologicaDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.MarcaDR.TABLE_ALIAS, () => db.tbl.Marca, () => db.tbl.MarcaDR.Ide, "")}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide, "")}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.TipoVariacaoCoreDR.TABLE_ALIAS, () => db.tbl.TipoVariacao1__Ide, () => db.tbl.TipoVariacaoCoreDR.Ide, "")}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.TipoVariacaoCoreDR2.TABLE_ALIAS, () => db.tbl.TipoVariacao2__Ide, () => db.tbl.TipoVariacaoCoreDR2.Ide, "", null, "2")}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.TipoVariacaoCoreDR3.TABLE_ALIAS, () => db.tbl.TipoVariacao3__Ide, () => db.tbl.TipoVariacaoCoreDR3.Ide, "", null, "3")}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.Estoque_AtualDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Estoque_AtualDR.Produto__Ide, "")} AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide)}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoVariacaoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoVariacaoDR.ProdutoFilho__Ide, "")}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoVariacaoDR.variacao1CoreDR.TABLE_ALIAS, () => db.tbl.ProdutoVariacaoDR.Variacao1__Ide, () => db.tbl.ProdutoVariacaoDR.variacao1CoreDR.Ide, "", null, "1")}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoVariacaoDR.variacao2CoreDR.TABLE_ALIAS, () => db.tbl.ProdutoVariacaoDR.Variacao2__Ide, () => db.tbl.ProdutoVariacaoDR.variacao2CoreDR.Ide, "", null, "2")}
                         {SqlJoin.join<int>(TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoVariacaoDR.variacao3CoreDR.TABLE_ALIAS, () => db.tbl.ProdutoVariacaoDR.Variacao3__Ide, () => db.tbl.ProdutoVariacaoDR.variacao3CoreDR.Ide, "", null, "3")}";

            // The comparisons take their values from the parameters below: the flag must equal 0,
            // and either NuvemShop id must be greater than 0.
            db.where = $@"{SqlFilter.equal(() => db.tbl.SincronizarNuvemShop)} AND 
                          ({SqlFilter.greater(() => db.tbl.IdNuvemShop)} OR  
                          {SqlFilter.greater(() => db.tbl.IdVariantNuvemShop)}) AND
                          {SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)} AND
                          {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}";

            // Parameter names come from SqlFilter.get on the same expressions used in the filters,
            // so they match the placeholders. The stock row is the one whose ProdutoGrade__Ide is
            // Guid.Empty.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizarNuvemShop), SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), SqlDbType.BigInt, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdVariantNuvemShop), SqlDbType.BigInt, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Filial), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, ideTabelaPreco),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, Guid.Empty)
            };

            var produtos = db.listJoinProdutoForNuvemShop();
            if (produtos.Any())
            {
                // Photos for all products are fetched in a single call and then split per product
                // in memory, instead of one query per product. Products with an empty
                // Foto__RelacionadoIde are left out of the fetch and end up with an empty photo
                // list.
                var fotosAll = FotoBLL.list(produtos.Where(i => i.Foto__RelacionadoIde.isNotEmpty()).Select(i => i.Foto__RelacionadoIde).ToList(), true);
                foreach (var produto in produtos)
                {
                    produto.Fotos = fotosAll.Where(i => i.RelacionadoIde.Equals(produto.Foto__RelacionadoIde)).ToList();
                    // When this check passes, the parent id is fetched with a separate lookup for
                    // each product.
                    if (produto.isNotProdutoVarianteNuvemShop())
                        produto.IdProdutoPaiNuvemShop = getIdPaiNuvemShopByProdutoIde(produto.ProdutoIde);
                }
            }

            // When no row matches, the empty list is returned unchanged.
            return produtos;
        }

        /// <summary>
        /// Selects every product column, filtered on IdVariantNuvemShop equal to the argument. What
        /// comes back for zero or several matches depends on ProdutoDAL.get.
        /// </summary>
        public static Produto getByIdVariantNuvemShop(long idVariantNuvemShop)
        {
            var db = new ProdutoDAL();
            db.select = db.tbl.allFields() ?? "";
            db.where = SqlFilter.equal(() => db.tbl.IdVariantNuvemShop) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdVariantNuvemShop), SqlDbType.BigInt, idVariantNuvemShop)
            };
            return db.get();
        }

        /// <summary>
        /// Both products get the same timestamp, so Ultima_Alteracao never differs between them in
        /// the log. The clone's Codigo is read from its nested ClasseImposto, so that object must
        /// already be set.
        /// </summary>
        public static void clearRegistrosLogAvancado(Produto produtoClone, Produto produtoOld)
        {
            //DeepClone copia somente registro aninhado, mas para log avancado nao necessario pois gera erro o aninhando é até o infinito, ja que produto possui foreign key.
            //foreign keyreaplace to ide preenchido
            produtoClone.ClasseImposto = new ClasseImposto
            {
                Ide = produtoClone.ClasseImposto__Ide,
                Codigo = produtoClone.ClasseImposto.Codigo,
                Nome = produtoClone.ClasseImposto__Nome
            };
            //old
            produtoOld.ClasseImposto = new ClasseImposto
            {
                Ide = produtoOld.ClasseImposto.Ide,
                Codigo = produtoOld.ClasseImposto.Codigo,
                Nome = produtoOld.ClasseImposto.Nome
            };
            var agora = DateTime.Now;
            produtoClone.Ultima_Alteracao = agora;
            produtoOld.Ultima_Alteracao = agora;
        }

        /// <summary>
        /// ptotal is quantity times unit price. The surcharge is computed by Movimento_ProdutoBLL
        /// from the quantity, unit price and acresp. descv is overwritten only when recalcDesconto
        /// is true; otherwise the caller's value is used. Example with recalcDesconto false: qtde
        /// 2, punit 10 and descv 3 give ptotal 20 and pfinal 17 plus the surcharge.
        /// </summary>
        public static void fillItemCalculate(decimal qtde, decimal punit, decimal descp, decimal acresp, ref decimal descv, out decimal ptotal, out decimal pfinal, bool recalcDesconto = false)
        {
            ptotal = (qtde * punit);
            var acrescimo = Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(0, qtde, punit, acresp, false);
            if (recalcDesconto)
            {
                // Here the discount value is derived from ptotal and the percentage descp, and
                // written back through the ref parameter.
                descv = ptotal.calcValorDesconto(descp); //calcula qual é o desconto igual a fingpos.
                pfinal = (ptotal - descv) + acrescimo;
            }
            else pfinal = (ptotal - descv) + acrescimo;
        }

        /// <summary>
        /// Searches the given text across barcode, reference, supplier code, description, ERP code,
        /// wholesale code, CPF/CNPJ (all or first seven digits), EAN, complement and main supplier.
        /// Skip and take are 0, orderby is empty and no layout fields are passed.
        /// </summary>
        public static List<ProdutoDroidPesquisaViewModel> listProdutoDefaultByNome(string nome, Guid ideTabelaPreco)
        {
            var fieldsForSearches = new List<FieldsForSearch>
            {
                FieldsForSearch.NovoCodigoDeBarras,
                FieldsForSearch.Referencia,
                FieldsForSearch.CodFornecedor,
                FieldsForSearch.Descricao,
                FieldsForSearch.CodigoERP,
                FieldsForSearch.Codigo_Atacado,
                FieldsForSearch.BuscaTodasCasasCpfCnpj,
                FieldsForSearch.BuscaPrimeros7CasasCpfCnpj,
                FieldsForSearch.EAN,
                FieldsForSearch.Complemento,
                FieldsForSearch.Fornecedor_Principal
            };

            // Only the price table is set on the parameter object. The four constructor flags are
            // all passed as false.
            var superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
            superBuscaProdutoParameter.TabelaPrecoIde = ideTabelaPreco;

            return listDefaultDroid(nome, string.Empty, 0, 0, new List<LayoutImpressaoField>(), fieldsForSearches, superBuscaProdutoParameter);
        }

        /// <summary>
        /// Same search as listProdutoDefaultByNome, but it matches only NovoCodigoDeBarras.
        /// </summary>
        public static List<ProdutoDroidPesquisaViewModel> listProdutoDefaultByCodigo(string codigo, Guid ideTabelaPreco)
        {
            var fieldsForSearches = new List<FieldsForSearch>
            {
                FieldsForSearch.NovoCodigoDeBarras
            };

            var superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
            superBuscaProdutoParameter.TabelaPrecoIde = ideTabelaPreco;

            return listDefaultDroid(codigo, string.Empty, 0, 0, new List<LayoutImpressaoField>(), fieldsForSearches, superBuscaProdutoParameter);
        }

        public static List<ProdutoDroidPesquisaViewModel> listDefaultDroid(string nome, string orderby, int skip, int take, List<LayoutImpressaoField> fields, List<FieldsForSearch> fieldsForSearches, SuperBuscaProdutoParameter superBuscaProdutoParameter)
        {
            // The DAL comes from the shared default builder. Venda_Por_Preco is appended to its
            // select because the droid fill method reads it.
            var db = createDalForListProdutosDefault(nome, orderby, skip, take, fields, fieldsForSearches, superBuscaProdutoParameter);
            db.select += ", " + SqlField.get(() => db.tbl.Venda_Por_Preco);
            // The droid-specific index builder and fill method are passed in, so the shared
            // pagination query produces ProdutoDroidPesquisaViewModel rows.
            var listProdutos = db.listJoinOrderByPagination(db.buildIndexForListProdutoDroid, db.fillForListProdutoDroid);

            // If the user lacks the permission to view stock in product lists, each row's
            // EstoqueAtual is set to 0 instead of being removed.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.Visualizar_Estoque_Produtos_Na_Lista, TipoPermissionEnumerator.Permitir))
                listProdutos.ForEach(i => i.EstoqueAtual = 0);

            return listProdutos;
        }

        /// <summary>
        /// Sets Tipo_Promocao and stamps Ultima_Alteracao with the current time for all listed
        /// products in one update. An IN filter on Ide selects the rows.
        /// </summary>
        public static void saveOnlyTipoPromocao(List<Guid> idesProduto, int tipoPromocao)
        {
            // An empty list returns at once, so no update with an empty IN filter is run.
            if (idesProduto.isEmpty()) return;
            var db = new ProdutoDAL();
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Tipo_Promocao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao)}";
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, idesProduto) ?? "";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Promocao), SqlDbType.Int, tipoPromocao));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, DateTime.Now));
            db.updateField();
        }
    }
}
