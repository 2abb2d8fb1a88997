/*
 * Sums each customer's posted sales in the period. It joins product lines to their movement,
 * product and customer, then adds the product-classification, Fornecedor and mailing-group
 * filters. The query groups by customer code and name. The grouped list then gets its order in
 * memory from the chosen Ordem.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorClienteParameter;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports
{
    public class VendaPorClienteRelatorioBLL
    {
        /// <summary>
        /// Each customer's sales in the period (returns netted): how many, the quantity and the
        /// value, of the operations checked (all when none is), of the customer and the mailing
        /// group chosen, of the products of the classification chosen; by code or name, or by
        /// quantity or value (highest first).
        /// </summary>
        public static List<VendaPorClienteRelatorio> list(VendaPorClienteRelatorioParameter parameter)
        {
            var db = new VendaPorClienteRelatorioDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var cliente = db.tbl.Cli_ForDR;

            // The count is distinct on mov.Ide because joining the product lines repeats a sale
            // once per line. A sale with three lines still counts as 1. Quantity and value go
            // through comSinal, which nets returns.
            db.select = $@"{SqlField.get(() => cliente.Codigo)},
                           {SqlField.get(() => cliente.Nome)},
                           {SqlFunction.getCountDistinct(() => db.tbl.QtdeVendas, () => mov.Ide)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => item.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, cliente.TABLE_ALIAS, () => mov.Cli_For__Ide, () => cliente.Ide)}";
            // The posted-lines filter comes first. RelFiltroProduto.where then limits the products
            // to the chosen classification and adds its own parameters.
            db.where = RelVendasPostadasFiltro.vendas(mov, item, db.param, parameter.ReportBase, parameter.listCodOperacao()) +
                       RelFiltroProduto.where(db.tbl.ProdutoDR, parameter.Classificacao, new Entity.Classificacao_Mercadologica(), db.param);
            // The Fornecedor parameter is compared with the sale's Cli_For__Ide. An empty Ide
            // means all customers.
            if (parameter.Fornecedor.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
            }
            // The window's first group is the empty one (code 0): no group filter.
            if ((parameter.GrupoCliente?.Codigo ?? 0).isNotZero())
            {
                var grupo = db.tbl.Cli_For_Grupo_Mala_DiretaDR;
                // The group table is joined only when a group is chosen. The INNER join keeps just
                // the customers with a membership row in that group.
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, grupo.TABLE_ALIAS, () => mov.Cli_For__Ide, () => grupo.Cli_For__Ide);
                // Membership rows whose status is DELETADO are not counted as members.
                db.where += $" AND {SqlFilter.equal(() => grupo.Grupo_Mala_Direta)} AND {SqlFilter.notEqual(() => grupo.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => grupo.Grupo_Mala_Direta), SqlDbType.Int, parameter.GrupoCliente.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => grupo.Status), SqlDbType.Int, Registro.Status.DELETADO.toInt()));
            }

            // The grouping matches the two plain select columns, code and name, so there is one
            // row per customer.
            db.groupby = $@"{SqlField.tableAndField(() => cliente.Codigo)},
                            {SqlField.tableAndField(() => cliente.Nome)}";

            // listJoinGroupBy has no ORDER BY, so all ordering happens in the switch below.
            var list = db.listJoinGroupBy();
            switch (parameter.Ordem)
            {
                // The quantity and value orders are descending, so the largest buyer comes first.
                case VendaPorClienteRelatorioBaseParameter.ORDEM_REL_VENDA.QTDE: return list.OrderByDescending(i => i.Qtde).ToList();
                case VendaPorClienteRelatorioBaseParameter.ORDEM_REL_VENDA.VALOR: return list.OrderByDescending(i => i.Valor).ToList();
                case VendaPorClienteRelatorioBaseParameter.ORDEM_REL_VENDA.NOME: return list.OrderBy(i => i.Cliente__Nome).ToList();
                // Any Ordem not listed, including code order, sorts by customer code ascending.
                default: return list.OrderBy(i => i.Cliente__Codigo).ToList();
            }
        }
    }
}
