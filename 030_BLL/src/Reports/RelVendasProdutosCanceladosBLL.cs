/*
 * Lists cancelled product lines one row per item, with their sale, their product and the names of
 * the seller, the canceller and the reason. The WHERE clause starts with fixed conditions: the
 * item is cancelled, the movement is not deleted, and the operation is a sale. The date type then
 * picks the date column and whether the period is compared by whole day or with time. Finally each
 * optional filter appends its own clause and, where needed, its parameter to db.param.
 */
using DAL.DataRecords.Reports;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Reports
{
    public class RelVendasProdutosCanceladosBLL
    {
        /// <summary>
        /// The items cancelled in the branch's sales (not deleted) in the period, by the sale's day,
        /// the item's entry date and time or its cancel date and time, as the date type says (any
        /// other throws), of the operations, seller, cashier and reason chosen (all when none is).
        /// </summary>
        public static List<RelVendasProdutosCancelados> list(RelVendasProdutosCanceladosParameter parameter)
        {
            var db = new RelVendasProdutosCanceladosDAL();
            var mov = db.tbl.MovimentoDR;
            var item = db.tbl.Movimento_ProdutoDR;
            var prod = db.tbl.ProdutoDR;
            // The two aliases keep the seller's and the canceller's Nome columns and joins apart.
            // The same strings must be passed to both the select and the join.
            string vendedor = RelVendasProdutosCanceladosDR.aliasVendedor, cancelado = RelVendasProdutosCanceladosDR.aliasCancelado;

            db.select = $@"{RelVendasFiltro.produto(prod)}, {SqlField.get(() => mov.Sequencia)}, {SqlField.get(() => mov.Data)},
                           {SqlField.get(() => item.Cancelado_Data)}, {SqlField.get(() => item.Qtde)}, {SqlField.get(() => item.Valor_Total)},
                           {SqlField.get(() => db.tbl.VendedorDR.Nome, vendedor)}, {SqlField.get(() => db.tbl.CanceladoDR.Nome, cancelado)}, {SqlField.get(() => db.tbl.MotivoDR.Nome)}";
            // The seller, canceller and reason are LEFT joins, so an item missing any of them
            // still shows, with an empty name. The INNER joins to movement and product drop items
            // that lack either.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => item.Movimento__Ide, () => mov.Ide, item.TABLE_ALIAS) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, prod.TABLE_ALIAS, () => item.Produto__Ide, () => prod.Ide) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VendedorDR.TABLE_ALIAS, () => mov.Vendedor__Ide, () => db.tbl.VendedorDR.Ide, "", null, vendedor) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CanceladoDR.TABLE_ALIAS, () => item.Cancelado_Funcionario__Ide, () => db.tbl.CanceladoDR.Ide, "", null, cancelado) + "\r\n" +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MotivoDR.TABLE_ALIAS, () => item.MotivoCancelamento__Ide, () => db.tbl.MotivoDR.Ide);
            // Cancellation is read from the item's own Tipo, not the movement's. The movement must
            // only not be Excluido and belong to a sale operation.
            db.where = $@"{SqlFilter.equal(() => item.Tipo)} AND {SqlFilter.notEqual(() => mov.Status)} AND
                          {SqlFilter.inForString(() => mov.Tipo_Operacao, RelVendasFiltro.venda())}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => item.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.CANCELADO.toStringDescription()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));

            // The date type decides which column the period applies to. Data compares by day,
            // while the two item dates pass porDia: false and keep the time. An unset or other
            // value throws before any query runs.
            switch (parameter.TipoData)
            {
                case Util.Enumerators.TipoData.Data:
                    db.where += $" AND {RelVendasFiltro.periodo(() => mov.Data, db.param, parameter.ReportBase.DateRange.StartDate, parameter.ReportBase.DateRange.EndDate)}";
                    break;
                case Util.Enumerators.TipoData.Data_Lancamento:
                    db.where += $" AND {RelVendasFiltro.periodo(() => item.Data_Lancamento, db.param, parameter.ReportBase.DateRange.StartDate, parameter.ReportBase.DateRange.EndDate, porDia: false)}";
                    break;
                case Util.Enumerators.TipoData.Data_Cancelamento:
                    db.where += $" AND {RelVendasFiltro.periodo(() => item.Cancelado_Data, db.param, parameter.ReportBase.DateRange.StartDate, parameter.ReportBase.DateRange.EndDate, porDia: false)}";
                    break;
                default: throw new ExceptionFP("Selecione um tipo de data válido");
            }

            // A branch code of zero means all branches, so no clause is added.
            if (parameter.ReportBase.Filial.Codigo.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Filial__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo));
            }
            // With no operation checked, the IN clause is left out entirely and every sale
            // operation counts.
            if (parameter.Operacao.Any())
                db.where += $" AND {SqlFilter.inForInt(() => mov.Operacao__Codigo, parameter.listCodOperacao())}";
            // Vendedor, OperadorCaixa and Motivo are read without a null check, so each must be
            // set. An empty Ide means that filter is skipped.
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Vendedor__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Vendedor__Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }
            if (parameter.OperadorCaixa.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => mov.Operador__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Operador__Ide), SqlDbType.UniqueIdentifier, parameter.OperadorCaixa.Ide));
            }
            if (parameter.Motivo.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => item.MotivoCancelamento__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => item.MotivoCancelamento__Ide), SqlDbType.UniqueIdentifier, parameter.Motivo.Ide));
            }
            // Rows are ordered by cancel date and time, then by sale number.
            db.orderby = $"{SqlField.tableAndField(() => item.Cancelado_Data)}, {SqlField.tableAndField(() => mov.Sequencia)}";

            // No GROUP BY is used, so each cancelled item is its own row.
            return db.listJoinOrderBy();
        }
    }
}
