/*
 * Pushes product categories (Classificacao_Mercadologica records) to iFood through
 * CategoriaProvider and stores the iFood id of each one back in the local table. syncCategorias
 * merges two sets: the categories of products flagged for inclusion, and the categories whose
 * hierarchy changed since IfoodBLL.DateToSync. It de-duplicates them by Ide, updates the ones
 * iFood already lists and inserts the rest. It then reads the remote list again and writes the new
 * ids through updateIdIfood. listCardapio only reads the remote side, building each category's
 * item list with one extra request per category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiIfood.Providers;
using ApiIfood.Requests;
using ApiIfood.Responses;
using DAL;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;

namespace BLL.Ifood
{
    public class CategoriaIfoodBLL
    {
        /// <summary>
        /// Expects products already loaded with their Classificacao_Mercadologica. Progress goes
        /// through IfoodBLL.insertLog, so the shared worker must be set up first, as runSyncIfood
        /// does. Any exception from listing or inserting propagates to the caller.
        /// </summary>
        public static void syncCategorias(List<Produto> listProdutosForIfood)
        {
            IfoodBLL.insertLog("> Iniciando cydaro das Categorias...");

            // Several products can share one category, so grouping by Ide keeps the first instance
            // of each; two products in category X and one in category Y give a list of two.
            List<Classificacao_Mercadologica> listCategorias = listProdutosForIfood.Where(i => i.SincronizarIfood.Equals((int)Produto.SINCRONIZAR_IFOOD.INCLUIR))
                .Select(i => i.Classificacao_Mercadologica)
                .GroupBy(i => i.Ide)
                .Select(i => i.FirstOrDefault())
                .ToList();

            // The codes of every passed product are excluded from the query, so this lookup only
            // adds categories reached through other products.
            var listClassMercAtualizadas = listClassMercAtualizadasForIfood(listProdutosForIfood.Select(i => i.Codigo).ToList());

            listCategorias.AddRange(listClassMercAtualizadas);
            // A second de-duplication after the merge. The product-derived entries were added
            // first, so they win over a database copy with the same Ide.
            listCategorias = listCategorias.GroupBy(i => i.Ide)
                .Select(i => i.FirstOrDefault())
                .ToList();

            if (!listCategorias.Any())
            {
                IfoodBLL.insertLog(">------ Não foram encontrados registros para serem sincronizados.", false);
                return;
            }

            List<CategoriaResponse> listCategoriaFromIfood = listCategoria();
            foreach (Classificacao_Mercadologica categoria in listCategorias)
            {
                // An update needs both a stored IdIfood and a remote category whose externalCode
                // is the local Ide as text. A category with an IdIfood that iFood no longer lists
                // falls through to insert.
                if (categoria.IdIfood.isNotEmpty() && listCategoriaFromIfood.Any(i => i.externalCode.Equals(categoria.Ide.ToString())))
                {
                    updateCategoria(categoria);
                    continue;
                }

                insertCategoria(categoria);
            }

            // The list is read again after the inserts, so categories created in the loop above
            // now appear with their iFood id.
            listCategoriaFromIfood = listCategoria();
            // Only categories with no stored IdIfood get their id written back; those already
            // linked are left as they are.
            foreach (Classificacao_Mercadologica categoria in listCategorias.Where(i => i.IdIfood.isEmpty()))
            {
                // Matching is by externalCode against Ide. When nothing matches, an empty response
                // is used instead of null, so the id check below can still run.
                CategoriaResponse categoriaResponse = listCategoriaFromIfood.FirstOrDefault(i => i.externalCode.Equals(categoria.Ide.ToString())) ?? new CategoriaResponse();

                if (categoriaResponse.id.isEmpty())
                    updateCategoria(categoria);

                categoria.IdIfood = categoriaResponse.id.toGuid();
                updateIdIfood(categoria);
            }

            IfoodBLL.insertLog($">------ Categorias sincronizadas com sucesso! ({listCategorias.Count} registros)", false);
        }

        /// <summary>
        /// Loads categories linked to products that are flagged INCLUIR, are not Adicional, and
        /// whose category status is not EXCLUIDO. It keeps those where the category or any of its
        /// classe, subclasse, grupo or familia rows changed on or after IfoodBLL.DateToSync. The
        /// inner joins drop categories missing any hierarchy level, and the result has one row per
        /// product, so a category can repeat.
        /// </summary>
        public static List<Classificacao_Mercadologica> listClassMercAtualizadasForIfood(List<string> listCodigoProdutoIgnorado)
        {
            Classificacao_MercadologicaDAL db = new Classificacao_MercadologicaDAL();
            db.tbl.ProdutoDR = new ProdutoCoreDR();

            db.select = db.tbl.allFields() + ", " + db.tbl.ClasseDR.allFields() + ", " + db.tbl.SubclasseDR.allFields() + ", " + db.tbl.GrupoDR.allFields() + ", " + db.tbl.FamiliaDR.allFields();
            db.join = $@"
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide, db.tbl.TABLE_ALIAS)}
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ClasseDR.TABLE_ALIAS, () => db.tbl.ClasseId, () => db.tbl.ClasseDR.Codigo)}
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.SubclasseDR.TABLE_ALIAS, () => db.tbl.SubclasseId, () => db.tbl.SubclasseDR.Codigo)}
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.GrupoDR.TABLE_ALIAS, () => db.tbl.GrupoId, () => db.tbl.GrupoDR.Codigo)}
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FamiliaDR.TABLE_ALIAS, () => db.tbl.FamiliaId, () => db.tbl.FamiliaDR.Codigo)}
                        ";

            db.where = $@"({SqlFilter.equal(() => db.tbl.ProdutoDR.SincronizarIfood)} AND 
                          {SqlFilter.equal(() => db.tbl.ProdutoDR.Adicional)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}) AND 
                          ({SqlFilter.greaterEqual(() => db.tbl.DataAlteracao)} OR 
                          {SqlFilter.greaterEqual(() => db.tbl.ClasseDR.DataAlteracao)} OR 
                          {SqlFilter.greaterEqual(() => db.tbl.SubclasseDR.DataAlteracao)} OR 
                          {SqlFilter.greaterEqual(() => db.tbl.GrupoDR.DataAlteracao)} OR
                          {SqlFilter.greaterEqual(() => db.tbl.FamiliaDR.DataAlteracao)})";

            // The exclusion filter is added only when there are codes to exclude.
            if (listCodigoProdutoIgnorado.Any())
                db.where += $" AND {SqlFilter.notInForString(() => db.tbl.ProdutoDR.Codigo, listCodigoProdutoIgnorado)}";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.SincronizarIfood), System.Data.SqlDbType.Int, Produto.SINCRONIZAR_IFOOD.INCLUIR.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Adicional), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),

                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, IfoodBLL.DateToSync),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseDR.DataAlteracao), System.Data.SqlDbType.DateTime, IfoodBLL.DateToSync),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SubclasseDR.DataAlteracao), System.Data.SqlDbType.DateTime, IfoodBLL.DateToSync),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.GrupoDR.DataAlteracao), System.Data.SqlDbType.DateTime, IfoodBLL.DateToSync),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FamiliaDR.DataAlteracao), System.Data.SqlDbType.DateTime, IfoodBLL.DateToSync)
            };

            return db.listJoinWithoutFoto();
        }

        /// <summary>
        /// Writes only the IdIfood column of the row whose Ide matches; both values are passed as
        /// uniqueidentifier parameters.
        /// </summary>
        public static void updateIdIfood(Classificacao_Mercadologica obj)
        {
            Classificacao_MercadologicaDAL db = new Classificacao_MercadologicaDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.IdIfood) ?? "";

            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide)})";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdIfood), System.Data.SqlDbType.UniqueIdentifier, obj.IdIfood),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };

            db.updateField();
        }

        private static List<CategoriaResponse> listCategoria() => new CategoriaProvider().listCategoria();

        /// <summary>
        /// A failure whose message contains 404 is ignored, so a category missing on iFood does not
        /// stop the sync; every other failure is rethrown.
        /// </summary>
        private static void updateCategoria(Classificacao_Mercadologica categoria)
        {
            try
            {
                CategoriaRequest categoriaRequest = new CategoriaRequest().createRequestForUpdate(categoria);
                new CategoriaProvider().putCategoria(categoriaRequest);
            }
            catch (Exception e)
            {
                if (!e.getExceptionMessage().Contains("404"))
                    throw;
            }
        }

        private static void insertCategoria(Classificacao_Mercadologica categoria)
        {
            CategoriaRequest categoriaRequest = new CategoriaRequest().createRequestForInsert(categoria);
            new CategoriaProvider().postCategoria(categoriaRequest);
        }

        /// <summary>
        /// Returns an empty list instead of null when the response has no skus.
        /// </summary>
        public static List<ProdutoResponse> listItensByCategoria(CategoriaResponse category)
        {
            return new CategoriaProvider().listItensByCategoria(category.id.ToString()).skus ?? new List<ProdutoResponse>();
        }

        /// <summary>
        /// Makes one request for the category list and then one per category, so n categories cost
        /// n + 1 calls; the categories are returned with skus filled in.
        /// </summary>
        public static List<CategoriaResponse> listCardapio()
        {
            List<CategoriaResponse> categories = listCategoria();

            foreach (var category in categories)
                category.skus = listItensByCategoria(category);

            return categories;
        }
    }
}
