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
    public class RelVendasPorFormaPagamentoBLL
    {
        /// <summary>
        /// What each payment method received in the posted sales of the period: the sales it was
        /// used in and the value (change, exchanges and returns not taken off; payments without a
        /// method left out, as the window warns).
        /// </summary>
        public static List<RelVendasPorFormaPagamento> list(RelVendasPorFormaPagamentoParameter parameter)
        {
            var db = new RelVendasPorFormaPagamentoDAL();
            var mov = db.tbl.MovimentoDR;
            var fin = db.tbl.Movimento_FinanceiroDR;
            var forma = db.tbl.FormaPagamentoDR;

            db.select = $@"{SqlField.get(() => forma.Descricao)},
                           {SqlFunction.getCountDistinct(() => db.tbl.QtdeVendas, () => mov.Ide)},
                           {SqlFunction.getSum(() => db.tbl.Valor, () => fin.Valor)}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, fin.TABLE_ALIAS, () => mov.Ide, () => fin.Movimento__Ide, mov.TABLE_ALIAS) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, forma.TABLE_ALIAS, () => fin.Forma_Pagamento__Ide, () => forma.Ide);
            db.where = RelVendasFiltro.vendas(mov, db.param, parameter.ReportBase, parameter.listCodOperacao(), RelVendasFiltro.venda()) + $@" AND
                       {SqlFilter.notEqual(() => fin.Status)} AND {SqlFilter.notEqual(() => fin.Tipo)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => fin.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => fin.Tipo), SqlDbType.VarChar, Movimento_Financeiro.TIPO.TROCO.toStringDescription()));
            db.groupby = db.orderby = SqlField.tableAndField(() => forma.Descricao);

            return db.listJoinGroupOrderBy();
        }
    }
}
