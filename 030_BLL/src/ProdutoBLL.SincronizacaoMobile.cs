/*
 * Validates a product merge request, copies promotional ("encarte") prices from up to six price
 * tables onto a product, and serves paged product data for mobile sync. The mobile path has three
 * parts. countSyncForMobile and syncProdutosForMobile build queries with the same product filters,
 * the same inner join on the chosen price table and the same optional "changed since last sync"
 * condition. syncProdutosForMobile then maps each row through fillForSyncMobile. That mapper and
 * the page query both read the logged-in branch's code-priority setting, so the code column
 * selected is the one the mapper reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Util;
using Util.Exceptions;
using AutoMapper;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using ConstantManager;
using Util.Extensions;
using Util.Enumerators;
using Newtonsoft.Json;
using ApiGalnoVia.ViewModel;
using ApiWs.InputModel;
using ApiWs.ViewModel;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public partial class ProdutoBLL
    {
        static ProdutoRepository db = new ProdutoRepository();

        #region métodos privados

        /// <summary>
        /// Runs its checks in a fixed order and throws ExceptionFP at the first one that fails. The
        /// permission check for saving on the merge screen runs before any data check.
        /// </summary>
        private static void isValidMesclarProdutos(List<Produto> produtosMesclar, Produto destino)
        {
            PermissionValidatorBLL.valPermissao(Tela.MesclarProduto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

            // A destination with an empty Ide counts as not selected, so every later check assumes
            // a real destination.
            if (destino.Ide.isEmpty())
                throw new ExceptionFP("Selecione o produto de destino");

            if (destino.Controlar_Estoque == false)
                throw new ExceptionFP(string.Format("Produto não controla estoque. Produto {0}", destino.getCodigo_PadraoFilial));

            if (produtosMesclar.isEmpty())
                throw new ExceptionFP("Selecione ao menos um produto para mesclar");

            // Products are compared by Ide. One match anywhere in the list rejects the whole merge
            // instead of skipping that item.
            if (produtosMesclar.Exists(i => i.Ide.Equals(destino.Ide)))
                throw new ExceptionFP("Produto destino se encontra na lista de produtos a mesclar. Por favor, remova-o");

            // One product that fails the production-order stock rule is enough to reject the
            // entire list.
            if (produtosMesclar.Exists(i => ProdutoComposicaoBLL.isFabricadoNotComBaixaEstoqueViaOrdemProducao(i)))
                throw new ExceptionFP("Só é possível incluir produtos fabricados que possuem baixa por ordem de produção");
        }

        /// <summary>
        /// For each of the six tables whose Ide is not empty, copies the promo price, start and end
        /// from p's price row for that table into the matching numbered fields. For example, with
        /// tp1 set and tp3 empty, slot 1 is updated and slot 3 keeps whatever it held.
        /// </summary>
        internal static void setValoresEncarte(Produto p, TabelaPreco tp1, TabelaPreco tp2, TabelaPreco tp3, TabelaPreco tp4, TabelaPreco tp5, TabelaPreco tp6)
        {
            if (tp1.Ide.isNotEmpty())
            {
                // When p has no price row for this table, a fresh ProdutoPreco supplies the
                // values. The slot is then overwritten with that object's defaults rather than
                // left as it was.
                var precoCompleto = p.Precos.Find(i => i.TabelaPreco__Ide.Equals(tp1.Ide)) ?? new ProdutoPreco();
                p.Preco1Encarte = precoCompleto.PrecoEncarte;
                p.DataInicio1Encarte = precoCompleto.EncarteInicio;
                p.DataFim1Encarte = precoCompleto.EncarteFim;
            }
            if (tp2.Ide.isNotEmpty())
            {
                var precoCompleto = p.Precos.Find(i => i.TabelaPreco__Ide.Equals(tp2.Ide)) ?? new ProdutoPreco();
                p.Preco2Encarte = precoCompleto.PrecoEncarte;
                p.DataInicio2Encarte = precoCompleto.EncarteInicio;
                p.DataFim2Encarte = precoCompleto.EncarteFim;
            }
            if (tp3.Ide.isNotEmpty())
            {
                var precoCompleto = p.Precos.Find(i => i.TabelaPreco__Ide.Equals(tp3.Ide)) ?? new ProdutoPreco();
                p.Preco3Encarte = precoCompleto.PrecoEncarte;
                p.DataInicio3Encarte = precoCompleto.EncarteInicio;
                p.DataFim3Encarte = precoCompleto.EncarteFim;
            }
            if (tp4.Ide.isNotEmpty())
            {
                var precoCompleto = p.Precos.Find(i => i.TabelaPreco__Ide.Equals(tp4.Ide)) ?? new ProdutoPreco();
                p.Preco4Encarte = precoCompleto.PrecoEncarte;
                p.DataInicio4Encarte = precoCompleto.EncarteInicio;
                p.DataFim4Encarte = precoCompleto.EncarteFim;
            }
            if (tp5.Ide.isNotEmpty())
            {
                var precoCompleto = p.Precos.Find(i => i.TabelaPreco__Ide.Equals(tp5.Ide)) ?? new ProdutoPreco();
                p.Preco5Encarte = precoCompleto.PrecoEncarte;
                p.DataInicio5Encarte = precoCompleto.EncarteInicio;
                p.DataFim5Encarte = precoCompleto.EncarteFim;
            }
            if (tp6.Ide.isNotEmpty())
            {
                var precoCompleto = p.Precos.Find(i => i.TabelaPreco__Ide.Equals(tp6.Ide)) ?? new ProdutoPreco();
                p.Preco6Encarte = precoCompleto.PrecoEncarte;
                p.DataInicio6Encarte = precoCompleto.EncarteInicio;
                p.DataFim6Encarte = precoCompleto.EncarteFim;
            }
        }
        #endregion

        #region Mobile

        /// <summary>
        /// Counts the rows the sync query would return for the same input, using the same filters
        /// and joins but without paging or photo data.
        /// </summary>
        public static int countSyncForMobile(ProdutoSettingSyncForMobileInputModel inputModel)
        {
            ProdutoDAL db = new ProdutoDAL();
            // Keeps products whose status differs from the value built from -1, whose type is not
            // grade, variant or service, and that are neither kits nor combined. The parameters
            // below supply each value by the same generated name.
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                       " + SqlFilter.notInForString(() => db.tbl.Tipo, Produto.getTipoGradeOuVarianteOuServico) + @" AND
                       " + SqlFilter.equal(() => db.tbl.UtilizaKit) + @" AND
                       " + SqlFilter.equal(() => db.tbl.Combinado);
            // The price-table condition sits in the inner join's ON clause, so only products with
            // a price row in inputModel.TabelaPreco__Ide are counted.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide, db.tbl.TABLE_ALIAS) + $@"
                        AND " + SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((Registro.Status)(-1)).toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, inputModel.TabelaPreco__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.UtilizaKit), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Combinado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.Status), SqlDbType.Int, ((Registro.Status)(-1)).toInt())
            };
            // Incremental mode applies only when DataUltimaSync converts to a non-default date. A
            // product then qualifies if either its own row or its price row changed at or after
            // that moment. So a price edit alone brings the product back even when the product row
            // is untouched.
            if (inputModel.DataUltimaSync.toDateTime().isNotDefaultDate())
            {
                db.where += " AND (" + SqlFilter.greaterEqual(() => db.tbl.Ultima_Alteracao) + @" OR
                                     " + SqlFilter.greaterEqual(() => db.tbl.ProdutoPrecoDR.DataAlteracao) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, inputModel.DataUltimaSync.toDateTime()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.DataAlteracao), SqlDbType.DateTime, inputModel.DataUltimaSync.toDateTime()));
            }
            return db.countJoin();
        }

        /// <summary>
        /// Returns one page of products for the mobile app, filtered exactly like
        /// countSyncForMobile, plus the price in the chosen table, an optional main photo and one
        /// product code.
        /// </summary>
        public static List<ProdutoSyncForMobileViewModel> syncProdutosForMobile(ProdutoSettingSyncForMobileInputModel inputModel)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.tbl.tipoCodigoPrioritario = string.Empty;
            db.select = SqlField.get(() => db.tbl.Ide) + @",
                        " + SqlField.get(() => db.tbl.Nome) + @",
                        " + SqlField.get(() => db.tbl.Codigo_EAN) + @",
                        " + SqlField.get(() => db.tbl.Qtde_Decimal) + @",
                        " + SqlField.get(() => db.tbl.Inativo) + @",
                        " + SqlField.get(() => db.tbl.ProdutoPrecoDR.Preco) + @",
                        " + SqlField.get(() => db.tbl.FotoDR.Imagem) + @",
                        " + SqlField.get(() => db.tbl.FotoDR.FotoUrl) + @"
                        ";
            // The price join is INNER, so a product with no price row in the chosen table is left
            // out of the page, as in the count query; the photo join is LEFT, so a product with no
            // active main photo still comes, without a photo.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide, db.tbl.TABLE_ALIAS) + $@"
                        AND " + SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide) + $@"
                      " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.FotoDR.TABLE_ALIAS, () => db.tbl.Foto__RelacionadoIde, () => db.tbl.FotoDR.RelacionadoIde, "") + $@"
                        AND " + SqlFilter.equal(() => db.tbl.FotoDR.Principal) + $@"
                        AND " + SqlFilter.notEqual(() => db.tbl.FotoDR.Status) + $@"
                        ";
            // The same filter as the count query. Changing one without the other makes the count
            // disagree with the pages.
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                       " + SqlFilter.notInForString(() => db.tbl.Tipo, Produto.getTipoGradeOuVarianteOuServico) + @" AND
                       " + SqlFilter.equal(() => db.tbl.UtilizaKit) + @" AND
                       " + SqlFilter.equal(() => db.tbl.Combinado);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((Registro.Status)(-1)).toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, inputModel.TabelaPreco__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.UtilizaKit), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Combinado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FotoDR.Principal), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FotoDR.Status), SqlDbType.Int, ((Registro.Status)(-1)).toInt()),
            };
            // The same incremental condition as the count, bound to the same DataUltimaSync value
            // for both columns.
            if (inputModel.DataUltimaSync.toDateTime().isNotDefaultDate())
            {
                db.where += @" AND (" + SqlFilter.greaterEqual(() => db.tbl.Ultima_Alteracao) + @" OR
                                     " + SqlFilter.greaterEqual(() => db.tbl.ProdutoPrecoDR.DataAlteracao) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, inputModel.DataUltimaSync.toDateTime()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.DataAlteracao), SqlDbType.DateTime, inputModel.DataUltimaSync.toDateTime()));
            }

            // Adds exactly one code column, chosen by the branch's priority setting.
            // fillForSyncMobile tests the same settings in the same order. If either method
            // changes its branches, the mapper could read a column this select did not include.
            if (Login.@get.Filial.isPriorizarCodigoFabricante1())
            {
                db.select += "," + SqlField.get(() => db.tbl.Codigo_Fabricante1);
            } else if (Login.@get.Filial.isPriorizarCodigoFabricante2())
            {
                db.select += "," + SqlField.get(() => db.tbl.Codigo_Fabricante2);
            } else
            {
                db.select += "," + SqlField.get(() => db.tbl.Codigo);
            }

            // Skip and Take are applied over products ordered by their last change, oldest first.
            // A client can page forward by raising Skip by Take each call.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ultima_Alteracao);
            db.skip = inputModel.Skip;
            db.take = inputModel.Take;
            // Each data-reader row is turned into a view model by fillForSyncMobile, using the
            // same ProdutoDR whose fields built the select.
            return db.listJoinOrderByPagination(db.tbl.buildIndexForSyncMobile, (SqlDataReader dr) =>
            {
                return fillForSyncMobile(db.tbl, dr);
            });
        }

        /// <summary>
        /// Reads one reader row into a ProdutoSyncForMobileViewModel, using the ProdutoDR fields as
        /// column keys. It expects the row to come from the select built in syncProdutosForMobile.
        /// </summary>
        public static ProdutoSyncForMobileViewModel fillForSyncMobile(ProdutoDR tbl, SqlDataReader dr)
        {
            ProdutoSyncForMobileViewModel pViewModel = new ProdutoSyncForMobileViewModel();
            pViewModel.Ide = dr.toGuid(tbl.Ide);
            pViewModel.Nome = dr.toString(tbl.Nome);
            pViewModel.Ean = dr.toString(tbl.Codigo_EAN);
            pViewModel.QtdeDecimal = dr.toInt(tbl.Qtde_Decimal);
            pViewModel.Inativo = dr.toBool(tbl.Inativo);
            pViewModel.Preco = dr.toDecimal(tbl.ProdutoPrecoDR.Preco);

            // Fills CodigoPrincipal from whichever code column the page query selected for the
            // current branch: manufacturer code 1, manufacturer code 2, or the plain code.
            if (Login.@get.Filial.isPriorizarCodigoFabricante1())
                pViewModel.CodigoPrincipal = dr.toString(tbl.Codigo_Fabricante1);
            else if (Login.@get.Filial.isPriorizarCodigoFabricante2())
                pViewModel.CodigoPrincipal = dr.toString(tbl.Codigo_Fabricante2);
            else
                pViewModel.CodigoPrincipal = dr.toString(tbl.Codigo);

            // Stored image bytes take precedence and are sent as a Base64 string. Only when no
            // bytes exist is the photo URL used. With neither, or with no matching photo from the
            // left join, Foto is not assigned.
            byte[] foto = dr.toByteArray(tbl.FotoDR.Imagem);
            if (foto.isNotEmpty())
                pViewModel.Foto = Tool.convertBytesInStringBase64(foto);
            else if (dr.toString(tbl.FotoDR.FotoUrl).isNotEmpty())
                pViewModel.Foto = dr.toString(tbl.FotoDR.FotoUrl);

            return pViewModel;
        }

        #endregion
    }
}
