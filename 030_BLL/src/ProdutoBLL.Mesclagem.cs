/*
 * Product data operations. One bulk-updates the promotion type of products in a promotional
 * campaign. One lists products for the gourmet view by mercadological classification and price
 * table. Two write external-store ids on one product. One merges several products into a
 * destination product by moving their stock per branch. Each query method builds its own
 * ProdutoDAL, fills its SQL fragments and named parameters, then calls one DAL execute method. The
 * merge builds all stock movements in memory first, then applies them and the optional flag
 * changes inside one DbHelper transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Models.View;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Drawing.Imaging;
using static DALCore.Databases.DbHelper;
using DevExpress.Mvvm.Native;
using DALCore.DataRecords;
using Zen.Barcode;
using System.Linq.Expressions;
using System.Web.Management;
using System.Windows.Forms;
using Entity.Models.View.ProdutoViewModel;
using System.Data;
using System.Data.SqlClient;
using TextBox = System.Windows.Controls.TextBox;
using ApiImendes;
using Filial = Entity.Filial;
using System.Web.UI.WebControls;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Sets Tipo_Promocao and Ultima_Alteracao on products joined to a non-deleted promotion
        /// row of the campaign. Products that already hold the requested type are skipped, so their
        /// Ultima_Alteracao stays unchanged; with tipoPromocao 2, a product already at 2 is not
        /// touched.
        /// </summary>
        internal static void saveOnlyTipoPromocaoByCampanhaPromocional(Guid campanhaPromocionalIde, int tipoPromocao)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Tipo_Promocao) + ",\r\n" +
                       "                          " + SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao);
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoPromocaoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPromocaoDR.Produto__Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.notEqualOnlyField(() => db.tbl.Tipo_Promocao, alias: "diferente") + $"\r\n" +
                       $"                      AND {SqlFilter.equal(() => db.tbl.ProdutoPromocaoDR.CampanhaPromocional__Ide)}\r\n" +
                       $"                      AND {SqlFilter.notEqual(() => db.tbl.ProdutoPromocaoDR.Status)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Promocao), SqlDbType.Int, tipoPromocao));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, DateTime.Now));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Promocao, aliasParameter: "diferente"), SqlDbType.Int, tipoPromocao));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPromocaoDR.CampanhaPromocional__Ide), SqlDbType.UniqueIdentifier, campanhaPromocionalIde));
            // Excludes promotion rows whose status is EXCLUIDO, so deleted campaign links do not
            // change products.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPromocaoDR.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()));

            db.updateFieldFromJoin();
        }

        /// <summary>
        /// An empty classification Guid returns an empty list without querying. The joins keep only
        /// products that have a price row in the given table and an active principal photo. Their
        /// classification must also pass the branch filter.
        /// </summary>
        public static List<ProdutoGourmetPorClassificacaoMercadologicaViewModel> listProdutosGourmetByClassificacaoMercadologica(Guid ideClassificacaoMercadologica, Guid ideTabelaPreco, bool hideCombinadoAndKit)
        {
            if (ideClassificacaoMercadologica.isEmpty())
                return new List<ProdutoGourmetPorClassificacaoMercadologicaViewModel>();


            ProdutoDAL db = new ProdutoDAL();
            db.select = $"{SqlField.get(() => db.tbl.Ide)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.Codigo)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.Nome)},                           \r\n" +
                        $"           {SqlField.get(() => db.tbl.UtilizaKit)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.Combinado)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.Qtde_Decimal)},                           \r\n" +
                        $"           {SqlField.get(() => db.tbl.Venda_Por_Preco)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.ProdutoPrecoDR.Preco)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.FotoDR.Imagem)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.ProdutoPrecoDR.EncarteInicio)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.ProdutoPrecoDR.EncarteFim)},\r\n" +
                        $"           {SqlField.get(() => db.tbl.ProdutoPrecoDR.PrecoEncarte)}";
            // The photo join matches on Principal and a non-deleted status, so a product without
            // an active principal photo drops out of the result.
            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoPrecoDR.Produto__Ide, () => db.tbl.Ide, db.tbl.TABLE_ALIAS)}\r\n" +
                        $"         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FotoDR.TABLE_ALIAS, () => db.tbl.FotoDR.RelacionadoIde, () => db.tbl.Foto__RelacionadoIde)} AND {SqlFilter.equal(() => db.tbl.FotoDR.Principal)} AND {SqlFilter.notEqual(() => db.tbl.FotoDR.Status)}\r\n" +
                        $"         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Classificacao_MercadologicaDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaDR.Ide, () => db.tbl.Classificacao_Mercadologica__Ide)}";
            db.where = $"{SqlFilter.equal(() => db.tbl.Classificacao_Mercadologica__Ide)} AND\r\n" +
                        $"          {SqlFilter.equal(() => db.tbl.Tipo)} AND\r\n" +
                        $"          {SqlFilter.equal(() => db.tbl.Inativo)} AND\r\n" +
                        $"          {SqlFilter.equal(() => db.tbl.Insumo)} AND\r\n" +
                        $"          {SqlFilter.notEqual(() => db.tbl.Status)} AND\r\n" +
                        $"          {SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)} AND\r\n" +
                        $"          {SqlFilter.notEqual(() => db.tbl.ProdutoPrecoDR.Status)} AND\r\n" +
                        $"          {SqlFilter.inForInt(() => db.tbl.Classificacao_MercadologicaDR.Filial, Classificacao_Mercadologica.getFiltroFilial())}";

            // Adds the sector filter only when the logged-in user's gourmet sectors hold at least
            // one non-empty Guid; a null list or a list of only empty Guids leaves sectors
            // unfiltered.
            if (Entity.Login.get.Gourmet.Setores?.Any(i => i.isNotEquals(Guid.Empty)) == true)
            {
                db.where += $" AND {SqlFilter.inForGuid(() => db.tbl.Classificacao_MercadologicaDR.Setor__Ide, Classificacao_Mercadologica.getFiltroSetor())}";
            }

            // Replaces the parameter list, so any parameter added conditionally must come after
            // this point. The last two entries feed the photo join conditions, not the WHERE.
            db.param = new()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_Mercadologica__Ide), SqlDbType.UniqueIdentifier, ideClassificacaoMercadologica),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Produto.TIPO.PRODUTO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Insumo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, ideTabelaPreco),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FotoDR.Principal), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FotoDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };

            // Hiding kits and combos also excludes manufactured items. The composition is joined
            // LEFT, so products with no composition row stay listed.
            if (hideCombinadoAndKit)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.UtilizaKit)}\r\n" +
                            $"            AND {SqlFilter.equal(() => db.tbl.Combinado)}\r\n" +
                            $"            AND {SqlFilter.equal(() => db.tbl.Fabricado)}";
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoComposicaoDR.TABLE_ALIAS, () => db.tbl.ProdutoComposicaoDR.Produto__Ide, () => db.tbl.Ide);

                // These three parameters pair with the filters appended just above; they exist
                // only when hideCombinadoAndKit is true.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UtilizaKit), SqlDbType.Bit, false));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Combinado), SqlDbType.Bit, false));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fabricado), SqlDbType.Bit, false));
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";

            // The two delegates from the data record map each joined row into the gourmet view
            // model.
            return db.listJoinOrderBy(db.tbl.buildIndexJoinForGourmetView, db.tbl.fillForGourmetView);
        }

        /// <summary>
        /// Writes only IdNuvemShop on the product whose Ide matches; no other column is changed.
        /// </summary>
        public static void updateIdNuvemShop(Guid produtoIde, long idNuvemShop)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.IdNuvemShop) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), SqlDbType.BigInt, idNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, produtoIde)
            };
            db.updateField();
        }

        /// <summary>
        /// Same single-column pattern as updateIdNuvemShop, but targets IdVariantNuvemShop.
        /// </summary>
        public static void updateIdVariantNuvemShop(Guid produtoIde, long idVariacaoNuvemShop)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.IdVariantNuvemShop) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdVariantNuvemShop), SqlDbType.BigInt, idVariacaoNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, produtoIde)
            };
            db.updateField();
        }

        /// <summary>
        /// For each active branch, zeroes every source product through a simple count and adds
        /// their summed stock to the destination through a count of the type given by efetivacao.
        /// With A=5 and B=3, the destination gets 8. If ignoreEstoqueNegativo is set and B=-2, B is
        /// neither zeroed nor summed, so the destination gets 5; without the flag it gets 3.
        /// </summary>
        public static void mesclarProdutosTransaction(List<Produto> produtosMesclar, Produto destino, bool ignoreEstoqueNegativo, bool inativar, bool bloquear, bool bloquearVenda, string efetivacao, bool limparCodigos)
        {
            try
            {
                // Validation runs before any stock is read or any movement is built.
                isValidMesclarProdutos(produtosMesclar, destino);

                CommonVr.setSplashScreenState($"Iniciando mesclagem do produto {destino.getCodigoENome}");

                // Only active branches take part, so stock in inactive branches is left on the
                // source products.
                List<Filial> filiais = FilialBLL.listAllFiliaisAtivas();
                List<Movimento> movimentosContagem = new();
                List<Movimento> movimentosEfetivacao = new();
                foreach (Filial filial in filiais)
                {
                    // Two movements per branch: one removes the sources' stock and one adds the
                    // total to the destination.
                    Movimento contagem = MovimentoBLL.newContagem(filial, Movimento.TIPO_CONTAGEM.CONTAGEM_SIMPLES.toString());
                    Movimento efetivado = MovimentoBLL.newContagem(filial, efetivacao);

                    decimal produtoTotal = 0;

                    foreach (Produto item in produtosMesclar)
                    {
                        Estoque_Atual atual = Estoque_AtualBLL.get(filial.Codigo, item);
                        if (atual.Qtde.isLessThanZero() && ignoreEstoqueNegativo)
                        {
                            continue;
                        }

                        // Each source is counted at quantity 0 with SUBTRAIR, while its current
                        // quantity feeds the destination's total.
                        contagem.Produtos.Add(MovimentoBLL.addInventoryItem(contagem, item, 0, Movimento.TIPO_ATUALIZACAO_ITEM.SUBTRAIR, isAddLast: true));
                        produtoTotal += atual.Qtde;
                    }

                    // The destination line is added even when the total is 0, for example when
                    // every source was skipped for negative stock.
                    efetivado.Produtos.Add(MovimentoBLL.addInventoryItem(efetivado, destino, produtoTotal, Movimento.TIPO_ATUALIZACAO_ITEM.INSERIR, isAddLast: true));

                    movimentosContagem.Add(contagem);
                    movimentosEfetivacao.Add(efetivado);
                }

                // The transaction opens only after all stock reads and movement building are done,
                // so those reads happen outside it.
                DbHelper.instance.BeginTransaction();

                // All source counts in all branches are applied before any destination count.
                foreach (Movimento m in movimentosContagem)
                    MovimentoBLL.efetivarContagem(m);

                foreach (Movimento m in movimentosEfetivacao)
                {
                    MovimentoBLL.efetivarContagem(m);
                    // Writes one log entry per branch, listing all source codes and the
                    // destination code.
                    LogBLL.save(TipoPermissionEnumerator.Gravar, $"Mesclou os produtos {string.Join(", ", produtosMesclar.Select(i => i.getCodigo_PadraoFilial))} para o produto {destino.getCodigo_PadraoFilial} na filial {m.Filial__Codigo}", Tela.MesclarProduto);
                }

                // Each of the three flags overwrites its property. With only bloquear true,
                // Inativo and BloqueadoParaVenda are set to false. limparCodigos takes effect only
                // inside this block, so codes are not cleared when all three flags are false.
                if (inativar || bloquear || bloquearVenda)
                {
                    foreach (Produto item in produtosMesclar)
                    {
                        item.Inativo = inativar;
                        item.Bloqueado = bloquear;
                        item.BloqueadoParaVenda = bloquearVenda;
                        if (limparCodigos)
                        {
                            // Deletes the additional codes, blanks the EAN and both manufacturer
                            // codes, and passes the item to configInitCodigosOrdenacaoSave before
                            // saveLight stores it.
                            ProdutoCodigoAdicionalBLL.apagarCodigoAdicional(item.Ide);
                            item.Codigo_EAN = item.Codigo_Fabricante1 = item.Codigo_Fabricante2 = string.Empty;
                            configInitCodigosOrdenacaoSave(item);
                        }

                        saveLight(item);
                    }
                }

                // Stock movements, logs and product changes are committed together.
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // Any failure rolls back the transaction, and the bare throw rethrows the original
                // exception with its stack trace.
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
