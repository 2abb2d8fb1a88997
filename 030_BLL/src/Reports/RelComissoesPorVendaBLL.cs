/*
 * Builds the per-sale commission report: one shared SQL query definition is extended with a
 * commission sum and a seller join, then run, and the rows come back as RelComissoesPorVenda
 * items. createDALRelComissoesPorVenda sets the select list, joins, filters, parameters and
 * grouping that both seller variants share. listVendedor1 and listVendedor2 add the commission
 * column and the join for the primary or second seller field, then execute. list picks one variant
 * or runs both and merges their rows by sale and seller. In every column that is summed, rows
 * whose movement Tipo is 'S' count as positive and all other rows are negated.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Util;
using Util.Enumerators;
using Util.Extensions;
using RelatorioComissaoEnumerators = Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators;

namespace BLL.Reports
{
    /// <summary>
    /// Holds no state; each method builds its own DAL object, so calls do not affect one another.
    /// </summary>
    public class RelComissoesPorVendaBLL
    {
        #region Metodos

        /// <summary>
        /// Returns a query that cannot run yet: the select and group-by lists use VendedorDR
        /// columns, but VendedorDR is joined only by listVendedor1 or listVendedor2. Callers must
        /// append a seller join before executing.
        /// </summary>
        public static RelComissoesPorVendaDAL createDALRelComissoesPorVenda(RelComissaoPorVendaParameter parameter)
        {
            var db = new RelComissoesPorVendaDAL();
            // DISTINCT is combined with a grouped SUM. Valor_Final is signed per item, so an item
            // of 100 adds 100 when Tipo is 'S' and -100 otherwise; a sale with both adds to 0.
            db.select = $@"DISTINCT {SqlField.get(() => db.tbl.MovimentoDR.Data)},
                               {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)},
                               {SqlField.get(() => db.tbl.VendedorDR.Codigo)},
                               {SqlField.get(() => db.tbl.VendedorDR.Nome)},
                               {SqlField.get(() => db.tbl.ClienteDR.Nome)},
                               {SqlField.get(() => db.tbl.ClienteDR.Codigo)},
                               {SqlFunction.getSum(() => db.tbl.Valor_Final, null,
                null, @"CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + " WHEN 'S' THEN " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + " ELSE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + " * - 1 END", true)}
                               ";
            // The inner join drops movements that have no items. The left joins keep items that
            // have no matching product or client row.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () =>
                    db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_ProdutoDR.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () =>
                                     db.tbl.Movimento_ProdutoDR.ProdutoDR.Ide)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () =>
                                     db.tbl.MovimentoDR.Cli_ForDR.Ide)}";
            // Filtro básico de venda e outros
            db.where = $@"{SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND
                              ({SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                              {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                              {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)}) AND
                              {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Entity.Movimento.tipoOperacaoVendaOuDevolucao())} AND
                              {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Entity.Movimento_Produto.getTipoEntradaSaida())}";
            // These values bind the placeholders in the base where clause. Any filter appended
            // later must add its own parameter to this list.
            db.param = new List<SqlParameter>
            {
                // Filtro básico de venda e outros
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.CANCELADO.toInt())
            };
            // The date filter depends on TipoData. If the value matches none of the three
            // branches, no date filter is added and every date is included. The "IN" and "FN"
            // suffixes give the two bounds on the same column separate parameter names.
            if (parameter.TipoData.Equals(TipoData.DATA_EMISSAO))
            {
                db.where += " AND " + SqlFilter.between(() => db.tbl.MovimentoDR.Data, null, "IN", "FN");

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                // Moving the end date to the end of the day keeps the whole last day: an end date
                // at midnight would otherwise drop sales made later that day.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else if (parameter.TipoData.Equals(TipoData.DataHora))
            {
                // DataHora uses both bounds exactly as given, so the time of day on the end date
                // is respected.
                db.where += " AND " + SqlFilter.between(() => db.tbl.MovimentoDR.Data, null, "IN", "FN");

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            else if (parameter.TipoData.Equals(TipoData.DATA_MOVIMENTO_ESTOQUE))
            {
                // This branch filters on each item's stock posting date instead of the movement
                // date. A single sale can therefore be partly included.
                db.where += " AND " + SqlFilter.between(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, null, "IN", "FN");

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Efetivado_Estoque_Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            // Every column in the select list that is not summed must appear here. A column added
            // to the select list needs a matching entry in this list.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Data)},
                                 {SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia)},
                                 {SqlField.tableAndField(() => db.tbl.ClienteDR.Nome)},
                                 {SqlField.tableAndField(() => db.tbl.ClienteDR.Codigo)},
                                 {SqlField.tableAndField(() => db.tbl.VendedorDR.Codigo)},
                                 {SqlField.tableAndField(() => db.tbl.VendedorDR.Nome)}";
            return db;
        }

        public static List<RelComissoesPorVenda> listVendedor1(RelComissaoPorVendaParameter parameter)
        {
            var db = createDALRelComissoesPorVenda(parameter);

            // Adds the primary seller's commission per item, signed the same way as Valor_Final
            // and summed into Comissao_Final.
            db.select = db.select + "," + SqlFunction.getSum(() => db.tbl.Comissao_Final, null, null, @"CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + " WHEN 'S' THEN " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Comissao) + " ELSE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Comissao) + " * - 1 END", true);
            // Joins VendedorDR on the item's primary seller. This completes the seller columns
            // that the base select and group-by lists need.
            db.join = db.join + SqlJoin.join(SqlJoin.TIPO_JOIN.FULL, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Vendedor__Ide, () =>
            db.tbl.VendedorDR.Ide);
            // The seller filter applies only when a seller was chosen; with an empty Ide, all
            // sellers are reported.
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Vendedor__Ide);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Vendedor__Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }
            // Runs the query built above with the joins and group-by, and maps each result row to
            // a report item.
            return db.listJoinGroupBy();
        }

        public static List<RelComissoesPorVenda> listVendedor2(RelComissaoPorVendaParameter parameter)
        {
            var db = createDALRelComissoesPorVenda(parameter);

            // Same shape as listVendedor1, but the commission is taken from ComissaoVendedor2.
            db.select = db.select + "," + SqlFunction.getSum(() => db.tbl.Comissao_Final, null, null, @"CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + " WHEN 'S' THEN " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ComissaoVendedor2) + " ELSE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ComissaoVendedor2) + " * - 1 END", true);
            // Joins VendedorDR on the item's second seller field, so each row lists the second
            // seller.
            db.join = db.join + SqlJoin.join(SqlJoin.TIPO_JOIN.FULL, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Vendedor2__Ide, () => db.tbl.VendedorDR.Ide);
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Vendedor2__Ide);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Vendedor2__Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }
            // Runs the query and maps each row to a report item; the rows are not sorted at this
            // point.
            return db.listJoinGroupBy();
        }

        /// <summary>
        /// In the two single-seller modes, rows are sorted by sale sequence. Any other value of
        /// VendedoresForComissao runs both queries and sorts the rows by seller code.
        /// </summary>
        public static List<RelComissoesPorVenda> list(RelComissaoPorVendaParameter parameter)
        {
            if (parameter.VendedoresForComissao.Equals(RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.U_VENDEDORES.toInt()))
                return listVendedor1(parameter).OrderBy(i => i.Sequencia).ToList();
            else if (parameter.VendedoresForComissao.Equals(RelatorioComissaoEnumerators.VendedorForComissaoEnumerator.U_VEND2.toInt()))
                return listVendedor2(parameter).OrderBy(i => i.Sequencia).ToList();
            else
            {
                // Both result lists are merged into one. A seller who is primary on some items and
                // second on others appears in both lists for the same sale.
                var lst = listVendedor1(parameter);
                lst.AddRange(listVendedor2(parameter));

                // Rows are merged by sale and seller. Only Comissao_Final is added up; every other
                // field, including Valor_Final, comes from the first row. For example, sale 10
                // with seller 5 earning 3 as primary and 2 as second seller becomes one row with
                // commission 5.
                lst = lst.GroupBy(i => new { i.Sequencia, i.Vendedor_Codigo }).Select(j => new RelComissoesPorVenda
                {
                    Cliente_Nome = j.First().Cliente_Nome,
                    Cli_For__Codigo = j.First().Cli_For__Codigo,
                    Sequencia = j.First().Sequencia,
                    Data = j.First().Data,
                    Valor_Final = j.First().Valor_Final,
                    Vendedor_Codigo = j.First().Vendedor_Codigo,
                    Vendedor_Nome = j.First().Vendedor_Nome,
                    Comissao_Final = j.Sum(k => k.Comissao_Final)
                }).ToList();

                // Merged rows are sorted by seller code, not by sale sequence as in the
                // single-seller modes.
                return lst.OrderBy(i=>i.Vendedor_Codigo).ToList();
            }
        }

        #endregion Metodos
    }
}
