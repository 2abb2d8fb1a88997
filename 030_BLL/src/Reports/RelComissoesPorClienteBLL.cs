/*
 * Builds one grouped SQL query on a RelComissoesPorClienteDAL by setting its select, join, where
 * and groupby fragments, runs it, and sorts the rows in memory. The shared posted-sales commission
 * filter writes the base where and puts its parameters into db.param. The optional customer
 * condition is then appended to both, so that call must come first.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelComissoesPorClienteBLL
    {
        /// <summary>
        /// Each customer's sales per seller in the period (returns netted): how many, the value and
        /// the seller's commission, of the seller and the customer chosen; by customer name unless
        /// the order asks for the value (highest first) or the customer's code.
        /// </summary>
        public static List<RelComissoesPorCliente> list(RelComissaoClienteParameter parameter)
        {
            var db = new RelComissoesPorClienteDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;

            // QtdeVendas counts distinct movement Ides, so a sale with several items counts once
            // in its customer and seller row. Valor and Comissao add the items' values, each
            // signed per movement by RelVendasFiltro.comSinal.
            db.select = $@"{SqlField.get(() => db.tbl.Cli_ForDR.Codigo)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.VendedorDR.Codigo)},
                           {SqlField.get(() => db.tbl.VendedorDR.Nome)},
                           {SqlFunction.getCountDistinct(() => db.tbl.QtdeVendas, () => mov.Ide)},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))},
                           {SqlFunction.getSum(() => db.tbl.Comissao, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Comissao)))}";
            // The seller comes from each item, not from the movement, so a sale whose items have
            // two sellers yields a row for each and is counted once in both.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Cli_ForDR.TABLE_ALIAS, () => mov.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.VendedorDR.TABLE_ALIAS, () => item.Vendedor__Ide, () => db.tbl.VendedorDR.Ide)}";
            db.where = RelVendasPostadasFiltro.comissoes(mov, item, db.param, parameter);
            // An empty customer Ide adds no condition, so every customer is listed.
            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
            }
            // Must hold every select column outside the count and the sums, or the grouped query
            // fails.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.Cli_ForDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.VendedorDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.VendedorDR.Nome)}";

            var list = db.listJoinGroupBy();
            // Sorting happens here, after the query; any OrderBy other than Valor or Codigo falls
            // through to the customer-name order.
            if (parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Valor.toInt())) return list.OrderByDescending(i => i.Valor).ToList();
            if (parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Codigo.toInt())) return list.OrderBy(i => i.Cliente__Codigo).ThenBy(i => i.Vendedor__Nome).ToList();
            return list.OrderBy(i => i.Cliente__Nome).ThenBy(i => i.Vendedor__Nome).ToList();
        }
    }
}
