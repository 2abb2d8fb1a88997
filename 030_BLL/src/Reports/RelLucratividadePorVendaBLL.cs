/*
 * Builds a profitability report per sale from movement product lines. list assembles a grouped SQL
 * query over movement, movement product, product and customer data, with signed sums so that lines
 * of the output type add and other line types subtract. When a cost price table is chosen, list
 * replaces each row's cost with that table's price and recomputes profit and percentage.
 * listResumido calls list and folds its per-product rows into one row per sale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Entity.Reports;
using DAL.Reports;
using Util.Enumerators;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Financeiro;
using Entity;
using static Entity.Movimento;
using static Util.Extensions.GuidExtension;
using static Util.Extensions.DateTimeExtension;
using static Util.Extensions.EnumExtension;
using static Util.Extensions.DecimalExtensions;
using DALCore.Databases.SqlRecords;
using static DALCore.Databases.SqlRecords.SqlOrderBy;

namespace BLL.Reports
{
    /// <summary>
    /// Holds no state, so each call builds its own query object and the two methods can run
    /// independently.
    /// </summary>
    public class RelLucratividadePorVendaBLL
    {
        /// <summary>
        /// Returns one row per movement, product grid, product and customer, newest date first,
        /// filtered by the branch and date range in the parameter.
        /// </summary>
        public static List<RelLucratividadePorVenda> list(LucratividadeRelatorioParameter parameter)
        {
            // The select, join, where, param, groupby and orderby fields are all filled in before
            // listJoinGroupOrderBy runs the query.
            var db = new RelLucratividadePorVendaDAL();
            // Each summed column uses a CASE on the line type: output lines count as they are and
            // any other type is multiplied by -1. For example, an output line of Qtde 3 and
            // another line of Qtde 1 in the same group sum to 2.
            db.select = "" + SqlField.get(() => db.tbl.MovimentoDR.Data) + @",
                           " + SqlField.get(() => db.tbl.MovimentoDR.Sequencia) + @",
                           " + SqlField.get(() => db.tbl.MovimentoDR.Tipo) + @",
                           " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Ide) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.Cli_ForDR.Nome) + @",
                           " + SqlFunction.getSum(() => db.tbl.Qtde, null, null,
                                "CASE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo) +
                                " WHEN '" + TIPO_MOVIMENTO.SAIDA.toStringDescription() + "' THEN " +
                                SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde) +
                                " ELSE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde) + " * - 1 END",
                                true, "", true) + @",
                           " + SqlFunction.getSum(() => db.tbl.Valor, null, null,
                                "CASE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo) +
                                " WHEN '" + TIPO_MOVIMENTO.SAIDA.toStringDescription() + "' THEN " +
                                SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final) +
                                " ELSE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + " * - 1 END",
                                true, "", true) + @",
                           " + SqlFunction.getSum(() => db.tbl.Custo, null, null,
                                "CASE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Tipo) +
                                " WHEN '" + TIPO_MOVIMENTO.SAIDA.toStringDescription() + "' THEN " +
                                SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Total_Custo) +
                                " ELSE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Total_Custo) + " * - 1 END",
                                true, "", true) + @"
                           ";

            // Inner joins drop any movement line whose movement, product or customer row is
            // absent.
            db.join = "" +
                        SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS) + @"
                         " +
                         SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide, "") + @"
                         " +
                         SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, "");

            // Only the branch, date bounds, Efetivado, Desefetivado and Status get parameter
            // placeholders here. The "IN" and "FN" suffixes on the date filter must match the
            // names built with the same suffixes in the parameter list.
            db.where = "" + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + @" AND 
                          " + SqlFilter.between(() => db.tbl.MovimentoDR.Data, null, "IN", "FN") + @" AND 
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status) + @" AND 
                          " + SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Entity.Movimento.tipoOperacaoVendaOuDevolucao()) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Entity.Movimento_Produto.getTipoEntradaSaida());

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo),
                    SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"),
                    SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"),
                    SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado),
                    SqlDbType.Bit, true),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado),
                    SqlDbType.Bit, false),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.MovimentoDR.Status),
                    SqlDbType.Int, Registro.Status.Todos.toInt()),
            };

            // Lists every non-aggregated column of the select, which the grouped query needs in
            // order to return one summed row per combination.
            db.groupby = SqlField.tableAndField(() => db.tbl.MovimentoDR.Data) + @",
                            " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + @",
                            " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia) + @",
                            " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ProdutoGrade__Ide) + @",
                            " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide) + @",
                            " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome) + @",
                            " + SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome);

            // When descending returns null, the null coalescing leaves the order by clause empty
            // rather than null.
            db.orderby = descending(() => db.tbl.MovimentoDR.Data) ?? "";

            List<RelLucratividadePorVenda> list = db.listJoinGroupOrderBy();

            // This runs only when a cost price table is chosen and the query returned rows.
            // Otherwise the cost summed in SQL is kept.
            if (parameter.TabelaPrecoCusto.Ide.isNotEmpty() && list.Any())
            {
                // Fetches prices for all listed products in one call instead of one call per row.
                List<ProdutoPreco> lp = ProdutoPrecoBLL.listPrecosByTabela(list.Select(i => i.Produto__Ide).ToList(), parameter.TabelaPrecoCusto.Ide);
                foreach (RelLucratividadePorVenda obj in list)
                {
                    // The rounded price times the signed quantity gives the cost, so rows with
                    // negative quantity get negative cost. A product with no price in the table
                    // gets cost 0. For example, price 2.5 and Qtde -2 give Custo -5.
                    obj.Custo = (lp.FirstOrDefault(i => i.Produto__Ide.Equals(obj.Produto__Ide))?.Preco ?? 0).getRound() * obj.Qtde;
                    obj.Lucro = obj.Valor - obj.Custo;
                    // Valor 100 and Custo 60 give Lucro 40 and Lucro_Perc 40. When Valor is zero
                    // or negative, the percentage is set to 0, which also avoids dividing by zero.
                    obj.Lucro_Perc = obj.Valor > 0 ? obj.Lucro / obj.Valor * 100 : 0;
                }
            }

            return list;
        }

        /// <summary>
        /// The detailed list summed per sale: one row per movement and customer, newest first, its
        /// profit worked out again from the summed value and cost.
        /// </summary>
        public static List<RelLucratividadePorVenda> listResumido(LucratividadeRelatorioParameter parameter)
        {
            // Rows of one sale that differ only by product collapse into one group. Their signed
            // quantities, values and costs are added together.
            return list(parameter).GroupBy(i => new { i.Data, i.Sequencia, i.Tipo, i.Cliente__Nome }).Select(i =>
            {
                var obj = new RelLucratividadePorVenda
                {
                    Data = i.Key.Data,
                    Sequencia = i.Key.Sequencia,
                    Tipo = i.Key.Tipo,
                    Cliente__Nome = i.Key.Cliente__Nome,
                    Qtde = i.Sum(j => j.Qtde),
                    Valor = i.Sum(j => j.Valor),
                    Custo = i.Sum(j => j.Custo)
                };
                // Profit is taken from the summed totals rather than by averaging the row
                // percentages. Rows of 100/60 and 50/40 give 150/100, so Lucro is 50 and
                // Lucro_Perc is 33.33, whereas averaging 40 and 20 would give 30.
                obj.Lucro = obj.Valor - obj.Custo;
                obj.Lucro_Perc = obj.Valor > 0 ? obj.Lucro / obj.Valor * 100 : 0;
                return obj;
            }).ToList();
        }
    }
}
