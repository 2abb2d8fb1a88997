/*
 * Builds and runs the SQL for a sales report that totals the quantity sold of each product,
 * counted through the line each sale line is related to. createDALRelCombinado prepares the shared
 * select, joins, filters and parameters on a new DAL object. listCombinadosComKit and
 * listCombinadoSemKit each get their own object from it, add a quantity SUM plus their own join
 * and type filters, and run the query. listCombinado merges the two result lists per product and
 * orders them in memory. Each filter that binds a value gets its parameter name from the same
 * SqlFilter.get call, so the filter and its parameter must change together.
 */
using DAL.DataRecords;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaPorProdutoDR;
using DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProduto;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL
{
    public class VendaProdutoCombinadoRelatorioBLL
    {
        /// <summary>
        /// Returns an unexecuted query with everything except the aggregated quantity column.
        /// Callers must append to select, join, where and param before running it, because the
        /// select text ends in a comma. isValid runs first, so a bad parameter stops the call
        /// before any SQL is built.
        /// </summary>
        public static VendaProdutoCombinadoRelatorioDAL createDALRelCombinado(VendaProdutoCombinadoParameter parameter)
        {
            parameter.isValid();
            VendaProdutoCombinadoRelatorioDAL db = new VendaProdutoCombinadoRelatorioDAL();
            // The join below reads TABLE_ALIAS from this object directly, so it must be set before
            // any SQL text is built.
            db.tbl.MovimentoDR.Movimento_ProdutoDR = new Movimento_ProdutoDR();

            // Three plain columns: Ide, the priority code and Nome. The group by below lists the
            // same three, which the caller's SUM needs.
            db.select = $@" {SqlField.get(() => db.tbl.ProdutoDR.Ide)},
                            {SqlField.get(db.tbl.ProdutoDR.getCodigoPrioritario())},
                            {SqlField.get(() => db.tbl.ProdutoDR.Nome)},";

            // Sale line → movement, sale line → its related line under the alias "mpPai", and sale
            // line → product. All are inner joins, so a sale line with no related line is dropped.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDR.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS) + $@"            
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.Movimento_ProdutoPaiDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Relacionado__Ide, () => db.tbl.Movimento_ProdutoPaiDR.Ide, "", null, "mpPai")}
            {SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}";

            // The sale line must have type VENDA, and its movement must be effective, not reversed
            // and in the given branch. The movement, the sale line and the mpPai line must each
            // have a status other than the bound value.
            db.where = SqlFilter.equal(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado) + $" AND" + $@"
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado) + $" AND" + $@"
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status) + $" AND" + $@"
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Status) + $" AND" + $@"
                          " + SqlFilter.notEqual(() => db.tbl.Movimento_ProdutoPaiDR.Status, "mpPai") + $" AND" + $@"
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo);

            // One parameter for each placeholder in the where clause above, in the same order. The
            // mpPai status parameter carries the "mpPai" suffix, so its name matches the aliased
            // filter.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.VENDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.VENDA.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.VENDA.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoPaiDR.Status, "mpPai"), SqlDbType.Int, Util.Enumerators.Registro.Status.VENDA.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo)
            };

            switch (parameter.TipoData)
            {
                // The issue and exit dates are both the movement's Data (SAIDA is the same TipoData
                // value as EMISSAO): the whole last day is kept. EFETIVACAO passes EndDate as given.
                case TipoData.EMISSAO:
                    db.where += " AND " + SqlFilter.between(() => db.tbl.MovimentoDR.Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                    break;
                case TipoData.EFETIVACAO:
                    db.where += " AND " + SqlFilter.between(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Efetivado_Estoque_Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Efetivado_Estoque_Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Efetivado_Estoque_Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
                    break;
                default:
                    // Any other TipoData aborts the report before the query runs.
                    throw new ExceptionFP("Selecione um tipo de data válido");
            }

            if (parameter.Operacao.Any())
            {
                // The operation codes go straight into the IN list, so no parameter is added here.
                // The block is skipped when the list is empty.
                db.where += " AND (" + SqlFilter.inForInt(() => db.tbl.MovimentoDR.Operacao__Codigo, parameter.listCodOperacao()) + ")";
            }

            // The operator filter applies only when an operator Ide is set. An empty Ide means
            // every operator.
            if (parameter.OperadorCaixa.Ide.isNotEmpty())
            {
                db.where += " AND (" + $@"{SqlFilter.equal(() => db.tbl.MovimentoDR.Operador__Ide)}" + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Operador__Ide), SqlDbType.UniqueIdentifier, parameter.OperadorCaixa.Ide));
            }

            // A zero code means the level is not filtered. Each classification level is checked on
            // its own, so any mix of levels can be combined with AND.
            if (parameter.Classificacao.Classe.Codigo.isNotZero())
            {
                db.where += $@" AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Classe);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classe), SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
            }

            if (parameter.Classificacao.Subclasse.Codigo.isNotZero())
            {
                db.where += $@" AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Subclasse);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse), SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
            }

            if (parameter.Classificacao.Grupo.Codigo.isNotZero())
            {
                db.where += $@" AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Grupo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Grupo), SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
            }

            if (parameter.Classificacao.Familia.Codigo.isNotZero())
            {
                db.where += $@" AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Familia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Familia), SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
            }

            // Brand uses an Ide instead of a code, so an empty Ide, not zero, means no brand
            // filter.
            if (parameter.Classificacao.Marca.Ide.isNotEmpty())
            {
                db.where += $@" AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Marca);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Marca), SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
            }

            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)} ,
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(db.tbl.ProdutoDR.getCodigoPrioritario())}";

            // Descending by the priority code. listCombinado reorders the merged rows in memory
            // anyway.
            db.orderby = $@"{SqlOrderBy.descending(db.tbl.ProdutoDR.getCodigoPrioritario())}";

            return db;
        }

        /// <summary>
        /// Sale line → related line of type PRODUTO ("mpPai") → that line's related line of type
        /// KIT ("mpKit"). The quantity is multiplied along the chain. Example: qty 4 on the sale
        /// line, 3 on mpPai and 2 on mpKit gives 4 × (3 × 2) = 24 for that row, and rows for the
        /// same product are summed.
        /// </summary>
        public static List<VendaProdutoCombinadoRelatorio> listCombinadosComKit(VendaProdutoCombinadoParameter parameter)
        {
            VendaProdutoCombinadoRelatorioDAL db = createDALRelCombinado(parameter);

            // The alias reuses the sale line Qtde name, so the result maps into
            // VendaProdutoCombinadoRelatorio.Qtde.
            db.select += $@" SUM({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Qtde)} * ({SqlField.tableAndField(() => db.tbl.Movimento_ProdutoPaiDR.Qtde, "mpPai")} * {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoKitDR.Qtde, "mpKit")})) AS {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Qtde)}";
            // mpKit is reached from mpPai through Relacionado__Ide. This is an inner join, so a
            // PRODUTO line with no related line is dropped.
            db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.Movimento_ProdutoKitDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoPaiDR.Relacionado__Ide, () => db.tbl.Movimento_ProdutoKitDR.Ide, "", "mpPai", "mpKit"); //Os kits dos produtos pais
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Movimento_ProdutoKitDR.Tipo, "mpKit") + @" 
                         AND " + SqlFilter.equal(() => db.tbl.Movimento_ProdutoPaiDR.Tipo, "mpPai");

            // Both type parameters are keyed by alias suffix, so their names differ from the base
            // sale-type parameter.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoKitDR.Tipo, "mpKit"), SqlDbType.VarChar, Movimento_Produto.TIPO.KIT.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoPaiDR.Tipo, "mpPai"), SqlDbType.VarChar, Movimento_Produto.TIPO.PRODUTO.toStringDescription()));

            return db.listJoinGroupOrderBy();
        }

        /// <summary>
        /// The sale line's related line is itself of type KIT, so the quantity is the sale line
        /// Qtde times the mpPai Qtde. Example: 5 × 2 = 10.
        /// </summary>
        public static List<VendaProdutoCombinadoRelatorio> listCombinadoSemKit(VendaProdutoCombinadoParameter parameter)
        {
            VendaProdutoCombinadoRelatorioDAL db = createDALRelCombinado(parameter);

            db.select += $@" SUM({SqlField.tableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Qtde)} * {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoPaiDR.Qtde, "mpPai")}) AS {SqlField.asTableAndField(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Qtde)}";
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Movimento_ProdutoPaiDR.Tipo, "mpPai");
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoPaiDR.Tipo, "mpPai"), SqlDbType.VarChar, Movimento_Produto.TIPO.KIT.toStringDescription()));
            // Runs without ORDER BY. Ordering is left to listCombinado.
            return db.listJoinGroupBy();
        }

        /// <summary>
        /// Runs both queries, so the parameter is validated twice and the database is hit twice.
        /// The results are then merged and sorted here.
        /// </summary>
        public static List<VendaProdutoCombinadoRelatorio> listCombinado(VendaProdutoCombinadoParameter parameter)
        {
            var list = listCombinadosComKit(parameter);
            list.AddRange(listCombinadoSemKit(parameter));

            // A product found by both queries ends up as one row. Example: 24 from the kit chain
            // plus 10 from the direct KIT relation gives Qtde 34. The key is the full tuple, so
            // rows whose Nome or Codigo differ stay separate.
            list = list.GroupBy(i => (i.Ide, i.Nome, i.Codigo))
                .Select(i => new VendaProdutoCombinadoRelatorio()
                {
                    Ide = i.Key.Ide,
                    Nome = i.Key.Nome,
                    Codigo = i.Key.Codigo,
                    Qtde = i.Sum(j => j.Qtde)
                }).ToList();

            // Any Ordem other than these three keeps the grouped order: the kit-chain query's
            // order first, then products only found in the second query.
            if (parameter.Ordem.Equals(VendaProdutoCombinadoParameter.ORDEM_REL_VENDA.QTDE))
                list = list.OrderByDescending(i => i.Qtde).ToList();
            else if (parameter.Ordem.Equals(VendaProdutoCombinadoParameter.ORDEM_REL_VENDA.CODIGO))
                list = list.OrderBy(i => i.Codigo).ToList();
            else if (parameter.Ordem.Equals(VendaProdutoCombinadoParameter.ORDEM_REL_VENDA.NOME))
                list = list.OrderBy(i => i.Nome).ToList();

            return list;
        }
    }
}
