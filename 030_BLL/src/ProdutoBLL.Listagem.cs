/*
 * Builds and runs a paged product search whose SELECT list grows with the data the requested
 * layout needs, then fills per-product details the query does not return. The DAL object from
 * createDalForListProdutos carries the table descriptor whose Needs* flags pick which stock
 * subqueries and related-table columns are appended to db.select. Sorting and paging go onto the
 * same object before listJoinToSearch runs it. Afterwards, stock per filial is loaded in one batch
 * and split across the products, and each product's Area_Impressao is fetched by its own call.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.EstoqueAtualViewModels;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class ProdutoBLL
    {
        #region LIST

        /// <summary>
        /// Returns one page of products (skip rows skipped, at most take rows) with only the extra
        /// columns the flags ask for. Defaults give the first 25 rows.
        /// </summary>
        public static List<Produto> list(
            string nome, string orderby, int skip = 0, int take = 25,
            List<LayoutImpressaoField> fields = null, List<FieldsForSearch> fieldsForSearches = null, SuperBuscaProdutoParameter superBuscaProdutoParameter = null)
        {
            // Every Needs* flag tested below is read from db.tbl as this call leaves it, so any
            // change to which columns are wanted has to happen in or before this call.
            ProdutoDAL db = createDalForListProdutos(nome, orderby, skip, take, fields, fieldsForSearches, superBuscaProdutoParameter);

            // The base select always holds every product column plus the sale-unit columns; all
            // optional parts below are appended with a leading comma, so this base must stay
            // first.
            db.select = db.tbl.allFields() + @",
                           " + db.tbl.UnidadeVendaDR.allFields();

            //ADICIONA ESTOQUE NO SELECT
            if (db.tbl.NeedsEstoqueAtual)
            {
                // The three correlated subqueries sum the current, minimum and ideal stock of the
                // current filial for the outer product, leaving out rows whose status matches the
                // SqlFilter placeholder. They differ only in the summed column and the alias the
                // value is read back under.
                db.select += $@", (SELECT SUM({SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Qtde)}) 
                                   FROM {db.tbl.Estoque_AtualDR.TABLE_ALIAS} 
                                   WHERE {SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} 
                                   AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}
                                   AND {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueAtual)}";

                // Minimum stock, same filters as the current-stock subquery above.
                db.select += $@", (SELECT SUM({SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Estoque_Minimo)}) 
                                   FROM {db.tbl.Estoque_AtualDR.TABLE_ALIAS} 
                                   WHERE {SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} 
                                   AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}
                                   AND {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueMinimo)}";

                // Ideal stock, same filters again.
                db.select += $@", (SELECT SUM({SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Estoque_Ideal)}) 
                                   FROM {db.tbl.Estoque_AtualDR.TABLE_ALIAS} 
                                   WHERE {SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} 
                                   AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}
                                   AND {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueIdeal)}";
            }


            //ADICIONA ESTOQUE COMPOSIÇÃO NO SELECT
            if (db.tbl.NeedsEstoqueAtualComposicao)
            {
                //INSUMO DE COMPOSIÇÃO
                ProdutoInsumoDR tblInsumo = new ProdutoInsumoDR();

                //COMPOSIÇÃO
                ProdutoComposicaoDR tblComposicao = new ProdutoComposicaoDR();

                //ESTOQUE COMPOSIÇÃO
                db.select += $@", 
                                (SELECT MIN({SqlField.tableAndField(() => db.tbl.Estoque_AtualDR.Qtde, "Composicao")}/{SqlField.tableAndField(() => tblInsumo.Qtde)})
                                 FROM {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, tblInsumo.TABLE_ALIAS, () => tblComposicao.Ide, () => tblInsumo.ProdutoComposicao__Ide, tblComposicao.TABLE_ALIAS)}
                                 {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Estoque_AtualDR.TABLE_ALIAS, () => tblInsumo.Produto__Ide, () => db.tbl.Estoque_AtualDR.Produto__Ide, "", null, "Composicao")}
                                 WHERE {SqlField.tableAndField(() => tblComposicao.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} AND 
                                 {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status, "Composicao")} AND
                                 {SqlFilter.notEqual(() => tblComposicao.Status)} AND
                                 {SqlFilter.notEqual(() => tblInsumo.Status)} AND
                                 {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial, "Composicao")}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueAtualComposicao)},

                                (SELECT {SqlField.tableAndField(() => tblComposicao.BaixarEstoque)} FROM {tblComposicao.TABLE_ALIAS} 
                                 WHERE {SqlField.tableAndField(() => tblComposicao.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} AND 
                                 {SqlFilter.notEqual(() => tblComposicao.Status)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueAtualOrdemProducao)}";

                //ADICIONA PARAMETROS NA ESTOQUE COMPOSIÇÃO
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Status, "Composicao"), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()));
                // The composition subquery above divides each input's stock by the quantity the
                // composition uses and takes the MIN, giving how many finished units the scarcest
                // input allows: inputs with stock 10 needing 2 and stock 9 needing 3 give 5 and 3,
                // so 3. Its filters use the "Composicao" alias, so their parameters carry that
                // suffix and do not clash with the main query's filial and status parameters.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => tblComposicao.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()));
                // Rows of the composition, its inputs and their stock are skipped when their
                // status equals EXCLUIDO.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => tblInsumo.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()));
                // The stock rows are limited to the logged-in user's filial code, falling back to
                // 1 when the login has no filial.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Filial, "Composicao"), SqlDbType.Int, Entity.Login.get.Filial?.Codigo ?? 1));
            }

            //ADICIONA ESTOQUE TOTAL NO SELECT
            if (db.tbl.NeedsEstoqueTotal)
            {
                //ESTOQUE TOTAL
                db.select += $@", (SELECT SUM({SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Qtde)}) 
                                   FROM {db.tbl.Estoque_AtualDR.TABLE_ALIAS} 
                                   WHERE {SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)}
                                   AND {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueTotal)} ";
            }

            //ADICIONA LOCALIZACAO NO SELECT
            if (db.tbl.NeedsEstoqueAtualLocalizacao)
            {
                //LOCALIZACAO
                db.select += $@",COALESCE(NULLIF((SELECT TOP 1 {SqlField.tableAndField(() => db.tbl.Estoque_AtualDR.Localizacao)} 
                                   FROM {db.tbl.Estoque_AtualDR.TABLE_ALIAS} 
                                   WHERE {SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} 
                                   AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)} AND {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}),''),
                                   {SqlField.tableAndField(() => db.tbl.Localizacao)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueAtualLocalizacao)}";
            }

            //ADICIONA FOTOS NO SELECT
            if (db.tbl.NeedsFoto)
            {
                // Photo, class, subclass, group, family, brand and CEST columns are added the same
                // way: every column of the related table, appended only when its flag is set.
                db.select += ", " + db.tbl.FotoDR.allFields();
            }

            //ADICIONA PRECOS NO SELECT
            if (db.tbl.NeedsPrecos)
            {
                // pos numbers the price joins, so the first matching field reads from
                // Produto_PrecoDR[0] under alias "0", the second from [1] under "1", and so on.
                int pos = 0;
                // Price, base-cost and flyer-price layout fields all count toward pos, in the
                // order they appear in fields; Produto_PrecoDR must hold at least that many
                // entries.
                foreach (var field in fields.Where(i => i.Nome.StartsWith(LayoutImpressaoField.PrecosFieldName)
                || i.Nome.StartsWith(LayoutImpressaoField.PrecosCustoBaseFieldName) || i.Nome.StartsWith(LayoutImpressaoField.PrecosEncarteFieldName)))
                {
                    // The alias is what keeps the same price columns from different joins apart in
                    // one select.
                    var tableAlias = pos.ToString();
                    db.select += "," + db.tbl.Produto_PrecoDR[pos].allFields(tableAlias);

                    pos += 1;
                }
            }

            //ADICIONA CLASSE NO SELECT
            if (db.tbl.NeedsClasse)
            {
                db.select += ", " + db.tbl.ClasseDR.allFields();
            }

            //ADICIONA SUBCLASSE NO SELECT
            if (db.tbl.NeedsSubClasse)
            {
                db.select += ", " + db.tbl.SubclasseDR.allFields();
            }

            //ADICIONA GRUPO NO SELECT
            if (db.tbl.NeedsGrupo)
            {
                db.select += ", " + db.tbl.GrupoDR.allFields();
            }

            //ADICIONA FAMILIA NO SELECT
            if (db.tbl.NeedsFamilia)
            {
                db.select += ", " + db.tbl.FamiliaDR.allFields();
            }

            //ADICIONA MARCA NO SELECT
            if (db.tbl.NeedsMarca)
            {
                db.select += ", " + db.tbl.MarcaDR.allFields();
            }

            //ADICIONA CEST NO SELECT
            if (db.tbl.NeedsCest)
            {
                db.select += ", " + db.tbl.CESTDR.allFields();
            }

            //ADICIONA UNIDADE TRIBUTACAO NO SELECT
            if (db.tbl.NeedsUnidadeTributacao)
            {
                // The tax unit and factor unit tables take explicit aliases from the descriptor,
                // set apart from the sale-unit columns already in the base select.
                db.select += ", " + db.tbl.UnidadeTributavelDR.allFields(db.tbl.ALIAS_UNIDADETRIBUTACAO);
            }

            //ADICIONA UNIDADE FATOR NO SELECT
            if (db.tbl.NeedsUnidadeFator)
            {
                db.select += ", " + db.tbl.Unidade_FatorDR.allFields(db.tbl.ALIAS_UNIDADEFATOR);
            }

            //ADICIONA CLASSE IMPOSTO
            if (db.tbl.NeedsClasseImposto)
            {
                // Tax class and IMENDES product columns also come in only on demand.
                db.select += ", " + db.tbl.ClasseImpostoDR.allFields();
            }

            //ADICIONA PRODUTO IMENDES
            if (db.tbl.NeedsImendes)
            {
                db.select += ", " + db.tbl.ProdutoImendesDR.allFields();
            }

            // A caller's orderby replaces the default name ordering entirely.
            db.orderby = !String.IsNullOrEmpty(orderby) ? orderby : SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";
            // Id is always appended last so rows with equal sort keys keep a fixed order, and
            // skip/take pages neither repeat nor drop rows.
            db.orderby += ", " + SqlOrderBy.ascending(() => db.tbl.Id);

            // Paging goes onto the DAL object and is applied when the query runs below.
            db.skip = skip;
            db.take = take;

            // Only here is the assembled select executed; everything above just builds text and
            // parameters.
            List<Produto> list = db.listJoinToSearch();

            // Empty results skip all follow-up loading and come back as they are.
            if (list.isNotEmpty())
            {
                //Estoque por grade
                bool hasEstoqueProduto = fields.Any(i => i.Nome.StartsWith("Estoque."));

                // Starts empty so that, when no "Estoque." field is requested, every product below
                // still gets an empty stock list rather than null.
                List<EstoqueProdutoSearchViewModel> estoqueList = new List<EstoqueProdutoSearchViewModel>();

                //O Foreach abaixo estava consumindo MUITO processamento, por isso  foi realizado esse processo para preencher no 1 select
                //E depois apenas atribuido da lista de estoque no foreach
                if (hasEstoqueProduto)
                    estoqueList = Estoque_AtualBLL.listEstoquePorFilial(list.Select(i => i.Ide).ToList(), fields.Where(i => i.Nome.StartsWith("Estoque.")).Select(i => i.Nome.Split('.')[1].toInt()).ToList());

                // The stock query above runs once for all product Ides; the loop only filters that
                // list in memory by Produto__Ide, so a product with no matching rows gets an empty
                // list. For a field named "Estoque.2", the 2 after the dot is the value passed on.
                foreach (Produto item in list)
                {
                    //Estoque por grade
                    item.ListEstoqueProdutoSearch = estoqueList.Where(i => i.Produto__Ide.Equals(item.Ide)).ToList();

                    // Unlike stock, the print area is fetched with one separate call per product
                    // that has an Area_Impressao__Ide.
                    if (item.Area_Impressao__Ide.isNotEmpty())
                        item.Area_Impressao = Area_ImpressaoBLL.get(item.Area_Impressao__Ide);
                }
            }

            // Products come back in the order the query returned them, with the stock lists and
            // print areas filled in.
            return list;
        }
        #endregion
    }
}
