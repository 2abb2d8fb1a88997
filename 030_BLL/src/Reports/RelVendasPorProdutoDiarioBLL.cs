/*
 * Builds one grouped query over posted product lines, joined to their movement and product, that
 * sums each product's signed quantity and value per grade and calendar day. The rows come back
 * ordered by day. ordenar then applies the chosen order, and a final in-memory sort by date puts
 * the days back in sequence.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Reports
{
    public class RelVendasPorProdutoDiarioBLL
    {
        /// <summary>
        /// Each product's quantity and value per day of the period, net of returns, by day and, within
        /// a day, in the chosen order.
        /// </summary>
        public static List<RelVendasPorProdutoDiario> list(RelVendasPorProdutoDiarioParameter parameter)
        {
            var db = new RelVendasPorProdutoDiarioDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Mov_ProdutoDR;
            var prod = db.tbl.ProdutoDR;

            // castToDate drops the time, so every movement of the same day falls into one group.
            // Both sums go through comSinal, which is what nets returns against sales.
            db.select = $@"{RelVendasFiltro.produto(prod)}, {SqlField.get(() => prod.Tipo)}, {SqlField.get(() => item.ProdutoGrade__Ide)},
                           {SqlFunction.castToDate(() => mov.Data)} AS {SqlField.asTableAndField(() => mov.Data)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, prod.TABLE_ALIAS, () => item.Produto__Ide, () => prod.Ide);
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao());
            // Every non-aggregated select expression, including the same castToDate call, must be
            // repeated here or SQL rejects the query. Grouping by ProdutoGrade__Ide gives each
            // grade of a product its own row per day.
            db.groupby = $"{RelVendasFiltro.produto(prod, agrupar: true)}, {SqlField.tableAndField(() => prod.Tipo)}, {SqlField.tableAndField(() => item.ProdutoGrade__Ide)}, {SqlFunction.castToDate(() => mov.Data)}";
            // The SQL only orders by day, because ordenar re-sorts the rows anyway.
            db.orderby = SqlFunction.castToDate(() => mov.Data);

            // OrderBy keeps the chosen order within each day.
            return RelVendasFiltro.ordenar(db.listJoinGroupOrderBy(), parameter.Ordem, i => i.Produto, i => i.Qtde, i => i.Valor).OrderBy(i => i.Data).ToList();
        }
    }
}
