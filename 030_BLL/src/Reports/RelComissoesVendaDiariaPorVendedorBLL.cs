/*
 * Builds one grouped SQL query on a RelComissoesVendaDiariaPorVendedorDAL through its select,
 * join, where, groupby and orderby fragments, and returns the rows it reads in the database's
 * order. The where and its parameters come from the same posted-sales commission filter the
 * per-customer report uses, with no conditions added here.
 */
using DAL.RelatorioDAL.ComercialRelatorioDAL.ComissaoRelatorioDAL;
using DALCore.Databases.SqlRecords;
using Entity.Parameter.RelatorioParameter.ComercialParameter.ComissaoParameter;
using Entity.Reports.ComercialRelatorio.ComissaoRelatorio;
using System.Collections.Generic;

namespace BLL.Reports
{
    public class RelComissoesVendaDiariaPorVendedorBLL
    {
        /// <summary>
        /// Each day's sales per seller (the items' first seller) and customer in the period,
        /// returns netted: the value, the commission and the customer's sales that day
        /// (ClientesAtendidos), of the seller chosen; by day, seller and customer.
        /// </summary>
        public static List<ComissoesVendaDiariaPorVendedorRelatorio> list(RelComissaoVendaDiariaPorVendedorParameter parameter)
        {
            var db = new RelComissoesVendaDiariaPorVendedorDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;

            // The movement date is cast to a date, dropping the time, and aliased as the Data
            // column so the row's date reads it. The same cast groups and orders, so sales at
            // 09:00 and 17:00 of one day share a row.
            db.select = $@"{SqlFunction.castToDate(() => mov.Data)} AS {SqlField.asTableAndField(() => mov.Data)},
                           {SqlField.get(() => db.tbl.VendedorDR.Codigo)},
                           {SqlField.get(() => db.tbl.VendedorDR.Nome)},
                           {SqlField.get(() => db.tbl.ClienteDR.Codigo)},
                           {SqlField.get(() => db.tbl.ClienteDR.Nome)},
                           {SqlFunction.getSum(() => db.tbl.Valor_Final, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))},
                           {SqlFunction.getSum(() => db.tbl.Comissao_Final, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Comissao)))},
                           {SqlFunction.getCountDistinct(() => db.tbl.ClientesAtendidos, () => mov.Ide)}";
            // The customer is joined LEFT, so items of movements with no matching customer stay
            // in, grouped under an empty customer code and name. The seller join is INNER, so
            // items without a seller are dropped.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.VendedorDR.TABLE_ALIAS, () => item.Vendedor__Ide, () => db.tbl.VendedorDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ClienteDR.TABLE_ALIAS, () => mov.Cli_For__Ide, () => db.tbl.ClienteDR.Ide)}";
            db.where = RelVendasPostadasFiltro.comissoes(mov, item, db.param, parameter);
            // Repeats the cast expression rather than the alias. Each select column outside the
            // sums and the count must appear here.
            db.groupby = $@"{SqlFunction.castToDate(() => mov.Data)},
                            {SqlField.tableAndField(() => db.tbl.VendedorDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.VendedorDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.ClienteDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ClienteDR.Nome)}";
            db.orderby = $@"{SqlFunction.castToDate(() => mov.Data)},
                            {SqlOrderBy.ascending(() => db.tbl.VendedorDR.Nome)},
                            {SqlOrderBy.ascending(() => db.tbl.ClienteDR.Nome)}";
            return db.listJoinGroupOrderBy();
        }
    }
}
