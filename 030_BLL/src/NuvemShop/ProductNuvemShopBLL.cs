using ApiNuvemShop.Exceptions;
using ApiNuvemShop.Provider;
using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ProdutoNuvemShopViewModel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.NuvemShop
{
    /// <summary>
    /// Products of the chosen price table in the store: a parent (variant type) or plain product
    /// is a store product, and the children of a parent are its variants.
    /// </summary>
    public class ProductNuvemShopBLL
    {
        public static int totalEnviados = 0;

        /// <summary>
        /// Parents and plain products go first, so the children then find their parent's store id.
        /// A failing product is logged and the rest still go.
        /// </summary>
        public static void sendProducts(Guid ideTabelaPreco)
        {
            totalEnviados = 0;
            var produtos = ProdutoBLL.listProdutosForNuvemShopSync(ideTabelaPreco);

            foreach (var produto in produtos.Where(i => i.ProdutoVariacao.ProdutoVariante__Ide.isEmpty()))
                send(produto, () => sendProduct(produto));

            foreach (var produto in produtos.Where(i => i.ProdutoVariacao.ProdutoVariante__Ide.isNotEmpty()))
                send(produto, () =>
                {
                    produto.IdProdutoPaiNuvemShop = ProdutoBLL.getIdPaiNuvemShopByProdutoIde(produto.ProdutoIde);
                    if (produto.IdProdutoPaiNuvemShop.isZero())
                        throw new Util.Exceptions.ExceptionFP("O produto pai da variação ainda não foi enviado.");
                    produto.IdNuvemShop = produto.IdProdutoPaiNuvemShop;
                    ProductVariantNuvemShopBLL.sendVariantProductNuvemShop(produto);
                });

            NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}> Produtos enviados: {totalEnviados} {Environment.NewLine}";
        }

        static void send(ProdutoNuvemShopViewModel produto, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}>------ Erro: Falha ao enviar o produto {produto.CodigoPrincipal} - {produto.Nome}: {ex.getExceptionMessage()} {Environment.NewLine}";
                NuvemShopBLL.errorHistory += $">------ Erro: Falha ao enviar o produto {produto.CodigoPrincipal} - {produto.Nome}: {ex.getExceptionMessage()} {Environment.NewLine}";
            }
            finally
            {
                NuvemShopBLL.worker.ReportProgress(10);
            }
        }

        /// <summary>
        /// Creates or updates the store product under its deepest category. A plain product is its
        /// own variant, sent right after (price and stock live there); a parent only gets its
        /// photos, its variations come with the children.
        /// </summary>
        static void sendProduct(ProdutoNuvemShopViewModel produto)
        {
            var categorias = produto.ClassificacaoMercadologica.IdNuvemShop.isGreaterThanZero() ? new List<long> { produto.ClassificacaoMercadologica.IdNuvemShop } : new List<long>();
            var request = ProductSaveRequest.fillForSave(produto, categorias);
            ProductResponse response = produto.IdNuvemShop.isZero() ? new ProductProvider().postProduct(request) : new ProductProvider().putProduct(request);

            produto.IdNuvemShop = produto.IdProdutoPaiNuvemShop = response.Id;
            if (produto.IdVariacaoNuvemShop.isZero() && response.variants != null && response.variants.Any() && produto.isNotProdutoVarianteNuvemShop())
                produto.IdVariacaoNuvemShop = response.variants.First().Id;
            updateFieldsProdutoNuvemShop(produto);

            if (produto.isProdutoVariantNuvemShop())
            {
                ProductVariantNuvemShopBLL.sendVariantFotos(produto.Fotos, produto, produto.IdNuvemShop);
                totalEnviados++;
            }
            else
                ProductVariantNuvemShopBLL.sendVariantProductNuvemShop(produto);
        }

        /// <summary>
        /// Products taken out of the sync leave the store: a parent or plain product is deleted
        /// with its photos, a child only as its parent's variant. One already gone (404) counts as
        /// deleted; the local store ids are then reset.
        /// </summary>
        public static void deleteProducts(Guid ideTabelaPreco)
        {
            foreach (var produto in ProdutoBLL.listProdutosNuvemShopToDelete(ideTabelaPreco))
            {
                try
                {
                    try
                    {
                        if (produto.isProdutoVariantNuvemShop() || produto.IdProdutoPaiNuvemShop.isZero())
                            new ProductProvider().deleteProduct(produto.IdNuvemShop);
                        else
                            new ProductVariantProvider().deleteVariant(ProductVariantRequest.fillForSave(produto));
                    }
                    catch (ApiRequestException ex) when (ex.HTTPStatusCode.Equals(System.Net.HttpStatusCode.NotFound.toInt())) { }

                    produto.IdNuvemShop = produto.IdVariacaoNuvemShop = 0;
                    updateFieldsProdutoNuvemShop(produto);
                    foreach (Foto foto in produto.Fotos.Where(i => i.IdNuvemShop.isNotZero()))
                    {
                        foto.IdNuvemShop = 0;
                        updateFieldsFotoNuvemShop(foto);
                    }
                }
                catch (Exception ex)
                {
                    NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}>------ Erro: Falha ao apagar o produto {produto.CodigoPrincipal}: {ex.getExceptionMessage()} {Environment.NewLine}";
                    NuvemShopBLL.errorHistory += $">------ Erro: Falha ao apagar o produto {produto.CodigoPrincipal}: {ex.getExceptionMessage()} {Environment.NewLine}";
                }
                finally
                {
                    NuvemShopBLL.worker.ReportProgress(10);
                }
            }
        }

        /// <summary>
        /// Writes only the product's two store ids.
        /// </summary>
        public static void updateFieldsProdutoNuvemShop(ProdutoNuvemShopViewModel produto)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.IdNuvemShop)},
                          {SqlFilter.equalOnlyField(() => db.tbl.IdVariantNuvemShop)}";
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, produto.IdNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdVariantNuvemShop), System.Data.SqlDbType.BigInt, produto.IdVariacaoNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produto.ProdutoIde)
            };
            db.updateField();
        }

        /// <summary>
        /// Writes only the photo's store id, which the photo's own update leaves alone.
        /// </summary>
        public static void updateFieldsFotoNuvemShop(Foto foto)
        {
            FotoDAL db = new FotoDAL();
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.IdNuvemShop)}";
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, foto.IdNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, foto.Ide)
            };
            db.updateField();
        }
    }
}
