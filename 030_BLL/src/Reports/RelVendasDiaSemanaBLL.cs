/*
 * Groups sale item lines by the calendar day of their movement, summing signed quantity and value
 * so returns subtract, then may re-sort the rows in memory.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Reports
{
    public class RelVendasDiaSemanaBLL
    {
        /// <summary>
        /// The quantity and value sold on each day of the period, net of returns, by quantity or
        /// value (highest first) or by day, as chosen.
        /// </summary>
        public static List<VendaDiaSemanaRelatorio> list(RelVendaDiaSemanaDetalhadoParameter parameter)
        {
            var db = new RelVendasDiaSemanaDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;

            // Casting to a date merges all of a day's times into one row.
            db.select = $@"{SqlFunction.castToDate(() => mov.Data)} AS {SqlField.asTableAndField(() => mov.Data)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS);
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao());
            // Group and order share the same expression, so there is one row per day, in ascending
            // date order.
            db.groupby = db.orderby = SqlFunction.castToDate(() => mov.Data);

            var lista = db.listJoinGroupOrderBy();
            // The stable sort keeps days with equal quantity in date order.
            if (parameter.Ordem.Equals(RelVendaParameter.ORDEM_REL_VENDA.QTDE)) return lista.OrderByDescending(i => i.Qtde).ToList();
            if (parameter.Ordem.Equals(RelVendaParameter.ORDEM_REL_VENDA.VALOR)) return lista.OrderByDescending(i => i.Valor).ToList();
            return lista;
        }
    }
}
