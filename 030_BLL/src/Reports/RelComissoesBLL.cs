/*
 * Builds one grouped SQL query of sale items joined to their movement, product and first seller.
 * It sums quantity, value and Comissao with the movement's sign, giving one row per seller and
 * product. The comissoes filter adds its clause and parameters to db.param. The ordering is set in
 * SQL before listComissoesPorProduto reads the rows.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelComissoesBLL
    {
        /// <summary>
        /// The summarised commissions: each seller's products in the period (returns netted), the
        /// quantity, value and commission of each, of the seller and the product chosen; by value
        /// or quantity (highest first), product code, or seller and product name.
        /// </summary>
        public static List<RelComissoes> listResumido(RelComissaoResumidoParameter parameter)
        {
            var db = new RelComissoesDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;

            db.select = $@"{SqlField.get(() => db.tbl.VendedorDR.Codigo)},
                           {SqlField.get(() => db.tbl.VendedorDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))},
                           {SqlFunction.getSum(() => db.tbl.Comissao, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Comissao)))}";
            // The seller join is on Vendedor__Ide, so each item is credited to its first seller
            // only.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => item.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.VendedorDR.TABLE_ALIAS, () => item.Vendedor__Ide, () => db.tbl.VendedorDR.Ide)}";
            db.where = RelVendasPostadasFiltro.comissoes(mov, item, db.param, parameter);
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.VendedorDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.VendedorDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)}";

            // Valor and Quantidade order by the summed result fields, highest first. Codigo orders
            // by product code alone, so the sellers of one product follow in no set order. Any
            // other value orders by seller name, then product name.
            if (parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Valor.toInt())) db.orderby = SqlOrderBy.descendingOnlyField(() => db.tbl.Valor);
            else if (parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Quantidade.toInt())) db.orderby = SqlOrderBy.descendingOnlyField(() => db.tbl.Qtde);
            else if (parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Codigo.toInt())) db.orderby = SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Codigo);
            else db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.VendedorDR.Nome)}, {SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome)}";

            return db.listComissoesPorProduto();
        }
    }
}
