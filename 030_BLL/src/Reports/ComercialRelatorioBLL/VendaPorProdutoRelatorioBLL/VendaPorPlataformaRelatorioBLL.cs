/*
 * One SQL query returns a row per day of the period. It has four conditional sums of the movement
 * totals, one per sales channel. The channel conditions are built as strings and reused, negated,
 * inside the later sums.
 */
using DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorPlataformaRelatorioDAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports.ComercialRelatorio.VendaPorPlataformaRelatorio;
using System;
using System.Collections.Generic;
using System.Data;
using Util.Extensions;

namespace BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL
{
    public class VendaPorPlataformaRelatorioBLL
    {
        /// <summary>
        /// The period's posted sales day by day, their totals split by where they came from: an
        /// iFood order (Movimento.isIfood), a CCM order (isCcmPedido), another delivery
        /// (isDelivery) or the shop itself.
        /// </summary>
        public static List<VendaProdutoPorPlataformaRelatorio> list(VendaProdutoPorPlataformaRelatorioParameter parameter)
        {
            var db = new VendaPorPlataformaRelatorioDAL();
            var mov = db.tbl.MovimentoDR;
            // The day expression is shared by the select, the grouping and the ordering, so they
            // stay the same.
            string dia = $"CAST({SqlField.tableAndField(() => mov.Data)} AS DATE)";
            // A sale counts as iFood when IdIfood differs from the empty Guid, and as CCM when
            // NroPedidoCcm differs from 0. It counts as delivery when its delivery status is
            // neither SEM_DELIVERY nor CANCELADO.
            string ifood = $"{SqlFilter.notEqual(() => mov.IdIfood)}", ccm = $"{SqlFilter.notEqual(() => mov.NroPedidoCcm)}",
                   delivery = $"{SqlFilter.notInForInt(() => mov.Delivery_Status, new List<int> { Movimento_Delivery_Status.DELIVERY_STATUS.SEM_DELIVERY.toInt(), Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt() })}";
            // Each column adds Total_Final only for the movements meeting its condition and 0 for
            // the rest.
            string total(string quando, Func<string> alias) => $"SUM(CASE WHEN {quando} THEN {SqlField.tableAndField(() => mov.Total_Final)} ELSE 0 END) AS {alias()}";

            // The channels are tested in priority order: iFood, then CCM, then delivery, then
            // local. An order that is both iFood and CCM therefore lands only in the iFood column.
            db.select = $@"{dia} AS {SqlField.asTableAndField(() => mov.Data)},
                           {total(ifood, () => SqlField.asTableAndField(() => db.tbl.ValoriFood))},
                           {total($"NOT {ifood} AND {ccm}", () => SqlField.asTableAndField(() => db.tbl.ValorCcm))},
                           {total($"NOT {ifood} AND NOT {ccm} AND {delivery}", () => SqlField.asTableAndField(() => db.tbl.ValorDelivery))},
                           {total($"NOT {ifood} AND NOT {ccm} AND NOT {delivery}", () => SqlField.asTableAndField(() => db.tbl.ValorLocal))}";
            db.join = mov.TABLE_ALIAS;
            // RelVendasFiltro.vendas returns the sales condition and adds its own parameters to
            // db.param.
            db.where = RelVendasFiltro.vendas(mov, db.param, parameter.ReportBase, new List<int>(), RelVendasFiltro.venda());
            // These two parameters fill the placeholders of the iFood and CCM conditions above, so
            // they must be present for the query to run.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.IdIfood), SqlDbType.UniqueIdentifier, Guid.Empty));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.NroPedidoCcm), SqlDbType.Int, 0));
            db.groupby = dia;
            db.orderby = dia;
            return db.listJoinGroupOrderBy();
        }
    }
}
