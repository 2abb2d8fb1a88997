using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelVendaPorVendedorAbcBLL
    {
        /// <summary>
        /// Each seller's (the items' first seller) sales in the period, returns netted: how many,
        /// the quantity and the value, ranked by quantity when the order asks for it, else by value,
        /// highest first; each seller's class follows its running share of the total of that
        /// measure, as RelVendaPorClienteAbcBLL classes the customers: A below ClasseA percent, B
        /// below ClasseB, C after.
        /// </summary>
        public static List<RelVendaPorVendedorAbc> list(RelVendaPorVendedorAbcParameter parameter)
        {
            var db = new RelVendaPorVendedorAbcDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;

            db.select = $@"{SqlField.get(() => db.tbl.VendedorDR.Codigo)},
                           {SqlField.get(() => db.tbl.VendedorDR.Nome)},
                           {SqlFunction.getCountDistinct(() => db.tbl.QtdeVendas, () => mov.Ide)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Qtde)))},
                           {SqlFunction.getSum(() => db.tbl.ValorTotal, field: RelVendasFiltro.comSinal(mov, SqlField.tableAndField(() => item.Valor_Final)))}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.VendedorDR.TABLE_ALIAS, () => item.Vendedor__Ide, () => db.tbl.VendedorDR.Ide)}";
            db.where = RelVendasPostadasFiltro.comissoes(mov, item, db.param, parameter);
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.VendedorDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.VendedorDR.Nome)}";

            bool porQtde = parameter.OrderBy.Equals(RelComissaoParameter.ORDEM.Quantidade.toInt());
            var list = db.listJoinGroupBy().OrderByDescending(i => porQtde ? i.Qtde : i.ValorTotal).ToList();

            decimal total = list.Sum(i => porQtde ? i.Qtde : i.ValorTotal), acumulado = 0;
            foreach (var vendedor in list)
            {
                acumulado += porQtde ? vendedor.Qtde : vendedor.ValorTotal;
                if (total > 0)
                {
                    decimal perc = acumulado / total * 100;
                    vendedor.Classificacao = perc < parameter.ClasseA ? "A" : perc < parameter.ClasseB ? "B" : "C";
                }
            }
            return list;
        }
    }
}
