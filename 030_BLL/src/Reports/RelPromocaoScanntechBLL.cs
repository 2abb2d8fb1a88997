/*
 * Totals the sale items sold under a Scanntech promotion: one grouped query starts at the items,
 * joins movement, product and promotion, keeps the period's posted sales through RelVendasFiltro,
 * and sums quantity, promotion value and final value per promotion and product, ordered by
 * Scanntech id and then the product's sort code.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelPromocaoScanntechBLL
    {
        /// <summary>
        /// The items of the posted sales of the period sold under a Scanntech promotion (one with its
        /// Scanntech id), summed per promotion and product: quantity, the promotion's discount and
        /// the final value.
        /// </summary>
        public static List<RelPromocaoScanntech> list(RelPromocaoScanntechParameter parameter)
        {
            var db = new RelPromocaoScanntechDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var prod = db.tbl.ProdutoDR;
            var promocao = db.tbl.ProdutoPromocaoDR;

            db.select = $@"{SqlField.get(() => promocao.IdScanntech)}, {SqlField.get(() => promocao.Descricao)}, {RelVendasFiltro.produto(prod)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, () => item.Qtde)},
                           {SqlFunction.getSum(() => db.tbl.ValorPromocao, () => item.Valor_Promocao)},
                           {SqlFunction.getSum(() => db.tbl.ValorFinal, () => item.Valor_Final)}";
            // The promotion join is INNER, so items with no promotion drop out before any filter.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, prod.TABLE_ALIAS, () => item.Produto__Ide, () => prod.Ide) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, promocao.TABLE_ALIAS, () => item.ProdutoPromocao__Ide, () => promocao.Ide);
            // An empty operation list is passed with the sale kind from RelVendasFiltro.venda();
            // only items of the entry and exit types count, and promotions with IdScanntech 0 are
            // left out through the parameter added next.
            db.where = RelVendasFiltro.vendas(mov, db.param, parameter.ReportBase, new List<int>(), RelVendasFiltro.venda()) + $@" AND
                       {SqlFilter.inForString(() => item.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND {SqlFilter.notEqual(() => promocao.IdScanntech)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => promocao.IdScanntech), SqlDbType.Int, 0));
            // The product columns come from the same helper as the select, with agrupar set, so
            // the grouping matches the selected fields.
            db.groupby = $"{SqlField.tableAndField(() => promocao.IdScanntech)}, {SqlField.tableAndField(() => promocao.Descricao)}, {RelVendasFiltro.produto(prod, agrupar: true)}";
            db.orderby = $"{SqlField.tableAndField(() => promocao.IdScanntech)}, {SqlField.tableAndField(() => prod.Codigo_Ordenacao)}";

            return db.listJoinGroupOrderBy();
        }
    }
}
