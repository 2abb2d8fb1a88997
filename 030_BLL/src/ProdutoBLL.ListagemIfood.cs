/*
 * Builds product queries for ProdutoBLL. The listing builder sets flags that tell ProdutoDAL which
 * related tables to join, based on the requested layout fields and search criteria. It then
 * returns the DAL with paging and ordering set, without running it. Other methods fetch couvert
 * products, and fetch products queued for iFood sync, filling their prices and main photos through
 * two batched follow-up queries. In the builder, fillJoinForListProduto and
 * fillWhereForListProdutos get the same DAL after join and where are set to empty and param holds
 * the three base parameters.
 */
using BLL.Ifood;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Returns a configured but unexecuted DAL; the caller runs it. Fields, fieldsForSearches
        /// and superBuscaProdutoParameter must be non-null, since the flag checks read them
        /// directly.
        /// </summary>
        public static ProdutoDAL createDalForListProdutos(string nome, string orderby, int skip, int take, List<LayoutImpressaoField> fields, List<FieldsForSearch> fieldsForSearches, SuperBuscaProdutoParameter superBuscaProdutoParameter)
        {
            var db = new ProdutoDAL();
            db.tbl.Estoque_AtualDR = new Estoque_AtualDR();
            // Each Needs flag is true when any layout field name starts with the related prefix,
            // or when the search includes the matching FieldsForSearch value, so unused tables are
            // not joined.
            db.tbl.NeedsClasse = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.ClasseFieldName)) || fieldsForSearches.Contains(FieldsForSearch.ProdutoClasse);
            db.tbl.NeedsSubClasse = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.SubClasseFieldName)) || fieldsForSearches.Contains(FieldsForSearch.ProdutoSubClasse);
            db.tbl.NeedsGrupo = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.GrupoFieldName)) || fieldsForSearches.Contains(FieldsForSearch.ProdutoGrupo);
            db.tbl.NeedsFamilia = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.FamiliaFieldName)) || fieldsForSearches.Contains(FieldsForSearch.ProdutoFamilia);
            db.tbl.NeedsMarca = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.MarcaFieldName)) || fieldsForSearches.Contains(FieldsForSearch.ProdutoMarca);
            // Cest is also joined when a Cest filter is set, which requires
            // superBuscaProdutoParameter.Cest to be non-null.
            db.tbl.NeedsCest = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.CestFieldName)) || superBuscaProdutoParameter.Cest.Ide.isNotEmpty();
            // Stock, unit, price and tax flags depend only on layout fields, never on search
            // criteria.
            db.tbl.NeedsEstoqueAtual = fields.Any(i => i.NeedsEstoqueAtual());
            db.tbl.NeedsUnidadeTributacao = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.UnidadeTributavelFieldName)) || fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.UnidadeVendaOuTributavelFieldName));
            db.tbl.NeedsUnidadeFator = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.UnidadeFatorFieldName)) || fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.UnidadeVendaOuFatorFieldName));
            db.tbl.NeedsEstoqueAtualComposicao = fields.Any(i => i.NeedsEstoqueAtualComposicao());
            db.tbl.NeedsPrecos = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.PrecosFieldName)
                                                || i.Nome.StartsWith(LayoutImpressaoField.PrecosCustoBaseFieldName)
                                                || i.Nome.StartsWith(LayoutImpressaoField.PrecosEncarteFieldName));
            db.tbl.NeedsEstoqueTotal = fields.Any(i => i.NeedsEstoqueTotal());
            db.tbl.NeedsClasseImposto = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.ClasseImpostoFieldName));
            // The iMendes join is also needed when the sync status filter is anything but
            // SINCRONIZADO (compared by description text) or when IdImendes or
            // MotivoDevolucaoImendes is nonzero. A search left at SINCRONIZADO with both ids zero
            // and no iMendes field skips it.
            db.tbl.NeedsImendes = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.IMendesFieldName)) || (!superBuscaProdutoParameter.StatusSinconizacaoImendes.toStringDescription().Equals(ProdutoImendes.StatusSinconizacaoImendes.SINCRONIZADO.toStringDescription())) || superBuscaProdutoParameter.IdImendes.isNotZero() || superBuscaProdutoParameter.MotivoDevolucaoImendes.isNotZero();
            // Additional codes matter only for searching, so layout fields are not checked here.
            db.tbl.NeedsCodigoAdicional = fieldsForSearches.Contains(FieldsForSearch.ProdutoCodigoAdicional);
            // Matches only names starting with the product prefix followed by that literal suffix.
            db.tbl.NeedsEstoqueAtualLocalizacao = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.ProdutoFieldName + "EstoqueAtual__LocalizacaoFilial"));
            // The supplier join depends only on a supplier filter being set.
            db.tbl.NeedsProdutoFornecedor = superBuscaProdutoParameter.Fornecedor__Ide.isNotEmpty();
            db.tbl.NeedsFoto = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.ProdutoFieldName + "Imagem"));
            // Join and where start empty so the fill methods below build them from scratch.
            db.join = String.Empty;
            db.where = String.Empty;

            // Base parameters for the status filters and the stock branch. The branch falls back
            // to 1 when the login has no Filial.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Indiferente.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Filial), SqlDbType.Int, Login.get.Filial?.Codigo ?? 1),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Status), SqlDbType.Int, Registro.Status.Indiferente.toInt()),
            };

            // Joins are filled before the where clause, and both read the Needs flags set above.
            fillJoinForListProduto(db, fields, superBuscaProdutoParameter.GridDefault, superBuscaProdutoParameter.TabelaPrecoIde, nome);
            fillWhereForListProdutos(db, nome, fieldsForSearches, superBuscaProdutoParameter);

            // Uses the caller's order when it is non-empty; otherwise sorts by Nome ascending,
            // using "" if that helper returns null.
            db.orderby = !string.IsNullOrEmpty(orderby) ? orderby : SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";
            db.skip = skip;
            db.take = take;

            return db;
        }

        /// <summary>
        /// Lists products whose Produto_Couvert column equals the bit parameter true. The catch
        /// rethrows with `throw;`, so the original stack trace is kept.
        /// </summary>
        public static List<Produto> listProdutoCouvert()
        {
            try
            {
                var db = new ProdutoDAL();
                db.where = SqlFilter.equal(() => db.tbl.Produto_Couvert) ?? "";
                db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto_Couvert), SqlDbType.Bit, true)
                };

                return db.list();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método que traz a lista de produtos para enviar ao iFood
        /// </summary>
        public static List<Produto> listJoinForIfood()
        {
            var db = new ProdutoDAL();

            // Selects every product column plus all columns of the classification and its class,
            // subclass, group and family tables, so listJoinForIfood can fill them in one query.
            db.select = $@" {db.tbl.allFields()},
                            {db.tbl.Classificacao_MercadologicaDR.allFields()},
                            {db.tbl.Classificacao_MercadologicaDR.ClasseDR.allFields()},
                            {db.tbl.Classificacao_MercadologicaDR.SubclasseDR.allFields()},
                            {db.tbl.Classificacao_MercadologicaDR.GrupoDR.allFields()},
                            {db.tbl.Classificacao_MercadologicaDR.FamiliaDR.allFields()}";

            // Inner joins drop any product whose classification, class, subclass, group or family
            // row has no match.
            db.join = $@" {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Classificacao_MercadologicaDR.TABLE_ALIAS, () => db.tbl.Classificacao_Mercadologica__Ide, () => db.tbl.Classificacao_MercadologicaDR.Ide, db.tbl.TABLE_ALIAS)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Classificacao_MercadologicaDR.ClasseDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaDR.ClasseId, () => db.tbl.Classificacao_MercadologicaDR.ClasseDR.Codigo)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Classificacao_MercadologicaDR.SubclasseDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaDR.SubclasseId, () => db.tbl.Classificacao_MercadologicaDR.SubclasseDR.Codigo)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Classificacao_MercadologicaDR.GrupoDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaDR.GrupoId, () => db.tbl.Classificacao_MercadologicaDR.GrupoDR.Codigo)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Classificacao_MercadologicaDR.FamiliaDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaDR.FamiliaId, () => db.tbl.Classificacao_MercadologicaDR.FamiliaDR.Codigo)}";

            // Products marked either to sync or to edit are both sent.
            var status = new List<int>()
            {
                Produto.SINCRONIZAR_IFOOD.SINCRONIZAR.toInt(),
                Produto.SINCRONIZAR_IFOOD.EDITAR.toInt()
            };

            // Keeps products whose classification id is not the empty Guid, changed on or after
            // IfoodBLL.DateToSync, and whose Status is not Indiferente; the parameter values
            // follow.
            db.where = $@" {SqlFilter.inForInt(() => db.tbl.SincronizarIfood, status)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Classificacao_Mercadologica__Ide)} AND 
                          {SqlFilter.greaterEqual(() => db.tbl.Ultima_Alteracao)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_Mercadologica__Ide), SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, IfoodBLL.DateToSync),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Indiferente.toInt())
            };

            var list = db.listJoinForIfood();

            // Returning early avoids issuing price and photo queries with an empty id list.
            if (!list.Any())
                return new List<Produto>();

            var prodsIde = list.Select(i => i.Ide).ToList();
            // One query loads prices for all listed products; the loop then hands each product the
            // rows whose Produto__Ide matches its Ide.
            var precos = ProdutoPrecoBLL.list(prodsIde);

            foreach (var produto in list)
                produto.Precos = precos.Where(i => i.Produto__Ide.Equals(produto.Ide)).ToList();

            // Photos are requested only for products with a non-empty Foto__RelacionadoIde, again
            // in a single batched call.
            var fotos = FotoBLL.listFotoPrincipal(list.Where(i => i.Foto__RelacionadoIde.isNotEmpty()).Select(i => i.Foto__RelacionadoIde).ToList());

            // Every product gets a Fotos list assigned, empty when no main photo matched its
            // related id.
            list.ForEach(i => i.Fotos = fotos.Where(j => j.RelacionadoIde.Equals(i.Foto__RelacionadoIde)).ToList());

            return list;
        }
    }
}
