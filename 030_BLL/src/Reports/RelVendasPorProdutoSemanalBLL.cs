/*
 * Builds one grouped query over posted product lines that sums each product's signed quantity and
 * value per day of the week, adding all weeks of the period together. For example, sales of 3 and
 * 2 on two Mondays give one Monday row of 5. The SQL orders the rows by weekday, and ordenar then
 * orders products by code or by name.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;

namespace BLL.Reports
{
    public class RelVendasPorProdutoSemanalBLL
    {
        /// <summary>
        /// Each product's quantity and value per day of the week over the period, net of returns,
        /// products by code or by name as chosen, each product's days from Sunday.
        /// </summary>
        public static List<RelVendasPorProdutoSemanal> list(RelVendasPorProdutoSemanalParameter parameter)
        {
            var db = new RelVendasPorProdutoSemanalDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var prod = db.tbl.ProdutoDR;

            // castToDayOfTheWeek keeps only the weekday of the date, which is what merges
            // different weeks into one row.
            db.select = $@"{RelVendasFiltro.produto(prod)},
                           {SqlFunction.castToDayOfTheWeek(() => mov.Data)} AS {SqlField.asTableAndField(() => db.tbl.DiaSemana)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, prod.TABLE_ALIAS, () => item.Produto__Ide, () => prod.Ide);
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao());
            // The weekday cast is repeated exactly as selected so the grouping matches the
            // selected column.
            db.groupby = $"{RelVendasFiltro.produto(prod, agrupar: true)}, {SqlFunction.castToDayOfTheWeek(() => mov.Data)}";
            db.orderby = SqlFunction.castToDayOfTheWeek(() => mov.Data);

            // No date re-sort follows here. Each product's days stay in weekday order only as far
            // as ordenar keeps the SQL order for rows with equal keys.
            return RelVendasFiltro.ordenar(db.listJoinGroupOrderBy(), parameter.Ordem, i => i.Produto, i => i.Qtde, i => i.Valor);
        }
    }
}
