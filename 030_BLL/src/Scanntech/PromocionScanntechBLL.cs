/*
 * Two entry points each fetch the Scanntech promotions in one state. Accepted promotions are saved
 * per product into ProdutoPromocao, keyed by Scanntech id and product; rejected ones have every
 * row with their id marked Apagado. Both write their outcome into ScanntechBLL's shared
 * logHistory, and failures also go to errorHistory. Both report progress 10 on the shared worker
 * in finally, so a failed step still advances the bar. An exception stops the rest of that batch
 * but leaves rows already saved in place. Unsupported types and unknown bar codes are only logged
 * and do not count as errors.
 */
using ApiScanntech.Enums;
using ApiScanntech.Providers;
using ApiScanntech.Requests;
using ApiScanntech.Response;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Scanntech
{
    /// <summary>
    /// The promotions club: a promotion the shop accepted becomes a promotion of each of its
    /// products (found by bar code) in the Scanntech promotions price table, kept by the
    /// promotion's id; a rejected one has those promotions deleted.
    /// </summary>
    public class PromocionScanntechBLL
    {
        /// <summary>
        /// Any exception from the provider or the database is caught here, logged to both
        /// histories, and then progress is reported.
        /// </summary>
        public static void listPromocoesAceitas()
        {
            try
            {
                var promocoes = listPromocoes(ESTADO_PROMOCION.ACEPTADA);
                foreach (var promocao in promocoes)
                    savePromocao(promocao);
                // The logged count is the number of promotions received, not the number of product
                // rows saved.
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}>------ Promoções aceitas atualizadas ({promocoes.Count} registros) {Environment.NewLine}";
            }
            catch (Exception ex)
            {
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}>------ Erro: Falha ao atualizar as promoções aceitas - {ex.getExceptionMessage()} {Environment.NewLine}";
                ScanntechBLL.errorHistory += $"Erro: Falha ao atualizar as promoções aceitas - {ex.getExceptionMessage()} {Environment.NewLine}";
            }
            finally
            {
                ScanntechBLL.worker.ReportProgress(10);
            }
        }

        public static void listPromocoesRecusadas()
        {
            try
            {
                var promocoes = listPromocoes(ESTADO_PROMOCION.RECHAZADA);
                // Deletion needs only the Scanntech id, so no product lookup is done.
                foreach (var promocao in promocoes)
                    delPromocao(promocao.id);
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}>------ Promoções recusadas removidas ({promocoes.Count} registros) {Environment.NewLine}";
            }
            catch (Exception ex)
            {
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}>------ Erro: Falha ao remover as promoções recusadas - {ex.getExceptionMessage()} {Environment.NewLine}";
                ScanntechBLL.errorHistory += $"Erro: Falha ao remover as promoções recusadas - {ex.getExceptionMessage()} {Environment.NewLine}";
            }
            finally
            {
                ScanntechBLL.worker.ReportProgress(10);
            }
        }

        /// <summary>
        /// A response with null results becomes an empty list, so the loops and Count still work
        /// when nothing came back.
        /// </summary>
        static List<InfoPromocionResponse> listPromocoes(ESTADO_PROMOCION estado) => new PromocionProvider().listNovas(PromocionRequest.fillForListPromocoes(estado)).results ?? new List<InfoPromocionResponse>();

        /// <summary>
        /// Take-and-pay is the shop's take-and-pay; a fixed price, or a fixed or percentage
        /// discount, is a discount from the condition's quantity on, for the promotion's period.
        /// The extra-item kinds have no counterpart and are only logged.
        /// </summary>
        static void savePromocao(InfoPromocionResponse promocao)
        {
            // Extra-discount and gift promotions are logged and skipped before any product or
            // table is touched.
            if (promocao.tipo.Equals(TIPO_PROMOCION.ADICIONAL_DESCUENTO) || promocao.tipo.Equals(TIPO_PROMOCION.ADICIONAL_REGALO))
            {
                ScanntechBLL.logHistory += $"{ScanntechBLL.step}>------ Falha: Promoção {promocao.id} - {promocao.titulo} de tipo {promocao.tipo} não é suportada. {Environment.NewLine}";
                return;
            }

            // The configured table is both where each promotion row is linked and where the
            // fixed-price case reads the normal price.
            Guid tabela = ScanntechBLL.configScanntech.TabelaPromocaoScanntech;
            // Null details, conditions, items or articles simply save nothing.
            var itens = promocao.detalles?.condiciones?.items ?? new List<ItemCondicioneBenficioResponse>();
            foreach (var item in itens)
                foreach (var articulo in item.articulos ?? new List<ArticuloResponse>())
                {
                    // An unknown bar code gives an empty Produto, so its empty Ide is the
                    // not-found test.
                    Produto produto = getProdutoByCodigoBarras(articulo.codigoBarras);
                    if (produto.Ide.isEmpty())
                    {
                        ScanntechBLL.logHistory += $"{ScanntechBLL.step}>------ Falha: Produto com código de barras {articulo.codigoBarras} da promoção {promocao.id} não encontrado. {Environment.NewLine}";
                        continue;
                    }

                    // An existing row for this id and product is updated rather than duplicated,
                    // so re-running the sync is idempotent per pair. A new row gets its Ide from
                    // genGuidIfEmpty.
                    ProdutoPromocao obj = getPromocao(promocao.id, produto.Ide);
                    obj.Status = Registro.Status.Ativo.toInt();
                    obj.Ide = obj.Ide.genGuidIfEmpty();
                    obj.IdScanntech = promocao.id;
                    // The title is cut to 100 characters before it is stored.
                    obj.Descricao = promocao.titulo.formatMaxLenght(100);
                    obj.Produto__Ide = produto.Ide;
                    obj.Produto__Codigo = produto.Codigo;
                    obj.Tabela__Ide = tabela;
                    // The start keeps only the date, while the end keeps whatever time Scanntech
                    // sent.
                    obj.DataIn = promocao.vigenciaDesde.Date;
                    obj.DataFn = promocao.vigenciaHasta;
                    obj.QtdeMaxima = promocao.limitePromocionesPorTicket;
                    // The condition item's cantidad becomes the quantity the promotion applies
                    // from.
                    obj.Qtde = item.cantidad;
                    // All amounts are zeroed first, so an updated row keeps nothing from a
                    // previous promotion type. Only the branch below sets its own field.
                    obj.Perc = obj.Valor = obj.QtdeAPagar = 0m;
                    obj.DataAlteracao = DateTime.Now;

                    switch (promocao.tipo)
                    {
                        // Types not handled in this switch keep the row's current Tipo and all
                        // amounts at zero.
                        case TIPO_PROMOCION.LLEVA_PAGA:
                            obj.Tipo = ProdutoPromocao.TIPO.LEVE_PAGUE.toInt();
                            // A missing paga value becomes 0.
                            obj.QtdeAPagar = promocao.detalles.paga.GetValueOrDefault();
                            break;
                        case TIPO_PROMOCION.PRECIO_FIJO:
                            obj.Tipo = ProdutoPromocao.TIPO.ATACAREJO_A_PARTIR_POR_TEMPO.toInt();
                            // The fixed price is turned into a discount off the table price. For
                            // example, a table price of 10.00 and a fixed price of 7.50 store
                            // Valor 2.50. When the product has no price in the table,
                            // FirstOrDefault gives 0.
                            decimal preco = ProdutoPrecoBLL.listPrecosByTabela(new List<Guid> { produto.Ide }, tabela).Select(i => i.Preco).FirstOrDefault();
                            obj.Valor = preco - promocao.detalles.precio.GetValueOrDefault();
                            break;
                        case TIPO_PROMOCION.DESCUENTO_FIJO:
                            obj.Tipo = ProdutoPromocao.TIPO.ATACAREJO_A_PARTIR_POR_TEMPO.toInt();
                            // A fixed discount is stored as a value, while the variable one below
                            // goes into Perc.
                            obj.Valor = promocao.detalles.descuento.GetValueOrDefault();
                            break;
                        case TIPO_PROMOCION.DESCUENTO_VARIABLE:
                            obj.Tipo = ProdutoPromocao.TIPO.ATACAREJO_A_PARTIR_POR_TEMPO.toInt();
                            obj.Perc = promocao.detalles.descuento.GetValueOrDefault();
                            break;
                    }

                    // Each product is saved on its own, so rows saved before a failure stay.
                    new ProdutoPromocaoDAL().save(obj);
                }
        }

        static Produto getProdutoByCodigoBarras(string codigoBarras)
        {
            ProdutoDAL db = new ProdutoDAL();
            // Only products whose Status is not Apagado are matched. A null bar code is searched
            // as an empty string.
            db.where = $@"{SqlFilter.equal(() => db.tbl.Codigo_EAN)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN), SqlDbType.VarChar, codigoBarras ?? string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            // A missing product comes back as a new Produto instead of null.
            return db.get() ?? new Produto();
        }

        static ProdutoPromocao getPromocao(int idScanntech, Guid produtoIde)
        {
            ProdutoPromocaoDAL db = new ProdutoPromocaoDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.IdScanntech)} AND {SqlFilter.equal(() => db.tbl.Produto__Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdScanntech), SqlDbType.Int, idScanntech),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde)
            };
            // When no row exists, an empty ProdutoPromocao is returned for the caller to fill in.
            return db.get() ?? new ProdutoPromocao();
        }

        static void delPromocao(int idScanntech)
        {
            ProdutoPromocaoDAL db = new ProdutoPromocaoDAL();
            // Rows are not removed. Every row with this Scanntech id, across all products, gets
            // Status Apagado and the current time. An id with no rows updates nothing.
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Status)}, {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.IdScanntech)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdScanntech), SqlDbType.Int, idScanntech)
            };
            db.updateField();
        }
    }
}
