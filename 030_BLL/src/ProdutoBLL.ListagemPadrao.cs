/*
 * Builds the product queries for the text export and for the default product list, both on top of
 * the shared join and filter builders. listForExportTxt starts from createDalForListProdutos,
 * swaps in its own column list and adds grade, size and color joins.
 * createDalForListProdutosDefault sets its join flags mainly from search criteria and permissions.
 * It then calls fillJoinForListProduto before fillWhereForListProdutos and picks which code fills
 * the Codigo column. Both rely on the parameter list that the builders grow, so any filter text
 * added later needs a matching parameter in db.param.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Entity;
using Util;
using DAL;
using Util.Extensions;
using Entity.Enumerators;
using Util.Enumerators;
using DAL.DataRecords;
using Entity.Parameter;
using DALCore.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Returns products with their grade, size and color data and any price columns requested
        /// in the layout, read through the DAL's export list method.
        /// </summary>
        public static List<Produto> listForExportTxt(string nome, string orderby, int skip, int take, List<LayoutImpressaoField> fields, List<FieldsForSearch> fieldsForSearches,
            SuperBuscaProdutoParameter superBuscaProdutoParameter)
        {
            // Joins, filters, paging and the base parameters come from the shared builder; only
            // the select list is replaced here, so the flags set there still decide which tables
            // are joined.
            var db = createDalForListProdutos(nome, orderby, skip, take, fields, fieldsForSearches, superBuscaProdutoParameter);

            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                            {SqlField.get(() => db.tbl.Codigo)},
                            {SqlField.get(() => db.tbl.Codigo_Ordenacao)},
                            {SqlField.get(() => db.tbl.Codigo_Fabricante1)},
                            {SqlField.get(() => db.tbl.Codigo_Fabricante1_Ordenacao)},
                            {SqlField.get(() => db.tbl.Codigo_Fabricante2)},
                            {SqlField.get(() => db.tbl.Codigo_Fabricante2_Ordenacao)},
                            {SqlField.get(() => db.tbl.Codigo_EAN)},
                            {SqlField.get(() => db.tbl.Codigo_EAN_Ordenacao)},
                            {SqlField.get(() => db.tbl.Nome)},
                            {SqlField.get(() => db.tbl.Tipo)},
                            {SqlField.get(() => db.tbl.NCM)},
                            {SqlField.get(() => db.tbl.CEST)},
                            {db.tbl.ProdutoGradeDR.allFields()},
                            {db.tbl.ProdutoGradeDR.TamanhoDR.allFields()}, 
                            {db.tbl.ProdutoGradeDR.CorDR.allFields()}";

            // LEFT joins keep products that have no grade rows; a product with several grade rows
            // comes back once per grade row.
            db.join += $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Produto__Ide, () => db.tbl.Ide)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Tamanho__Ide, () => db.tbl.ProdutoGradeDR.TamanhoDR.Ide)}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => db.tbl.ProdutoGradeDR.Cor__Ide, () => db.tbl.ProdutoGradeDR.CorDR.Ide)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGradeDR.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Todos));

            // The field filter below is the same one fillJoinForListProduto uses, so the nth
            // matching field reads Produto_PrecoDR[n], the record joined for it with suffix n.
            if (db.tbl.NeedsPrecos)
            {
                int index = 0;
                foreach (var field in fields.Where(i => i.Nome.StartsWith(LayoutImpressaoField.PrecosFieldName) || i.Nome.StartsWith(LayoutImpressaoField.PrecosCustoBaseFieldName) || i.Nome.StartsWith(LayoutImpressaoField.PrecosEncarteFieldName)))
                {
                    var alias = index.ToString();
                    // With two price fields this adds the columns of Produto_PrecoDR[0] with alias
                    // "0" and of Produto_PrecoDR[1] with alias "1".
                    db.select += $",{db.tbl.Produto_PrecoDR[index].allFields(alias)}";
                    index++;
                }
            }

            var list = db.listJoinToSearchToTxt();
            return list;
        }

        /// <summary>
        /// Builds the default product list query, which joins fewer tables than
        /// createDalForListProdutos because most of its flags depend on search criteria rather than
        /// displayed fields.
        /// </summary>
        public static ProdutoDAL createDalForListProdutosDefault(string nome, string orderby, int skip, int take, List<LayoutImpressaoField> fields, List<FieldsForSearch> fieldsForSearches,
            SuperBuscaProdutoParameter superBuscaProdutoParameter)
        {
            var db = new ProdutoDAL();
            db.tbl.Estoque_AtualDR = new Estoque_AtualDR();
            // Classification, brand and extra code joins turn on only when the matching search
            // criterion is chosen.
            db.tbl.NeedsClasse = fieldsForSearches.Contains(FieldsForSearch.Classe);
            db.tbl.NeedsSubClasse = fieldsForSearches.Contains(FieldsForSearch.SubClasse);
            db.tbl.NeedsGrupo = fieldsForSearches.Contains(FieldsForSearch.Grupo);
            db.tbl.NeedsFamilia = fieldsForSearches.Contains(FieldsForSearch.Familia);
            db.tbl.NeedsMarca = fieldsForSearches.Contains(FieldsForSearch.Marca);
            // Stock columns are added only when the logged user may see stock in the list.
            db.tbl.NeedsEstoqueAtual = PermissionValidatorBLL.valPermissaoBool(Tela.Visualizar_Estoque_Produtos_Na_Lista, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            // With this off, fillJoinForListProduto adds no per-column price joins, whatever the
            // fields list holds.
            db.tbl.NeedsPrecos = false;
            db.tbl.NeedsImendes = !superBuscaProdutoParameter.StatusSinconizacaoImendes.toStringDescription().Equals(Entity.ProdutoImendes.StatusSinconizacaoImendes.Todos.toStringDescription()) || superBuscaProdutoParameter.IdImendes.isNotZero() || superBuscaProdutoParameter.MotivoDevolucaoImendes.isNotZero();
            db.tbl.NeedsCodigoAdicional = fieldsForSearches.Contains(FieldsForSearch.CodigoAdicional);
            db.tbl.NeedsCest = superBuscaProdutoParameter.Cest.Ide.isNotEmpty();
            db.tbl.NeedsProdutoFornecedor = superBuscaProdutoParameter.Fornecedor__Ide.isNotEmpty();
            db.join = string.Empty;
            db.where = string.Empty;

            // The filial falls back to 1 when the login has no filial; the stock subqueries below
            // read this parameter and the stock status one.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Todos),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Filial), System.Data.SqlDbType.Int, Entity.Login.get.Filial?.Codigo ?? 1),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Todos)
            };

            // Joins are filled first so the where clause can refer to the joined aliases.
            fillJoinForListProduto(db, fields, superBuscaProdutoParameter.GridDefault, superBuscaProdutoParameter.TabelaPrecoIde, nome);
            fillWhereForListProdutos(db, nome, fieldsForSearches, superBuscaProdutoParameter);

            // The Codigo column shows the code the filial prefers, checked in order: first
            // manufacturer code, then second, then EAN. The original code stays available as
            // CodigoOriginal.
            var codigo = SqlField.get(() => db.tbl.Codigo);
            if (Entity.Login.get.Filial?.isPriorizarCodigoFabricante1() ?? false)
                codigo = $"{SqlField.tableAndField(() => db.tbl.Codigo_Fabricante1)} AS {SqlField.onlyAlias(() => db.tbl.Codigo)}";
            else if (Entity.Login.get.Filial?.isPriorizarCodigoFabricante2() ?? false)
                codigo = $"{SqlField.tableAndField(() => db.tbl.Codigo_Fabricante2)} AS {SqlField.onlyAlias(() => db.tbl.Codigo)}";
            else if (Entity.Login.get.Filial?.isPriorizarCodigoEan() ?? false)
                codigo = $"{SqlField.tableAndField(() => db.tbl.Codigo_EAN)} AS {SqlField.onlyAlias(() => db.tbl.Codigo)}";

            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.tableAndField(() => db.tbl.Codigo)} AS {SqlField.onlyAlias(() => db.tbl.Codigo, "CodigoOriginal")},
                           {codigo}, 
                           {SqlField.get(() => db.tbl.Nome)},
                           {SqlField.get(() => db.tbl.Qtde_Decimal)},
                           {SqlField.get(() => db.tbl.Preco_Decimal)},
                           {SqlField.get(() => db.tbl.ProdutoPrecoDR.Preco)},
                           {SqlField.get(() => db.tbl.Exportar_Balanca)}";

            if (db.tbl.NeedsEstoqueAtual)
            {
                // Each stock subquery sums the rows of the product for the current filial whose
                // status differs from the bound status. A product with no stock rows gets NULL,
                // since SQL SUM over no rows gives NULL.
                db.select += $@", (SELECT SUM({SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Qtde)}) 
                                   FROM {db.tbl.Estoque_AtualDR.TABLE_ALIAS} 
                                   WHERE {SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} 
                                   AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}
                                   AND {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueAtual)}";

                db.select += $@", (SELECT SUM({SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Estoque_Minimo)}) 
                                   FROM {db.tbl.Estoque_AtualDR.TABLE_ALIAS} 
                                   WHERE {SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} 
                                   AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}
                                   AND {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueMinimo)}";
                
                db.select += $@", (SELECT SUM({SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Estoque_Ideal)}) 
                                   FROM {db.tbl.Estoque_AtualDR.TABLE_ALIAS} 
                                   WHERE {SqlField.onlyField(() => db.tbl.Estoque_AtualDR.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Ide)} 
                                   AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}
                                   AND {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)}) AS {SqlField.onlyAlias(() => db.tbl.EstoqueIdeal)}";
            }

            db.orderby = !string.IsNullOrEmpty(orderby) ? orderby : SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";
            // Id is always appended as a tiebreaker, so "Nome ASC" becomes "Nome ASC, Id ASC" and
            // products with equal names keep the same order across pages.
            db.orderby += $", {SqlOrderBy.ascending(() => db.tbl.Id)}";
            db.skip = skip;
            db.take = take;

            return db;
        }
    }
}
