/*
 * Pushes local products and add-ons to the iFood catalog, then writes the iFood ids and sync flags
 * back to the local database. syncProdutos calls syncProduto for each product. Products without an
 * IdIfood are inserted. Products with one get either a full update or an availability-only update,
 * depending on SincronizarIfood. Non-add-on products are then linked to categories, using a menu
 * fetched once per batch. updateProdutoFields re-reads the menu and option groups and matches
 * items by externalCode against the local Codigo. It can only record ids for items already present
 * on iFood, so it is meant to run after the sync.
 */
using ApiIfood.Providers;
using ApiIfood.Requests;
using ApiIfood.Responses;
using BLL.Configs;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ApiIfood;
using DALCore.Databases;
using Entity.Configs;
using Util.Exceptions;
using Util;
using Util.Extensions;
using System.Security.Cryptography;

namespace BLL.Ifood
{
    public class ProdutoIfoodBLL
    {
        #region Sync

        /// <summary>
        /// An empty list is logged and returns before the menu is requested. Otherwise the menu is
        /// fetched once and shared by every category-link call in the loop.
        /// </summary>
        public static void syncProdutos(List<Produto> listProdutos)
        {
            IfoodBLL.insertLog("> Iniciando cydaro Produtos e Adicionais...", true, false);

            if (!listProdutos.Any())
            {
                IfoodBLL.insertLog(">------ Não foram encontrados registros para serem sincronizados.", false, false);
                return;
            }

            List<CategoriaResponse> listCategoriaResponse = CategoriaIfoodBLL.listCardapio();

            foreach (Produto produto in listProdutos)
            {
                syncProduto(produto);

                //--> CategoriaLinks
                if (!produto.Adicional)
                    CategoriaLinkIfoodBLL.syncCategoriaLink(listCategoriaResponse, produto);
            }

            IfoodBLL.insertLog($@">------ Produtos e Adicionais sincronizados com sucesso! ({listProdutos.Count} registros)", false, false);
        }

        /// <summary>
        /// A product with no IdIfood is posted as new. If it has a main photo (FotoPrincipal.Ide
        /// set), a second call patches it with the update request, keyed by its Codigo.
        /// </summary>
        public static void syncProduto(Produto produto, bool isAdicional = false)
        {
            try
            {
                if (produto.IdIfood.isEmpty())
                {
                    insertProdutoIfood(new ProdutoRequest().createRequestForInsert(produto));

                    if (produto.FotoPrincipal.Ide.isNotEmpty())
                        updateProdutoIfood(new ProdutoRequest().createRequestForUpdate(produto), produto.Codigo);
                }
                else
                {
                    ProdutoRequest produtoRequest = new ProdutoRequest().createRequestForUpdate(produto);

                    // The INCLUIR flag sends the full update. Any other flag value sends only the
                    // availability taken from the update request.
                    if (produto.SincronizarIfood.Equals(Produto.SINCRONIZAR_IFOOD.INCLUIR.toInt()))
                        updateProdutoIfood(produtoRequest, produto.Codigo);
                    else
                        updateStatusProdutoIfood(new ProdutoRequest().createRequestForAvailabilityUpdate(produtoRequest.availability), produto.Codigo);
                }
            }
            catch (Exception ex)
            {
                // An error whose message mentions 409 or Conflict, such as inserting an item that
                // already exists on iFood, falls back to the same update-or-availability path as
                // an already synced product. Errors raised by that fallback propagate. Every other
                // error is rethrown with throw, which keeps its stack trace.
                if (ex.getExceptionMessage().Contains("409") || ex.getExceptionMessage().Contains("Conflict"))
                {
                    ProdutoRequest produtoRequest = new ProdutoRequest().createRequestForUpdate(produto);

                    if (produto.SincronizarIfood.Equals(Produto.SINCRONIZAR_IFOOD.INCLUIR.toInt()))
                        updateProdutoIfood(produtoRequest, produto.Codigo);
                    else
                        updateStatusProdutoIfood(new ProdutoRequest().createRequestForAvailabilityUpdate(produtoRequest.availability), produto.Codigo);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Returns early only when both lists are empty. Otherwise the menu, every SKU id in it and
        /// their option groups are loaded once, and each product is then matched against them.
        /// </summary>
        public static void updateProdutoFields(List<Produto> listProdutos, List<Adicional> listAdicionais)
        {
            IfoodBLL.insertLog("> Atualizando campos no banco de dados local...", true, false);

            if (!listProdutos.Any() && !listAdicionais.Any())
            {
                IfoodBLL.insertLog(">------ Não foram encontrados registros para serem sincronizados.", false, false);
                return;
            }

            List<CategoriaResponse> listCategoriaResponse = CategoriaIfoodBLL.listCardapio();

            // Collects distinct SKU ids across all categories, with GroupBy plus FirstOrDefault
            // acting as a distinct. For example, categories holding [a, b] and [b, c] give [a, b,
            // c].
            List<string> listCodItem = listCategoriaResponse.SelectMany(i => i.skus).Select(i => i.id)
                                                                              .GroupBy(i => i).Select(i => i.FirstOrDefault())
                                                                              .ToList();

            List<OptionGroupResponse> listOptionGroupIfoodResponse = OptionGroupIfoodBLL.listAllOptionGroupsFromCodList(listCodItem);

            // The options of all option groups are the add-ons as iFood knows them.
            List<ProdutoResponse> listAdicionaisIfood = listOptionGroupIfoodResponse.SelectMany(i => i.options).ToList();

            foreach (Produto produto in listProdutos)
            {
                // The category is matched by externalCode against the product's
                // Classificacao_Mercadologica__Ide as text. A miss gives an empty
                // CategoriaResponse, so the SKU lookup that follows finds nothing.
                CategoriaResponse selCategoriaIfoodResponse = listCategoriaResponse.FirstOrDefault(i => i.externalCode.Equals(produto.Classificacao_Mercadologica__Ide.ToString())) ?? new CategoriaResponse();

                ProdutoResponse selProdutoIfoodResponse = selCategoriaIfoodResponse.skus.FirstOrDefault(i => i.externalCode.Equals(produto.Codigo)) ?? new ProdutoResponse();

                // Add-ons are matched among the flattened options. Regular products are matched
                // among their category's SKUs.
                if (produto.Adicional)
                {
                    ProdutoResponse selAdicionalIFoodResponse = listAdicionaisIfood.FirstOrDefault(i => i.externalCode.Equals(produto.Codigo)) ?? new ProdutoResponse();

                    // Updates when iFood knows an id the local row lacks, or whenever the flag is
                    // INCLUIR, even if no iFood match was found.
                    if ((produto.IdIfood.isEmpty() && selAdicionalIFoodResponse.id.isNotEmpty()) || produto.SincronizarIfood.Equals(Produto.SINCRONIZAR_IFOOD.INCLUIR.toInt()))
                        updateSyncIfood(produto, selAdicionalIFoodResponse.id);
                }
                else
                {
                    if ((produto.IdIfood.isEmpty() && selProdutoIfoodResponse.id.isNotEmpty()) || produto.SincronizarIfood.Equals(Produto.SINCRONIZAR_IFOOD.INCLUIR.toInt()))
                        updateSyncIfood(produto, selProdutoIfoodResponse.id);
                }
            }

            IfoodBLL.insertLog(">------ Registros atualizados com sucesso!", false, false);
        }

        /// <summary>
        /// Builds a single-row-style update keyed by Codigo, with only the columns that need
        /// changing. IdIfood is written only when it is empty locally. SincronizarIfood is written
        /// only when it is INCLUIR.
        /// </summary>
        private static void updateSyncIfood(Produto produto, string idIfood)
        {
            //--> Caso já tenha sido sincronizado 
            if (produto.IdIfood.isNotEmpty() && !produto.SincronizarIfood.Equals(Produto.SINCRONIZAR_IFOOD.INCLUIR.toInt()))
                return;

            ProdutoDAL db = new ProdutoDAL();
            db.where = $@"({SqlFilter.equalOnlyField(() => db.tbl.Codigo)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, produto.Codigo)
            };

            if (produto.IdIfood.isEmpty())
            {
                // The ?? "" keeps field non-null, so the concatenation below works even when
                // IdIfood is not set.
                db.field = SqlFilter.equalOnlyField(() => db.tbl.IdIfood) ?? "";
                // The iFood id arrives as a string and is stored as a uniqueidentifier.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdIfood), System.Data.SqlDbType.UniqueIdentifier, idIfood.toGuid()));
            }

            if (produto.SincronizarIfood.Equals(Produto.SINCRONIZAR_IFOOD.INCLUIR.toInt()))
            {
                // A comma is added only when IdIfood was already queued. For example, with both
                // conditions true, field becomes the IdIfood assignment, a comma, then the
                // SincronizarIfood assignment, with two matching parameters plus the Codigo one.
                db.field += (db.field.isNotEmpty() ? ", " : string.Empty) + " " + SqlFilter.equalOnlyField(() => db.tbl.SincronizarIfood);
                // A synced product is set back to FAZER_NADA so it is not resent on the next run.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizarIfood), System.Data.SqlDbType.Int, Produto.SINCRONIZAR_IFOOD.FAZER_NADA.toInt()));
            }

            // Executes the update using the field list, where clause and parameters built above.
            db.updateField();
        }

        private static void insertProdutoIfood(ProdutoRequest produtoRequest)
        {
            new ProdutoProvider().postProduto(produtoRequest);
        }

        /// <summary>
        /// Both patch wrappers address the item by the local Codigo, not by the iFood id.
        /// </summary>
        private static void updateProdutoIfood(ProdutoRequest produtoRequest, string codigoProduto)
        {
            new ProdutoProvider().patchProduto(produtoRequest, codigoProduto);
        }
        private static void updateStatusProdutoIfood(ProdutoRequest produtoRequest, string codigoProduto)
        {
            new ProdutoProvider().patchStatusProduto(produtoRequest, codigoProduto);
        }
        #endregion
    }
}
