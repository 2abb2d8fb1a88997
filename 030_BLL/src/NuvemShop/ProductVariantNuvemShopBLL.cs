/*
 * Sends one product variation to NuvemShop. Its photos are synced under the parent product first,
 * then the variation names are collected. The variant is then created or updated through the API,
 * and the returned id is written back and persisted through ProductNuvemShopBLL, which also counts
 * it in totalEnviados. Photo failures are logged to NuvemShopBLL.logHistory and do not stop the
 * variant; variant failures propagate to the caller. The last two methods clear a variation's
 * NuvemShop ids and sync flag and write only those columns to the database.
 */
using ApiNuvemShop.Provider;
using ApiNuvemShop.Request;
using DAL;
using Entity;
using System.Collections.Generic;
using DALCore.Databases.SqlRecords;
using System;
using DAL.DataRecords;
using System.Linq;
using System.Data.SqlClient;
using Entity.Models.View.ProdutoNuvemShopViewModel;
using Entity.Enumerators.BridgeEnumerators.NuvemShopEnumerators;
using Util.Extensions;

namespace BLL.NuvemShop
{
    public class ProductVariantNuvemShopBLL
    {
        public static void sendVariantProductNuvemShop(ProdutoNuvemShopViewModel produtoVariacao)
        {
            sendVariantFotos(produtoVariacao.Fotos, produtoVariacao, produtoVariacao.IdProdutoPaiNuvemShop);
            produtoVariacao.Variacoes = getlistNomeVariacoes(produtoVariacao);
            ApiNuvemShop.Response.ProductVariantResponse productVariantResponse = new ApiNuvemShop.Response.ProductVariantResponse();
            // An IdVariacaoNuvemShop of zero means the variant is new and is posted; otherwise it
            // is put. Either way, the response id replaces the stored one.
            productVariantResponse = produtoVariacao.IdVariacaoNuvemShop.isZero() ? new ProductVariantProvider().postVariant(ProductVariantRequest.fillForSave(produtoVariacao)) : new ProductVariantProvider().putVariant(ProductVariantRequest.fillForSave(produtoVariacao));
            produtoVariacao.IdVariacaoNuvemShop = productVariantResponse.Id.toLong();
            ProductNuvemShopBLL.updateFieldsProdutoNuvemShop(produtoVariacao);
            ProductNuvemShopBLL.totalEnviados++;
        }
        public static void sendVariantFotos(List<Foto> fotos, ProdutoNuvemShopViewModel produto, long idPaiNuvemShop)
        {
            // Only photos changed after the bridge's last sync, or never sent (IdNuvemShop zero),
            // are processed. For example, an older photo that already has an id is skipped.
            foreach (Foto foto in fotos.Where(i => i.DataAlteracao > Login.get.Bridge.NuvemShopLastSync || i.IdNuvemShop.isZero()))
            {
                try
                {
                    ApiNuvemShop.Response.ProductImageResponse productImageResponse = new ApiNuvemShop.Response.ProductImageResponse();

                    // A photo that is not deleted, on a product marked for sync, is posted or put.
                    // Otherwise, a photo with a remote id is deleted remotely and its id reset to
                    // 0, and a photo without one is left alone.
                    if (foto.Status.isNotApagado() && produto.SincronizarNuvemShop)
                    {
                        productImageResponse = foto.IdNuvemShop.isZero() ? new ProductImageProvider().postImage(ProductImageRequest.fillForSave(foto, idPaiNuvemShop, true))
                            : new ProductImageProvider().putImage(ProductImageRequest.fillForSave(foto, idPaiNuvemShop, true));

                        foto.IdNuvemShop = productImageResponse.Id;

                        ProductNuvemShopBLL.updateFieldsFotoNuvemShop(foto);
                    }
                    else if (foto.IdNuvemShop.isNotZero())
                    {
                        new ProductImageProvider().deleteImage(ProductImageRequest.fillForSave(foto, idPaiNuvemShop, true));

                        foto.IdNuvemShop = 0;

                        ProductNuvemShopBLL.updateFieldsFotoNuvemShop(foto);
                    }
                }
                catch (Exception err)
                {
                    // Each photo has its own try, so a failure is logged with that photo's Ide and
                    // the loop moves on to the next photo.
                    NuvemShopBLL.logHistory += $"Erro ao tentar enviar a foto ide: {foto.Ide} {err.getExceptionMessage()} {Environment.NewLine}";
                }
            }
        }

        /// <summary>
        /// Names are added in slot order 1, 2, 3, skipping any slot whose id is empty. For example,
        /// with only slots 1 and 3 set, two names are returned.
        /// </summary>
        public static List<string> getlistNomeVariacoes(ProdutoNuvemShopViewModel produtoVariacao)
        {
            List<string> nomesProdutos = new List<string>();
            if (produtoVariacao.ProdutoVariacao.Variacao1__Ide.isNotEmpty())
                nomesProdutos.Add(produtoVariacao.ProdutoVariacao.Variacao1.Nome);
            if (produtoVariacao.ProdutoVariacao.Variacao2__Ide.isNotEmpty())
                nomesProdutos.Add(produtoVariacao.ProdutoVariacao.Variacao2.Nome);
            if (produtoVariacao.ProdutoVariacao.Variacao3__Ide.isNotEmpty())
                nomesProdutos.Add(produtoVariacao.ProdutoVariacao.Variacao3.Nome);
            return nomesProdutos;
        }

        /// <summary>
        /// Resets both NuvemShop ids of the child product to 0 and turns sync off, then persists
        /// only those fields.
        /// </summary>
        public static void limpaCamposByProdutoVariacao(ProdutoVariacao produto)
        {
            produto.ProdutoFilho.IdNuvemShop = produto.ProdutoFilho.IdVariantNuvemShop = 0;
            produto.ProdutoFilho.SincronizarNuvemShop = false;
            updateFieldsFromProdutoVariacao(produto.ProdutoFilho);
        }

        public static void updateFieldsFromProdutoVariacao(Produto produto)
        {
            ProdutoDAL db = new ProdutoDAL();
            // Only the three NuvemShop columns are updated, filtered by the product's Ide; the
            // other columns of the row are not touched.
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.IdNuvemShop)},
                          {SqlFilter.equalOnlyField(() => db.tbl.IdVariantNuvemShop)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SincronizarNuvemShop)}";
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, produto.IdNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdVariantNuvemShop), System.Data.SqlDbType.BigInt, produto.IdVariantNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizarNuvemShop), System.Data.SqlDbType.Bit, produto.SincronizarNuvemShop)
            };
            db.updateField();
        }
    }
}
