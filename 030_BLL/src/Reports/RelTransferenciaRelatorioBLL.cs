/*
 * Builds the transfer reports' queries over the items of posted transfers. RelTransferenciaFiltro
 * holds the join from items to their transfer and the shared where clause, which adds its
 * parameters to the list it is given. Each report class then adds its own columns, grouping and
 * ordering on a new DAL and runs one grouped query.
 */
using DAL;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// What the transfer reports share: the items (not cancelled) of the posted transfers of the
    /// period's days, from the chosen branch (all when none is).
    /// </summary>
    static class RelTransferenciaFiltro
    {
        /// <summary>
        /// Items drive the join; each is matched to its transfer.
        /// </summary>
        public static string join(TransferenciaCoreDR t, Transferencia_ProdutoCoreDR item) =>
            SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, t.TABLE_ALIAS, () => item.Transferencia__Ide, () => t.Ide, item.TABLE_ALIAS);

        public static string where(TransferenciaCoreDR t, Transferencia_ProdutoCoreDR item, List<SqlParameter> param, RelTransferenciasParameter parameter)
        {
            // A transfer counts when it is posted, not undone and not deleted, and only its items
            // not of the cancelled type are used. The period applies to whole days of the
            // transfer's date.
            var where = $@"{SqlFilter.equal(() => t.Efetivado)} AND {SqlFilter.equal(() => t.Desefetivado)} AND {SqlFilter.notEqual(() => t.Status)}
                           AND {SqlFilter.notEqual(() => item.Tipo)} AND {RelVendasFiltro.periodo(() => t.Data, param, parameter.ReportBase.DateRange.StartDate, parameter.ReportBase.DateRange.EndDate)}";
            param.Add(SqlDbParameter.create(SqlFilter.get(() => t.Efetivado), SqlDbType.Bit, true));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => t.Desefetivado), SqlDbType.Bit, false));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => t.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => item.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.CANCELADO.toStringDescription()));
            // The ?. and ?? operators make a null origin branch count as code 0, which adds no
            // condition.
            if ((parameter.FilialOrigem?.Codigo ?? 0).isNotZero())
            {
                where += $" AND {SqlFilter.equal(() => t.Filial_Origem)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => t.Filial_Origem), SqlDbType.Int, parameter.FilialOrigem.Codigo));
            }
            return where;
        }
    }

    public class RelTransferenciaExtratoProdutosBLL
    {
        /// <summary>Each product's quantity and value sent by the period's posted transfers, by code.</summary>
        public static List<RelTransferenciaExtratoProdutos> list(RelTransferenciaExtratoProdutoParameter parameter)
        {
            var db = new RelTransferenciaExtratoProdutosDAL();
            var t = db.tbl.TransferenciaDR;
            var item = db.tbl.Transferencia_ProdutoDR;
            var produto = db.tbl.ProdutoDR;
            // Item quantities and values are summed per product. The grouping on code and name
            // gives one row for each pair.
            db.select = $@"{SqlField.get(() => produto.Codigo)}, {SqlField.get(() => produto.Nome)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, () => item.Qtde)}, {SqlFunction.getSum(() => db.tbl.Valor_Total, () => item.Valor_Total)}";
            db.join = $@"{RelTransferenciaFiltro.join(t, item)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, produto.TABLE_ALIAS, () => item.Produto__Ide, () => produto.Ide)}";
            db.where = RelTransferenciaFiltro.where(t, item, db.param, parameter);
            db.groupby = $"{SqlField.tableAndField(() => produto.Codigo)}, {SqlField.tableAndField(() => produto.Nome)}";
            db.orderby = SqlField.tableAndField(() => produto.Codigo);
            return db.listJoinGroupOrderBy();
        }
    }

    public class RelTransferenciaPorFilialResumidoBLL
    {
        /// <summary>The period's posted transfers counted and summed per origin and destination branch.</summary>
        public static List<RelTransferenciasPorFilialResumido> list(RelTransferenciaFilialResumidoParameter parameter)
        {
            var db = new RelTransferenciaPorFilialResumidoDAL();
            var t = db.tbl.TransferenciaDR;
            var item = db.tbl.Transferencia_ProdutoDR;
            // Transfers are counted with COUNT DISTINCT on the transfer's Ide because the item
            // join repeats each transfer once per item. Two transfers of 3 and 2 items between the
            // same branches count as 2, not 5.
            db.select = $@"{SqlField.get(() => t.Filial_Origem)}, {SqlField.get(() => t.Filial_Destino)},
                           {SqlFunction.getCountDistinct(() => db.tbl.QtdeTransferencias, () => t.Ide)}, {SqlFunction.getSum(() => db.tbl.Valor_Total, () => item.Valor_Total)}";
            db.join = RelTransferenciaFiltro.join(t, item);
            db.where = RelTransferenciaFiltro.where(t, item, db.param, parameter);
            db.groupby = $"{SqlField.tableAndField(() => t.Filial_Origem)}, {SqlField.tableAndField(() => t.Filial_Destino)}";
            // Rows are ordered by origin branch, then destination branch.
            db.orderby = db.groupby;
            return db.listJoinGroupOrderBy();
        }
    }
}
